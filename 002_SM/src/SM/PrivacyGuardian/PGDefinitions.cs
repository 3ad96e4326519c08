namespace SM.PrivacyGuardian
{
    /// <summary>The dashboard's privacy status bands (see PGDashboardViewModel.GetPGStatus).</summary>
    public enum PGStatus
    {
        Good,
        Fair,
        Low,
        Critical,
        Unknown,
        Trial
    }

    /// <summary>Tab a Privacy Guardian tracks view is opened on; the dashboard opens the whitelist with 1.</summary>
    public enum PGSelectedTab
    {
        Whitelist = 1
    }

    /// <summary>Tool ids under which Privacy Guardian records its history rows and opens its options.</summary>
    public enum ToolIDs
    {
        PrivacyGuardian = 570
    }

    public static class PGContexts
    {
        public const string PGToolName = "PrivacyGuardian";
    }
}
