namespace talnenia.Defines
{
    public static class DefaultValues
    {
        public static string talneniaUpdaterExeFileName = "talneniaUpdater.exe";
        // Placeholder uninstall GUIDs (the product codes are not in the repository).
        public static string SMUninstallGUID = "{00000000-0000-0000-0000-000000000001}";
        public static string SMUDUninstallGUID = "{00000000-0000-0000-0000-000000000002}";
        public static string MKUninstallGUID = "{00000000-0000-0000-0000-000000000003}";
        public static string NUUninstallGUID = "{00000000-0000-0000-0000-000000000004}";
        // Batch scripts Relocator writes next to the downloaded updater: {0} is the updater path,
        // {1} the SmartUpdaterConstants verb.
        public static string InstallUpdateBatchScript = "@echo off\r\nstart \"\" \"{0}\" {1}\r\n";
        public static string ForceInstallUpdateBatchScript = "@echo off\r\nstart \"\" /wait \"{0}\" {1} force\r\n";
    }
}
