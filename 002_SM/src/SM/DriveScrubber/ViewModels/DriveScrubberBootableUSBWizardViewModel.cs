/*
 * Turns a drive chosen by the user into a bootable drive. It lists eligible drives from a tool
 * analysis, downloads a boot image when the analysis reports none is present, and then runs the
 * tool's repair action to format and install, showing progress and an estimated time remaining. A
 * view-selected event from the event aggregator starts WMI monitoring, creates the tool model and
 * runs the first analysis. Each watcher event, and each failed or cancelled download, runs the
 * analysis again on a worker thread. The Set...State methods keep WizardState and six bound
 * booleans in step so the view shows one stage at a time, while a one-second timer feeds the
 * remaining-time estimate and a shared cancel flag is read when a download or tool action ends.
 */
namespace SM.DriveScrubber.ViewModels
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Threading;
    using Microsoft.Practices.Prism;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.ViewModel;
    using System.Collections.ObjectModel;
    using System.Management;
    using talnenia.Common;
    using talnenia.Controller;
    using talnenia.Infrastructure;
    using talnenia.SDKModels;
    using System.Net;
    using System.Timers;
    using System.ComponentModel;
    using System.Linq;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using global::SystemMechanic.Common;

    /// <summary>
    /// Shared creation policy makes MEF hand the same instance to every importer, so fields such as
    /// ImageDownloaded, ToolModel and the state flags carry over between visits to the view.
    /// </summary>
    [Export(typeof(DriveScrubberBootableUSBWizardViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DriveScrubberBootableUSBWizardViewModel : NotificationObject, IDisposable
    {

        /// <summary>
        /// Internal wizard stage, written only by the Set...State methods; the progress and end
        /// handlers compare against it so a state setter runs once per stage change instead of on
        /// every progress report.
        /// </summary>
        private enum ChoosenForOption
        {
            Initial = 0,
            Formatting = 1,
            Installing = 2,
            Cancelled = 3,
            Completed = 4,
            ImageDownloading = 5
        }

        /// <summary>
        /// One entry in the bound drive list; FormatButtonCommandClicked relies on the first
        /// character of DriveName being the drive letter.
        /// </summary>
        public class EligibleDrive
        {
            public string DriveName { get; set; }
        }

        private IEventAggregator EventAggregator = null;

        private DriveScrubberTool ToolModel = null;

        /// <summary>
        /// Set by Cancel, cleared when Format starts, when the view loads and after a failed or
        /// cancelled download is handled; ToolModel_ActionEnd and client_DownloadFileCompleted read
        /// it to choose between the cancelled and completed paths.
        /// </summary>
        private bool CancelProcess = false;

        /// <summary>
        /// Holds just the one-character drive letter once Format is pressed; it is the drive
        /// argument of the repair call.
        /// </summary>
        private string SelectedDrive = string.Empty;

        private ChoosenForOption WizardState = ChoosenForOption.Initial;

        /// <summary>
        /// One-second timer created anew for each download and for each non-analysis tool action;
        /// its Elapsed handler only increments EtaExecutionTime.
        /// </summary>
        private System.Timers.Timer TimerObj;

        /// <summary>
        /// Whole seconds counted since the last time-remaining estimate; each estimate and
        /// SetInitialState set it back to 0.
        /// </summary>
        private int EtaExecutionTime = 0;

        /// <summary>
        /// Seconds measured over the last interval, multiplied by the percent still to go to
        /// produce the estimate.
        /// </summary>
        private double TimePerStep = 0;

        /// <summary>
        /// Copied from the latest analysis result; when false, Format downloads the boot image
        /// before starting the repair.
        /// </summary>
        private bool ImageDownloaded = false;

        /// <summary>
        /// Created inside StartDownload; Cancel calls CancelAsync on it to abort a transfer in
        /// progress.
        /// </summary>
        private WebClient WCClient = null;

        /// <summary>
        /// Non-null only between StartUSBEventsMonitoring and StopUSBEventsMonitoring or Dispose.
        /// </summary>
        private ManagementEventWatcher WMIWatcher;

        private int _DownloadProgress;

        /// <summary>
        /// Percent reported by the WebClient, 0 to 100; like every bound property here, it raises
        /// PropertyChanged only when the value actually changes.
        /// </summary>
        public int DownloadProgress
        {
            get { return _DownloadProgress; }
            set
            {
                if (_DownloadProgress != value)
                {
                    _DownloadProgress = value;
                    RaisePropertyChanged(() => DownloadProgress);
                }
            }
        }

        private ObservableCollection<EligibleDrive> _EligibleDriveList;

        public ObservableCollection<EligibleDrive> EligibleDriveList
        {
            get { return _EligibleDriveList; }
            set
            {
                if (_EligibleDriveList != value)
                {
                    _EligibleDriveList = value;
                    RaisePropertyChanged(() => EligibleDriveList);
                }
            }
        }

        private bool _IsDriveAvailable;

        public bool IsDriveAvailable
        {
            get { return _IsDriveAvailable; }
            set
            {
                if (_IsDriveAvailable != value)
                {
                    _IsDriveAvailable = value;
                    RaisePropertyChanged(() => IsDriveAvailable);
                }
            }
        }

        private string _DriveName = string.Empty;

        /// <summary>
        /// After Format is pressed this shows only the drive letter, not the letter and label shown
        /// in the list.
        /// </summary>
        public string SelectedDriveName
        {
            get { return _DriveName; }
            set
            {
                if (_DriveName != value) { 
                    _DriveName = value;
                    RaisePropertyChanged(() => SelectedDriveName);
                }
            }
        }

        private string _TimeRemaining = string.Empty;

        public string TimeRemaining
        {
            get { return _TimeRemaining; }
            set
            {
                if (_TimeRemaining != value)
                {
                    _TimeRemaining = value;
                    RaisePropertyChanged(() => TimeRemaining);
                }
            }
        }

        private string _BootImageSize = string.Empty;

        /// <summary>
        /// Set from the analysis result; if that is empty, the first download progress report fills
        /// it from the total download size.
        /// </summary>
        public string BootImageSize
        {
            get { return _BootImageSize; }
            set
            {
                if (_BootImageSize != value)
                {
                    _BootImageSize = value;
                    RaisePropertyChanged(() => BootImageSize);
                }
            }
        }

        private bool _FormatButtonEnabled;

        /// <summary>
        /// Each analysis sets this to false and turns it back on only once at least one USB drive
        /// has been found, which keeps Format from indexing an empty list.
        /// </summary>
        public bool IsFormatButtonEnabled
        {
            get { return _FormatButtonEnabled; }
            set
            {
                if (_FormatButtonEnabled != value)
                {
                    _FormatButtonEnabled = value;
                    RaisePropertyChanged(() => IsFormatButtonEnabled);
                }
            }
        }

        private bool _InitialState = true;

        /// <summary>
        /// Starts as true so the view shows the drive selection stage before OnViewLoadedEvent
        /// runs.
        /// </summary>
        public bool InitialState
        {
            get { return _InitialState; }
            set
            {
                if (_InitialState != value)
                {
                    _InitialState = value;
                    RaisePropertyChanged(() => InitialState);
                }
            }
        }

        private bool _FormattingState;

        public bool FormattingState
        {
            get { return _FormattingState; }
            set
            {
                if (_FormattingState != value)
                {
                    _FormattingState = value;
                    RaisePropertyChanged(() => FormattingState);
                }
            }
        }

        private bool _ImageDownloadingState;

        public bool ImageDownloadingState
        {
            get { return _ImageDownloadingState; }
            set
            {
                if (_ImageDownloadingState != value)
                {
                    _ImageDownloadingState = value;
                    RaisePropertyChanged(() => ImageDownloadingState);
                }
            }
        }

        private bool _InstallingState;

        public bool InstallingState
        {
            get { return _InstallingState; }
            set
            {
                if (_InstallingState != value)
                {
                    _InstallingState = value;
                    RaisePropertyChanged(() => InstallingState);
                }
            }
        }

        private bool _CompletedState;

        public bool CompletedState
        {
            get { return _CompletedState; }
            set
            {
                if (_CompletedState != value)
                {
                    _CompletedState = value;
                    RaisePropertyChanged(() => CompletedState);
                }
            }
        }

        private bool _CanceledState;

        public bool CanceledState
        {
            get { return _CanceledState; }
            set
            {
                if (_CanceledState != value)
                {
                    _CanceledState = value;
                    RaisePropertyChanged(() => CanceledState);
                }
            }
        }

        private int _FormattingProgress;

        public int FormattingProgress
        {
            get { return _FormattingProgress; }
            set
            {
                if (_FormattingProgress != value)
                {
                    _FormattingProgress = value;
                    RaisePropertyChanged(() => FormattingProgress);
                }
            }
        }

        private int _InstallingProgress;

        public int InstallingProgress
        {
            get { return _InstallingProgress; }
            set
            {
                if (_InstallingProgress != value)
                {
                    _InstallingProgress = value;
                    RaisePropertyChanged(() => InstallingProgress);
                }
            }
        }

        private int _EligibleDriveListIdx;

        /// <summary>
        /// Selected index into EligibleDriveList; analysis and SetInitialState put it back to 0,
        /// the first drive.
        /// </summary>
        public int EligibleDriveListIdx
        {
            get { return _EligibleDriveListIdx; }
            set
            {
                if (_EligibleDriveListIdx != value)
                {
                    _EligibleDriveListIdx = value;
                    RaisePropertyChanged(() => EligibleDriveListIdx);
                }
            }
        }

        ServiceExpiryInfo _ServiceExpiry;

        /// <summary>
        /// A new instance is created and updated on each view load.
        /// </summary>
        public ServiceExpiryInfo ServiceExpiry
        {
            get { return _ServiceExpiry; }
            set
            {
                if (_ServiceExpiry != value)
                {
                    _ServiceExpiry = value;
                    RaisePropertyChanged(() => ServiceExpiry);
                }
            }
        }

        /// <summary>
        /// Only subscribes to the view-selected event and creates the commands and the empty list;
        /// the tool model and watcher are set up later in OnViewLoadedEvent. Exceptions are logged
        /// rather than thrown, so MEF still gets an instance.
        /// </summary>
        [ImportingConstructor]
        public DriveScrubberBootableUSBWizardViewModel(IEventAggregator eventAggregator)
        {
            try
            {
                this.EventAggregator = eventAggregator;
                this.EventAggregator.GetEvent<DriveScrubberBootableUSBWizardSelectedEvent>().Subscribe(OnViewLoadedEvent); ;
                this.ExitButtonCommand = new DelegateCommand(this.ExitButtonClicked);
                this.FormatButtonCommand = new DelegateCommand(this.FormatButtonCommandClicked);
                this.CancelButtonCommand = new DelegateCommand(this.CancelButtonClicked);
                this.EligibleDriveList = new ObservableCollection<EligibleDrive>();
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception,
                    Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        public ICommand ExitButtonCommand { get; set; }

        public ICommand FormatButtonCommand { get; set; }

        public ICommand CancelButtonCommand { get; set; }

        /// <summary>
        /// Reduces the selected entry to its drive letter. For example, a list entry "E: - DATA"
        /// gives "E". If the image is already present, the repair starts at once; otherwise the
        /// download runs first and client_DownloadFileCompleted starts the repair.
        /// </summary>
        void FormatButtonCommandClicked()
        {
            this.CancelProcess = false;
            this.SelectedDrive = this.EligibleDriveList[this.EligibleDriveListIdx].DriveName;
            this.SelectedDrive = this.SelectedDrive[0].ToString();
            this.SelectedDriveName = this.SelectedDrive;
            if (this.ImageDownloaded == true)
            {
                // The repair runs on a worker thread and this call returns at its first await, so
                // the Formatting state is shown straight away.
                this.StartToolRepairThread();
                this.SetFormattingState();
            }
            else
            {
                this.SetImageDownloadingState();
                this.StartDownload();
            }
        }

        /// <summary>
        /// Starts the ETA timer, then creates the WebClient on a thread-pool thread and begins an
        /// asynchronous download of the image to DSLinuxISOFile. DownloadFileAsync returns at once,
        /// so the awaited task ends quickly while the transfer goes on and reports through the two
        /// handlers below, which marshal their work onto the UI dispatcher.
        /// </summary>
        async void StartDownload()
        {
            TimerObj = new System.Timers.Timer();
            TimerObj.Elapsed += new ElapsedEventHandler(ETATimeEvent);
            TimerObj.Interval = 1000;
            TimerObj.Start();

            await Task.Run(() =>
            {
                WCClient = new WebClient();
                WCClient.DownloadProgressChanged += client_DownloadProgressChanged;
                WCClient.DownloadFileCompleted += client_DownloadFileCompleted;
                WCClient.DownloadFileAsync(new Uri(BackendConstants.DS_LinuxISO_URL), TalneniaFolderPaths.DSLinuxISOFile);
            });
        }

        /// <summary>
        /// Posts to the UI dispatcher at Background priority. It updates the percent, fills the
        /// image size once, and recalculates the estimate only after at least 2 timer seconds have
        /// passed, so the text changes at a steady pace rather than on every event.
        /// </summary>
        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Background,
                new Action(() => {
                    DownloadProgress = e.ProgressPercentage;

                if (string.IsNullOrEmpty(this.BootImageSize))
                {
                    this.BootImageSize = Utils.FormatBytes(e.TotalBytesToReceive);
                }

                if (this.EtaExecutionTime >= 2)
                {
                        this.TimePerStep = this.EtaExecutionTime;
                    this.EtaExecutionTime = 0;

                    // For example, with EtaExecutionTime 3 at 40%: round(60 * 3) = 180, which
                    // gives 3 minutes and 0 seconds, shown as "3m 0s ".
                    int timeLeft = (int)Math.Round((100 - e.ProgressPercentage) * this.TimePerStep);
                    int mins = timeLeft / 60;
                    timeLeft = timeLeft - (mins * 60);
                    
                    string secondsDetails = mins.ToString() + "m " + timeLeft.ToString() + "s ";
                    this.TimeRemaining = secondsDetails;
                }
                } )
                );
        }

        /// <summary>
        /// Stops the ETA timer on the calling thread, then decides on the UI dispatcher what
        /// follows. A finished download that was not cancelled starts the repair and shows
        /// Formatting. An error, a cancellation or the cancel flag logs any error, deletes the file
        /// at the image path if it exists, clears the flag, and returns to drive selection with a
        /// fresh analysis.
        /// </summary>
        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (TimerObj != null)
            {
                TimerObj.Stop();
                TimerObj = null;
            }

            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Background,
                new Action(() => {
                    if (this.CancelProcess == false && e.Error == null && !e.Cancelled) {
                        StartToolRepairThread();
                        SetFormattingState();
                    } else {
                        if (e.Error != null)
                        {
                            Logging.Log(CommonUtil.GetCurrentMethodName(), e.Error, Microsoft.Practices.Prism.Logging.Category.Exception,
                                Microsoft.Practices.Prism.Logging.Priority.Low, true);
                        }
                        if (File.Exists(TalneniaFolderPaths.DSLinuxISOFile))
                        {
                            File.Delete(TalneniaFolderPaths.DSLinuxISOFile);
                        }
                        this.CancelProcess = false;
                        SetInitialState();
                        StartToolAnalyzeThread();
                    }
                })
                );
            // Runs right after the dispatcher post, not inside it, so the client is disposed
            // whatever path the posted action takes.
            if (WCClient != null)
            {
                WCClient.Dispose();
            }
        }

        /// <summary>
        /// The flag is set before either cancel call, so the end-of-action and download-completed
        /// handlers that these calls trigger already see the cancellation. Either cancel call is
        /// skipped if its object does not exist yet.
        /// </summary>
        void CancelButtonClicked()
        {
            this.CancelProcess = true;
            this.ToolModel?.CancelAction(2000);
            this.WCClient?.CancelAsync();
        }

        /// <summary>
        /// Detaches the four tool handlers and stops the watcher before going back to the previous
        /// view; the next view load creates a new tool model and attaches the handlers again.
        /// </summary>
        void ExitButtonClicked()
        {
            if (this.ToolModel != null)
            {
                this.ToolModel.OnResetCancel -= this.ToolModel_ResetCancel;
                this.ToolModel.OnActionBegin -= this.ToolModel_ActionBegin;
                this.ToolModel.OnActionEnd -= this.ToolModel_ActionEnd;
                this.ToolModel.OnActionProgress -= this.ToolModel_ActionProgress;
            }
            StopUSBEventsMonitoring();
            talnenia.Infrastructure.AppContext.DisplayPreviousView();
        }

        /// <summary>
        /// Runs once per timer interval (1000 ms) on a timer thread, so EtaExecutionTime counts
        /// elapsed seconds.
        /// </summary>
        void ETATimeEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            this.EtaExecutionTime++;
        }

        /// <summary>
        /// Makes this component the active one, then inside the try starts USB monitoring, creates
        /// a new tool model with its four event handlers, clears the cancel flag, refreshes
        /// ServiceExpiry, and shows drive selection while the first analysis runs in the
        /// background. Any failure after SetActiveComponent is logged and stops the remaining
        /// steps.
        /// </summary>
        void OnViewLoadedEvent(object toolId)
        {
            EntitlementController.SetActiveComponent(ApplicationConstants.ComponentType.DriveScrubberUSB);
            try
            {
                this.StartUSBEventsMonitoring();

                this.ToolModel = new DriveScrubberTool(LibProxy.JaF3pdf1Vb(1384));

                this.ToolModel.OnResetCancel +=
                    new ToolResetCancelEventHandler(this.ToolModel_ResetCancel);
                this.ToolModel.OnActionProgress +=
                    new ToolProgressEventHandler(this.ToolModel_ActionProgress);
                this.ToolModel.OnActionEnd +=
                    new ToolActionEventHandler(this.ToolModel_ActionEnd);
                this.ToolModel.OnActionBegin +=
                    new ToolActionEventHandler(this.ToolModel_ActionBegin);

                this.CancelProcess = false;

                this.ServiceExpiry = new ServiceExpiryInfo();
                this.ServiceExpiry.Update();

                this.SetInitialState();
                this.StartToolAnalyzeThread();
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception,
                    Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        /// <summary>
        /// Analysis actions are ignored, so only the repair's format and install phases get an ETA
        /// timer.
        /// </summary>
        void ToolModel_ActionBegin(object sender, ActionEventArgs e)
        {
            if (e.Action == DriveScrubberActionType.Analyze)
                return;

            this.TimerObj = new System.Timers.Timer();
            this.TimerObj.Elapsed += new ElapsedEventHandler(ETATimeEvent);
            this.TimerObj.Interval = 1000;
            this.TimerObj.Start();
        }

        /// <summary>
        /// Analysis ends are ignored. For other actions the cancel flag chooses between the
        /// Cancelled and Completed states, and the stage guard keeps a repeated end event from
        /// setting the state again. The timer is then stopped so the seconds count freezes.
        /// </summary>
        void ToolModel_ActionEnd(object sender, ActionEventArgs e)
        {
            if (e.Action == DriveScrubberActionType.Analyze)
                return;

            if (this.CancelProcess)
            {
                if (this.WizardState != ChoosenForOption.Cancelled)
                {
                    this.SetCancelledState();
                }
            }
            else
            {
                if (this.WizardState != ChoosenForOption.Completed)
                {
                    this.SetCompletedState();
                }
            }

            if (this.TimerObj != null)
            {
                this.TimerObj.Stop();
                this.TimerObj = null;
            }
        }

        /// <summary>
        /// A message equal to one specific library string counts as install progress; any other
        /// non-null message counts as formatting progress, and each kind switches the stage on its
        /// first report. The estimate uses a 10-second threshold here, compared with 2 seconds for
        /// downloads.
        /// </summary>
        void ToolModel_ActionProgress(object sender, talnenia.SDKModels.ProgressEventArgs e)
        {
            string msg = e.Msg;
            if (msg == null) return;

            if (msg == LibProxy.JaF3pdf1Vb(49562))
            {
                if (this.WizardState != ChoosenForOption.Installing)
                {
                    this.SetInstallingState();
                }
                this.InstallingProgress = e.Completed;
            }
            else
            {
                if (this.WizardState != ChoosenForOption.Formatting)
                {
                    this.SetFormattingState();
                }
                this.FormattingProgress = e.Completed;
            }

            if (this.EtaExecutionTime >= 10)
            {
                this.TimePerStep = this.EtaExecutionTime;
                this.EtaExecutionTime = 0;

                // For example, with EtaExecutionTime 12 at 75%: round(25 * 12) = 300, which gives
                // 5 minutes and 0 seconds, shown as "5m 0s ".
                int timeLeft = (int)Math.Round((100 - e.Completed) * this.TimePerStep);
                int mins = timeLeft / 60;
                timeLeft = timeLeft - (mins * 60);

                string secondsDetails = mins.ToString() + "m " + timeLeft.ToString() + "s ";
                this.TimeRemaining = secondsDetails;
            }
        }

        void ToolModel_ResetCancel(object sender, ToolCancelEventArg e)
        {
        }

        /// <summary>
        /// Starts a WMI watcher on a query string supplied by the library; each event it raises
        /// goes to watcher_EventArrived.
        /// </summary>
        void StartUSBEventsMonitoring()
        {
            this.WMIWatcher = new ManagementEventWatcher();
            WqlEventQuery query = new WqlEventQuery(LibProxy.JaF3pdf1Vb(49586));
            this.WMIWatcher.EventArrived += this.watcher_EventArrived;
            this.WMIWatcher.Query = query;
            this.WMIWatcher.Start();
        }

        /// <summary>
        /// Clearing the reference after stopping makes a second call, for example from Exit
        /// followed by another Exit, do nothing.
        /// </summary>
        void StopUSBEventsMonitoring()
        {
            if (this.WMIWatcher != null)
            {
                this.WMIWatcher.Stop();
                this.WMIWatcher = null;
            }
        }

        /// <summary>
        /// Any watcher event returns the wizard to drive selection and rebuilds the drive list from
        /// a new analysis.
        /// </summary>
        void watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            SetInitialState();
            StartToolAnalyzeThread();
        }

        /// <summary>
        /// Runs the analysis off the UI thread. As an async void method its callers do not wait,
        /// and an exception from the task is caught and logged here.
        /// </summary>
        async void StartToolAnalyzeThread()
        {
            try
            {
                await Task.Run(() =>
                {
                    PerformToolAnalyze();
                });
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception,
                    Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        /// <summary>
        /// Same pattern as StartToolAnalyzeThread, but for the repair; progress and the end result
        /// arrive through the tool model's events, not through this method.
        /// </summary>
        async void StartToolRepairThread()
        {
            try
            {
                await Task.Run(() =>
                {
                    PerformToolRepair();
                });
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception,
                    Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        void PerformToolRepair()
        {
            try
            {
                talnenia.SDKModels.DriveScrubberToolResult toolResult = null;
                // The returned result is not read; all the fixed arguments go straight to the
                // tool, and only the drive letter depends on the user's choice.
                toolResult = this.ToolModel.PerformDriveScrubberRepair(this.SelectedDrive, false, true, default(TWipeMethods),
                    string.Empty, 1, true);
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception,
                    Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        /// <summary>
        /// Returns the volume label of the first drive whose name contains the given text, or an
        /// empty string if none does. For example, "E:" matches a drive named "E:\".
        /// </summary>
        private string GetDriveLabel(string drive)
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                if (d.Name.Contains(drive))
                {
                    return d.VolumeLabel;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Runs on a worker thread. The list Clear and each later Add are posted to the dispatcher
        /// at the same Background priority and run in posting order, so the clear happens before
        /// the new drives appear. The scalar flags are set directly from this thread.
        /// </summary>
        void PerformToolAnalyze()
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Background,
                    new Action(() => { EligibleDriveList.Clear(); })
                    );

                talnenia.SDKModels.DriveScrubberToolResult toolResult = null;

                toolResult =  (talnenia.SDKModels.DriveScrubberToolResult)this.ToolModel.Analyze(false);
                // Both flags go to false before the result is checked, so a null result or an
                // empty drive list leaves Format disabled.
                this.IsDriveAvailable = false;
                this.IsFormatButtonEnabled = false;

                if (toolResult != null)
                {
                    this.BootImageSize = toolResult.BootImageSize;
                    // Decides whether the next Format press downloads the image or goes straight
                    // to repair.
                    this.ImageDownloaded = toolResult.LinuxBootImageAvailable;

                    foreach (var item in toolResult.USBDrivesList)
                    {
                        // The label lookup through DriveInfo happens here on the worker thread,
                        // before the entry is posted to the UI list.
                        EligibleDrive drive = new EligibleDrive { DriveName = item.Drive + " - " + GetDriveLabel(item.Drive) };
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            DispatcherPriority.Background,
                            new Action(()  => {
                                EligibleDriveList.Add(drive);
                                // Resetting the index inside each posted Add keeps the selection
                                // on the first entry as the list fills.
                                this.EligibleDriveListIdx = 0;
                            }));
                        this.IsDriveAvailable = true;
                        this.IsFormatButtonEnabled = true;
                        this.EligibleDriveListIdx = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception,
                    Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        /// <summary>
        /// Besides switching to the selection stage, it zeros the ETA counter, both progress values
        /// and the selected index, so a new run starts from 0%.
        /// </summary>
        void SetInitialState()
        {
            this.WizardState = ChoosenForOption.Initial;
            this.EtaExecutionTime = 0;
            this.FormattingProgress = 0;
            this.InstallingProgress = 0;
            this.EligibleDriveListIdx = 0;

            this.InitialState = true;
            this.FormattingState = false;
            this.InstallingState = false;
            this.CanceledState = false;
            this.CompletedState = false;
            this.ImageDownloadingState = false;
        }

        /// <summary>
        /// Like each Set...State method, this writes WizardState and sets exactly one of the six
        /// bound stage flags to true and the other five to false.
        /// </summary>
        void SetFormattingState()
        {
            this.WizardState = ChoosenForOption.Formatting;

            this.InitialState = false;
            this.FormattingState = true;
            this.InstallingState = false;
            this.CanceledState = false;
            this.CompletedState = false;
            this.ImageDownloadingState = false;
        }

        void SetInstallingState()
        {
            this.WizardState = ChoosenForOption.Installing;

            this.InitialState = false;
            this.FormattingState = false;
            this.InstallingState = true;
            this.CanceledState = false;
            this.CompletedState = false;
            this.ImageDownloadingState = false;
        }

        void SetCancelledState()
        {
            this.WizardState = ChoosenForOption.Cancelled;

            this.InitialState = false;
            this.FormattingState = false;
            this.InstallingState = false;
            this.CanceledState = true;
            this.CompletedState = false;
            this.ImageDownloadingState = false;
        }

        void SetCompletedState()
        {
            this.WizardState = ChoosenForOption.Completed;

            this.InitialState = false;
            this.FormattingState = false;
            this.InstallingState = false;
            this.CanceledState = false;
            this.CompletedState = true;
            this.ImageDownloadingState = false;
        }

        void SetImageDownloadingState()
        {
            this.WizardState = ChoosenForOption.ImageDownloading;

            this.InitialState = false;
            this.FormattingState = false;
            this.InstallingState = false;
            this.CanceledState = false;
            this.CompletedState = false;
            this.ImageDownloadingState = true;
        }

        /// <summary>
        /// Stops and disposes the timer and the WMI watcher and clears their references, then
        /// disposes the WebClient if one was created.
        /// </summary>
        public void Dispose()
        {
            if (this.TimerObj != null)
            {
                this.TimerObj.Stop();
                this.TimerObj.Dispose();
                this.TimerObj = null;
            }

            if (this.WMIWatcher != null)
            {
                this.WMIWatcher.Stop();
                this.WMIWatcher.Dispose();
                this.WMIWatcher = null;
            }

            if (this.WCClient != null)
            {
                this.WCClient.Dispose();
            }
        }
    }
}
