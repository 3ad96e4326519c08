/*
 * Drives a two-stage scan, a network analysis followed by a process analysis, and exposes the
 * results, progress and a confirm-then-terminate flow to bound WPF views. The scan command clears
 * old results on the dispatcher and queues PerformToolAction on a thread-pool task. The two tool
 * models report back through events wired in Init, and the handlers marshal them to the dispatcher
 * to set TotalProgress and IsProgressState. Setting PAToolResult rebuilds the two observable
 * process lists, which termination later prunes by process ID. _isCanceled is shared between the
 * cancel command and the worker, and the worker checks it only between the two analyses.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using SMCommon;
using SM.Tools.Wizards.ViewModels;
using talnenia.Common;
using Settings = talnenia.Common.Settings;
using talnenia.Infrastructure;
using talnenia.SDKModels;

 
namespace SystemMechanic.Tools.ViewModels
{
    /// <summary>
    /// Shared creation makes the MEF container hand out one instance, so the result lists, the
    /// selected process and the cancel flag persist for every importer.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(ProcessScannerViewModel))]
    public class ProcessScannerViewModel : BindableBase
    {
        #region Private Members

        IEventAggregator _EventAggregator;
        /// <summary>
        /// Holds the item picked by TerminateProcessClicked until TerminateProcess handles the
        /// dialog's answer and resets it to null.
        /// </summary>
        PAProcessItem _processItem = null;
        bool _isCanceled;
        /// <summary>
        /// Starts as an already completed task, so the first scan's continuation runs at once
        /// instead of waiting on anything.
        /// </summary>
        Task _scanWorker = Task.CompletedTask;
                                 
        #endregion Private Members

        #region Commands
        public ICommand ProcessScanCommand { get; set; }

        public ICommand ProcessCancelCommand { get; set; }

        public ICommand ExitButtonCommand { get; set; }
        public ICommand TerminateProcessCommand { get; set; }

        #endregion

        #region Constructor
        [ImportingConstructor]
        public ProcessScannerViewModel(WizardParentViewModel wizardParentViewModel, IEventAggregator eventAggregator)
        {
            _EventAggregator = null;
            _processItem = null;
            _isCanceled = false;
            _exitButtonEnabled = true;
            // Any failure below is logged and swallowed, so construction still succeeds, and
            // NAToolModel or PAToolModel may stay null if Init did not finish.
            try
            {
                //EventAggregator
                _EventAggregator = eventAggregator;
                _EventAggregator.GetEvent<ProcessScannerSelectedEvent>().Subscribe(OnViewLoadedEvent);

                //UI Button commnads.
                ProcessScanCommand = new DelegateCommand(ProcessScanButtonClicked);
                ProcessCancelCommand = new DelegateCommand(ProcessCancelButtonClicked);
                ExitButtonCommand = new DelegateCommand(ExitButtonCommandClicked);
                TerminateProcessCommand = new DelegateCommand<object>(TerminateProcess);

                // Must run before any scan or cancel command, because those dereference the tool
                // models it creates.
                Init();

                IsProgressState = false;
                NoItemsFound = false;
                ExitButtonEnabled = true;
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }
        #endregion

        #region Private Method

		/// <summary>
		/// Re-raises the two state properties so a freshly shown view rebinds them, then restores
		/// LastAnalyzed from the saved run time. Ticks &gt; 0 skips the default DateTime, so with
		/// no saved run the text keeps its previous value.
		/// </summary>
		private void OnViewLoadedEvent(object toolId)
		{
			OnPropertyChanged(() => IsProgressState);
			OnPropertyChanged(() => NoItemsFound);

            if (Settings.UserData.LastPortScanAnalyzeRunTime.Ticks > 0)
                LastAnalyzed = Settings.UserData.LastPortScanAnalyzeRunTime.ToString();
		}

        /// <summary>
        /// First step of termination: remembers the matching list item and opens the confirmation,
        /// whose answer comes back through TerminateProcessCommand. A pid found in neither list
        /// stores null, and TerminateProcess then only closes the dialog.
        /// </summary>
        public void TerminateProcessClicked(int pid)
        {
            if (PAToolModel == null)
                return;

            _processItem = FindProcessItem(pid);
            ShowConfirmTerminationDialog = true;
        }

        /// <summary>
        /// Looks in AllProcesses first and falls back to MaliciousProcesses, so a pid present in
        /// both lists resolves to the AllProcesses item.
        /// </summary>
        PAProcessItem FindProcessItem(int pid)
        {
            var item = AllProcesses.FindItem(pid);
            if (item != null)
                return item;

            return MaliciousProcesses.FindItem(pid);
        }

        /// <summary>
        /// Command target for the confirmation; only a parameter whose string is "ok" leads to
        /// Repair. The item leaves both lists only if no live process with its ID remains
        /// afterwards, so a process that survives Repair keeps its rows.
        /// </summary>
        void TerminateProcess(object obj)
        {
            if (PAToolModel != null && _processItem != null)
            {
                if (obj.ToString().Equals("ok"))
                {
                    PAToolModel.Repair(_processItem);

                    if(FindProcess(_processItem.ProcessID) == null)
                        RemoveProcess(_processItem.ProcessID);
                }
            }

            // Reset on every path, including a declined dialog, so a later confirmation cannot act
            // on a stale selection.
            _processItem = null;
            ShowConfirmTerminationDialog = false;
        }

        private void RemoveProcess(int pid)
        {
            AllProcesses?.RemoveItemByPID(pid);
            MaliciousProcesses?.RemoveItemByPID(pid);
        }

        /// <summary>
        /// Scans all running processes for the pid and returns it only if HasExited is false. If
        /// HasExited throws, the exception is swallowed and the loop breaks, so that process is
        /// reported as null, the same as one that has gone.
        /// </summary>
        private Process FindProcess(int pid)
        {
            var processList = Process.GetProcesses();
            foreach (var proc in processList)
                if (proc.Id == pid)
                {
                    try
                    {
                        if (!proc.HasExited)
                            return proc;
                    }
                    catch { }

                    break;
                }

            return null;
        }

        private void ExitButtonCommandClicked()
        {
            talnenia.Infrastructure.AppContext.DisplayPreviousView();
        }
        /// <summary>
        /// The flag is raised first so a worker sitting between the two analyses skips the process
        /// stage. The model cancels run on this thread, while the UI reset is queued to the
        /// dispatcher.
        /// </summary>
        private void ProcessCancelButtonClicked()
        {
            _isCanceled = true;
            NAToolModel.Cancel();
            PAToolModel.CancelAction(2000);

            TotalProgress = 0;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(delegate {
                IsProgressState = false;

                if (NAToolResult != null && NAToolResult.PortStatList != null)
                    NAToolResult.PortStatList.Clear();

                if (PAToolResult != null && PAToolResult.ProcessList != null)
                    PAToolResult.ProcessList.Clear();

            }));
        }


        /// <summary>
        /// Clearing is queued at Background priority while the worker starts right away, so the
        /// clear can run after the worker has begun.
        /// </summary>
        private void ProcessScanButtonClicked()
        {
            TotalProgress = 0;

            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(delegate () {

                if (NAToolResult != null && NAToolResult.PortStatList != null)
                    NAToolResult.PortStatList.Clear();

                if (PAToolResult != null && PAToolResult.ProcessList != null)
                    PAToolResult.ProcessList.Clear();

            }));

			// Reset before queuing, so a cancel from an earlier run does not stop this one.
			_isCanceled = false;
			StartToolActionThread();
        }

        /// <summary>
        /// Runs on a thread-pool thread. After a canceled network stage it returns early, leaving
        /// PAToolResult, LastAnalyzed, NoItemsFound and the saved run time untouched.
        /// </summary>
        private void PerformToolAction()
        {
            NoItemsFound = false;

            NAToolResult = NAToolModel.AnalyzeNetwork(false);
			if (_isCanceled)
				return;

			PAToolResult = PAToolModel.Analyze();

			// The saved time is what OnViewLoadedEvent shows again the next time the view is
			// selected.
			Settings.UserData.LastPortScanAnalyzeRunTime = DateTime.Now;
			LastAnalyzed = DateTime.Now.ToString();

            // True only when all three lists exist and are empty. A null list counts as not empty
            // and keeps NoItemsFound false.
            NoItemsFound = (NAToolResult.PortStatList != null && NAToolResult.PortStatList.Count == 0) && 
                (PAToolResult.ProcessList != null && PAToolResult.ProcessList.Count == 0) &&
                (PAToolResult.DeceptorsList != null && PAToolResult.DeceptorsList.Count == 0);
        }

        /// <summary>
        /// async void: the caller gets control back at the first await and never sees exceptions,
        /// so they are logged here.
        /// </summary>
        async void StartToolActionThread()
        {
            try
            {
               // PerformToolAction runs on a worker thread, so its property sets raise change
               // notifications off the UI thread; exceptions land in the catch below because the
               // task is awaited.
               // A scan asked for before the previous worker has returned runs after it, so two
               // never run at once on the same tool models.
               _scanWorker = _scanWorker.ContinueWith(previous => PerformToolAction(), TaskScheduler.Default);
               await _scanWorker;
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
		}

        /// <summary>
        /// Only the network model reports a begin and only the process model reports an end, so
        /// IsProgressState turns true when the network stage starts and false when the process
        /// stage finishes. Both models feed progress into the same handler.
        /// </summary>
        private void Init()
        {
            NAToolModel = new NetworkAnalyzerToolModel(Paths.DataFileCachePath);
            NAToolModel.OnActionBegin += new ToolActionEventHandler(OnActionStarted);
            NAToolModel.OnActionProgress += new ToolProgressEventHandler(OnActionProgress);

            PAToolModel = new ProcessAnalyzerToolModel(Paths.DataFileCachePath);
            PAToolModel.OnActionEnd += new ToolActionEventHandler(OnActionFinished);
            PAToolModel.OnActionProgress += new ToolProgressEventHandler(OnActionProgress);
        }

        private void OnActionProgress(object sender, ProgressEventArgs e)
        {
            // Maps each stage onto half of the bar: the network model fills 0 to 50 and any other
            // sender fills 50 to 100. For example, 60 from the network gives 30, and 60 from the
            // process model gives 30 + 50 = 80.
            int percentageComplete = e.Completed / 2;
            if (!(sender is NetworkAnalyzerToolModel) )
                percentageComplete += 50;

			// Progress events come from the worker thread, so the computed value is captured here
			// and assigned on the dispatcher.
			System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(delegate {
				TotalProgress = percentageComplete;
			}));
		}

		private void OnActionFinished(object sender, ActionEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(delegate () {

                IsProgressState = false;
            }));
		}

		private void OnActionStarted(object sender, ActionEventArgs e)
		{
			System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(delegate () {

                IsProgressState = true;
			}));
		}

        #endregion

        #region Public Properties

        private bool _noItemsFound;
        public bool NoItemsFound
        {
            get { return _noItemsFound; }
            set
            {
                SetProperty(ref _noItemsFound, value, () => NoItemsFound);
            }
        }
        private string _lastAnalyzedText;
        public string LastAnalyzed 
        {
            get { return _lastAnalyzedText; }
            set {
                SetProperty(ref _lastAnalyzedText, value, () => LastAnalyzed);
            } 
        }

        private NetworkAnalyzerToolResult _naToolResult;
        public NetworkAnalyzerToolResult NAToolResult
        {
            get { return _naToolResult; }
            set
            {
                SetProperty(ref _naToolResult, value, () => NAToolResult);
            }
        }

        private NetworkAnalyzerToolModel _nAToolModel;
        public NetworkAnalyzerToolModel NAToolModel
        {
            get { return _nAToolModel; }
            set
            {
                SetProperty(ref _nAToolModel, value, () => NAToolModel);
            }
        }

        private ProcessAnalyzerToolResult _paToolResult;
        public ProcessAnalyzerToolResult PAToolResult
        {
            get { return _paToolResult; }
            set
            {
                SetProperty(ref _paToolResult, value, () => PAToolResult);

                // Every assignment rebuilds both observable lists from the new result, replacing
                // any rows that termination removed. value is dereferenced here, so it must not be
                // null.
                AllProcesses = new ObservableProcessList(value.ProcessList);
                MaliciousProcesses =  new ObservableProcessList(value.DeceptorsList);
            }
        }

        private ObservableProcessList _allProcesses;
        public ObservableProcessList AllProcesses
        {
            get { return _allProcesses; }
            set
            {
                SetProperty(ref _allProcesses, value, () => AllProcesses);
            }
        }

        private ObservableProcessList _maliciousProcesses;
        public ObservableProcessList MaliciousProcesses
        {
            get { return _maliciousProcesses; }
            set
            {
                SetProperty(ref _maliciousProcesses, value, () => MaliciousProcesses);
            }
        }
        private ProcessAnalyzerToolModel _pAToolModel;
        public ProcessAnalyzerToolModel PAToolModel
        {
            get { return _pAToolModel; }
            set
            {
                SetProperty(ref _pAToolModel, value, () => PAToolModel);
            }
        }
        private int _totalProgress;
        /// <summary>
        /// Runs from 0 to 100, as combined by OnActionProgress from the two stages, and both scan
        /// and cancel reset it to 0.
        /// </summary>
        public int TotalProgress
        {
            get { return _totalProgress; }
            set
            {
                SetProperty(ref _totalProgress, value, () => TotalProgress);
            }
        }
        private bool _exitButtonEnabled;
        public bool ExitButtonEnabled
        {
            get { return _exitButtonEnabled; }
            set
            {
                SetProperty(ref _exitButtonEnabled, value, () => ExitButtonEnabled);
            }
        }

        /// <summary>
        /// True from the network stage's begin event until the process stage's end event, or until
        /// cancel sets it to false.
        /// </summary>
        private bool _isProgressState;
        public bool IsProgressState
        {
            get { return _isProgressState; }
            set
            {
                SetProperty(ref _isProgressState, value, () => IsProgressState);
            }
        }

        /// <summary>
        /// Set by TerminateProcessClicked and cleared by every TerminateProcess call, whatever the
        /// answer was.
        /// </summary>
        private bool _showConfirmTerminationDialog;
        public bool ShowConfirmTerminationDialog
        {
            get { return _showConfirmTerminationDialog; }
            set
            {
                SetProperty(ref _showConfirmTerminationDialog, value, () => ShowConfirmTerminationDialog);
            }
        }

        #endregion
    }
}
