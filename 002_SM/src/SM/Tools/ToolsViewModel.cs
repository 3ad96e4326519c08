/*
 * Backs the tools page as a single shared view model, with one boolean per tool for bindings and
 * one command per button. On construction it takes its collaborators from MEF and subscribes to
 * entitlement, install, wizard and repair events. It then calls ProductChangedHandler so every
 * flag is filled from EntitlementController before the view reads it. Entitlement updates rerun
 * ConfigureTools, which recomputes the per-tool flags and the incinerator button state. Commands
 * mostly hand a view id and its matching aggregator event to AppContext.DisplayView; a few launch
 * external programs through CommonUtil or Process.Start.
 */
namespace SM.Tools
{
    using Microsoft.Practices.Prism;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Regions;
    using System;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Input;
    using SM.Tools.Wizards.ViewModels;
    using talnenia.Common;
    using talnenia.Controller;
    using talnenia.Infrastructure;
    using talnenia.SDK.Interop;
    using talnenia;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Management;
    using SMCommon;
    using AppContext = talnenia.Infrastructure.AppContext;

    /// <summary>
    /// Shared creation policy gives one instance per MEF container, so the constructor's event
    /// subscriptions are registered once and every importer sees the same flags.
    /// </summary>
    [Export(typeof(ToolsViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ToolsViewModel : BindableBase
    {
        /// <summary>
        /// Shared wizard model that ShowWizardParent initialises with a tool before asking for the
        /// wizard view.
        /// </summary>
        private WizardParentViewModel _wizardParentViewModel;
        /// <summary>
        /// Model for the list wizard; ShowListWizardParent calls Init on it before displaying
        /// ADVANCED_UNINSTALLER.
        /// </summary>
        private AdvancedUninstallerViewModel _advancedUninstallerViewModel;
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Used only for the folder and file pickers in StartSystemShieldButtonCommandClicked;
        /// declared as the interface but filled from the concrete WindowsDialogs constructor
        /// parameter.
        /// </summary>
        private talnenia.Infrastructure.IWindowsDialogs _windowsDialogs;

        /// <summary>
        /// The four collaborators come from MEF through this constructor. The property writes that
        /// follow give every flag a starting value through SetProperty, and most of them are
        /// replaced when ProductChangedHandler runs at the end.
        /// </summary>
        [ImportingConstructor]
        public ToolsViewModel(IEventAggregator eventAggregator, WizardParentViewModel wizardParentViewModel, AdvancedUninstallerViewModel wizardParentListViewModel, talnenia.Infrastructure.WindowsDialogs windowsDialogs)
        {

            _wizardParentViewModel = null;
            _advancedUninstallerViewModel = null;
            _eventAggregator = null;
            _windowsDialogs = null;

            IsSystemShield = false;
            IsSystemShieldInstalled = false;
            IsDriveScrubber = false;
            IsSearchRecovery = false;
            IsAllInOnePCCleanupToolExist = false;
            IsInternetCleanupToolExist = false;
            IsWindowsCleanupToolExist = false;
            IsRegistryCleanupToolExist = false;
            IsAdvanceduninstallerToolExist = false;
            IsSuperControlPanelToolExist = false;
            IsDSToolExist = false;
            IsSecurityOptimizerToolExist = false;
            IsPUPRemoverExist = false;
            IsPrivacyShieldToolExist = false;
            IsConfigureSystemRestoreToolExist = false;
            IsSystemRestoreToolExist = false;
            IsSystemTrubleshooterToolExist = false;
            IsStartupOptimizerToolExist = false;
            IsMemoryMechanicToolExist = false;
            IsProgramAcceleratorToolExist = false;
            IsDiskDefragToolExist = false;
            IsNetBoosterToolExist = false;
            // SafetyNet starts enabled, unlike the tool flags, and stays so until ConfigureTools
            // copies EntitlementController.IsRegistryCleanup into it.
            SafetyNetEnabled = true;
            IsProcessScannerToolExist = false;
            IsNetworkScannerToolExist = false;
            // Activated means any component state except NotActivated; ConfigureTools recomputes
            // these three the same way, so both places must change together.
            SSActivated = (EntitlementController.SystemShield.State != ComponentState.NotActivated);
            SRActivated = (EntitlementController.SearchAndRecover.State != ComponentState.NotActivated);
            DSActivated = (EntitlementController.DriveScrubber.State != ComponentState.NotActivated);
            Btn_InstallIncineratorVisibility = false;
            Btn_UnInstallIncineratorVisibility = false;
            BtnViewFilesIncineratorEnabled = false;

            _eventAggregator = eventAggregator;
            _wizardParentViewModel = wizardParentViewModel;
            _advancedUninstallerViewModel = wizardParentListViewModel;
            _windowsDialogs = windowsDialogs;

            // ToolActionCommand and ListToolActionCommand take a nullable ToolEnum from the
            // binding's CommandParameter; none of these commands is given a can-execute check, so
            // each command always reports itself executable.
            ToolActionCommand = new DelegateCommand<ToolEnum?>(ShowWizardParent);
            ListToolActionCommand = new DelegateCommand<ToolEnum?>(ShowListWizardParent);
            MemoryMechanicCommand = new DelegateCommand(MemoryMechanicClick);
            SuperControlPanelOpenCommand = new DelegateCommand(SuperControlPanelOpenClicked);
            Install_IncineratorCommand = new DelegateCommand(Install_IncineratorCommandClicked);
            UnInstall_IncineratorCommand = new DelegateCommand(UnInstall_IncineratorCommandClicked);
            BtnViewFilesIncineratorCommand = new DelegateCommand(BtnViewFilesIncineratorClicked);
            DiskDefragCommand = new DelegateCommand(DiskDefragClick);
            ProgramAcceleratorCommand = new DelegateCommand(ProgramAcceleratorClick);
            NetBoosterRestoreCommand = new DelegateCommand(NetBoosterRestoreCommandClicked);
            NetBoosterAdvSettingsCommand = new DelegateCommand(NetBoosterAdvSettingsCommandClicked);
            StartPrivacyShieldButtonCommand = new DelegateCommand(StartPrivacyShieldButtonCommandClicked);
            // These two take an int? parameter that selects the action; the handlers show how each
            // value is routed.
            StartSystemShieldButtonCommand = new DelegateCommand<int?>(StartSystemShieldButtonCommandClicked);
            StartupOptimizerToolActionCommand = new DelegateCommand<int?>(StartupOptimizerToolActionClicked);
            PUPRemoverCommand = new DelegateCommand(NavigatePUPRemoverControl);
            ProcessScannerCommand = new DelegateCommand(ProcessScannerCommandClicked);
            NetworkScannerCommand = new DelegateCommand(NetworkScannerCommandClicked);
            SystemTroubleshooterBackupCommand = new DelegateCommand(SystemTroubleshooterBackupClicked);
            SystemRestoreCommand = new DelegateCommand(SystemRestoreCommandClicked);
            ResetComputerCommand = new DelegateCommand(ResetComputerCommandClicked);
            ConfigRestoreCommand = new DelegateCommand(ConfigRestoreCommandClicked);
            StartDSWipeDriveButtonCommand = new DelegateCommand(StartDSWipeDriveButtonCommandClicked);
            StartDSBootableUSBButtonCommand = new DelegateCommand(StartDSBootableUSBButtonCommandClicked);
            SearchNRecoveryCommand = new DelegateCommand(SearchNRecoveryClicked);
            SafetyNetCommand = new DelegateCommand(SafetyNetButtonClicked);

            // Subscribe to events.
            _eventAggregator.GetEvent<SystemShieldInstalledEvent>().Subscribe(SSInstalledEvent);
            // Prism's Subscribe with only an action delivers on the publisher's thread, so these
            // handlers, and the PropertyChanged events they raise, run on whichever thread
            // publishes.
            _eventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe(OnEntitlementUpdate);
            eventAggregator.GetEvent<WizardSelectedEvent>().Subscribe(OnWizardLoadedEvent);
            // A RepairSelectedEvent payload overrides SafetyNetEnabled until the next
            // ConfigureTools call writes it back from entitlement.
            eventAggregator.GetEvent<RepairSelectedEvent>().Subscribe(OnSetSafetyNetEnabled);

            // Runs after the subscriptions are in place and fills every flag from current
            // entitlement; the null sender and args are not read by the handler.
            ProductChangedHandler(null, null);
        }

        /// <summary>
        /// Recomputes each tool's visibility flag from EntitlementController and refreshes the
        /// incinerator buttons. Registry cleanup, advanced uninstaller and net booster need both
        /// their own flag and IsNUPlus, while DS, PUP remover and privacy shield follow IsNUPlus
        /// alone. For example, IsRegistryCleanup true with IsNUPlus false hides the registry tool
        /// yet leaves SafetyNetEnabled true, because SafetyNetEnabled reads IsRegistryCleanup only.
        /// </summary>
        private void ConfigureTools()
        {
            IsAllInOnePCCleanupToolExist = EntitlementController.IsToolAllInOnePCCleanup;
            IsInternetCleanupToolExist = EntitlementController.IsInternetCleanup;
            IsWindowsCleanupToolExist = EntitlementController.IsWindowsCleanup;
            IsRegistryCleanupToolExist = EntitlementController.IsRegistryCleanup && EntitlementController.IsNUPlus;
            IsAdvanceduninstallerToolExist = EntitlementController.IsAdvanceduninstaller && EntitlementController.IsNUPlus;
            IsSuperControlPanelToolExist = EntitlementController.IsSuperControlPanel;
            IsDSToolExist = EntitlementController.IsNUPlus;
            IsPUPRemoverExist = EntitlementController.IsNUPlus;
            // Security optimizer is set false here as in the constructor, so no entitlement value
            // makes this flag true.
            IsSecurityOptimizerToolExist = false;
            IsPrivacyShieldToolExist = EntitlementController.IsNUPlus;
            IsConfigureSystemRestoreToolExist = EntitlementController.IsConfigureSystemRestore;
            IsSystemRestoreToolExist = EntitlementController.IsSystemRestore;
            IsSystemTrubleshooterToolExist = EntitlementController.IsSystemTrubleshooter;
            IsStartupOptimizerToolExist = EntitlementController.IsStartupOptimizer;
            IsMemoryMechanicToolExist = EntitlementController.IsMemoryMechanic;
            IsProgramAcceleratorToolExist = EntitlementController.IsProgramAccelerator;
            IsDiskDefragToolExist = EntitlementController.IsDiskDefrag;
            IsNetBoosterToolExist = EntitlementController.IsNetBooster && EntitlementController.IsNUPlus;
            // This overwrites any value set earlier through OnSetSafetyNetEnabled.
            SafetyNetEnabled = EntitlementController.IsRegistryCleanup;
            SSActivated = (EntitlementController.SystemShield.State != ComponentState.NotActivated);
            SRActivated = (EntitlementController.SearchAndRecover.State != ComponentState.NotActivated);
            DSActivated = (EntitlementController.DriveScrubber.State != ComponentState.NotActivated);
            IsProcessScannerToolExist = EntitlementController.IsProcessScanner;
            IsNetworkScannerToolExist = EntitlementController.IsNetworkScanner;

            // Incinerator state comes from ToolIncinerator rather than entitlement, so it is
            // re-read on every reconfigure.
            CheckIncineratorStatus();
        }

        /// <summary>
        /// The tool id in the payload is ignored; any update rebuilds all flags. IsSystemShield,
        /// IsSystemShieldInstalled and IsDriveScrubber are not touched here, only in
        /// ProductChangedHandler and SSInstalledEvent.
        /// </summary>
        private void OnEntitlementUpdate(int toolID)
        {
            ConfigureTools();
        }

        /// <summary>
        /// Like the other navigation handlers, builds a ViewContext from a view id, an empty
        /// string, the matching aggregator event and an integer (here 0), and hands it to
        /// AppContext.DisplayView.
        /// </summary>
        private void NavigatePUPRemoverControl()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.PUP_REMOVER, "", _eventAggregator.GetEvent<DeceptorRemoverSelectedEvent>(),0));
        }

        /// <summary>
        /// Wipe-drive and bootable-USB follow the same pattern, each with its own view id and
        /// event.
        /// </summary>
        private void StartDSWipeDriveButtonCommandClicked()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.WIPE_DRIVE, "", _eventAggregator.GetEvent<DriveScrubberWipeWizardSelectedEvent>(),0));
        }

        private void StartDSBootableUSBButtonCommandClicked()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.BOOTABLE_USB, "", _eventAggregator.GetEvent<DriveScrubberBootableUSBWizardSelectedEvent>(),0));
        }

        /// <summary>
        /// Search and recovery view, opened with integer 0 like most views here.
        /// </summary>
        private void SearchNRecoveryClicked()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.SEARCH_RECOVERY, "", _eventAggregator.GetEvent<SearchRecoverySelectedEvent>(),0));
        }

        private void SafetyNetButtonClicked()
        {
            // Same navigation pattern; the extra parentheses around the ViewContext change
            // nothing.
            AppContext.DisplayView((new ViewContext(AppContext.ViewIds.SAFETYNET, "", _eventAggregator.GetEvent<SafetyNetSelectedEvent>(),0)));
        }

        /// <summary>
        /// Receives the RepairSelectedEvent payload; the value holds until a later entitlement
        /// update or product change runs ConfigureTools.
        /// </summary>
        private void OnSetSafetyNetEnabled(bool Enabled)
        {
            SafetyNetEnabled = Enabled;
        }

        /// <summary>
        /// A null category, such as from a button with no CommandParameter, falls back to 0;
        /// otherwise the id is passed through unchanged as the ViewContext integer.
        /// </summary>
        private void StartupOptimizerToolActionClicked(int? categoryId)
        {
            if (!categoryId.HasValue)
                categoryId = 0;
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.STARTUP_OPTIMZIER, "", _eventAggregator.GetEvent<StartupOptimizerSelectedEvent>(), categoryId.Value));
        }

        private void SystemTroubleshooterBackupClicked()
        {
            // Starts the troubleshooter program with its backup argument through CommonUtil; no
            // return value is used and no flag changes.
            CommonUtil.ExecuteProcess(Constants.SYTEM_TROUBLESHOOTER_PATH, Constants.SYTEM_TROUBLESHOOTER_BACKUP_COMMAND, false);
        }
        /// <summary>
        /// System restore, reset and config restore each launch a program path from Constants with
        /// an empty argument string, in the same way.
        /// </summary>
        private void SystemRestoreCommandClicked()
        {
            CommonUtil.ExecuteProcess(Constants.RESTORE_PATH, "", false);
        }

        private void ResetComputerCommandClicked()
        {
            CommonUtil.ExecuteProcess(Constants.ResetComputer_PATH, "", false);
        }

        private void ConfigRestoreCommandClicked()
        {
            CommonUtil.ExecuteProcess(Constants.CONFIG_RESTORE_PATH, "", false);
        }

        /// <summary>
        /// Privacy shield view, opened with its own event and integer 0.
        /// </summary>
        private void StartPrivacyShieldButtonCommandClicked()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.PRIVACY_SHIELD, "", _eventAggregator.GetEvent<PrivacyShieldSelectedEvent>(),0));
        }

        /// <summary>
        /// Routes on the task id. Ids 1 and 2 open a folder or file picker and stop if it yields
        /// null or empty; ids below 3 that get past this go to QUICK_SCAN with the chosen path, so
        /// 0 scans with an empty path. Id 3 opens OPTIONS, 4 QUARANTINE and 5 HISTORY; any id above
        /// 5 does nothing.
        /// </summary>
        private void StartSystemShieldButtonCommandClicked(int? taskId)
        {
            int id = taskId.Value;
            string itemPath = "";

            if (id < 3)
            {
                if (id == 1)
                {
                    itemPath = _windowsDialogs.OpenFolderDialog(_eventAggregator);
                }
                else if (id == 2)
                {
                    itemPath = _windowsDialogs.OpenFile(_eventAggregator);
                }

                // The id test keeps the empty path of id 0, which never opens a dialog, from
                // blocking its scan.
                if (String.IsNullOrEmpty(itemPath) && (id == 1 || id == 2))
                {
                    return;
                }
                // Unlike the other views, this ViewContext carries the path string instead of an
                // integer.
                AppContext.DisplayView(new ViewContext(AppContext.ViewIds.QUICK_SCAN, "", _eventAggregator.GetEvent<SSWizardScanSelectedEvent>(), itemPath));
            }
            else
            {
                if (id == 3)
                {
                    // OPTIONS gets 540 instead of the usual 0 as its integer argument.
                    AppContext.DisplayView(new ViewContext(AppContext.ViewIds.OPTIONS, "", _eventAggregator.GetEvent<OptionsSelectedEvent>(), 540));
                }
                else if (id == 4)
                {
                    AppContext.DisplayView(new ViewContext(AppContext.ViewIds.QUARANTINE, "", _eventAggregator.GetEvent<SSQuarantineSelectedEvent>(),0));
                }
                else if (id == 5)
                {
                    AppContext.DisplayView(new ViewContext(AppContext.ViewIds.HISTORY, "", _eventAggregator.GetEvent<SSHistorySelectedEvent>(),0));
                }
            }
        }

        /// <summary>
        /// Both net booster buttons open their own view with their own event and integer 0.
        /// </summary>
        private void NetBoosterAdvSettingsCommandClicked()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.NET_TUNER, "", _eventAggregator.GetEvent<NetTunerSelectedEvent>(),0));
        }

        private void NetBoosterRestoreCommandClicked()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.NET_BOOSTER_RESTORE, "", _eventAggregator.GetEvent<NetBoosterRestoreSelectedEvent>(),0));
        }

        /// <summary>
        /// Opens the incinerator folder through ToolIncinerator; BtnViewFilesIncineratorEnabled is
        /// true only while CheckIncineratorStatus finds the incinerator enabled.
        /// </summary>
        private void BtnViewFilesIncineratorClicked()
        {
            ToolIncinerator.OpenIncineratorFolder();
        }

        /// <summary>
        /// Asks ToolIncinerator to enable, then re-reads the state, so the buttons show what the
        /// call left rather than the requested value.
        /// </summary>
        private void Install_IncineratorCommandClicked()
        {
            ToolIncinerator.SetIncinEnabled(true);
            CheckIncineratorStatus();
        }

        /// <summary>
        /// Mirror of install: disables, then re-reads the state the same way.
        /// </summary>
        private void UnInstall_IncineratorCommandClicked()
        {
            ToolIncinerator.SetIncinEnabled(false);
            CheckIncineratorStatus();
        }

        /// <summary>
        /// Sets all three incinerator flags from one read of ToolIncinerator.IsIncinEnabled, so
        /// exactly one of install and uninstall is visible and view-files is enabled only together
        /// with uninstall. Enabled gives install false, uninstall true, view true; disabled gives
        /// install true, uninstall false, view false.
        /// </summary>
        private void CheckIncineratorStatus()
        {
            bool incStatus = ToolIncinerator.IsIncinEnabled();
            if (incStatus)
            {
                Btn_InstallIncineratorVisibility = false;
                Btn_UnInstallIncineratorVisibility = true;
                BtnViewFilesIncineratorEnabled = true;
            }
            else
            {
                Btn_InstallIncineratorVisibility = true;
                Btn_UnInstallIncineratorVisibility = false;
                BtnViewFilesIncineratorEnabled = false;
            }
        }

        /// <summary>
        /// Launches control.exe through the shell; any exception from the start is caught and
        /// dropped, so a failure shows no message and changes no state.
        /// </summary>
        private void SuperControlPanelOpenClicked()
        {
            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo("control.exe");
                processStartInfo.UseShellExecute = true;
                Process.Start(processStartInfo);
            }
            catch (Exception)
            {
            }
        }

        private void MemoryMechanicClick()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.MEMORY_MECHANIC, "", _eventAggregator.GetEvent<MemoryMechanicSelectedEvent>(),0));
        }

        /// <summary>
        /// NETBOOSTER_OPTIMIZER goes straight to its own view with integer 0. Every other tool goes
        /// through the shared wizard: Init runs first so the wizard model holds that tool, then
        /// WIZARD_PARENT is requested with the one-argument ViewContext.
        /// </summary>
        private void ShowWizardParent(ToolEnum? toolId)
        {
            if(toolId == ToolEnum.NETBOOSTER_OPTIMIZER)
            {
                AppContext.DisplayView(new ViewContext(AppContext.ViewIds.NET_BOOSTER_OPTIMIZER, "", _eventAggregator.GetEvent<NetBoosterOptimizeSelectedEvent>(),0));
            }
            else
            {
                // Init wizard view model
                _wizardParentViewModel.Init(toolId.Value, false);

                // Request wizard view
                AppContext.DisplayView(new ViewContext(AppContext.ViewIds.WIZARD_PARENT));
            }
        }

        /// <summary>
        /// Process and network scanners each open their own view with integer 0.
        /// </summary>
        private void ProcessScannerCommandClicked()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.PROCESS_SCANNER, "", _eventAggregator.GetEvent<ProcessScannerSelectedEvent>(),0));
        }

        private void NetworkScannerCommandClicked()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.NETWORK_SCANNER, "", _eventAggregator.GetEvent<NetworkScannerSelectedEvent>(), 0));
        }

        /// <summary>
        /// Opens the PROGRAM_ACCELERATOR view with the ProgramAcceleratorSelectedEvent and integer
        /// 0; ProgramAcceleratorClick opens the same view with 1, so the integer alone separates
        /// the two buttons.
        /// </summary>
        private void DiskDefragClick()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.PROGRAM_ACCELERATOR, "", _eventAggregator.GetEvent<ProgramAcceleratorSelectedEvent>(),0));
        }

        private void ProgramAcceleratorClick()
        {
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.PROGRAM_ACCELERATOR, "", _eventAggregator.GetEvent<ProgramAcceleratorSelectedEvent>(),1));
        }

        /// <summary>
        /// Initialises the list wizard model with the tool, then requests ADVANCED_UNINSTALLER with
        /// a null event, so no aggregator event travels with this view.
        /// </summary>
        private void ShowListWizardParent(ToolEnum? toolId)
        {
            // Init wizard view model
            _advancedUninstallerViewModel.Init(toolId.Value);

            // Request wizard view
            AppContext.DisplayView(new ViewContext(AppContext.ViewIds.ADVANCED_UNINSTALLER, "", null, 0));
        }

        /// <summary>
        /// Always refreshes the incinerator buttons first. The payload is cast to int, and a
        /// positive id then opens that tool as if its button were pressed. For example, 0 or a
        /// negative id only refreshes, while an id equal to NETBOOSTER_OPTIMIZER opens that view
        /// directly.
        /// </summary>
        private void OnWizardLoadedEvent(object toolId)
        {
            CheckIncineratorStatus();
            if ((int)toolId > 0)
                ShowWizardParent((ToolEnum)toolId);
        }

        /// <summary>
        /// Full refresh: ConfigureTools first, then the product-level flags it leaves alone.
        /// IsSystemShield and IsSystemShieldInstalled both take SystemShield.IsAvailable, and
        /// IsSearchRecovery is set true whatever the entitlement.
        /// </summary>
        private void ProductChangedHandler(object sender, EventArgs e)
        {
            ConfigureTools();
            IsSystemShield = EntitlementController.SystemShield.IsAvailable;
            IsSystemShieldInstalled = EntitlementController.SystemShield.IsAvailable;
            IsDriveScrubber = EntitlementController.DriveScrubber.IsAvailable;
            IsSearchRecovery = true;
        }

        /// <summary>
        /// Only id 0 refreshes IsSystemShieldInstalled from SystemShield.IsAvailable; other ids are
        /// ignored, and IsSystemShield is left as is.
        /// </summary>
        private void SSInstalledEvent(int id)
        {
            if (id == 0)
                IsSystemShieldInstalled = EntitlementController.SystemShield.IsAvailable;
        }

        #region Properties
        /// <summary>
        /// Backing field for the install button flag. As with every property below, the setter uses
        /// SetProperty, which raises PropertyChanged with the given name only when the value
        /// actually changes.
        /// </summary>
        private bool _ivisibilitynstalled;
        /// <summary>
        /// A bool, not a Visibility, despite the name; set false by the constructor and otherwise
        /// written only by CheckIncineratorStatus.
        /// </summary>
        public bool Btn_InstallIncineratorVisibility
        {
            get
            {
                return _ivisibilitynstalled;
            }

            set
            {
                SetProperty(ref _ivisibilitynstalled, value, "Btn_InstallIncineratorVisibility");
            }
        }
        /// <summary>
        /// Computed on every read and never announced through PropertyChanged, so bindings are not
        /// told if the result of CommonUtil.IsWindows10 changes.
        /// </summary>
        public bool Windows10ToolVisible { get { return CommonUtil.IsWindows10(); } }

        private bool _ivisibilityUninstalled;
        public bool Btn_UnInstallIncineratorVisibility
        {
            get
            {
                return _ivisibilityUninstalled;
            }

            set
            {
                SetProperty(ref _ivisibilityUninstalled, value, "Btn_UnInstallIncineratorVisibility");
            }
        }

        private bool _viewFilesIncineratorEnabled;
        public bool BtnViewFilesIncineratorEnabled
        {
            get
            {
                return _viewFilesIncineratorEnabled;
            }

            set
            {
                SetProperty(ref _viewFilesIncineratorEnabled, value, "BtnViewFilesIncineratorEnabled");
            }
        }

        private bool _issystemShield;
        /// <summary>
        /// After construction, set only in ProductChangedHandler, so entitlement updates leave it
        /// unchanged.
        /// </summary>
        public bool IsSystemShield
        {
            get
            {
                return _issystemShield;
            }

            set
            {
                SetProperty(ref _issystemShield, value, "IsSystemShield");
            }
        }

        private bool _issystemShieldInstalled;
        /// <summary>
        /// Starts from the same value as IsSystemShield but is also refreshed by SSInstalledEvent
        /// with id 0, so the two can differ.
        /// </summary>
        public bool IsSystemShieldInstalled
        {
            get
            {
                return _issystemShieldInstalled;
            }

            set
            {
                SetProperty(ref _issystemShieldInstalled, value, "IsSystemShieldInstalled");
            }
        }

        private bool _isdrivescrubber;
        public bool IsDriveScrubber
        {
            get
            {
                return _isdrivescrubber;
            }

            set
            {
                SetProperty(ref _isdrivescrubber, value, "IsDriveScrubber");
            }
        }

        private bool _issearchrecovery;
        /// <summary>
        /// Set true by ProductChangedHandler regardless of entitlement; SRActivated carries the
        /// activation state instead.
        /// </summary>
        public bool IsSearchRecovery
        {
            get
            {
                return _issearchrecovery;
            }

            set
            {
                SetProperty(ref _issearchrecovery, value, "IsSearchRecovery");
            }
        }

        private bool _isallinonepc;
        public bool IsAllInOnePCCleanupToolExist
        {
            get
            {
                return _isallinonepc;
            }
            set
            {
                SetProperty(ref _isallinonepc, value, "IsAllInOnePCCleanupToolExist");
            }
        }

        private bool _isinternetCleanup;
        public bool IsInternetCleanupToolExist
        {
            get
            {
                return _isinternetCleanup;
            }
            set
            {
                SetProperty(ref _isinternetCleanup, value, "IsInternetCleanupToolExist");
            }
        }

        private bool _isWindowsCleanup;
        public bool IsWindowsCleanupToolExist
        {
            get
            {
                return _isWindowsCleanup;
            }
            set
            {
                SetProperty(ref _isWindowsCleanup, value, "IsWindowsCleanupToolExist");
            }
        }

        private bool _isRegistryCleanup;
        /// <summary>
        /// Requires both IsRegistryCleanup and IsNUPlus, while SafetyNetEnabled follows
        /// IsRegistryCleanup alone.
        /// </summary>
        public bool IsRegistryCleanupToolExist
        {
            get
            {
                return _isRegistryCleanup;
            }
            set
            {
                SetProperty(ref _isRegistryCleanup, value, "IsRegistryCleanupToolExist");
            }
        }

        private bool _isadvanceduninstallertool;
        public bool IsAdvanceduninstallerToolExist
        {
            get
            {
                return _isadvanceduninstallertool;
            }
            set
            {
                SetProperty(ref _isadvanceduninstallertool, value, "IsAdvanceduninstallerToolExist");
            }
        }

        private bool _issupercontrolToolPanel;
        public bool IsSuperControlPanelToolExist
        {
            get
            {
                return _issupercontrolToolPanel;
            }
            set
            {
                SetProperty(ref _issupercontrolToolPanel, value, "IsSuperControlPanelToolExist");
            }
        }

        private bool _isDSTool;
        public bool IsDSToolExist
        {
            get
            {
                return _isDSTool;
            }
            set
            {
                SetProperty(ref _isDSTool, value, "IsDSToolExist");
            }
        }

        private bool _issecurityoptimizer;
        public bool IsSecurityOptimizerToolExist
        {
            get
            {
                return _issecurityoptimizer;
            }
            set
            {
                SetProperty(ref _issecurityoptimizer, value, "IsSecurityOptimizerToolExist");
            }
        }

        private bool _isprivacyshield;
        public bool IsPrivacyShieldToolExist
        {
            get
            {
                return _isprivacyshield;
            }
            set
            {
                SetProperty(ref _isprivacyshield, value, "IsPrivacyShieldToolExist");
            }
        }

        private bool _isconfigurerestore;
        public bool IsConfigureSystemRestoreToolExist
        {
            get
            {
                return _isconfigurerestore;
            }
            set
            {
                SetProperty(ref _isconfigurerestore, value, "IsConfigureSystemRestoreToolExist");
            }
        }

        private bool _issystemrestore;
        public bool IsSystemRestoreToolExist
        {
            get
            {
                return _issystemrestore;
            }
            set
            {
                SetProperty(ref _issystemrestore, value, "IsSystemRestoreToolExist");
            }
        }
        private bool _safteynetenabled;
        /// <summary>
        /// Two writers, ConfigureTools from entitlement and OnSetSafetyNetEnabled from
        /// RepairSelectedEvent; whichever runs last wins.
        /// </summary>
        public bool SafetyNetEnabled
        {
            get
            {
                return _safteynetenabled;
            }
            set
            {
                SetProperty(ref _safteynetenabled, value, "SafetyNetEnabled");
            }
        }

        private bool _issystemtroubleshooter;
        public bool IsSystemTrubleshooterToolExist
        {
            get
            {
                return _issystemtroubleshooter;
            }
            set
            {
                SetProperty(ref _issystemtroubleshooter, value, "IsSystemTrubleshooterToolExist");
            }
        }
        private bool _isStartupOptimizer;
        public bool IsStartupOptimizerToolExist
        {
            get
            {
                return _isStartupOptimizer;
            }
            set
            {
                SetProperty(ref _isStartupOptimizer, value, "IsStartupOptimizerToolExist");
            }
        }
        private bool _ismemorymechanic;
        public bool IsMemoryMechanicToolExist
        {
            get
            {
                return _ismemorymechanic;
            }
            set
            {
                SetProperty(ref _ismemorymechanic, value, "IsMemoryMechanicToolExist");
            }
        }

        private bool _isprogramaccelerator;
        public bool IsProgramAcceleratorToolExist
        {
            get
            {
                return _isprogramaccelerator;
            }
            set
            {
                SetProperty(ref _isprogramaccelerator, value, "IsProgramAcceleratorToolExist");
            }
        }
        private bool _isdiskdefrag;
        public bool IsDiskDefragToolExist
        {
            get
            {
                return _isdiskdefrag;
            }
            set
            {
                SetProperty(ref _isdiskdefrag, value, "IsDiskDefragToolExist");
            }
        }
        private bool _isnetbooster;
        /// <summary>
        /// True only when both IsNetBooster and IsNUPlus hold.
        /// </summary>
        public bool IsNetBoosterToolExist
        {
            get
            {
                return _isnetbooster;
            }
            set
            {
                SetProperty(ref _isnetbooster, value, "IsNetBoosterToolExist");
            }
        }
        private bool _isprocessscanner;
        public bool IsProcessScannerToolExist
        {
            get
            {
                return _isprocessscanner;
            }
            set
            {
                SetProperty(ref _isprocessscanner, value, "IsProcessScannerToolExist");
            }
        }

        private bool _isnetworkscanner;
        public bool IsNetworkScannerToolExist
        {
            get
            {
                return _isnetworkscanner;
            }
            set
            {
                SetProperty(ref _isnetworkscanner, value, "IsNetworkScannerToolExist");
            }
        }

        private bool _ispupRemover;
        public bool IsPUPRemoverExist
        {
            get
            {
                return _ispupRemover;
            }
            set
            {
                SetProperty(ref _ispupRemover, value, "IsPUPRemoverExist");
            }
        }

        /// <summary>
        /// True for any SystemShield state other than NotActivated; SRActivated and DSActivated
        /// follow the same rule for their components.
        /// </summary>
        private bool _sSActivated;
        public bool SSActivated
        {
            get
            {
                return _sSActivated;
            }
            set
            {
                SetProperty(ref _sSActivated, value, "SSActivated");
            }
        }

        private bool _sRActivated;
        public bool SRActivated
        {
            get
            {
                return _sRActivated;
            }
            set
            {
                SetProperty(ref _sRActivated, value, "SRActivated");
            }
        }

        private bool _dSActivated;
        public bool DSActivated
        {
            get
            {
                return _dSActivated;
            }
            set
            {
                SetProperty(ref _dSActivated, value, "DSActivated");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Commands are built once in the constructor; the public setters allow a replacement, but
        /// no PropertyChanged is raised for them, so bindings would keep the old instance.
        /// </summary>
        public ICommand ToolActionCommand { get; set; }
        public ICommand ListToolActionCommand { get; set; }
        public ICommand SuperControlPanelOpenCommand { get; set; }
        public ICommand MemoryMechanicCommand { get; set; }
        public ICommand Install_IncineratorCommand { get; set; }
        public ICommand UnInstall_IncineratorCommand { get; set; }
        public ICommand BtnViewFilesIncineratorCommand { get; set; }
        public ICommand DiskDefragCommand { get; set; }
	    public ICommand ProgramAcceleratorCommand { get; set; }
        public ICommand NetBoosterRestoreCommand { get; set; }
        public ICommand NetBoosterAdvSettingsCommand { get; set; }
        /// <summary>
        /// Typed as DelegateCommand&lt;int?&gt; rather than ICommand, so callers get the concrete
        /// command; its parameter is the startup category passed to
        /// StartupOptimizerToolActionClicked.
        /// </summary>
        public DelegateCommand<int?> StartupOptimizerToolActionCommand { get; set; }
        public ICommand SystemTroubleshooterBackupCommand { get; set; }
        public ICommand SystemRestoreCommand { get; set; }
        public ICommand ResetComputerCommand { get; set; }
        public ICommand ConfigRestoreCommand { get; set; }
        /// <summary>
        /// Its int parameter picks the System Shield action; the id mapping is in
        /// StartSystemShieldButtonCommandClicked.
        /// </summary>
        public ICommand StartSystemShieldButtonCommand { get; set; }
        public ICommand StartDSWipeDriveButtonCommand { get; set; }
        public ICommand StartDSBootableUSBButtonCommand { get; set; }
        public ICommand SearchNRecoveryCommand { get; set; }
        public ICommand SafetyNetCommand { get; set; }
        public ICommand PUPRemoverCommand { get; set; }
        public ICommand StartPrivacyShieldButtonCommand { get; set; }
        public ICommand ProcessScannerCommand { get; set; }
        public ICommand NetworkScannerCommand { get; set; }
        #endregion
    }
}
