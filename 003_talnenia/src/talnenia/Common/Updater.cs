/*
 * Installs an update on a BackgroundWorker and signals progress through events. Run stores the
 * manual flag and starts the worker; Start raises Started, logs, and hands the entitlement
 * force-update flag and the manual flag to a Relocator. An install exception is logged and raised
 * as Failed, and the completion callback then raises Completed either way.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using talnenia.Controller;

namespace talnenia.Common
{
    public class Updater: IDisposable
    {
        public delegate void InstallerAction();
        public delegate void InstallerFailureAction(string error);
        public event InstallerAction Started;
        public event InstallerAction Completed;
        public event InstallerFailureAction Failed;

        private readonly BackgroundWorker worker;

        private bool _isManualUpdate = false;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Updater()
        {
            worker = new BackgroundWorker();
            worker.DoWork += Start;
            worker.RunWorkerCompleted += Complete;
            worker.WorkerReportsProgress = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsNewVersionAvailable()
        {
            return EntitlementController.ActiveProduct.IsNewVersionAvailable;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Run(bool manualUpdate)
        {
            // Written before the worker starts and read later on the worker thread; a second Run
            // while the worker is still busy makes RunWorkerAsync throw.
            this._isManualUpdate = manualUpdate;
            worker.RunWorkerAsync();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Start(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so Started handlers run there too; an exception here is
            // outside the catch in InstallUpdates and only reaches the completion arguments.
            Started?.Invoke();
            UpdaterUtil.Log("Download Started!");
            // check if there's anything to install.
            InstallUpdates();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Complete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Also fires after Failed, so Completed alone does not mean success.
            Completed?.Invoke();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InstallUpdates()
        {
            try
            {
                var relocator = new Relocator(EntitlementController.IsForceUpdate, this._isManualUpdate);
                relocator.InstallUpdates();                
            }
            catch (Exception ex)
            {
                UpdaterUtil.Log("Exception while installing update", ex);
                Failed?.Invoke(ex.Message);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            worker?.Dispose();
        }
    }
}
