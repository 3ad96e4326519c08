/*
 * Holds the bindable state behind the dashboard overview: per-tool result objects, health-state
 * flags, feature and install flags, repair and overlay dialog flags, and antivirus findings. Most
 * properties store their value through SetProperty so that bound views are notified of changes.
 * The setters for the hide dialog, the repair warning and the repair summary also drive hint
 * visibility, turning hints off while that dialog is up. Hint visibility is written later on the
 * UI dispatcher and read as a combination with other members, so it lags its setter. The Internet
 * junk "don't prompt again" choice lives in UserData rather than in this class.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using talnenia.Common.Settings;
using talnenia.SDKModels;
using SMCommon;
using SystemMechanic.Common;
using SM.Common.Plugins;

namespace SystemMechanic.Dashboard
{
    public partial class OverviewViewModel : BindableBase
    {
        /// <summary>
        /// Only one input of IsHintsVisible, and written only through that property's
        /// dispatcher-queued setter.
        /// </summary>
        private bool _isHintsVisible;

        /// <summary>
        /// Result models for each dashboard tool. RegCleaner and WindowsCleaner are typed as the
        /// base ToolResultModelBase, while the others use their own result types.
        /// </summary>
        private ToolResultModelBase _regCleaner;
        public ToolResultModelBase RegCleaner
        {
            get { return _regCleaner; }
            set { SetProperty(ref _regCleaner, value, () => RegCleaner); }
        }

        private SecurityOptimizerToolResult _securityOptimizer;
        public SecurityOptimizerToolResult SecurityOptimizer
        {
            get { return _securityOptimizer; }
            set { SetProperty(ref _securityOptimizer, value, () => SecurityOptimizer); }
        }

        private StoredPasswordsToolResult _storedPasswords;
        public StoredPasswordsToolResult StoredPasswords
        {
            get { return _storedPasswords; }
            set { SetProperty(ref _storedPasswords, value, () => StoredPasswords); }
        }

        private PrivacyShieldToolResult _privacyShield;
        public PrivacyShieldToolResult PrivacyShield
        {
            get { return _privacyShield; }
            set { SetProperty(ref _privacyShield, value, () => PrivacyShield); }
        }

        private NetBoosterToolResult _netBooster;
        public NetBoosterToolResult NetBooster
        {
            get { return _netBooster; }
            set { SetProperty(ref _netBooster, value, () => NetBooster); }
        }

        private DiskDefragToolResult _diskDefrag;
        public DiskDefragToolResult DiskDefrag
        {
            get { return _diskDefrag; }
            set { SetProperty(ref _diskDefrag, value, () => DiskDefrag); }
        }

        private InternetCleanerToolResult _internetCleaner;
        public InternetCleanerToolResult InternetCleaner
        {
            get { return _internetCleaner; }
            set { SetProperty(ref _internetCleaner, value, () => InternetCleaner); }
        }

        private ToolResultModelBase _windowsCleaner;
        public ToolResultModelBase WindowsCleaner
        {
            get { return _windowsCleaner; }
            set { SetProperty(ref _windowsCleaner, value, () => WindowsCleaner); }
        }

        private StartupOptimizerToolResult _startupOptimizer;
        public StartupOptimizerToolResult StartupOptimizer
        {
            get { return _startupOptimizer; }
            set { SetProperty(ref _startupOptimizer, value, () => StartupOptimizer); }
        }

        private MemoryDefragToolResult _memoryDefrag;
        public MemoryDefragToolResult MemoryDefrag
        {
            get { return _memoryDefrag; }
            set { SetProperty(ref _memoryDefrag, value, () => MemoryDefrag); }
        }

        private ConnectionRepairToolResult _repairConnection;
        public ConnectionRepairToolResult RepairConnection
        {
            get { return _repairConnection; }
            set { SetProperty(ref _repairConnection, value, () => RepairConnection); }
        }


        private bool _isHideDialogVisible;
        /// <summary>
        /// Showing the hide dialog hides hints. Hiding it sets the hint flag back on, but hints
        /// appear only if the other conditions in IsHintsVisible also hold.
        /// </summary>
        public bool IsHideDialogVisible
        {
            set
            {
                SetProperty(ref _isHideDialogVisible, value, () => IsHideDialogVisible);
                IsHintsVisible = !value;
            }

            get { return _isHideDialogVisible; }
        }


        public bool IsHintsVisible
        {
            // Hints show only when all three hold: the local flag is set, HintContent is neither
            // null nor empty, and HintsVisible is true. For example, with _isHintsVisible true but
            // HintContent empty, this returns false.
            get { return _isHintsVisible && !string.IsNullOrEmpty(HintContent) && HintsVisible; }
            // The write is queued with BeginInvoke on the application dispatcher, so it runs later
            // on the UI thread, and a read right after setting may still see the old value.
            // Application.Current must exist here. No change notification is raised by this
            // setter.
            set { Application.Current.Dispatcher.BeginInvoke(new Action(() => { _isHintsVisible = value; })); }
        }

        /// <summary>
        /// Health-state flags. Each is set on its own, so nothing in this class keeps just one of
        /// them true at a time.
        /// </summary>
        private bool _isGoodState;

        public bool IsGoodState
        {
            set { SetProperty(ref _isGoodState, value, () => IsGoodState); }
            get { return _isGoodState; }
        }

        private bool _isLowState;

        public bool IsLowState
        {
            set { SetProperty(ref _isLowState, value, () => IsLowState); }
            get { return _isLowState; }
        }

        private bool _isFairState;
        public bool IsFairState
        {
            set { SetProperty(ref _isFairState, value, () => IsFairState); }
            get { return _isFairState; }
        }
        private bool _isCriticalState;
        public bool IsCriticalState
        {
            set { SetProperty(ref _isCriticalState, value, () => IsCriticalState); }
            get { return _isCriticalState; }
        }
        private bool _isUnknownState;
        public bool IsUnknownState
        {
            set { SetProperty(ref _isUnknownState, value, () => IsUnknownState); }
            get { return _isUnknownState; }
        }

        private bool _isUnavailableState;
        public bool IsUnavailableState
        {
            set { SetProperty(ref _isUnavailableState, value, () => IsUnavailableState); }
            get { return _isUnavailableState; }
        }


        private bool _isTrialUnknownState;
        public bool IsTrialUnknownState
        {
            set { SetProperty(ref _isTrialUnknownState, value, () => IsTrialUnknownState); }
            get { return _isTrialUnknownState; }
        }

        /// <summary>
        /// Feature and install flags, stored and notified the same way as the state flags.
        /// </summary>
        private bool _isActiveCareEnabled;
        public bool IsActiveCareEnabled
        {
            set { SetProperty(ref _isActiveCareEnabled, value, () => IsActiveCareEnabled); }
            get { return _isActiveCareEnabled; }
        }

        private bool _isOptiCoreEnabled;
        public bool IsOptiCoreEnabled
        {
            set { SetProperty(ref _isOptiCoreEnabled, value, () => IsOptiCoreEnabled); }
            get { return _isOptiCoreEnabled; }
        }
        private bool _isRAMJetEnabled;
        public bool IsRAMJetEnabled
        {
            set { SetProperty(ref _isRAMJetEnabled, value, () => IsRAMJetEnabled); }
            get { return _isRAMJetEnabled; }
        }

        private bool _isMKInstalled;
        public bool IsMKInstalled
        {
            set { SetProperty(ref _isMKInstalled, value, () => IsMKInstalled); }
            get { return _isMKInstalled; }
        }

        private bool _isMKFreeInstalled;
        public bool IsMKFreeInstalled
        {
            set { SetProperty(ref _isMKFreeInstalled, value, () => IsMKFreeInstalled); }
            get { return _isMKFreeInstalled; }
        }

        private bool _repairPromptWarning;
        /// <summary>
        /// Raising the repair warning turns hints off, and clearing it turns the hint flag back on,
        /// the same as IsHideDialogVisible.
        /// </summary>
        public bool PromptRepairWarning
        {
            set
            {
                SetProperty(ref _repairPromptWarning, value, () => PromptRepairWarning);
        IsHintsVisible = !value;
            }

            get { return _repairPromptWarning; }
        }

        private bool _dontPromptAgain;
        /// <summary>
        /// Unlike the Internet junk overlay choice below, this value is only held here and is not
        /// written to UserData.
        /// </summary>
        public bool DontPromptAgain
        {
            set
            {
                SetProperty(ref _dontPromptAgain, value, () => DontPromptAgain);
                
            }

            get { return _dontPromptAgain; }
        }
        
        private ObservableCollection<BrowserItem> _browsersItems;
        /// <summary>
        /// Replacing the whole collection notifies bindings through SetProperty. Items added or
        /// removed are reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<BrowserItem> BrowsersItems
        {
            get { return _browsersItems; }
            set
            {
                SetProperty(ref _browsersItems, value, () => BrowsersItems);
            }
        }

        private bool _internetJunkCannotCleanOverlayVisibility;
        public bool InternetJunkCannotCleanOverlayVisibility
        {
            get => _internetJunkCannotCleanOverlayVisibility;
            set => SetProperty(ref _internetJunkCannotCleanOverlayVisibility, value, () => InternetJunkCannotCleanOverlayVisibility);
        }

        /// <summary>
        /// Acts only as a cache; the getter refreshes it from UserData on every read.
        /// </summary>
        private bool _internetJunkCannotCleanOverlayDontPromptAgainChecked;
        public bool InternetJunkCannotCleanOverlayDontPromptAgainChecked
        {
            get
            {
                // Re-reading UserData on each get keeps the checkbox in step with the stored
                // setting even if that setting changes elsewhere.
                _internetJunkCannotCleanOverlayDontPromptAgainChecked = UserData.InternetJunkCannotCleanOverlayDontPromptAgain;
                return _internetJunkCannotCleanOverlayDontPromptAgainChecked;
            }
            set
            {
                // The setter writes both the field and UserData, then raises the change
                // notification on every set, whether or not the value changed.
                _internetJunkCannotCleanOverlayDontPromptAgainChecked = value;
                UserData.InternetJunkCannotCleanOverlayDontPromptAgain = value;
                OnPropertyChanged(()=> InternetJunkCannotCleanOverlayDontPromptAgainChecked);
            }
        }

        private int _repairToolId;

        /// <summary>
        /// Stored and notified with no side effects; this class does not read it.
        /// </summary>
        public int RepairToolId
        {
            get { return _repairToolId; }
            set
            {
                SetProperty(ref _repairToolId, value, () => RepairToolId);
            }
        }

        private bool _displayRepairSummary;
        /// <summary>
        /// Showing the repair summary also hides hints, following the same pattern as the other
        /// dialog flags.
        /// </summary>
        public bool DisplayRepairSummary
        {
            get
            {
                return _displayRepairSummary;
            }
            set
            {
                SetProperty(ref _displayRepairSummary, value, () => DisplayRepairSummary);
                IsHintsVisible = !value;
            }
        }

        private bool _isDisplaySummaryOption;
        /// <summary>
        /// Plain notifying flag with no effect on hints, unlike DisplayRepairSummary.
        /// </summary>
        public bool IsDisplaySummaryOption
        {
            get { return _isDisplaySummaryOption; }
            set
            {
                SetProperty(ref _isDisplaySummaryOption, value, () => IsDisplaySummaryOption);
            }
        }
        // Services Expiry Information
        private ServiceExpiryInfo _serviceExpiry;
        public ServiceExpiryInfo ServiceExpiry
        {
            get => _serviceExpiry;
            set => SetProperty(ref _serviceExpiry, value, () => ServiceExpiry);
        }

        private string _listOfConflictingAvs;
        /// <summary>
        /// Holds the conflicting antivirus entries as one string rather than as a collection.
        /// </summary>
        public string ListOfConflictingAVs
        {
            get { return _listOfConflictingAvs; }
            set { SetProperty(ref _listOfConflictingAvs, value, () => ListOfConflictingAVs); }
        }

        /// <summary>
        /// The setter stores the selection first and then passes the new value to ToolSelected with
        /// a null first argument. ToolSelected therefore runs after the field and its bindings
        /// already carry the new value.
        /// </summary>
        public bool AVDefsOutOfDateRepairSelect
        {
            get { return _avDefsOutOfDateRepairSelect; }
            set
            {
                SetProperty(ref _avDefsOutOfDateRepairSelect, value, () => AVDefsOutOfDateRepairSelect);
                ToolSelected(null, value);
            }
        }

        private bool _avDefsOutOfDateRepairSelect;


        /// <summary>
        /// Plain notifying flag with no side effects.
        /// </summary>
        public bool AVDefsUptodate
        {
            get { return _avDefsUptodate; }            
            set
            {
                SetProperty(ref _avDefsUptodate, value, () => AVDefsUptodate);
            }
        }

        private bool _avDefsUptodate;

        /// <summary>
        /// Plain notifying flag with no side effects, like AVDefsUptodate.
        /// </summary>
        public bool MultipleAVsFound
        {
            get { return _multipleAVsFound; }
            set
            {
                SetProperty(ref _multipleAVsFound, value, () => MultipleAVsFound);
            }
        }

        private bool _multipleAVsFound;
    }
}
