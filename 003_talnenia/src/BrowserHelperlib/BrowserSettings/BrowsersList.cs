namespace BrowserHelperlib.BrowserSettings
{
    /// <summary>The browser names shown in the "close these browsers" list.</summary>
    public static class BrowsersList
    {
        public const string GOOGLE_CHROME_NAME = "Google Chrome";
        public const string FIREFOX_NAME = "Mozilla Firefox";
        public const string IE_NAME = "Internet Explorer";
        public const string SAFARI_NAME = "Safari";
    }
}
