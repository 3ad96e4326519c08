/*
 * Backs a real-time status view for several system-tuning features. It reads feature flags,
 * per-processor CPU counters, memory, drive and counter data through SafeNativeMethods and
 * AcceleWriteTool, exposes them as change-notifying properties, and turns command clicks into
 * native enable or disable calls. Entitlement is checked when the view-selected event arrives, and
 * a load that finds the process map empty runs Initialize, which builds the power-profile list
 * from JSON, the per-core shapes and the first readings. A one-second System.Timers.Timer then
 * refreshes the readings until another view is shown or the app closes. The timer tick and the
 * OptiCore, PowerSense and RamJet handlers share the _isRunning flag and the _isWaitingLocker
 * lock, and return without acting while another guarded operation is in progress. Formatted
 * strings, the status text and bound collections are posted to the WPF dispatcher, while most
 * numeric properties are set on whichever thread produced them.
 */
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Windows.Media.Animation;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using talnenia.SDKModels;
using SM.LiveBoost;
using SMCommon;
using System.Threading;
using System.Timers;
using LogCategory = Microsoft.Practices.Prism.Logging.Category;
using LogPriority = Microsoft.Practices.Prism.Logging.Priority;

namespace SM.LiveBoost
{
    /// <summary>
    /// Exported to MEF as a shared part, so every import within the container receives the same
    /// instance, and its event subscriptions and refresh timer exist once.
    /// </summary>
    [Export(typeof(LiveBoost.RealTimeStatusViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RealTimeStatusViewModel : NotificationObject
    {
        #region Members
        /// <summary>
        /// Logical processor count captured once at construction; it sets Columns, CPUWidth and the
        /// length of the loop in RetrieveProcessorInfo.
        /// </summary>
        private int _processorCount = Environment.ProcessorCount;
        /// <summary>
        /// Maps each profile display name to its process names, with index 0 holding a summary
        /// line. An empty map is what makes OnViewLoadedEvent run Initialize, and
        /// PreparePowerSenseList replaces it through a dispatcher post, so it stays empty until
        /// that post runs and whenever the JSON held no profiles.
        /// </summary>
        private Dictionary<string, List<string>> _processList = new Dictionary<string, List<string>>();
        private Dictionary<int, string> _cpuCounters = new Dictionary<int, string>();
        /// <summary>
        /// Created on the first load with tool id 5 and restarted on later ones; its Elapsed
        /// handler runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private System.Timers.Timer _timer = null;
        /// <summary>
        /// Long-lived tool used for status reads in ReadAcceleWriteInfo; EnableDisableAcceleWrite
        /// creates its own instance for enable and disable calls.
        /// </summary>
        private AcceleWriteTool _tool = new AcceleWriteTool("");
        IEventAggregator _eventAggregator;
        /// <summary>
        /// Refreshed from the driver status on each ReadAcceleWriteInfo; while it is false,
        /// ConfigAcceleWriteClick tries a driver install before applying the AcceleWrite flag.
        /// </summary>
        public bool isAcceleWriteDriverInstalled = false;
        /// <summary>
        /// Singleton that receives the feature flags and counters pushed from the property setters
        /// below, so other parts of the app can read them.
        /// </summary>
        private AppMessanger appMessanger = AppMessanger.Instance;
        /// <summary>
        /// Set once ApplyEntitlement passes its entitlement check; after that OnViewLoadedEvent no
        /// longer calls ApplyEntitlement. Nothing in this class sets it back to false.
        /// </summary>
        private bool _isWaiting = false;
        /// <summary>
        /// Serialises Initialize, the timer refresh and the feature-toggle handlers, so native
        /// calls and shared properties are not used by two of them at once.
        /// </summary>
        private object _isWaitingLocker = new object();
        /// <summary>
        /// Reentrancy flag checked before the lock is taken. When it is set, the timer tick and the
        /// OptiCore, PowerSense and RamJet handlers return at once instead of queuing behind the
        /// lock. Each guarded block clears it in a finally.
        /// </summary>
        private bool _isRunning = false;
        /// <summary>
        /// Starts true, so the first change to PowerSenseListSelectedValue, made while Initialize
        /// restores the saved choice, updates the property without calling SetPowerSense. The
        /// setter clears the flag after it swallows one change.
        /// </summary>
        private bool _ignorePSChange = true;
        private bool _firstAppCommunication = false;

        #endregion

        #region Properties

        public ICommand OptiCoreCommand { get; set; }
        public ICommand PowerSenseCommand { get; set; }
        public ICommand ConfigPowerSenseCommand { get; set; }
        public ICommand ConfigOptiCoreCommand { get; set; }
        public ICommand RamJetCommand { get; set; }
        public ICommand AcceleWriteCommand { get; set; }
        public ICommand AcceleWriteInstallCommand { get; set; }
        public ICommand AutoSwitchDisplayCommand { get; set; }
        public ICommand DetailDisplayCommand { get; set; }

        private Visibility _autoSwitchDisplayVisibility;
        /// <summary>
        /// Profile rows for the manage-profiles list. PreparePowerSenseList and DetailDisplayClick
        /// replace the whole collection instead of editing it in place.
        /// </summary>
        private ObservableCollection<PowerProfile> _managePowerSenseModeList = new ObservableCollection<PowerProfile>();

        /// <summary>
        /// MEF calls this with the shared event aggregator. All setup happens in InitLiveBoost,
        /// which logs its exceptions, so a failing native call or subscription there does not
        /// escape the constructor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ImportingConstructor]
        public RealTimeStatusViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            InitLiveBoost();
        }

        /// <summary>
        /// Subscribes to the view-selected, view-changed and app-close events, creates the command
        /// objects, sizes the core grid and reads the initial feature state through
        /// ApplyEntitlement. The shape collection is created here, so the dispatcher post in
        /// Initialize has a collection to fill.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitLiveBoost()
        {
            try
            {
                _eventAggregator.GetEvent<LBRealTimeSelectedEvent>().Subscribe(OnViewLoadedEvent);
                _eventAggregator.GetEvent<ViewChangedEvent>().Subscribe(OnViewChanged);
                _eventAggregator.GetEvent<AppCloseEvent>().Subscribe(OnAppCloseEvent);
                IsAutoSwitchVisible = false;
                AutoSwitchVisibility = Visibility.Collapsed;
                OptiCoreCommand = new DelegateCommand(OptiCoreClick);
                PowerSenseCommand = new DelegateCommand(PowerSenseClick);
                RamJetCommand = new DelegateCommand(ConfigRamJetClick);
                AcceleWriteCommand = new DelegateCommand(ConfigAcceleWriteClick);
                AcceleWriteInstallCommand = new DelegateCommand(AcceleWriteInstallClick);
                AutoSwitchDisplayCommand = new DelegateCommand(AutoSwitchDisplayClick);
                IsDetailVisible = false;
                DetailDisplayCommand = new DelegateCommand(DetailDisplayClick);
                // One row by _processorCount columns makes CreateBitmapSquares produce one shape
                // per logical processor, for example 8 shapes in a single row on an 8-thread
                // machine. The fields are assigned directly, so no change notifications are raised
                // during construction.
                _rows = 1;
                _columns = _processorCount;
                _cpuShapes = new ObservableCollection<Shape>();
                ApplyEntitlement();
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Handles the view-selected event; the payload is unboxed as int. The method checks
        /// entitlement until the first success, picks the tab, runs Initialize while the process
        /// map is empty, reads the peak-performance state, and for tool id 5 starts the one-second
        /// refresh timer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnViewLoadedEvent(object toolId)
        {
            int tool = (int)toolId;
            if (!_isWaiting)
            {
                // A user without the entitlement gets no tab selection, no initialisation and no
                // timer.
                if (!ApplyEntitlement())
                    return;
            }

            // Tool id 11 opens tab index 3; every other id opens the first tab.
            if (tool == 11)
                TabSelectedIndex = 3;
            else
                TabSelectedIndex = 0;

            // _processList is filled by a dispatcher post from PreparePowerSenseList. A load that
            // arrives before that post runs, or after a parse that found no profiles, runs
            // Initialize again.
            if (_processList.Count <= 0)
            {
                Initialize();
            }

            // The PeakPerformance setter writes back to the native side only when the value read
            // here differs from the cached one.
            PeakPerformance = SafeNativeMethods.IsEnergyBoosterEnabled();

            if (tool == 5)
            {
                try
                {
                    // A timer stopped by OnViewChanged is reused, and Start enables it again.
                    if (_timer != null)
                    {
                        _timer.Start();
                    }
                    else
                    {
                        // 1000 ms interval with AutoReset, so LBUIUpdateElapsed fires every second
                        // on a pool thread until the timer is stopped.
                        _timer = new System.Timers.Timer(1000);
                        _timer.Elapsed += LBUIUpdateElapsed;
                        _timer.AutoReset = true;
                        _timer.Enabled = true;
                    }
                }
                catch (Exception e)
                {
                    talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
                }
            }
        }

        /// <summary>
        /// Builds everything that depends on the machine and on the profile JSON, then restores the
        /// saved PowerSense choice. It returns without doing anything while another guarded
        /// operation runs, in which case a later load calls it again because the map is still
        /// empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Initialize()
        {
            try
            {
                if (_isRunning)
                    return;
                try
                {
                    _isRunning = true;
                    lock (_isWaitingLocker)
                    {
                        // Inside the lock, the width and profile list are computed synchronously,
                        // the processor name query runs on a pool thread, the shapes are created
                        // by a posted dispatcher call, and the first readings are taken at once.
                        // The shapes may not exist yet, so the CPUShapes.Count check in
                        // RetrieveProcessorInfo skips per-core percentages on this first pass.
                        CalculateCPUWidth();
                        PreparePowerSenseList();
                        Task.Run(() => GetProcessorName());
                        Application.Current.Dispatcher.BeginInvoke((Action)(() => CreateBitmapSquares()));
                        GetDriveInfo();
                        RetrieveProcessorInfo();
                    }
                }
                finally
                {
                    _isRunning = false;
                }

                NumberOfCores = _processorCount;
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                {
                    // The core count is passed twice and fills both placeholders of the template
                    // with the same number. The call is posted at Background priority so the text
                    // is set on the UI thread.
                    NumberOfCoresTxt = string.Format(Resources.CoreUsage_Template_cores_available, NumberOfCores, NumberOfCores);
                }));
                // Sets the native energy-saver idle timeout to 0 seconds, which
                // SetEnergySaverIdelTimeOut converts to 0 ms.
                SetEnergySaverIdelTimeOut(0);

                // An empty saved value, or one equal to the first list entry, means automatic
                // switching. Any other saved value selects that profile with automatic switching
                // off. If PreparePowerSenseList left the list empty, PowerSenseList[0] throws and
                // the catch below logs the exception.
                string powerSense = talnenia.Common.Settings.AppData.PowerSense;
                if (string.IsNullOrEmpty(powerSense) || powerSense.Equals(PowerSenseList[0]))
                {
                    IsAutoSwitchPowerSense = true;
                    // On the first run _ignorePSChange is still true from construction, so this
                    // assignment only updates the property and does not call SetPowerSense.
                    PowerSenseListSelectedValue = PowerSenseList[0];
                }
                else
                {
                    IsAutoSwitchPowerSense = false;
                    PowerSenseListSelectedValue = powerSense;
                }
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Timer callback on a pool thread. It skips the tick while another guarded operation runs
        /// instead of waiting, so ticks do not pile up behind the lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LBUIUpdateElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (_isRunning)
                    return;
                try
                {
                    _isRunning = true;
                    lock (_isWaitingLocker)
                    {
                        RetrieveProcessorInfo();
                    }
                }
                finally
                {
                    _isRunning = false;
                }
            }
            catch (Exception ex)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), ex, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Any view change with a non-empty name stops the refresh timer, and it stays stopped
        /// until a later load with tool id 5 starts it. An empty name is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnViewChanged(ViewContext context)
        {
            if (context.ViewName == "")
                return;
            _timer?.Stop();
        }

        /// <summary>
        /// Stops and disposes the timer when the app closes; the reference itself is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAppCloseEvent(string appClose)
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }
        }

        /// <summary>
        /// Returns false without touching any state when the LiveBoost entitlement is off.
        /// Otherwise it sets _isWaiting, copies three native enable flags into their properties,
        /// whose setters also push them to appMessanger, and refreshes the status text. It returns
        /// true even when a native read throws, because the exception is logged and swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ApplyEntitlement()
        {
            if (!EntitlementController.LiveBoost)
            {
                return false;
            }

            try
            {
                _isWaiting = true;
                // IsAcceleWrite is not read here; its value comes from the driver status in
                // ReadAcceleWriteInfo.
                IsOptiCore = SafeNativeMethods.IsProBalanceEnabled();
                IsRamJet = SafeNativeMethods.IsMemMechanicEnabled();
                IsPowerSense = SafeNativeMethods.IsEnergyBoosterEnabled();
                UpdateRealTimeStatus();
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
            return true;
        }

        /// <summary>
        /// Chooses the status text from the four feature flags. The lambda runs later at Background
        /// priority and reads the flags at that moment. Worked cases: OptiCore off gives Off
        /// whatever the rest are; OptiCore on with RamJet, PowerSense and AcceleWrite all on gives
        /// ON; OptiCore on with any of those three off gives the partial text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRealTimeStatus()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
            {
                if (!IsOptiCore)
                    RuntimeStatus = Resources.LB_RealTimeBoostingOff;
                else if (IsRamJet && IsPowerSense && IsAcceleWrite)
                    RuntimeStatus = Resources.LB_RealTimeBoostingON;
                else
                    RuntimeStatus = Resources.LB_RealTimeBoostingPartialON;
            }));
        }

        /// <summary>
        /// Pushes the current IsOptiCore value to the native side, then refreshes the status text.
        /// The handler does nothing while another guarded operation is in progress.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OptiCoreClick()
        {
            try
            {
                if (_isRunning)
                    return;
                try
                {
                    _isRunning = true;
                    lock (_isWaitingLocker)
                    {
                        InvokeOptiCore();
                        UpdateRealTimeStatus();
                    }
                }
                finally
                {
                    _isRunning = false;
                }
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Native setter failures are logged here, so OptiCoreClick still refreshes the status text
        /// after a failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InvokeOptiCore()
        {
            try
            {
                SafeNativeMethods.SetProBalanceEnabled(IsOptiCore);
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Pushes IsPowerSense to the native side. When it is off, the active booster profile is
        /// also disengaged and the selection is cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PowerSenseClick()
        {
            try
            {
                if (_isRunning)
                    return;
                try
                {
                    _isRunning = true;
                    lock (_isWaitingLocker)
                    {
                        SafeNativeMethods.SetEnergyBoosterEnabled(IsPowerSense);
                        if (!IsPowerSense)
                        {
                            SafeNativeMethods.DisengageEnergyBoosterProfile();
                            // When _ignorePSChange is false this runs the full setter path. The
                            // empty value turns automatic switching on and calls SetPowerSense
                            // with the empty string, which stores it as the saved choice and marks
                            // the first list entry active.
                            PowerSenseListSelectedValue = "";
                        }
                        UpdateRealTimeStatus();
                    }
                }
                finally
                {
                    _isRunning = false;
                }
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Reads the power profile and booster profile names into fixed 255-character buffers and
        /// cuts each at its first NUL. When the power profile name has a hyphen after its first
        /// character, only the trimmed text after that hyphen is kept, so "Balanced - Office"
        /// becomes "Office". The booster name is joined on when present, and when both names are
        /// empty the first list entry is returned. If a step throws, whatever boosterProfile held
        /// at that point is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCurrentPowerProfileName()
        {
            string boosterProfile = new string('\0', 255);
            string powerProfile = new string('\0', 255);
            try
            {
                SafeNativeMethods.GetCurrentPowerProfileName(powerProfile, 255);
                SafeNativeMethods.GetCurrentEnergyBoosterProfile(boosterProfile, 255);
                boosterProfile = boosterProfile.Substring(0, boosterProfile.IndexOf('\0'));
                powerProfile = powerProfile.Substring(0, powerProfile.IndexOf('\0'));
                if (powerProfile.IndexOf('-') > 0)
                {
                    powerProfile = powerProfile.Substring(powerProfile.IndexOf('-') + 1).Trim();
                }

                if (!string.IsNullOrEmpty(boosterProfile))
                    boosterProfile = powerProfile + "" + boosterProfile;
                else
                    boosterProfile = powerProfile;

                if (string.IsNullOrEmpty(boosterProfile))
                {
                    boosterProfile = PowerSenseList[0];
                }
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
            return boosterProfile;
        }

        /// <summary>
        /// Uses the same buffer-and-NUL pattern as GetCurrentPowerProfileName for the idle profile
        /// name, without hyphen trimming or a fallback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetEnergySaverIdlePowerProfile()
        {
            string idleProfile = new string('\0', 255);
            try
            {
                SafeNativeMethods.GetEnergySaverIdlePowerProfile(idleProfile, 255);
                idleProfile = idleProfile.Substring(0, idleProfile.IndexOf('\0'));
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
            return idleProfile;
        }

        /// <summary>
        /// Called from the PowerSenseListSelectedValue setter with the new list entry. The entry is
        /// saved to settings when it differs from the stored value, even when PowerSense is off. In
        /// that case the first entry is marked active and nothing else happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPowerSense(string energyBooster)
        {
            try
            {
                string profile = energyBooster;
                string savedProfile = talnenia.Common.Settings.AppData.PowerSense;
                if (!string.Equals(savedProfile, profile))
                {
                    talnenia.Common.Settings.AppData.PowerSense = profile;
                }

                if (!IsPowerSense)
                {
                    UpdatePowerProfileModes(PowerSenseList[0]);
                    return;
                }

                // The profile to engage is the trimmed text after the first hyphen, so "Game -
                // Racing" engages "Racing". An entry with no hyphen, or with one only at position
                // 0, engages an empty name.
                if (profile.IndexOf('-') > 0)
                    profile = profile.Substring(profile.IndexOf('-') + 1).Trim();
                else
                    profile = "";

                // The profile is engaged and the list marks are updated only when enabling the
                // booster reports success; PowerSenseMode is read again either way.
                if (SafeNativeMethods.SetEnergyBoosterEnabled(true))
                {
                    SafeNativeMethods.EngageEnergyBoosterProfile(profile);
                    UpdatePowerProfileModes(energyBooster);
                }
                PowerSenseMode = GetCurrentPowerProfileName();
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Follows the same guarded pattern as OptiCoreClick for the RamJet flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfigRamJetClick()
        {
            try
            {
                if (_isRunning)
                    return;
                try
                {
                    _isRunning = true;
                    lock (_isWaitingLocker)
                    {
                        InvokeRamJet();
                        UpdateRealTimeStatus();
                    }
                }
                finally
                {
                    _isRunning = false;
                }
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InvokeRamJet()
        {
            try
            {
                SafeNativeMethods.SetMemMechanicEnabled(IsRamJet);
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// When the driver is missing, turning AcceleWrite on first installs it. A successful
        /// install sets ShowAcceleWriteMessage, while a failed install or a request to turn the
        /// feature off forces IsAcceleWrite to false. Either way the resulting flag is then applied
        /// through UpdateAcceleWrite.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfigAcceleWriteClick()
        {
            try
            {
                if (!isAcceleWriteDriverInstalled)
                {
                    if (IsAcceleWrite && InstallAcceleWriteDriver())
                        ShowAcceleWriteMessage = true;
                    else
                        IsAcceleWrite = false;
                }
                UpdateAcceleWrite();
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Dismisses the message raised after a driver install.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AcceleWriteInstallClick()
        {
            ShowAcceleWriteMessage = false;
        }

        /// <summary>
        /// Unlike the other toggle handlers it does not check _isRunning first. It sets the flag
        /// and waits for the lock, so a timer refresh in progress delays it instead of cancelling
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateAcceleWrite()
        {
            try
            {
                try
                {
                    _isRunning = true;
                    lock (_isWaitingLocker)
                    {
                        EnableDisableAcceleWrite();
                        UpdateRealTimeStatus();
                    }
                }
                finally
                {
                    _isRunning = false;
                }
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Flips the flag and mirrors it into AutoSwitchVisibility.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AutoSwitchDisplayClick()
        {
            IsAutoSwitchVisible = !IsAutoSwitchVisible;
            if (IsAutoSwitchVisible)
                AutoSwitchVisibility = Visibility.Visible;
            else
                AutoSwitchVisibility = Visibility.Collapsed;
        }

        public Visibility AutoSwitchVisibility
        {
            get
            {
                return _autoSwitchDisplayVisibility;
            }
            set
            {
                if (_autoSwitchDisplayVisibility != value)
                {
                    _autoSwitchDisplayVisibility = value;
                    RaisePropertyChanged(() => AutoSwitchVisibility);
                }
            }
        }

        /// <summary>
        /// Refreshes the AcceleWrite, governor, memory and per-processor readings. Each processor
        /// in group 0 is queried by index. MaxFrequency and CurrentFrequency are overwritten on
        /// every pass, so the values of the last processor queried are the ones left displayed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RetrieveProcessorInfo()
        {
            bool isParked = false;
            uint processorGroup = 0;
            uint processorIndex = 0;
            uint maxMHz = 0;
            uint currentMHz = 0;
            uint usage = 0;
            double speedPercent = 0;
            try
            {
                ReadAcceleWriteInfo();
                ReadGovernorSettings();
                ReadRamJetValues();
                for (int i = 0; i < _processorCount; i++)
                {
                    if (i < Environment.ProcessorCount)
                    {
                        processorIndex = (uint)i;
                        SafeNativeMethods.RetrieveCPUCountersEx(processorGroup, processorIndex, ref maxMHz, ref currentMHz, ref usage, ref isParked);
                        // A core running above its reported maximum raises the maximum to its
                        // current speed, which caps the percentage below at 100. For example, a
                        // maximum of 3000 MHz and a current speed of 3400 MHz give 3400/3400.
                        if (currentMHz > maxMHz)
                        {
                            maxMHz = currentMHz;
                        }
                        // Converts MHz to GHz rounded to two places: 3400 becomes 3.4 and 2450
                        // becomes 2.45.
                        MaxFrequency = Math.Round(maxMHz / 1000d, 2);
                        CurrentFrequency = Math.Round(currentMHz / 1000d, 2);
                        // The format runs later on the UI thread and reads the properties at that
                        // moment, so it shows whichever frequencies were set last.
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                        {
                            FrequencyTxt = string.Format(Resources.CPUSpeed_Template_GHZ_frequency, CurrentFrequency, MaxFrequency);
                        }));

                        // A usage outside 1 to 100 leaves the shape's previous percent in place.
                        // The count check skips indices whose shape has not been created yet.
                        if (i < CPUShapes.Count && usage > 0 && usage <= 100)
                        {
                            CPUShapes[i].Percent = usage;
                        }

                        // Speed as a rounded percentage of the maximum: 2400 × 100 / 3600 = 66.67,
                        // which rounds to 67. A current speed of 0 gives 0, and 0 over 0 gives
                        // NaN; both fail the range check, so the graph keeps its previous value.
                        speedPercent = Math.Round((double)(currentMHz * 100) / maxMHz);
                        if (speedPercent > 0 && speedPercent <= 100)
                        {
                            CurrentSpeedGraphPoints = Convert.ToInt32(speedPercent);
                        }
                    }
                    else
                    {
                        // For an index at or beyond Environment.ProcessorCount, the shape copies
                        // the percent of the processor at i modulo that count; index 9 with 8
                        // processors copies index 1.
                        int sourceIndex = i % Environment.ProcessorCount;
                        if (i < CPUShapes.Count && sourceIndex < CPUShapes.Count)
                        {
                            CPUShapes[i].Percent = CPUShapes[sourceIndex].Percent;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Runs on a pool thread started by Initialize. When the WMI search returns several
        /// objects, the last one's value is what remains, and any exception falls back to an
        /// environment variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetProcessorName()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("");
                foreach (ManagementObject processor in searcher.Get())
                    ProcessorName = processor[""].ToString();
            }
            catch
            {
                ProcessorName = Environment.GetEnvironmentVariable("");
            }
        }

        /// <summary>
        /// Splits 240 units across the processors with integer division: 8 processors give 30, 6
        /// give 40 and 7 give 34. A count of 0 leaves the width at 0 and avoids dividing by zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalculateCPUWidth()
        {
            CPUWidth = 0;
            if (_processorCount > 0)
                CPUWidth = 240 / _processorCount;
        }

        /// <summary>
        /// Rebuilds the shapes row by row, filling each row left to right with one shape per
        /// column. Clearing first keeps a repeated Initialize from duplicating them, and Initialize
        /// posts this to the dispatcher so the bound collection changes on the UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateBitmapSquares()
        {
            CPUShapes.Clear();
            Enumerable.Range(0, Rows)
                .SelectMany(row => Enumerable.Range(0, Columns).Select(column => new Shape { Row = row, Column = column }))
                .ToList()
                .ForEach(CPUShapes.Add);
        }

        /// <summary>
        /// Reads physical memory and page-file totals and availability and converts them from bytes
        /// to gigabytes. If the native call reports failure, every memory property keeps its
        /// previous value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadRamJetValues()
        {
            try
            {
                SafeNativeMethods.MEMORYSTATUSEX memoryStatus = new SafeNativeMethods.MEMORYSTATUSEX();
                if (!SafeNativeMethods.GlobalMemoryStatusEx(memoryStatus))
                    return;

                // 2^30 bytes per gigabyte; for example, 17179869184 bytes of physical memory gives
                // a TotalMemory of 16.0.
                ulong gigabyte = 1073741824;
                TotalMemory = Math.Round((double)memoryStatus.ullTotalPhys / gigabyte, 2);
                CurrentMemory = Math.Round((double)memoryStatus.ullAvailPhys / gigabyte, 2);
                // CachedMemory and FreeMemory are filled from the page-file fields, not from
                // physical memory.
                CachedMemory = Math.Round((double)memoryStatus.ullTotalPageFile / gigabyte, 2);
                FreeMemory = Math.Round((double)memoryStatus.ullAvailPageFile / gigabyte, 2);

                ulong megabytesToday = 0;
                // Today's recovered amount is published as the native side reports it, in
                // megabytes, without conversion.
                SafeNativeMethods.get_GvrCounters_MemMech_TotalMegabytesToday(ref megabytesToday);
                MemoryRecovered = megabytesToday;
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Builds DriveList from fixed drives only. A drive whose properties throw, such as one
        /// that is not ready, is skipped by the empty catch, and the remaining drives are still
        /// listed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetDriveInfo()
        {
            string drives = "";
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                try
                {
                    if (drive.DriveType != DriveType.Fixed)
                    {
                        continue;
                    }
                    drives += string.Format("", drive.VolumeLabel, drive.Name);
                }
                catch
                {
                }
            }
            DriveList = drives;
        }

        /// <summary>
        /// Syncs the power-profile selection, then reads the counter and system-metric values; each
        /// inner method also logs its own errors.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadGovernorSettings()
        {
            try
            {
                UpdatePowerSense();
                ReadCPULagPrevented();
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Reconciles the selection with the live profile on each tick. A null selection, as before
        /// Initialize restores it, leaves everything unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdatePowerSense()
        {
            try
            {
                if (PowerSenseListSelectedValue == null)
                {
                    return;
                }

                PowerSenseMode = GetCurrentPowerProfileName();
                if (string.IsNullOrEmpty(PowerSenseMode))
                {
                    PowerSenseMode = PowerSenseList[0];
                }

                // When the live profile differs and the selection is the first entry or a value
                // not in the list, the selection follows the live profile. When it differs and the
                // selection is a concrete list entry, the selection is cleared. For example,
                // "None" selected with "Gaming" live becomes "Gaming", while "Office" selected
                // with "Gaming" live becomes empty.
                if (!PowerSenseMode.Equals(PowerSenseListSelectedValue)
                    && (PowerSenseListSelectedValue.Equals(PowerSenseList[0]) || !PowerSenseList.Contains(PowerSenseListSelectedValue)))
                {
                    // Setting the flag first makes the setter only update the property and skip
                    // SetPowerSense, so following the live profile does not engage it again.
                    _ignorePSChange = true;
                    PowerSenseListSelectedValue = PowerSenseMode;
                    _ignorePSChange = false;
                }
                else if (!PowerSenseMode.Equals(PowerSenseListSelectedValue))
                {
                    _ignorePSChange = true;
                    PowerSenseListSelectedValue = "";
                    _ignorePSChange = false;
                }
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Publishes the native restraint counter as LagsPrevented with its formatted text, then
        /// the responsiveness and memory-load values from the latest system metrics.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadCPULagPrevented()
        {
            try
            {
                ulong restraints = 0;
                SafeNativeMethods.get_GvrCounters_ProBalance_TotalRestraints(ref restraints);
                LagsPrevented = (int)restraints;
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                {
                    LagsPreventedTxt = string.Format(Resources.CoreUsage_Template_lags_prevented, LagsPrevented);
                }));

                int responsiveness = 0;
                int memoryLoad = 0;
                int otherMetric = 0;
                System.Runtime.InteropServices.ComTypes.FILETIME metricsTime = default(System.Runtime.InteropServices.ComTypes.FILETIME);
                SafeNativeMethods.GetLastSystemMetrics(ref responsiveness, ref memoryLoad, ref otherMetric, ref metricsTime);
                Responsiveness = responsiveness;
                MemoryGraphPoints = memoryLoad;
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Reads counters and driver state from the long-lived tool; a null status leaves
        /// everything unchanged. Each count is applied only when present, and its text is formatted
        /// later on the UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadAcceleWriteInfo()
        {
            try
            {
                AcceleWriteToolResult status = _tool.GetStatus();
                if (status == null)
                    return;

                if (status.FragmentsPreventedSinceReset.HasValue)
                {
                    AcceleWritePreventedSinceReset = status.FragmentsPreventedSinceReset.Value;
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                    {
                        AcceleWritePreventedSinceResetTxt = string.Format(Resources.RealTimeStatus_Template_Prevented_since_last, AcceleWritePreventedSinceReset);
                    }));
                }

                if (status.FragmentsPreventedSinceInstall.HasValue)
                {
                    AcceleWritePreventedSinceInstall = status.FragmentsPreventedSinceInstall.Value;
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                    {
                        AcceleWritePreventedSinceInstallTxt = string.Format(Resources.RealTimeStatus_Template_total_prevented, AcceleWritePreventedSinceInstall, EntitlementController.ProductName);
                    }));
                }

                // True when any listed item is the system drive and enabled. This read can only
                // switch IsAcceleWrite on; once it is on, the status never turns it off here.
                bool isSystemDriveEnabled = status.Items.Any(item => ((AcceleWriteItem)item).IsSystemDrive.Value && ((AcceleWriteItem)item).Enabled.Value);
                if (!IsAcceleWrite)
                    IsAcceleWrite = isSystemDriveEnabled;

                if (status.IsDriverInstalled.HasValue)
                {
                    // With the driver installed, installing is always allowed. Otherwise it is
                    // allowed only when both SMConstants.PDFsFilterInfPath and
                    // SMConstants.PDFsFilterSysPath exist.
                    isAcceleWriteDriverInstalled = status.IsDriverInstalled.Value;
                    if (!isAcceleWriteDriverInstalled)
                        CanInstallAcceleWrite = File.Exists(SMConstants.PDFsFilterInfPath) && File.Exists(SMConstants.PDFsFilterSysPath);
                    else
                        CanInstallAcceleWrite = true;
                }
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Runs the two configured commands in order: rundll32 with the INF argument, then the
        /// command shell with the service start argument. It returns false only when one of the
        /// calls throws, after logging the exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InstallAcceleWriteDriver()
        {
            try
            {
                CommonUtil.ExecuteProcess(SMConstants.RUNDLL32Exe, SMConstants.PDFsFilterInf, true, 5);
                CommonUtil.ExecuteProcess(SMConstants.CommandExe, SMConstants.NetStartPDFsFilter, true, 5);
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the current IsAcceleWrite value through a new tool instance, enabling or
        /// disabling the feature to match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableDisableAcceleWrite()
        {
            try
            {
                AcceleWriteTool tool = new AcceleWriteTool("");
                if (IsAcceleWrite)
                    tool.Enable();
                else
                    tool.Disable();
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Gets the profile JSON from the native side in two calls: a null buffer of size 0 returns
        /// the length needed, then a buffer of that length is filled. The profile items become list
        /// entries after a leading "None" entry, and also per-profile process lists and
        /// PowerProfile rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PreparePowerSenseList()
        {
            // PowerSenseList is first set to this new, still-empty list, so an early return leaves
            // it empty, and a parse failure leaves only the entries added so far.
            List<string> powerSenseList = new List<string>();
            PowerSenseList = powerSenseList;
            Dictionary<string, List<string>> processList = new Dictionary<string, List<string>>();
            ObservableCollection<PowerProfile> profiles = new ObservableCollection<PowerProfile>();
            try
            {
                int length = SafeNativeMethods.GetEnergyBoosterProfileInfo(true, null, 0);
                string profileInfo = new string('\0', length);
                int result = SafeNativeMethods.GetEnergyBoosterProfileInfo(true, profileInfo, length);
                // When the native result is above 2, the text is cut at its first NUL; a buffer of
                // 2 characters or fewer ends the method with the list still empty.
                if (result > 2)
                {
                    if (profileInfo.Length <= 2)
                    {
                        return;
                    }
                    profileInfo = profileInfo.Substring(0, profileInfo.IndexOf('\0'));
                }

                // Parsed as dynamic JSON, so every member access below is resolved at run time. A
                // missing or differently shaped member throws, the catch logs it, and the map and
                // profile rows are not replaced.
                dynamic profileData = JsonConvert.DeserializeObject<object>(profileInfo);
                dynamic profileItems = profileData[""][""];
                powerSenseList.Add(Resources.LB_Config_PowerSense_None);

                foreach (dynamic profileItem in profileItems)
                {
                    string displayName = profileItem[""];
                    string name = profileItem[""][""];
                    powerSenseList.Add(name + "" + displayName);

                    dynamic processes = profileItem[""];
                    List<string> processNames = new List<string>();
                    // Index 0 of each process list is reserved for a summary of all the names; it
                    // starts empty and is filled after the loop.
                    string processSummary = string.Empty;
                    processNames.Add(processSummary);

                    foreach (dynamic process in processes)
                    {
                        string processName;
                        // The dynamic member call decides how the process entry is read. A
                        // non-null result reads a nested value and falls back to the direct value
                        // when that is empty; a null result uses the direct value.
                        if (null != InvokeDynamicMember(process, "", ""))
                        {
                            processName = process[""][""];
                            if (string.IsNullOrEmpty(processName))
                            {
                                processName = process[""];
                            }
                        }
                        else
                        {
                            processName = process[""];
                        }

                        // Names that are empty after trimming are dropped.
                        processName = processName.Trim();
                        if (processName.Length > 0)
                        {
                            processNames.Add(processName);
                            processSummary = processSummary + processName + "";
                        }
                    }

                    // A summary longer than 90 characters is cut to its first 90 before being
                    // stored at index 0.
                    if (!string.IsNullOrEmpty(processSummary))
                    {
                        if (processSummary.Length > 90)
                            processSummary = processSummary.Substring(0, 90);
                        processNames[0] = processSummary;
                    }

                    // When display names repeat, the map keeps the first profile's processes, but
                    // every profile still gets its own PowerProfile row.
                    if (!processList.ContainsKey(displayName))
                    {
                        processList.Add(displayName, processNames);
                    }

                    PowerProfile profile = new PowerProfile();
                    profile.Name = name;
                    profile.DisplayName = displayName;
                    profile.ProcessList = processNames;
                    profile.DetailVisibility = Visibility.Collapsed;
                    profiles.Add(profile);
                }

                // The map and the bound profile collection are replaced on the UI thread, and
                // _processList stays empty until these posts run.
                Application.Current.Dispatcher.BeginInvoke((Action)(() => _processList = processList));
                Application.Current.Dispatcher.BeginInvoke((Action)(() => ManagePowerSenseModeList = profiles));
                PowerSenseList = powerSenseList;
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Builds a C# runtime-binder call site that invokes the named method on target with one
        /// string argument, the same dispatch a dynamic call would use, and returns the result. A
        /// new call site is created on each call, and binding failures reach the caller as runtime
        /// binder exceptions.
        /// </summary>
        private static object InvokeDynamicMember(object target, string memberName, string argument)
        {
            CallSite<Func<CallSite, object, string, object>> site = CallSite<Func<CallSite, object, string, object>>.Create(
                Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(
                    CSharpBinderFlags.None,
                    memberName,
                    null,
                    typeof(RealTimeStatusViewModel),
                    new[]
                    {
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                        CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, null)
                    }));
            return site.Target(site, target, argument);
        }

        /// <summary>
        /// The setter raises a change notification on every assignment, even for the same instance.
        /// </summary>
        public ObservableCollection<PowerProfile> ManagePowerSenseModeList
        {
            get
            {
                return _managePowerSenseModeList;
            }
            set
            {
                _managePowerSenseModeList = value;
                RaisePropertyChanged(() => ManagePowerSenseModeList);
            }
        }

        /// <summary>
        /// Sets every row to normal weight and inactive, then sets the row whose DisplayName equals
        /// the argument to bold and active. The status posts run in order at Background priority,
        /// so the matched row's inactive post is followed by its active one and the row ends
        /// active. With no match, every row ends inactive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdatePowerProfileModes(string energyBoosterProfile)
        {
            try
            {
                foreach (PowerProfile p in ManagePowerSenseModeList)
                {

                    p.IsSelected = FontWeights.Normal;
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                    {
                        p.Status = Resources.LB_MPS_CurrentlyInactive;
                    }));

                    if (p.DisplayName.Equals(energyBoosterProfile))
                    {
                        p.IsSelected = FontWeights.Bold;
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
                        {
                            p.Status = Resources.LB_MPS_CurrentlyActive;
                        }));
                    }
                }
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }

        /// <summary>
        /// Per-processor shapes. The getter exposes the collection created once in InitLiveBoost,
        /// which CreateBitmapSquares refills in place.
        /// </summary>
        private ObservableCollection<Shape> _cpuShapes;
        public ObservableCollection<Shape> CPUShapes
        {
            get
            {
                return _cpuShapes;
            }
        }
        private int _numberOfCores;
        public int NumberOfCores
        {
            get
            {
                return _numberOfCores;
            }
            private set
            {
                if (_numberOfCores != value)
                {
                    _numberOfCores = value;
                    RaisePropertyChanged(() => NumberOfCores);
                }
            }
        }
        private string _numberOfCoresTxt;
        public string NumberOfCoresTxt
        {
            get
            {
                return _numberOfCoresTxt;
            }
            private set
            {
                if (_numberOfCoresTxt != value)
                {
                    _numberOfCoresTxt = value;
                    RaisePropertyChanged(() => NumberOfCoresTxt);
                }
            }
        }

        private string _lagsPreventedTxt;
        public string LagsPreventedTxt
        {
            get
            {
                return _lagsPreventedTxt;
            }
            private set
            {
                if (_lagsPreventedTxt != value)
                {
                    _lagsPreventedTxt = value;
                    RaisePropertyChanged(() => LagsPreventedTxt);
                }
            }
        }

        private int _tabSelectedIndex = 0;
        public int TabSelectedIndex
        {
            get
            {
                return _tabSelectedIndex;
            }
            private set
            {
                if (_tabSelectedIndex != value)
                {
                    _tabSelectedIndex = value;
                    RaisePropertyChanged(() => TabSelectedIndex);
                }
            }
        }

        /// <summary>
        /// Besides raising the notification, the setter pushes the count to appMessanger, but only
        /// when the count changes.
        /// </summary>
        private int _lagsPrevented;
        public int LagsPrevented
        {
            get
            {
                return _lagsPrevented;
            }
            private set
            {
                if (_lagsPrevented != value)
                {
                    _lagsPrevented = value;
                    RaisePropertyChanged(() => LagsPrevented);
                    appMessanger.LagsPrevented = LagsPrevented;
                }
            }
        }

        /// <summary>
        /// Rows and Columns are set through their fields in InitLiveBoost and read by
        /// CreateBitmapSquares to lay out the shapes.
        /// </summary>
        private int _rows;
        public int Rows
        {
            get
            {
                return _rows;
            }
            private set
            {
                if (_rows != value)
                {
                    _rows = value;
                    RaisePropertyChanged(() => Rows);
                }
            }
        }
        private int _columns;
        public int Columns
        {
            get
            {
                return _columns;
            }
            private set
            {
                if (_columns != value)
                {
                    _columns = value;
                    RaisePropertyChanged(() => Columns);
                }
            }
        }

        /// <summary>
        /// Per-core width worked out by CalculateCPUWidth.
        /// </summary>
        private int _cpuWidth;
        public int CPUWidth
        {
            get
            {
                return _cpuWidth;
            }
            private set
            {
                if (_cpuWidth != value)
                {
                    _cpuWidth = value;
                    RaisePropertyChanged(() => CPUWidth);
                }
            }
        }

        private double _frequency;
        public double FrequencyPercentage
        {
            get
            {
                return _frequency;
            }
            set
            {
                if (_frequency != value)
                {
                    _frequency = value;
                    RaisePropertyChanged(() => FrequencyPercentage);
                }
            }
        }

        private double _maxFrequency;
        public double MaxFrequency
        {
            get
            {
                return _maxFrequency;
            }
            set
            {
                if (_maxFrequency != value)
                {
                    _maxFrequency = value;
                    RaisePropertyChanged(() => MaxFrequency);
                }
            }
        }
        private double _currentFrequency;
        public double CurrentFrequency
        {
            get
            {
                return _currentFrequency;
            }
            set
            {
                if (_currentFrequency != value)
                {
                    _currentFrequency = value;
                    RaisePropertyChanged(() => CurrentFrequency);
                }
            }
        }

        private String _frequencyTxt;
        public string FrequencyTxt
        {
            get
            {
                return _frequencyTxt;
            }
            set
            {
                if (_frequencyTxt != value)
                {
                    _frequencyTxt = value;
                    RaisePropertyChanged(() => FrequencyTxt);
                }
            }
        }

        /// <summary>
        /// Only values from 1 to 100 reach this property, because RetrieveProcessorInfo skips
        /// percentages outside that range.
        /// </summary>
        private int _currentSpeedGraphPoints;
        public int CurrentSpeedGraphPoints
        {
            get
            {
                return _currentSpeedGraphPoints;
            }
            set
            {
                if (_currentSpeedGraphPoints != value)
                {
                    _currentSpeedGraphPoints = value;
                    RaisePropertyChanged(() => CurrentSpeedGraphPoints);
                }
            }
        }
        /// <summary>
        /// Filled with the memory-load value from the latest system metrics.
        /// </summary>
        private int _memoryGraphPoints;
        public int MemoryGraphPoints
        {
            get
            {
                return _memoryGraphPoints;
            }
            set
            {
                if (_memoryGraphPoints != value)
                {
                    _memoryGraphPoints = value;
                    RaisePropertyChanged(() => MemoryGraphPoints);
                }
            }
        }
        private int _responsiveness;
        public int Responsiveness
        {
            get
            {
                return _responsiveness;
            }
            set
            {
                if (_responsiveness != value)
                {
                    _responsiveness = value;
                    RaisePropertyChanged(() => Responsiveness);
                }
            }
        }
        /// <summary>
        /// Set only by UpdateRealTimeStatus, on the dispatcher.
        /// </summary>
        private string _runtimestatus;
        public string RuntimeStatus
        {
            get
            {
                return _runtimestatus;
            }
            set
            {
                if (_runtimestatus != value)
                {
                    _runtimestatus = value;
                    RaisePropertyChanged(() => RuntimeStatus);
                }
            }
        }
        /// <summary>
        /// There is no equality check, so every assignment raises a change notification, including
        /// the one on each tick from UpdatePowerSense.
        /// </summary>
        private string _powerSenseMode;
        public string PowerSenseMode
        {
            get
            {
                return _powerSenseMode;
            }
            set
            {
                _powerSenseMode = value;
                RaisePropertyChanged(() => PowerSenseMode);
            }
        }

        private string _processorName;
        public string ProcessorName
        {
            get
            {
                return _processorName;
            }
            set
            {
                if (_processorName != value)
                {
                    _processorName = value;
                    RaisePropertyChanged(() => ProcessorName);
                }
            }
        }

        /// <summary>
        /// Available physical memory in gigabytes, rounded to two places by ReadRamJetValues.
        /// </summary>
        private Double _currentMemory;
        public Double CurrentMemory
        {
            get
            {
                return _currentMemory;
            }
            set
            {
                if (_currentMemory != value)
                {
                    _currentMemory = value;
                    RaisePropertyChanged(() => CurrentMemory);
                }
            }
        }
        private Double _totalMemory;
        public Double TotalMemory
        {
            get
            {
                return _totalMemory;
            }
            set
            {
                if (_totalMemory != value)
                {
                    _totalMemory = value;
                    RaisePropertyChanged(() => TotalMemory);
                }
            }
        }
        private Double _cachedMemory;
        public Double CachedMemory
        {
            get
            {
                return _cachedMemory;
            }
            set
            {
                if (_cachedMemory != value)
                {
                    _cachedMemory = value;
                    RaisePropertyChanged(() => CachedMemory);
                }
            }
        }
        private Double _freeMemory;
        public Double FreeMemory
        {
            get
            {
                return _freeMemory;
            }
            set
            {
                if (_freeMemory != value)
                {
                    _freeMemory = value;
                    RaisePropertyChanged(() => FreeMemory);
                }
            }
        }

        /// <summary>
        /// The setters of this flag and the next three forward each change to appMessanger. They
        /// make no native call; the click handlers and ApplyEntitlement do the native work.
        /// </summary>
        private bool _optiCore;
        public bool IsOptiCore
        {
            get
            {
                return _optiCore;
            }
            set
            {
                if (_optiCore != value)
                {
                    _optiCore = value;
                    RaisePropertyChanged(() => IsOptiCore);
                    appMessanger.IsOptiCoreEnabled = value;
                }
            }
        }

        private bool _powerSense;
        public bool IsPowerSense
        {
            get
            {
                return _powerSense;
            }
            set
            {
                if (_powerSense != value)
                {
                    _powerSense = value;
                    RaisePropertyChanged(() => IsPowerSense);
                    appMessanger.IsPowerSenseEnabled = value;
                }
            }
        }
        private bool _ramJet;
        public bool IsRamJet
        {
            get
            {
                return _ramJet;
            }
            set
            {
                if (_ramJet != value)
                {
                    _ramJet = value;
                    RaisePropertyChanged(() => IsRamJet);
                    appMessanger.IsRamJetEnabled = value;
                }
            }
        }

        private bool _isAcceleWriteEnabled;
        public bool IsAcceleWrite
        {
            get
            {
                return _isAcceleWriteEnabled;
            }
            set
            {
                if (_isAcceleWriteEnabled != value)
                {
                    _isAcceleWriteEnabled = value;
                    RaisePropertyChanged(() => IsAcceleWrite);
                    appMessanger.IsAcceleWriteEnabled = value;
                }
            }
        }
        /// <summary>
        /// Written by ReadAcceleWriteInfo from the driver status and the file checks.
        /// </summary>
        public bool CanInstallAcceleWrite { get; protected set; }

        private bool _isAutoSwitchVisible;
        public bool IsAutoSwitchVisible
        {
            get
            {
                return _isAutoSwitchVisible;
            }
            set
            {
                if (_isAutoSwitchVisible != value)
                {
                    _isAutoSwitchVisible = value;
                    RaisePropertyChanged(() => IsAutoSwitchVisible);
                }
            }
        }
        /// <summary>
        /// Megabytes recovered today, as reported by the native counter.
        /// </summary>
        private ulong _memoryRecovered;
        public ulong MemoryRecovered
        {
            get
            {
                return _memoryRecovered;
            }
            set
            {
                if (_memoryRecovered != value)
                {
                    _memoryRecovered = value;
                    RaisePropertyChanged(() => MemoryRecovered);
                }
            }
        }

        /// <summary>
        /// Both this property and AcceleWritePreventedSinceInstall write
        /// appMessanger.FileFragmentsPrevented. ReadAcceleWriteInfo assigns this one first, so when
        /// both counts are present the install count is the value left there. There is no equality
        /// check, so every read raises a notification again.
        /// </summary>
        private long _acceleWritePreventedSinceReset;
        public long AcceleWritePreventedSinceReset
        {
            get
            {
                return _acceleWritePreventedSinceReset;
            }
            set
            {
                _acceleWritePreventedSinceReset = value;
                RaisePropertyChanged(() => AcceleWritePreventedSinceReset);
                appMessanger.FileFragmentsPrevented = value;
            }
        }

        private string _acceleWritePreventedSinceResetTxt;
        public string AcceleWritePreventedSinceResetTxt
        {
            get
            {
                return _acceleWritePreventedSinceResetTxt;
            }
            set
            {
                _acceleWritePreventedSinceResetTxt = value;
                RaisePropertyChanged(() => AcceleWritePreventedSinceResetTxt);
            }
        }

        private long _acceleWritePreventedSinceInstall;
        public long AcceleWritePreventedSinceInstall
        {
            get
            {
                return _acceleWritePreventedSinceInstall;
            }
            set
            {
                _acceleWritePreventedSinceInstall = value;
                RaisePropertyChanged(() => AcceleWritePreventedSinceInstall);
                appMessanger.FileFragmentsPrevented = value;
            }
        }

        private string _acceleWritePreventedSinceInstallTxt;
        public string AcceleWritePreventedSinceInstallTxt
        {
            get
            {
                return _acceleWritePreventedSinceInstallTxt;
            }
            set
            {
                _acceleWritePreventedSinceInstallTxt = value;
                RaisePropertyChanged(() => AcceleWritePreventedSinceInstallTxt);
            }
        }

        private String _driveList;
        public String DriveList
        {
            get
            {
                return _driveList;
            }
            set
            {
                if (_driveList != value)
                {
                    _driveList = value;
                    RaisePropertyChanged(() => DriveList);
                }
            }
        }

        /// <summary>
        /// Equality is by reference, so a different list with the same entries still raises a
        /// notification.
        /// </summary>
        private List<string> _powerSenseList;
        public List<String> PowerSenseList
        {
            get
            {
                return _powerSenseList;
            }
            set
            {
                if (!Equals(_powerSenseList, value))
                {
                    _powerSenseList = value;
                    RaisePropertyChanged(() => PowerSenseList);
                }
            }
        }

        /// <summary>
        /// When the value changes and _ignorePSChange is set, the setter only raises the
        /// notification and clears the flag. Otherwise an empty value or the first list entry turns
        /// automatic switching on, any other value turns it off, and SetPowerSense applies the
        /// value. For example, choosing a concrete profile sets IsAutoSwitchPowerSense to false,
        /// which calls SetEnergySaverEnabled(false), and then engages that profile.
        /// </summary>
        private string _powerSenseListSelectedValue;
        public String PowerSenseListSelectedValue
        {
            get
            {
                return _powerSenseListSelectedValue;
            }
            set
            {
                if (_powerSenseListSelectedValue != value)
                {
                    _powerSenseListSelectedValue = value;
                    RaisePropertyChanged(() => PowerSenseListSelectedValue);

                    if (_ignorePSChange)
                    {
                        _ignorePSChange = false;
                    }
                    else
                    {

                        if (string.IsNullOrEmpty(_powerSenseListSelectedValue) || _powerSenseListSelectedValue.Equals(PowerSenseList[0]))
                        {
                            IsAutoSwitchPowerSense = true;
                        }
                        else
                        {
                            IsAutoSwitchPowerSense = false;
                        }
                        SetPowerSense(value);
                    }
                }
            }
        }

        private int _idleSecondsSelectedValue;
        public int IdleSecondsSelectedValue
        {
            get
            {
                return _idleSecondsSelectedValue;
            }
            set
            {
                if (_idleSecondsSelectedValue != value)
                {
                    _idleSecondsSelectedValue = value;
                    RaisePropertyChanged(() => IdleSecondsSelectedValue);
                }
            }
        }

        /// <summary>
        /// Converts seconds to milliseconds for the native call, so 30 becomes 30000.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetEnergySaverIdelTimeOut(int idleSeconds)
        {
            try
            {
                SafeNativeMethods.SetEnergySaverIdleTimeoutMS(idleSeconds * 1000);
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }
        /// <summary>
        /// On a change, the setter pushes the value to the native energy booster through
        /// SetPeakPerformance.
        /// </summary>
        private bool _peakPerformance;
        public bool PeakPerformance
        {
            get
            {
                return _peakPerformance;
            }
            set
            {
                if (_peakPerformance != value)
                {
                    _peakPerformance = value;
                    RaisePropertyChanged(() => PeakPerformance);
                    SetPeakPerformance(value);
                }
            }
        }
        /// <summary>
        /// Raises a second notification for PeakPerformance before calling the native setter.
        /// Native errors are logged, and the property keeps its new value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPeakPerformance(bool peakPerformance)
        {
            try
            {
                RaisePropertyChanged(() => PeakPerformance);
                SafeNativeMethods.SetEnergyBoosterEnabled(peakPerformance);
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }
        private bool _isDetailVisible;
        public bool IsDetailVisible
        {
            get
            {
                return _isDetailVisible;
            }
            set
            {
                if (_isDetailVisible != value)
                {
                    _isDetailVisible = value;
                    RaisePropertyChanged(() => IsDetailVisible);
                }
            }
        }

        /// <summary>
        /// Each change is sent to the native energy-saver switch; assigning the current value makes
        /// no native call.
        /// </summary>
        private bool _isAutoSwitchPowerSense;
        public bool IsAutoSwitchPowerSense
        {
            get
            {
                return _isAutoSwitchPowerSense;
            }
            set
            {
                if (_isAutoSwitchPowerSense != value)
                {
                    _isAutoSwitchPowerSense = value;
                    RaisePropertyChanged(() => IsAutoSwitchPowerSense);
                    SafeNativeMethods.SetEnergySaverEnabled(IsAutoSwitchPowerSense);
                }
            }
        }
        /// <summary>
        /// Set after a successful driver install and cleared by AcceleWriteInstallCommand.
        /// </summary>
        private bool _showAcceleWriteMessage = false;
        public bool ShowAcceleWriteMessage
        {
            get
            {
                return _showAcceleWriteMessage;
            }
            set
            {
                if (_showAcceleWriteMessage != value)
                {
                    _showAcceleWriteMessage = value;
                    RaisePropertyChanged(() => ShowAcceleWriteMessage);
                }
            }
        }

        /// <summary>
        /// Toggles detail visibility for every profile row, then assigns a new collection holding
        /// the same rows, so the setter raises a notification for the whole list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DetailDisplayClick()
        {
            try
            {
                IsDetailVisible = !IsDetailVisible;
                ObservableCollection<PowerProfile> newCollection = new ObservableCollection<PowerProfile>();
                foreach (PowerProfile p in ManagePowerSenseModeList)
                {
                    if (IsDetailVisible)
                        p.DetailVisibility = Visibility.Visible;
                    else
                        p.DetailVisibility = Visibility.Collapsed;
                    newCollection.Add(p);
                }
                ManagePowerSenseModeList = newCollection;
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), e, LogCategory.Exception, LogPriority.Low, true);
            }
        }
        #endregion
    }
}
