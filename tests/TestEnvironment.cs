using System;
using System.IO;
using Microsoft.Win32;
using talnenia.Common;
using Xunit;

namespace tests.Talnenia
{
    /// <summary>
    /// One temp app-data folder for the whole collection (the settings stores are per-process
    /// singletons), and removal of the HKLM keys the code writes when they were not there before.
    /// </summary>
    public class TalneniaEnvironment : IDisposable
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "talnenia-tests-" + Guid.NewGuid().ToString("N"));
        readonly bool registryExisted;

        static TalneniaEnvironment()
        {
            // The program's folders, moved from the machine's app-data folder to Root.
            TalneniaFolderPaths.AppDataFolder = TalneniaFolderPaths.AppDataFolder.Replace(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.Combine(Root, "AppData"));
            TalneniaFolderPaths.AppDataProductFolder = Path.Combine(TalneniaFolderPaths.AppDataFolder, "SystemMechanic");
            TalneniaFolderPaths.LogsFolder = Path.Combine(Root, "Logs");
            TalneniaFolderPaths.UpdaterFolder = Path.Combine(Root, "Updater");
            Directory.CreateDirectory(TalneniaFolderPaths.AppDataProductFolder);
        }

        public TalneniaEnvironment()
        {
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = hklm.OpenSubKey(@"SOFTWARE\talnenia"))
            {
                registryExisted = key != null;
            }
        }

        public void Dispose()
        {
            if (!registryExisted)
            {
                using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    hklm.DeleteSubKeyTree(@"SOFTWARE\talnenia", false);
                }
            }
            try { Directory.Delete(Root, true); } catch { }
        }
    }

    [CollectionDefinition("Talnenia")]
    public class TalneniaCollection : ICollectionFixture<TalneniaEnvironment>
    {
    }
}
