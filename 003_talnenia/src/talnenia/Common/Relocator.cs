using System;
using System.Diagnostics;
using System.IO;
using talnenia.Controller;

namespace talnenia.Common
{
    /// <summary>
    /// Downloads the updater from the active product's update URL and starts it through the
    /// install batch script.
    /// </summary>
    public class Relocator
    {
        readonly bool isForceUpdate;
        readonly bool isManualUpdate;

        public Relocator(bool isForceUpdate, bool isManualUpdate)
        {
            this.isForceUpdate = isForceUpdate;
            this.isManualUpdate = isManualUpdate;
        }

        public void InstallUpdates()
        {
            if (!UpdaterUtil.DownloadUpdate(EntitlementController.BaseUpdateUrl))
            {
                throw new InvalidOperationException("Update download failed: " + UpdaterUtil.Error);
            }

            string updaterFile = Path.Combine(TalneniaFolderPaths.UpdaterFolder, SmartUpdaterConstants.talneniaUpdaterFile);
            string verb = isManualUpdate ? SmartUpdaterConstants.ManualCheckForUpdate : SmartUpdaterConstants.AppCheckForUpdate;
            string script = string.Format(isForceUpdate ? SmartUpdaterConstants.ForceInstallUpdateBatchScript : SmartUpdaterConstants.InstallUpdateBatchScript, updaterFile, verb);
            string scriptFile = Path.Combine(TalneniaFolderPaths.UpdaterFolder, "InstallUpdate.bat");
            File.WriteAllText(scriptFile, script);
            Process.Start(new ProcessStartInfo(scriptFile) { UseShellExecute = true, WindowStyle = ProcessWindowStyle.Hidden });
        }
    }
}
