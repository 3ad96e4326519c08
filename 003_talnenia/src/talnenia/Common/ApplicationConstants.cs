namespace talnenia.Common
{
    public static class ApplicationConstants
    {
        public enum ComponentType
        {
            SystemMechanic,
            PrivacyGuardian,
            MalwareKiller,
            ByePass,
            SystemShield,
            SearchAndRecover,
            DriveScrubber,
            DriveScrubberUSB
        }

        /// <summary>Component home views, by the names they are exported under.</summary>
        public static class ViewNames
        {
            public const string ByePassDashboardView = "ByePassView";
        }

        public static string AppRegistryRootPath = @"SOFTWARE\talnenia\SystemMechanic";
        public static string EntitlementRootPath = @"SOFTWARE\talnenia\SystemMechanic\Entitlements";
        public static string DefaultLanguage = "en";
        public static string RegValue_DefaultLanguage = "Language";
        // Placeholder commerce id; it must stay a GUID string because callers pass it to new Guid().
        public static string NUPECommId = "00000000-0000-0000-0000-000000000000";
    }
}
