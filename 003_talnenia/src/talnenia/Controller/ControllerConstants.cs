/*
 * Shared names, paths, tool identifiers, numeric limits and small data shapes for the controller
 * layer. The two static classes hold public mutable static fields that are filled in their static
 * constructors. Those constructors run before the first access to their class, so readers never
 * see the fields unset unless other code writes to them. WebRequestParam and AboutInfo are plain
 * property bags. ControllerLogging sends messages on to CommonUtil.Log.
 */
using talnenia.Common;

namespace talnenia.Controller
{
    public static class ControllerConstants
    {
        public static string SettingsDatabaseName;
        public static string MUTEX;
        public static string ToolDataFileName;
        public static string MKDataFileName;
        public static string AppDataFileName;
        public static string UndoFileName;
        public static string AppDatabaseName;
        public static string UserDatabaseName;
        public static string HistoryFileName;
        public static string UserHomePageFileName;
        public static string NetshExe;
        public static string Socket_Reset;
        public static string Socket_IPReset;
        public static string Background;
        public static string BackgroundColor;
        public static string TUDsUploadDate;
        public static int TudsDefaultFrequency;
        public static string HostUrl;
        public static string AppSize;
        public static string AppSize_Classic;
        public static string AppSize_Modern;
        public static string Name_Column;
        public static string Value_Column;
        public static string Data_Column;
        public static string SafetyNetPrefix;
        public static int HistoryLimit;
        public static string PostUrlRequest;
        public static string CrossProcessEventName;
        public static string SSTrayRTPEvent;

        public static string SystemMechanicToolId;
        public static string AppUpdateToolId;
        public static string EntitlementToolId;
        public static string AVDefsToolId;
        public static string TUDsDefsToolId;

        public static string SystemShieldToolId;
        public static string PrivacyGuardianToolId;
        public static string MalwareKillerToolId;

        public static int TrialPeriodOrangeDays;
        public static int TrialPeriodRedDays;

        public static string InternetCleanerToolID;
        public static string WindowsCleanerToolID;
        public static string RegCleanerToolID;
        public static string MemoryMechanicToolID;
        public static string DiskDefragToolID;
        public static string SecurityOptimizerToolID;
        public static string RepairConnectionToolID;
        public static string NetBoosterToolID;
        public static string StartupOptimizerToolID;
        public static string MalwareKillerToolID;
        public static string Language;
        public static string ProductVersion;
        /// <summary>
        /// The fields are not readonly, so a later assignment from any code replaces the value for
        /// the whole process.
        /// </summary>
        static ControllerConstants()
        {
            SettingsDatabaseName = "Settings";
            // Prefix of the settings stores' file mutex names, as UserData's "Global\\SM_" lock.
            MUTEX = "Global\\SM_";
            ToolDataFileName = "ToolDataTemplate.txt";
            MKDataFileName = "MKDataTemplate.txt";
            AppDataFileName = "AppDataTemplate.txt";
            UndoFileName = "undo.txt";
            // Relative paths with forward slashes: this one sits under "data/" and the user
            // database path does not, though both include RVT_HOME.
            AppDatabaseName = "data/RVT_HOME/isc.db";
            UserDatabaseName = "RVT_HOME/ISD.db";
            HistoryFileName = "History.json";
            UserHomePageFileName = "User_HomePage.htm";
            NetshExe = "netsh.exe";
            // These two hold whole command lines that start with the executable name, while
            // NetshExe holds only the executable file name.
            Socket_Reset = "netsh winsock reset";
            Socket_IPReset = "netsh int ip reset";
            Background = "data/RVT_HOME/br.jpg";
            BackgroundColor = "data/RVT_HOME/cd.jpg";
            TUDsUploadDate = "history";
            TudsDefaultFrequency = 7;
            HostUrl = "http://worker.updates.example";
            // Key whose stored value is expected to be one of the two strings assigned just below
            // it.
            AppSize = "app_size";
            AppSize_Classic = "classic";
            AppSize_Modern = "modern";
            // Column names used with the Name, Value and Data column fields, kept apart from the
            // table names in ControllerTables.
            Name_Column = "name";
            Value_Column = "value";
            Data_Column = "data";
            SafetyNetPrefix = "SN_";
            // Plain count with no unit attached in this class.
            HistoryLimit = 200;
            PostUrlRequest = "PostUrlRequest";
            CrossProcessEventName = "SafetyNetCrossprocessEvent";
            SSTrayRTPEvent = "SafetyNetTrayRTPEvent";
            SystemMechanicToolId = "Total_Registry_Cleaner";
            AppUpdateToolId = "AppUpdate";
            EntitlementToolId = "Entitlement";
            AVDefsToolId = "AVDefs";
            TUDsDefsToolId = "TUDsDefs";
            SystemShieldToolId = "Antivirus";
            PrivacyGuardianToolId = "Privacy_Guardian";
            MalwareKillerToolId = "Adware_Detector";
            // Two day counts in which the first, 30, is larger than the second, 7.
            TrialPeriodOrangeDays = 30;
            TrialPeriodRedDays = 7;
            InternetCleanerToolID = "InternetCleaner";
            WindowsCleanerToolID = "WindowsCleaner";
            RegCleanerToolID = "RegistryCleaner";
            MemoryMechanicToolID = "Memory_Mechanic";
            DiskDefragToolID = "Disk_Defrag";
            SecurityOptimizerToolID = "Security_Optimizer";
            RepairConnectionToolID = "Repair_Connection";
            NetBoosterToolID = "Net_Booster";
            StartupOptimizerToolID = "Startup_Optimizer";
            // Holds the same value as MalwareKillerToolId, and the two field names differ only in
            // the case of the final letter, so either one yields "Adware_Detector".
            MalwareKillerToolID = "Adware_Detector";
            Language = "Language";
            ProductVersion = "ProductVersion";
        }
    }

    /// <summary>
    /// Table and key column names, filled in by the static constructor on first access like the
    /// fields of ControllerConstants.
    /// </summary>
    public static class ControllerTables
    {
        public static string TableId;
        public static string HomePageTable;
        public static string UserDataTable;
        public static string HistoryTable;
        public static string UserSettingsTable;

        static ControllerTables()
        {
            TableId = "id";
            HomePageTable = "HomePageData";
            UserDataTable = "UserData";
            HistoryTable = "History";
            UserSettingsTable = "UserSettings";
        }
    }

    /// <summary>
    /// Carries a request's target, body and content type as three strings, each of which stays null
    /// until it is set.
    /// </summary>
    public class WebRequestParam
    {
        public string Url { get; set; }
        public string Data { get; set; }
        public string ContentType { get; set; }
    }

    /// <summary>
    /// The expiry is kept twice, as a ticks value in string form and as display text, and the time
    /// left appears both as an int day count and as a string.
    /// </summary>
    public class AboutInfo
    {
        public string SerialNumber { get; set; }
        public string ExpiryDateTicks { get; set; }
        public string ExpiryDate { get; set; }
        public int DaysRemaining { get; set; }
        public string TimeRemaining { get; set; }
        public string ServiceStatus { get; set; }
        public bool IsOngoing { get; set; }
        public bool IsExpired { get; set; }
    }

    public class ControllerLogging
    {
        /// <summary>
        /// Only the message is forwarded, with an empty second argument and "ControllerLogging" as
        /// the third. Category and priority are not passed on, so calls that differ only in those
        /// produce the same CommonUtil.Log call.
        /// </summary>
        public void Log(string message, LogCategory category, LogPriority priority)
        {
            Common.CommonUtil.Log(message, "", "ControllerLogging");
        }
    }
}
