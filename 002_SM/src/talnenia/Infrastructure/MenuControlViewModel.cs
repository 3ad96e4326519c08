/*
 * Drives a navigation menu: each command builds a ViewContext for one view and hands it to
 * AppContext, and pairs of Exist/Enabled flags tell the bound menu which areas are present and
 * clickable. The flags are copied from EntitlementController by RefreshMenuItems, which runs at
 * construction and again whenever the event aggregator delivers an entitlement update, an
 * overview-selected event or a menu unlock. A menu lock clears only the Enabled flags through
 * DisableMenu. Every settable property goes through SetProperty, so bindings get change
 * notifications; AntimalwareMenuName has no backing field and is announced by hand after
 * entitlement updates.
 */
using talnenia.Common;
using talnenia.Controller;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using SMCommon;
using SystemMechanic;
using SystemMechanic.Dashboard;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// With CreationPolicy.Shared, MEF gives the same instance to every importer in the container,
    /// so all menu views bound to it see one set of flags.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(MenuControlViewModel))]
    public class MenuControlViewModel : BindableBase
    {
        #region Commands

        public ICommand DashboardOverviewCommand { get; private set; }

        public ICommand ToolsCleanCommand { get; private set; }

        public ICommand ToolsSpeedUpCommand { get; private set; }

        public ICommand ToolsProtectCommand { get; private set; }

        public ICommand ToolsRecoverCommand { get; private set; }

        public ICommand ToolsManageCommand { get; private set; }

        public ICommand ActiveCareAutomatedTasksCommand { get; private set; }

        public ICommand InternetSecurityAntiMalwareCommand { get; private set; }

        public ICommand InternetSecurityFirewallCommand { get; private set; }

        public ICommand ReportsIntelliStatusCommand { get; private set; }

        public ICommand ReportsHistoryCommand { get; private set; }

        public ICommand LiveBoostCommand { get; private set; }

        public ICommand EnergyBoosterCommand { get; private set; }

        public ICommand ManagePowerSenseCommand { get; private set; }

        public ICommand OneSearchCommand { get; private set; }

        #endregion

        #region EventAggregator

        /// <summary>
        /// Kept so click handlers can fetch event instances to place in each ViewContext, and so
        /// the history click can publish HistorySelectedEvent itself.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        #endregion

        #region Fields

        /// <summary>
        /// Copies of entitlement state, reassigned on construction and in OnEntitlementUpdate only;
        /// between updates they are not re-read from EntitlementController.
        /// </summary>
        private bool _isSMActivated;
        private bool _hasFullAccess;
        private AlertButton _dashboardAlertButton;
        private AlertButton _toolboxAlertButton;
        private AlertButton _activeCareAlertButton;
        private AlertButton _liveBoostAlertButton;
        private AlertButton _securityAlertButton;
        private bool _isActiveCareFocused;
        private bool _isLiveBoostFocused;
        /// <summary>
        /// Each menu area has an Exist flag taken from entitlement and an Enabled flag that equals
        /// Exist after a refresh and is false while the menu is locked.
        /// </summary>
        private bool _isDashboardExist;
        private bool _isDashboardEnabled;
        private bool _isToolsExist;
        private bool _isToolsEnabled;
        private bool _isToolBoxCleanExist;
        private bool _isToolBoxSpeedUpExist;
        private bool _isToolBoxProtectExist;
        private bool _isToolBoxRecoverExist;
        private bool _isToolBoxManageExist;
        private bool _isActiveCareExist;
        private bool _isActiveCareEnabled;
        private bool _isInternetSecurityExist;
        private bool _isInternetSecurityEnabled;
        private bool _isLiveBoostExist;
        private bool _isLiveBoostEnabled;
        private bool _isOnDemandBoostExist;
        private bool _isReportsExist;
        private bool _isReportsEnabled;

        #endregion

        #region Constructor

        [ImportingConstructor]
        public MenuControlViewModel(IEventAggregator eventAggregator) : base()
        {
            // These false values are replaced by RefreshMenuItems further down, before the
            // constructor returns, so the menu starts from the entitlement state read at
            // construction.
            IsDashboardExist = false;
            IsDashboardEnabled = false;
            IsToolsExist = false;
            IsToolsEnabled = false;
            IsActiveCareExist = false;
            IsActiveCareEnabled = false;
            IsLiveBoostExist = false;
            IsLiveBoostEnabled = false;
            IsInternetSecurityExist = false;
            IsInternetSecurityEnabled = false;
            IsReportsExist = false;
            IsReportsEnabled = false;
            IsToolBoxCleanExist = false;
            IsToolBoxSpeedUpExist = false;
            IsToolBoxProtectExist = false;
            IsToolBoxRecoverExist = false;
            IsToolBoxManageExist = false;
            IsOnDemandBoostExist = false;
            _eventAggregator = eventAggregator;
            // The field must be assigned before these calls; the events carry an int tool id, a
            // bool lock flag and an object payload, matching the three handler signatures.
            _eventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe(OnEntitlementUpdate);
            _eventAggregator.GetEvent<MenuLockUnlockEvent>().Subscribe(MenuLockUnlock);
            _eventAggregator.GetEvent<OverviewSelectedEvent>().Subscribe(OnViewLoadedEvent);

            DashboardOverviewCommand = new DelegateCommand(OnOverviewClicked);
            ActiveCareAutomatedTasksCommand = new DelegateCommand(OnAutomatedTasksClicked);
            InternetSecurityAntiMalwareCommand = new DelegateCommand(OnAntiMalwareClicked);
            InternetSecurityFirewallCommand = new DelegateCommand(OnFirewallClicked);
            ToolsCleanCommand = new DelegateCommand(OnToolsCleanClicked);
            ToolsSpeedUpCommand = new DelegateCommand(OnToolsSpeedUpClicked);
            ToolsProtectCommand = new DelegateCommand(OnToolsProtectClicked);
            ToolsRecoverCommand = new DelegateCommand(OnToolsRecoverClicked);
            ToolsManageCommand = new DelegateCommand(OnToolsManageClicked);
            LiveBoostCommand = new DelegateCommand(OnLBRealTimeStatusClicked);
            EnergyBoosterCommand = new DelegateCommand(OnEnergyBoosterClicked);
            ManagePowerSenseCommand = new DelegateCommand(OnLBManagePowerSenseClicked);
            OneSearchCommand = new DelegateCommand(OnOneSearchClicked);
            ReportsHistoryCommand = new DelegateCommand(OnHistoryClicked);
            // The argument is not read by RefreshMenuItems; any value gives the same flags.
            RefreshMenuItems(0);
            // Each alert button gets its own DelegateCommand around a handler with an empty body,
            // so a click here runs no action of this class.
            DashboardAlertButton = new AlertButton(new DelegateCommand(DashboardAlertClick), "", false);
            ToolboxAlertButton = new AlertButton(new DelegateCommand(ToolboxAlertClick), "", false);
            ActiveCareAlertButton = new AlertButton(new DelegateCommand(ActiveCareAlertClick), "", false);
            LiveBoostAlertButton = new AlertButton(new DelegateCommand(LiveBoostAlertClick), "", false);
            SecurityAlertButton = new AlertButton(new DelegateCommand(SecurityAlertClick), "", false);
            //extra boolean variables since control will unable to acess the properties from enviorement controll
            SMActivated = EntitlementController.SystemMechanic.State != ComponentState.Disabled;
            // Only Trialing counts as limited access: a Suspended or Expired license still sets
            // HasFullAccess to true.
            HasFullAccess = EntitlementController.LicenseState != LicenseState.Trialing;

        }
        #endregion

        /// <summary>
        /// The payload is ignored; showing the overview just re-reads every menu flag from
        /// entitlement.
        /// </summary>
        void OnViewLoadedEvent(object toolId)
        {
            RefreshMenuItems(0);
        }

        #region Entitlement

        /// <summary>
        /// Order matters: flags are refreshed first, then the mirrored activation and access
        /// values, then tracking detection is switched off for Suspended or Expired licenses, and
        /// last the computed AntimalwareMenuName is announced. The tool id is passed on but not
        /// used by RefreshMenuItems.
        /// </summary>
        void OnEntitlementUpdate(int toolID)
        {
            RefreshMenuItems(toolID);
            SMActivated = EntitlementController.SystemMechanic.State != ComponentState.Disabled;
            HasFullAccess = EntitlementController.LicenseState != LicenseState.Trialing;
            // Only the PGEngine work is guarded; an exception there is logged at low priority and
            // does not stop the AntimalwareMenuName notification below.
            try
            {
                if (PGEngine.Instance != null)
                {
                    if (EntitlementController.LicenseState == LicenseState.Suspended || EntitlementController.LicenseState == LicenseState.Expired)
                    {
                        // The setter runs only when detection is on, so an already-off engine is
                        // left untouched.
                        if (PGEngine.Instance.IsTrackingDetectionOn)
                        {
                            PGEngine.Instance.IsTrackingDetectionOn = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
            OnPropertyChanged(() => AntimalwareMenuName);
        }

        /// <summary>
        /// Unlocking recomputes every flag from entitlement instead of restoring the values held
        /// before the lock, so entitlement changes made while locked take effect on unlock.
        /// </summary>
        void MenuLockUnlock(bool isLock)
        {
            if (isLock)
            {
                DisableMenu();
            }
            else
            {
                RefreshMenuItems(0);
            }
        }

        /// <summary>
        /// Same effect as a lock: all top-level Enabled flags go false while Exist flags keep their
        /// values.
        /// </summary>
        void ToolModelBase_PerformActionStart()
        {
            DisableMenu();
        }

        /// <summary>
        /// Same effect as an unlock: flags are read again from entitlement.
        /// </summary>
        void ToolModelBase_PerformActionFinished()
        {
            RefreshMenuItems(0);
        }

        #endregion

        /// <summary>
        /// True unless the SystemMechanic component state is Disabled; any other state counts as
        /// activated.
        /// </summary>
        public bool SMActivated
        {
            get { return _isSMActivated; }
            set { SetProperty(ref _isSMActivated, value); }
        }

        public bool HasFullAccess
        {
            get { return _hasFullAccess; }
            set { SetProperty(ref _hasFullAccess, value); }
        }

        #region Alert buttons

        public AlertButton DashboardAlertButton
        {
            get { return _dashboardAlertButton; }
            set { SetProperty(ref _dashboardAlertButton, value); }
        }

        void DashboardAlertClick() { }

        public AlertButton ToolboxAlertButton
        {
            get { return _toolboxAlertButton; }
            set { SetProperty(ref _toolboxAlertButton, value); }
        }

        void ToolboxAlertClick() { }

        public AlertButton ActiveCareAlertButton
        {
            get { return _activeCareAlertButton; }
            set { SetProperty(ref _activeCareAlertButton, value); }
        }

        void ActiveCareAlertClick() { }

        public AlertButton LiveBoostAlertButton
        {
            get { return _liveBoostAlertButton; }
            set { SetProperty(ref _liveBoostAlertButton, value); }
        }

        void LiveBoostAlertClick() { }

        public AlertButton SecurityAlertButton
        {
            get { return _securityAlertButton; }
            set { SetProperty(ref _securityAlertButton, value); }
        }

        void SecurityAlertClick() { }
        #endregion

        #region Focused Properties

        /// <summary>
        /// Set to true by the automated-tasks and LiveBoost real-time clicks; no code in this class
        /// sets these flags back to false.
        /// </summary>
        public bool IsActiveCareFocused
        {
            get { return _isActiveCareFocused; }
            set { SetProperty(ref _isActiveCareFocused, value); }
        }

        public bool IsLiveBoostFocused
        {
            get { return _isLiveBoostFocused; }
            set { SetProperty(ref _isLiveBoostFocused, value); }
        }
        #endregion

        #region Dashboard

        public bool IsDashboardExist
        {
            get { return _isDashboardExist; }
            set { SetProperty(ref _isDashboardExist, value); }
        }

        public bool IsDashboardEnabled
        {
            get { return _isDashboardEnabled; }
            set { SetProperty(ref _isDashboardEnabled, value); }
        }
        #endregion

        #region Tools

        public bool IsToolsExist
        {
            get { return _isToolsExist; }
            set { SetProperty(ref _isToolsExist, value); }
        }

        public bool IsToolsEnabled
        {
            get { return _isToolsEnabled; }
            set { SetProperty(ref _isToolsEnabled, value); }
        }

        /// <summary>
        /// Computed on every read: the System_Shield resource text when SystemShield is available,
        /// otherwise the Antivirus text. With no setter, OnEntitlementUpdate raises its change
        /// notification explicitly.
        /// </summary>
        public string AntimalwareMenuName
        {
            get
            { return EntitlementController.SystemShield.IsAvailable ? talnenia.Resources.Resources.Resources.System_Shield : talnenia.Resources.Resources.Resources.Antivirus; }
        }

        public bool IsToolBoxCleanExist
        {
            get { return _isToolBoxCleanExist; }
            set { SetProperty(ref _isToolBoxCleanExist, value); }
        }

        public bool IsToolBoxSpeedUpExist
        {
            get { return _isToolBoxSpeedUpExist; }
            set { SetProperty(ref _isToolBoxSpeedUpExist, value); }
        }

        public bool IsToolBoxProtectExist
        {
            get { return _isToolBoxProtectExist; }
            set { SetProperty(ref _isToolBoxProtectExist, value); }
        }

        public bool IsToolBoxRecoverExist
        {
            get { return _isToolBoxRecoverExist; }
            set { SetProperty(ref _isToolBoxRecoverExist, value); }
        }

        public bool IsToolBoxManageExist
        {
            get { return _isToolBoxManageExist; }
            set { SetProperty(ref _isToolBoxManageExist, value); }
        }
        #endregion

        #region Active Care

        public bool IsActiveCareExist
        {
            get { return _isActiveCareExist; }
            set { SetProperty(ref _isActiveCareExist, value); }
        }

        public bool IsActiveCareEnabled
        {
            get { return _isActiveCareEnabled; }
            set { SetProperty(ref _isActiveCareEnabled, value); }
        }

        #endregion

        #region Internet Security

        public bool IsInternetSecurityExist
        {
            get { return _isInternetSecurityExist; }
            set { SetProperty(ref _isInternetSecurityExist, value); }
        }

        public bool IsInternetSecurityEnabled
        {
            get { return _isInternetSecurityEnabled; }
            set { SetProperty(ref _isInternetSecurityEnabled, value); }
        }
        #endregion

        #region LiveBoost

        public bool IsLiveBoostExist
        {
            get { return _isLiveBoostExist; }
            set { SetProperty(ref _isLiveBoostExist, value); }
        }

        public bool IsLiveBoostEnabled
        {
            get { return _isLiveBoostEnabled; }
            set { SetProperty(ref _isLiveBoostEnabled, value); }
        }

        public bool IsOnDemandBoostExist
        {
            get { return _isOnDemandBoostExist; }
            set { SetProperty(ref _isOnDemandBoostExist, value); }
        }
        #endregion

        #region Reports

        public bool IsReportsExist
        {
            get { return _isReportsExist; }
            set { SetProperty(ref _isReportsExist, value); }
        }

        public bool IsReportsEnabled
        {
            get { return _isReportsEnabled; }
            set { SetProperty(ref _isReportsEnabled, value); }
        }
        #endregion

        #region Overview

        /// <summary>
        /// The overview is the only view that makes NavigateView set IsDashBoardDisplayed to true.
        /// </summary>
        void OnOverviewClicked()
        {
            NavigateView(new ViewContext(Constants.OVERVIEW_VIEW, "", _eventAggregator.GetEvent<OverviewSelectedEvent>(), 1));
        }
        #endregion

        #region ActiveCare

        void OnAutomatedTasksClicked()
        {
            NavigateView(new ViewContext(Constants.AUTOMATEDTASKS_VIEW, "", _eventAggregator.GetEvent<ActiveCareSelectedEvent>(), 4));
            IsActiveCareFocused = true;
        }
        #endregion

        #region InternetSecurity

        /// <summary>
        /// Checks run in a fixed order and the first match wins: no full access opens the firewall
        /// view, a running scan opens the in-progress view, a missing SystemShield opens the
        /// antimalware view titled Antivirus, and otherwise the SystemShield view opens. For
        /// example, a Trialing license with a scan running still lands on the firewall view,
        /// because the access check comes first.
        /// </summary>
        void OnAntiMalwareClicked()
        {
            if (!HasFullAccess)
            {
                OnFirewallClicked();
                return;
            }
            if (AppContext.SharedContext.IsSSScanStarted)
            {
                NavigateView(new ViewContext(Constants.AntiMalwareInProgress_VIEW, "", null, 0));
                return;
            }
            if (!EntitlementController.SystemShield.IsAvailable)
            {
                NavigateView(new ViewContext(Constants.ANTIMALWARE_VIEW, talnenia.Resources.Resources.Resources.Antivirus, _eventAggregator.GetEvent<AntiMalwareReportSelectedEvent>(), 0));
                return;
            }
            NavigateView(new ViewContext(Constants.SystemShield_VIEW, "", _eventAggregator.GetEvent<AntiMalwareProSelectedEvent>(), 0));
        }

        void OnFirewallClicked()
        {
            NavigateView(new ViewContext(Constants.FIREWALL_VIEW, "", _eventAggregator.GetEvent<FirewallReportSelectedEvent>(), 0));
        }
        #endregion

        #region Tools
        /// <summary>
        /// Opens the same AUTOMATEDTASKS_VIEW as the ActiveCare command, but with
        /// WizardSelectedEvent and a last argument of 0 instead of ActiveCareSelectedEvent and 4.
        /// </summary>
        void OnToolsCleanClicked()
        {
            NavigateView(new ViewContext(Constants.AUTOMATEDTASKS_VIEW, "", _eventAggregator.GetEvent<WizardSelectedEvent>(), 0));
        }

        void OnToolsSpeedUpClicked()
        {
            NavigateView(new ViewContext(Constants.STARTUPMANAGER_VIEW, "", null, 0));
        }

        void OnToolsProtectClicked()
        {
            NavigateView(new ViewContext(Constants.TRACKINGCLEANER_VIEW, "", null, 0));
        }

        void OnToolsRecoverClicked()
        {
            NavigateView(new ViewContext(Constants.UNDELETE_VIEW, "", null, 0));
        }

        void OnToolsManageClicked()
        {
            NavigateView(new ViewContext(Constants.JUNKCLEANER_VIEW, "", null, 0));
        }

        #endregion

        #region Reports

        /// <summary>
        /// The view is displayed first, then HistorySelectedEvent is published with 0, so
        /// subscribers are notified after the switch.
        /// </summary>
        void OnHistoryClicked()
        {
            NavigateView(new ViewContext(Constants.HISTORY_VIEW, "", null, 0));
            _eventAggregator.GetEvent<HistorySelectedEvent>().Publish(0);
        }

        #endregion

        /// <summary>
        /// Every navigation rewrites IsDashBoardDisplayed, so leaving the overview for any other
        /// view clears it; the view is then displayed and the animation event fired.
        /// </summary>
        void NavigateView(ViewContext context)
        {
            Controller.Controller.IsDashBoardDisplayed = context.ViewName.Equals(Constants.OVERVIEW_VIEW);
            AppContext.DisplayView(context, true);
            GlobalUIEvents.FireAnimationEvent(true);
        }

        #region LiveBoost

        void OnLBRealTimeStatusClicked()
        {
            NavigateView(new ViewContext(Constants.LB_RESULT_VIEW, "", _eventAggregator.GetEvent<LBRealTimeSelectedEvent>(), 5));
            IsLiveBoostFocused = true;
        }

        /// <summary>
        /// Calls AppContext.DisplayView directly rather than NavigateView, so IsDashBoardDisplayed
        /// keeps its previous value and no animation event is fired for this view.
        /// </summary>
        void OnEnergyBoosterClicked()
        {
            AppContext.DisplayView(new ViewContext(Constants.LBENERGYBOOSTER_VIEW, "", _eventAggregator.GetEvent<EnergyBoosterSelectedEvent>(), 0), true);
        }

        void OnLBManagePowerSenseClicked()
        {
            NavigateView(new ViewContext(Constants.SmartCharge_VIEW, "", null, 0));
        }

        void OnOneSearchClicked()
        {
            NavigateView(new ViewContext(Constants.ONE_SEARCH_VIEW, "", null, 0));
        }

        #endregion

        #region Toggle

        /// <summary>
        /// Rebuilds every menu flag from EntitlementController; toolId is not read, so the result
        /// depends only on current entitlement.
        /// </summary>
        void RefreshMenuItems(int toolId)
        {
            IsDashboardExist = EntitlementController.Dashboard;
            IsToolsExist = EntitlementController.Tools;
            IsActiveCareExist = EntitlementController.ActiveCare;
            IsLiveBoostExist = EntitlementController.LiveBoost;
            IsInternetSecurityExist = EntitlementController.InternetSecurity;
            IsReportsExist = EntitlementController.Reports;
            IsToolBoxCleanExist = EntitlementController.IsToolBoxClean;
            IsToolBoxSpeedUpExist = EntitlementController.IsToolBoxSpeedUp;
            IsToolBoxProtectExist = EntitlementController.IsToolBoxProtect;
            // Recover needs both entitlements: with IsToolBoxRecover true and IsNUPlus false,
            // Recover and OnDemandBoost are both false.
            IsToolBoxRecoverExist = EntitlementController.IsToolBoxRecover && EntitlementController.IsNUPlus;
            IsToolBoxManageExist = EntitlementController.IsToolBoxManage;
            IsOnDemandBoostExist = EntitlementController.IsNUPlus;
            // These lines read the Exist properties just assigned above, so they must stay after
            // them; every area that exists ends up enabled.
            IsDashboardEnabled = IsDashboardExist;
            IsToolsEnabled = IsToolsExist;
            IsActiveCareEnabled = IsActiveCareExist;
            IsLiveBoostEnabled = IsLiveBoostExist;
            IsInternetSecurityEnabled = IsInternetSecurityExist;
            IsReportsEnabled = IsReportsExist;
        }

        /// <summary>
        /// Clears only the six top-level Enabled flags; Exist flags and the toolbox item flags keep
        /// their values until the next RefreshMenuItems.
        /// </summary>
        void DisableMenu()
        {
            IsDashboardEnabled = false;
            IsToolsEnabled = false;
            IsActiveCareEnabled = false;
            IsLiveBoostEnabled = false;
            IsInternetSecurityEnabled = false;
            IsReportsEnabled = false;
        }
        #endregion
    }
}
