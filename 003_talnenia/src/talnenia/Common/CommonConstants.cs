/*
 * Holds the shared names, identifiers, paths and timing values that the rest of the program reads
 * through static members. Nothing here runs logic beyond field initialization. Several names are
 * assembled from the GUID fields when the class is first used, so those values depend on the
 * declaration order within the class. All fields except the const and readonly ones are writable
 * statics, so any code in the process can reassign them and every later reader sees the change.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Management;
using System.ServiceProcess;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Security.Principal;

namespace talnenia.Common
{
    /// <summary>
    /// Static initializers run top to bottom, so a field built from another field must be declared
    /// after it.
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>
        /// Being const, this value is copied into every assembly that reads it at compile time,
        /// unlike the static fields below.
        /// </summary>
        public const string CompanyName = "Selsarex" ;

        public static string ToolkitCOM = "iologuiencoder";
        public static string ApplicationName = "Selsarex Utility";
        public static string SystemShield = "System Shield";
        public static string WindowsDefender = "Windows Defender";
        public static string WindowsDefenderProtocol = "windowsdefender://";
        public static string ProductName = "Selsarex Utility";
        public static string ProductTitle = "Selsarex Utility";
        public static string NUPProductTitle = "Selsarex Utility Premium";
        public static string NUUProductTitle = "Selsarex Utility Ultimate";
        public static string TrayIconName = "tray_nu.exe";
        public static string ByePass = "bypass";
        public static string TaskRoot = "Selsarex";

        /// <summary>
        /// The GUID strings below are kept as plain text, and each one is read and compared exactly
        /// as written.
        /// </summary>
        public static string ApplicationGuid = "{7bcbaf50-3991-4b58-bb32-316151ec5b7a}";
        public static string ApplicationGuidAC = "{81921a84-b091-41bf-a848-bff80c68b478}";
        public static string SSTrayAppGuid = "{d564cf6d-01c2-4aea-9044-e464c9611f89}";
        public static string SystemShieldGuid = "{9857fb20-4da7-425b-a64e-6d62e29f3bd6}";
        /// <summary>
        /// These two are written without braces' hyphens, unlike the other GUIDs, so a text
        /// comparison against a hyphenated form of the same GUID would not match.
        /// </summary>
        public static string CyrenGuid64 = "{93617251049342E5B40D75D3166C6193}";
        public static string CyrenGuid32 = "{0C9372B7CF544E89811FA084403776FD}";
        public static string InstallerGuid = "{d0eebff0-6761-47bd-8e1b-807dc31e69b7}";

        public static string ActiveBridgeApplicationName = "SmarterTools";
        public static string ActiveBridgeApplicationGuid = "{b3a77c5c-5c2e-49e0-8ec8-209c784b6dfc}";

        public static string ActivePanelApplicationGuid = "{bc9a20d2-2ccc-47bd-8436-76c93e7c24ac}";

        /// <summary>
        /// The Global\ prefix places a named kernel object in the namespace shared by all sessions,
        /// and Local\ places it in the caller's session only. Verbatim @"Global\..." and escaped
        /// "Global\\..." both produce a single backslash.
        /// </summary>
        public static string GLOBAL_ActiveBridgeLicensingEvent = @"Global\GLOBAL_ActiveBridgeLicensingEvent";
        public static string GLOBAL_UpdateStartedEvent = @"Global\GLOBAL_Installer_UpdateStartedEvent";
        public static string GLOBAL_ActivePanelRefreshEvent = @"Global\GLOBAL_Installer_ActivePanelRefreshEvent";
        public static string GLOBAL_ActivePanelPGRefreshEvent = @"Global\GLOBAL_Installer_ActivePanelPGRefreshEvent";
        public static string GLOBAL_ActivePanelBPRefreshEvent = @"Global\GLOBAL_Installer_ActivePanelBPRefreshEvent";
        public static string GLOBAL_SystemShieldInstalledEvent = @"Global\GLOBAL_Installer_SSInstalledEvent";
        public static string GLOBAL_SystemShieldUninstalledEvent = @"Global\GLOBAL_Installer_SSUninstalledEvent";
        public static string GLOBAL_EnergyBoostEvent = @"Global\GLOBAL_Installer_EnergyBoostEvent";
        public static string GLOBAL_UserSettingsUpdateEvent = @"Global\GLOBAL_UserSettingsEvent";
        public static string GLOBAL_AppSettingsUpdateEvent = @"Global\GLOBAL_AppSettingsEvent";
        public static string GLOBAL_AppCloseNotification = @"Global\GLOBAL_AppCloseNotification";
        public static string GLOBAL_ToolSettingsUpdateEvent = "Global\\GLOBAL_ToolSettingsEvent";
        public static string GLOBAL_MKSettingsUpdateEvent = "Global\\GLOBAL_MKSettingsEvent";
        /// <summary>
        /// These readonly names are interpolated once, during type initialization. If
        /// ApplicationGuidAC or ApplicationGuid is reassigned later, these names keep the old GUID.
        /// If these lines were moved above the GUID fields, the GUIDs would still be null and would
        /// interpolate as empty text, for example "Global\GLOBAL__SSTrayAbortEvent".
        /// </summary>
        public static readonly string _SSTrayAbortEvent = $"Global\\GLOBAL_{ApplicationGuidAC}_SSTrayAbortEvent";
        public static readonly string GovernorExitEventGlobal = $"Global\\GLOBAL_{ApplicationGuid}_GovernorExitEvent";
        /// <summary>
        /// The local name sits in the session namespace and carries its own text after the prefix,
        /// so it names a different object from the global exit event.
        /// </summary>
        public static readonly string GovernorExitEventLocal = $"Local\\GLOCAL_{ApplicationGuid}_GovernorExitEvent";
        public static readonly string GLOBAL_CyrenEngineInstallingEvent = $"Global\\GLOBAL_{ApplicationGuidAC}_CyrenEngineInstallingEvent";



        /// <summary>
        /// This is concatenated once, at initialization, giving
        /// "Software\Microsoft\Windows\CurrentVersion\Uninstall\{81921a84-b091-41bf-a848-bff80c68b478}".
        /// Reassigning ApplicationGuidAC afterwards does not update it.
        /// </summary>
        public static string UninstallRegPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + ApplicationGuidAC;
        public static string AutostartRegPath = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// These begin with a backslash, so they are suffixes that get appended to a base folder
        /// rather than complete paths.
        /// </summary>
        public static string BP_CHROME_LOCATION = @"\Google\Chrome\Application\chrome.exe";
        public static string BP_FF_LOCATION = @"\Mozilla Firefox\firefox.exe";
        public static string BP_FF_PLUGIN_NAME = "ACExchange.ff.signed.xpi";


        public static string WebPostingPipe = "ACWebPosting";
        public static string MessagingNamedPipe = "ACMessaging_NP";

        /// <summary>
        /// The %ALLUSERSPROFILE% token is not expanded here. The string has to go through
        /// environment-variable expansion before it can be used as a file path.
        /// </summary>
        public static string AVLogFile = "%ALLUSERSPROFILE%\\AVAnalysis.log";

        /// <summary>
        /// Like the browser locations, this is a relative suffix with a leading backslash that is
        /// meant to follow a base directory.
        /// </summary>
        public static string AVEngineMSI = "\\Support\\Alvovio_anti-virus_engine-nu.msi";

        public static string AppExecutableName = "ac_customer_care.exe";

        public static string IsFree = "isfree";

        /// <summary>
        /// These are numeric codes that readers compare against. Changing one changes which result
        /// matches.
        /// </summary>
        public static int EmailValidationFailed = 11;
        public static int EmailMismatchErrorCode = 21;
        /// <summary>
        /// These mode strings are matched as literal text, so their spelling and case must stay
        /// consistent with wherever they are compared.
        /// </summary>
        public static string ActiveSyncMode = "sync1";
        public static string ActiveMessengerMode = "sync2";
        public static string ActiveReporterMode = "sync3";
        public static string BrabeviaInstallMode = "sync4";
        public static string BrabeviaReadyMode = "sync5";
        public static string BrabeviaWelcomeMode = "sync6";
        public static string ActiveBrigdeFullAboutMode = "allbridgemode";

        public static string AutomationGuid = "{CCE72000-4444-4444-4444-000000000001}";


        // Browser Names
        public static string BrowserNameChrome = "chrome";
        public static string BrowserNameFirefox = "firefox";
        public static string BrowserNameEdge = "edge";
        public static string BrowserNameOldEdge = "Microsoft Edge";
        public static string BrowserNameIExplorer = "Internet Explorer";
        public static string BrowserNameOpera = "opera";


        // ActiveCare Regketys
        public static  string RegIsFirstRun = "IsFirstRun";
    }

    /// <summary>
    /// Holds scheduled-task names, descriptions and repetition timings. The names are plain
    /// strings, so renaming one leaves any task already registered under the old name in place.
    /// </summary>
    public static class TaskSchedulerConstants
    {
        public static string SmartUpdaterScheduledTaskDesc = "Scheduling task to check for update";
        /// <summary>
        /// TimeSpan.FromHours(20) equals 20 hours, or 72,000 seconds.
        /// </summary>
        public static TimeSpan SmartUpdaterScheduledTaskRepetitionInterval = TimeSpan.FromHours(20);

        public static string SchedulerCheckForUpdate = "ScheduledCheckForUpdate";
        public static string AppCheckForUpdate = "AppCheckForUpdate";
        public static string ManualCheckForUpdate = "ManualCheckForUpdate";

        public static string AVDefsDownloadScheduledTaskName = "Selsarex Utility AutomaticAVDefDownload";
        public static string AVDefsDownloadScheduledTaskDesc = "Scheduling task to Download Engine with Definitions";
        /// <summary>
        /// This is a three-hour interval, which gives eight repetitions in a 24-hour day.
        /// </summary>
        public static TimeSpan AVDefsDownloadScheduledTaskRepetitionInterval = TimeSpan.FromHours(3);
        public static string AVDefs = "avdefs";

        public static string TUDsDownloadScheduledTaskName = "Selsarex Utility AutomaticTUDsDownload";

        public static string ActiveCareScheduledTaskName = "Selsarex Utility AutomaticAC";
        public static string ActiveCareScheduledTaskDesc = "Scheduling task to start program guard task";
        public static string ActiveCareActionExecArgs = "-minimized";
        public static TimeSpan ActiveCareScheduledTaskRepetitionInterval = TimeSpan.FromHours(3);
        /// <summary>
        /// This two-hour idle duration is shorter than the three-hour repetition interval above it.
        /// </summary>
        public static TimeSpan ActiveCareIdleDuration = TimeSpan.FromHours(2);

        public static string ToasterScheduledTaskName = "Notification_Gateway";
        public static string ToasterScheduledTaskDesc = "Scheduling task to start NU Notification Gateway Process";

        public static string ReporterScheduledTaskName = "NotificationReporter";
        public static string ReporterScheduledTaskDesc = "Scheduling task to start NU Notification Reporter Process";

        public static string ToasterActionExecutableName = "notification_gateway.exe";
        public static TimeSpan ToasterScheduledTaskRepetitionInterval = TimeSpan.FromHours(21);

        public static string SSScheduledTaskName = "Selsarex Utility AutomaticSS";
        public static string SSScheduledTaskDesc = "<Place Holder> This is for future";
        public static string SSActionExecutableName = "ss_tray.exe";
        /// <summary>
        /// FromHours(0) gives TimeSpan.Zero, so this task carries no positive repetition interval.
        /// </summary>
        public static TimeSpan SSScheduledTaskRepetitionInterval = TimeSpan.FromHours(0);

        public static string GovernorScheduledTaskName = "Selsarex Utility AutomaticGovernor";

        public static string PrivacyGuardianFilterTaskName = "MaskingFilterSchedule";

        public static string BrabeviaSetTask = "Selsarex Utility AutomaticTrayNU";
        public static string BrabeviaSetTaskDesc = "<Place Holder> This is for future";

        public static string BrabeviaReadyTask = "Selsarex Utility BrabeviaReadyTask";
        public static string BrabeviaReadyTaskDesc = "Scheduling task to run in brabevia mode after every reboot";
    }
}
