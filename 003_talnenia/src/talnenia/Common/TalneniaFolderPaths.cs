using System;
using System.IO;
using System.Reflection;

namespace talnenia.Common
{
    /// <summary>
    /// Folder and file locations. Like ControllerConstants, the fields are set once in the static
    /// constructor and are not readonly.
    /// </summary>
    public static class TalneniaFolderPaths
    {
        public static string AppDataFolder;
        public static string AppDataProductFolder;
        public static string AppLocation;
        public static string ExecutableFullName;
        public static string SDKFolderPath;
        public static string UpdaterFolder;
        public static string LogsFolder;
        public static string SystemMechanicExecutableName;
        public static string DSLinuxISOFile;

        static TalneniaFolderPaths()
        {
            // Ends with a separator, unlike the other folders; Path.Combine copes with that, and
            // code that concatenates strings onto it relies on it.
            AppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "talnenia") + Path.DirectorySeparatorChar;
            AppDataProductFolder = Path.Combine(AppDataFolder, "SystemMechanic");
            AppLocation = AppDomain.CurrentDomain.BaseDirectory;
            // GetEntryAssembly is null when the entry point is unmanaged; the field is then empty
            // rather than null.
            ExecutableFullName = Assembly.GetEntryAssembly()?.Location ?? string.Empty;
            SDKFolderPath = Path.Combine(AppLocation, "SDK");
            UpdaterFolder = Path.Combine(AppDataFolder, "Updater");
            LogsFolder = Path.Combine(AppDataProductFolder, "Logs");
            // Reads CommonConstants, so that class is initialized first; the tests launch this
            // file name from the install target.
            SystemMechanicExecutableName = CommonConstants.ApplicationName + ".exe";
            DSLinuxISOFile = Path.Combine(AppDataProductFolder, "DriveScrubberLinux.iso");
        }
    }
}
