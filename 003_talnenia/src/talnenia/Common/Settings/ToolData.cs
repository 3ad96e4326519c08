using System;

namespace talnenia.Common.Settings
{
    /// <summary>
    /// Static access to the one talnenia.Common.ToolData store of this process, created on first use.
    /// </summary>
    public static class ToolData
    {
        static readonly Lazy<global::talnenia.Common.ToolData> instance = new Lazy<global::talnenia.Common.ToolData>(() => new global::talnenia.Common.ToolData());

        static global::talnenia.Common.ToolData Instance
        {
            get { return instance.Value; }
        }

        public static string SOSnapshot
        {
            get { return Instance.SOSnapshot; }
            set { Instance.SOSnapshot = value; }
        }

        public static int PrivacyShieldStatus
        {
            get { return Instance.PrivacyShieldStatus; }
            set { Instance.PrivacyShieldStatus = value; }
        }

        public static string PrivacyShieldSettings
        {
            get { return Instance.PrivacyShieldSettings; }
            set { Instance.PrivacyShieldSettings = value; }
        }

        public static string EBExcludedServices
        {
            get { return Instance.EBExcludedServices; }
            set { Instance.EBExcludedServices = value; }
        }

        public static string PGBrowserAttributes
        {
            get { return Instance.PGBrowserAttributes; }
            set { Instance.PGBrowserAttributes = value; }
        }
    }
}
