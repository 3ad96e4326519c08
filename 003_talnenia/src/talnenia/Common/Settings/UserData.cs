using System;

namespace talnenia.Common.Settings
{
    /// <summary>
    /// Static access to the one talnenia.Common.UserData store of this process, created on first use.
    /// </summary>
    public static class UserData
    {
        /// <summary>
        /// Lazy&lt;T&gt; defaults to ExecutionAndPublication, so threads that race on first use
        /// still build one store and all see it.
        /// </summary>
        static readonly Lazy<global::talnenia.Common.UserData> instance = new Lazy<global::talnenia.Common.UserData>(() => new global::talnenia.Common.UserData());

        /// <summary>
        /// Every member below goes through here, so the first touch of any of them, even an event
        /// subscription, creates the store.
        /// </summary>
        static global::talnenia.Common.UserData Instance
        {
            get { return instance.Value; }
        }

        /// <summary>
        /// Forwards the call unchanged; the name is a plain string, so a misspelt property name is
        /// not caught at compile time.
        /// </summary>
        public static void SetProperty<T>(T value, string propertyName)
        {
            Instance.SetProperty(value, propertyName);
        }

        public static bool SMFirewallMonitor
        {
            get { return Instance.SMFirewallMonitor; }
            set { Instance.SMFirewallMonitor = value; }
        }

        public static DateTime LastPortScanAnalyzeRunTime
        {
            get { return Instance.LastPortScanAnalyzeRunTime; }
            set { Instance.LastPortScanAnalyzeRunTime = value; }
        }

        /// <summary>
        /// defValue is passed on as given; the store decides what comes back for a name it does not
        /// know.
        /// </summary>
        public static T GetProperty<T>(string propertyName, T defValue)
        {
            return Instance.GetProperty(propertyName, defValue);
        }

        /// <summary>
        /// Read-only here: the two expiry strings can be read through this class but not set.
        /// </summary>
        public static string HideToolExpiryDate
        {
            get { return Instance.HideToolExpiryDate; }
        }

        public static string CreditHideToolExpiryDate
        {
            get { return Instance.CreditHideToolExpiryDate; }
        }

        public static bool DontRunOnBatteryCheckBox
        {
            get { return Instance.DontRunOnBatteryCheckBox; }
            set { Instance.DontRunOnBatteryCheckBox = value; }
        }

        public static bool WakeACCheckbox
        {
            get { return Instance.WakeACCheckbox; }
            set { Instance.WakeACCheckbox = value; }
        }

        public static bool PGTutorialHidden
        {
            get { return Instance.PGTutorialHidden; }
            set { Instance.PGTutorialHidden = value; }
        }

        public static int PGTutorialStep
        {
            get { return Instance.PGTutorialStep; }
            set { Instance.PGTutorialStep = value; }
        }

        public static bool IsPrivacyGuardianAC
        {
            get { return Instance.IsPrivacyGuardianAC; }
            set { Instance.IsPrivacyGuardianAC = value; }
        }

        public static int PGNotificationsIndx
        {
            get { return Instance.PGNotificationsIndx; }
            set { Instance.PGNotificationsIndx = value; }
        }

        public static bool PGNotificationsEnabled
        {
            get { return Instance.PGNotificationsEnabled; }
            set { Instance.PGNotificationsEnabled = value; }
        }

        public static bool InternetJunkCannotCleanOverlayDontPromptAgain
        {
            get { return Instance.InternetJunkCannotCleanOverlayDontPromptAgain; }
            set { Instance.InternetJunkCannotCleanOverlayDontPromptAgain = value; }
        }

        /// <summary>
        /// The Is... feature flags from here to IsOptimizeStartup are read-only through this class.
        /// </summary>
        public static bool IsOnDemandBoost
        {
            get { return Instance.IsOnDemandBoost; }
        }

        public static bool IsPCCleanupRegistry
        {
            get { return Instance.IsPCCleanupRegistry; }
        }

        public static bool IsPCCleanupInternet
        {
            get { return Instance.IsPCCleanupInternet; }
        }

        public static bool IsPCCleanupWindows
        {
            get { return Instance.IsPCCleanupWindows; }
        }

        public static bool IsOptimizeSystemDrive
        {
            get { return Instance.IsOptimizeSystemDrive; }
        }

        public static bool IsOptimizeStartup
        {
            get { return Instance.IsOptimizeStartup; }
        }

        public static bool ScheduledTasksDisabled
        {
            get { return Instance.ScheduledTasksDisabled; }
            set { Instance.ScheduledTasksDisabled = value; }
        }

        /// <summary>
        /// Raw DateTime ticks as a long, unlike the two DateTime properties here; new
        /// DateTime(ticks) turns it back into a date.
        /// </summary>
        public static long ACLastTimeRunTicks
        {
            get { return Instance.ACLastTimeRunTicks; }
            set { Instance.ACLastTimeRunTicks = value; }
        }

        public static string SelectedTheme
        {
            get { return Instance.SelectedTheme; }
            set { Instance.SelectedTheme = value; }
        }

        public static bool ShowInstallSystemShieldDialog
        {
            get { return Instance.ShowInstallSystemShieldDialog; }
            set { Instance.ShowInstallSystemShieldDialog = value; }
        }

        public static bool DontShowCloseConfirmationTip
        {
            get { return Instance.DontShowCloseConfirmationTip; }
            set { Instance.DontShowCloseConfirmationTip = value; }
        }

        public static bool HideTrialProducts
        {
            get { return Instance.HideTrialProducts; }
            set { Instance.HideTrialProducts = value; }
        }

        /// <summary>
        /// The reload goes to the one shared store, so every caller of this class sees the reloaded
        /// values.
        /// </summary>
        public static void ReloadData()
        {
            Instance.ReloadData();
        }

        /// <summary>
        /// Handlers attach to the shared store itself; unless removed with the same delegate, the
        /// store keeps that delegate and its target alive for the life of the process.
        /// </summary>
        public static event EventHandler<string> PropertyChanged
        {
            add { Instance.PropertyChanged += value; }
            remove { Instance.PropertyChanged -= value; }
        }

        public static bool ShowProgressACAnalysis
        {
            get { return Instance.ShowProgressACAnalysis; }
            set { Instance.ShowProgressACAnalysis = value; }
        }

        public static bool ShowProgressACRepairs
        {
            get { return Instance.ShowProgressACRepairs; }
            set { Instance.ShowProgressACRepairs = value; }
        }

        public static DateTime LastAnalyzeRunTime
        {
            get { return Instance.LastAnalyzeRunTime; }
            set { Instance.LastAnalyzeRunTime = value; }
        }

        public static bool PromptBeforeRepair
        {
            get { return Instance.PromptBeforeRepair; }
            set { Instance.PromptBeforeRepair = value; }
        }

        public static bool DisplaySummaryAfterRepair
        {
            get { return Instance.DisplaySummaryAfterRepair; }
            set { Instance.DisplaySummaryAfterRepair = value; }
        }
    }
}
