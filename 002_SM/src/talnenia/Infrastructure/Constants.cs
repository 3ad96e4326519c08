namespace talnenia.Infrastructure
{
    /// <summary>
    /// View names used for navigation. Where a view is exported, the name is the one it is
    /// exported under, so AppContext.DisplayView finds it.
    /// </summary>
    public static class Constants
    {
        public const string OVERVIEW_VIEW = "Overview";
        public const string AUTOMATEDTASKS_VIEW = "AutomatedTasksView";
        public const string AntiMalwareInProgress_VIEW = "AntiMalwareInProgressView";
        public const string ANTIMALWARE_VIEW = "AntiMalwareView";
        public const string SystemShield_VIEW = "SystemShieldView";
        public const string FIREWALL_VIEW = "FirewallView";
        public const string STARTUPMANAGER_VIEW = "ToolboxSpeedUpView";
        public const string TRACKINGCLEANER_VIEW = "TrackingCleanerView";
        public const string UNDELETE_VIEW = "UndeleteView";
        public const string JUNKCLEANER_VIEW = "JunkCleanerView";
        public const string LB_RESULT_VIEW = "LBRealTimeStatusView";
        public const string LBENERGYBOOSTER_VIEW = "EnergyBoosterView";
        public const string SmartCharge_VIEW = "SmartChargeView";
        public const string ONE_SEARCH_VIEW = "OneSearchView";
        public const string DriveScrubber_VIEW = "DS_StandaloneLandingScreenControl";
        public const string HISTORY_VIEW = "HistoryView";

        // Windows Firewall control panel, and the action name the firewall screen gives the
        // security information tool.
        public const string C_OPEN_WINSFW = "firewall.cpl";
        public const string C_SECURITYINFOTOOL = "SecurityInfo";

        // Windows utilities the toolbox starts (found on the system path).
        public const string SYTEM_TROUBLESHOOTER_PATH = "control.exe";
        public const string SYTEM_TROUBLESHOOTER_BACKUP_COMMAND = "/name Microsoft.Troubleshooting";
        public const string RESTORE_PATH = "rstrui.exe";
        public const string ResetComputer_PATH = "systemreset.exe";
        public const string CONFIG_RESTORE_PATH = "SystemPropertiesProtection.exe";

        // The home page analysis is kept under the action name of the dashboard's scan, so a tool
        // wizard reuses the dashboard's last analysis.
        public const string HOME_RESULTS_FILE = talnenia.SDK.ToolActionName.Scan;
        public const string HOME_RESULTS_FILE_NUPLUS = talnenia.SDK.ToolActionName.NetworkSafety;
        public const talnenia.SDK.Interop.ActionEnum ANALYZE_ACTION = talnenia.SDK.Interop.ActionEnum.Analyze;
        public const string WINDOWS_DEFAULT_POLICY = "WindowsDefault";

        public static class ModuleNames
        {
            public const string PrivacyGuardianModuleName = "PrivacyGuardian";
        }

        /// <summary>The privacy views, by the names they are exported under.</summary>
        public static class XMLViewFiles
        {
            public const string PrivacyGuardianDashboard = "PrivacyGuardianDashboardView";
            public const string PrivacyShield = "PrivacyShieldView";
            public const string PrivacyGuardianReports = "PrivacyGuardianReportsView";
            public const string PrivacyGuardianPrivateSearch = "PrivacyGuardianPrivateSearchView";
            public const string PrivacyGuardianBrowsers = "PrivacyGuardianBrowsersView";
            public const string PrivacyGuardianTracks = "PrivacyGuardianTracksView";
            public const string PrivacyGuardianOptions = "PrivacyGuardianSettingsView";
        }
    }
}
