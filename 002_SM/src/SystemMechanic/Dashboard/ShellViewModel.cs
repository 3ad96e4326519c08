/*
 * Backs the main window as its view model: it exposes the commands, visibility flags and overlay
 * switches that the window binds to, and turns clicks into navigation, Prism events, browser
 * launches or an application exit. Most state is rebuilt by RefreshProductInfo, which reads the
 * EntitlementController: it runs once in the constructor and again whenever an
 * EntitlementUpdatedEvent is published. Trial overlays are picked by PerformTrialMessaging and
 * reset by HideTrialOverlays. Each overlay setter also publishes a HideHintsEvent, so the overlay
 * flags and hint visibility change together. Per-user choices such as hiding trial products and
 * skipping the close tip are stored in Settings.UserData rather than in fields here.
 */
using System.ComponentModel.Composition;
using System;
using Microsoft.Practices.Prism.Events;
using talnenia.Infrastructure;
using talnenia.Common;

using talnenia.Controller;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;
using System.Windows;
using System.Timers;
using System.IO;

using talnenia.SDKModels;
using talnenia.Infrastructure.Utils;
using talnenia.Infrastructure.Dialogs;
using SystemMechanic.Common;
using SMCommon;
using System.Reflection;
using AppContext = talnenia.Infrastructure.AppContext;
using ComponentType = talnenia.Common.ApplicationConstants.ComponentType;
using Settings = talnenia.Common.Settings;
using Resources = talnenia.Resources.Resources;

namespace SystemMechanic.Dashboard
{
    /// <summary>
    /// The part is exported as Shared, so MEF creates one instance, and the constructor also puts
    /// that instance into App.Current.Shell so other code can reach it without an import.
    /// </summary>
    [Export(typeof(ShellViewModel)), PartCreationPolicy(CreationPolicy.Shared)]
    public class ShellViewModel : BindableBase
    {
        IEventAggregator _eventAggregator;
        /// <summary>
        /// Holds the component that was active just before a Navigate* handler ran, so the handler
        /// can go back to it when the target turns out to be in the Activated state.
        /// </summary>
        ComponentType? lastActiveComponentType;
        System.Timers.Timer autoRenewEnrollTimer;
        /// <summary>
        /// MEF calls this constructor with the event aggregator. The menuController argument is not
        /// kept; navigation goes through the static AppContext members instead. Order matters:
        /// App.Current.Shell must be set before any handler that reaches it, commands must exist
        /// before the view binds, and RefreshProductInfo runs before the trial check so that the
        /// visibility flags and banners are already filled.
        /// </summary>
        [ImportingConstructor]
        public ShellViewModel(IEventAggregator eventAggregator, AppContext menuController)
        {
            // LanguageSelectionClick goes through App.Current.Shell rather than this, so it
            // depends on this assignment happening first.
            App.Current.Shell = this;
            _eventAggregator = eventAggregator;
            Controller.Instance.CheckForUpdates += CheckForUpdate;
            Settings.UserData.PropertyChanged += OnUserDataPropertyChanged;
            MinimizeCommand = new DelegateCommand<Window>(OnMinimize);
            MaximizeCommand = new DelegateCommand<Window>(OnMaximize);
            CloseCommand = new DelegateCommand<Window>(OnClose);
            HelpCommand = new DelegateCommand(HelpClick);
            // Options stays disabled while the SDK reports a pending action; see
            // GlobalSDKEvents_PendingActionEvent.
            GlobalSDKEvents.PendingActionEvent += GlobalSDKEvents_PendingActionEvent;
            CheckForUpdateCommand = new DelegateCommand(CheckForUpdateClick);

            OptionsCommand = new DelegateCommand(OptionsClick);
            InstallOnAnotherComputerCommand = new DelegateCommand(InstallOnAnotherComputerClick);
            ActivationKeyCommand = new DelegateCommand(ActivationKeyCommandClick);
            AboutCommand = new DelegateCommand<Window>(AboutClick);
            LanguageSelectionCommand = new DelegateCommand<string>(LanguageSelectionClick);
            ChangeLanguageCommand = new DelegateCommand(LanguageChangeClick);
            DontChangeLanguageCommand = new DelegateCommand(DontLanguageChangeClick);

            MalwareKillerCommand = new DelegateCommand(NavigateMalwareKiller);
            SystemShiledCommand = new DelegateCommand(NavigateSystemShield);
            SystemMechanicCommand = new DelegateCommand(NavigateSystemMechanic);
            SearchRecoverCommand = new DelegateCommand(NavigateSearchRecover);
            DriveScrubberCommand = new DelegateCommand(NavigateDriveScrubber);
            ByePassCommand = new DelegateCommand(NavigateByePass);
            PrivacyGuardianCommand = new DelegateCommand(NavigatePrivacyGuardian);
            ActivateCommand = new DelegateCommand(ActivateClick);

            TrialModalEnterKeyCommand = new DelegateCommand(EnterActivationKeyClick);
            DecideLaterButtonCommand = new DelegateCommand(DecideLaterClick);
            UpgradeTimeCommand = new DelegateCommand(AddTimeClick);
            CloseApplicationCommand = new DelegateCommand(CloseApplicationClick);
            ConfirmedCloseApplicationCommand = new DelegateCommand(DoClose);
            ViewDetailsSettingCommand = new DelegateCommand(ViewDetailsSetting);
            NoInternetConnectionOKCommand = new DelegateCommand(NoInternetConnectionOKClick);
            CancelRenewalCommand = new DelegateCommand(CancelRenewalClick);
            ManageRenewalCommand = new DelegateCommand(ManageRenewalClick);
            CancelRefundCommand = new DelegateCommand(CancelRefundClick);

            // Selects the overview at startup. 0 is the payload the other parameterless events in
            // this class also use.
            _eventAggregator.GetEvent<OverviewSelectedEvent>().Publish(0);
            // From here on, every EntitlementUpdatedEvent rebuilds the product info, banners and
            // overlays.
            _eventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe(RefreshProductInfo);
            _eventAggregator.GetEvent<MenuLockUnlockEvent>().Subscribe(MenuLockUnlock);

            // This first run cannot show a trial overlay, because UpdateTrialMessaging returns
            // early while every overlay flag is still false; the IsTrialState check below handles
            // that at startup.
            RefreshProductInfo(0);

            // Must run after RefreshProductInfo so that the menus it disables are not switched
            // back on by the initial refresh.
            this.CheckWindowsUpdateRestartingState();

            // Each alert button gets its own command. The empty text and false flag are the
            // starting values passed to AlertButton.
            SMAlertButton = new AlertButton(new DelegateCommand(this.SMAlertClick), "", false);
            PGAlertButton = new AlertButton(new DelegateCommand(this.PGAlertClick), "", false);
            BPAlertButton = new AlertButton(new DelegateCommand(this.BPAlertClick), "", false);
            SSAlertButton = new AlertButton(new DelegateCommand(this.SSAlertClick), "", false);
            MKAlertButton = new AlertButton(new DelegateCommand(this.MKAlertClick), "", false);
            SRAlertButton = new AlertButton(new DelegateCommand(this.SRAlertClick), "", false);
            DSAlertButton = new AlertButton(new DelegateCommand(this.DSAlertClick), "", false);

            // At startup the trial overlay is shown only when the entitlement is in trial state.
            // Later it is refreshed by UpdateTrialMessaging and only while an overlay is already
            // visible.
            if (EntitlementController.IsTrialState)
                PerformTrialMessaging();

            EntitlementController.ActiveProductChanged += OnActiveProductChanged;
        }

        /// <summary>
        /// Stores the chosen locale at once, then sets the flag that shows the restart prompt. The
        /// new language takes effect only through LanguageChangeClick, which relaunches the app,
        /// and DontLanguageChangeClick resets the manager instead.
        /// </summary>
        private void LanguageSelectionClick(string locale)
        {
            LanguageManager.Locale = locale;
            App.Current.Shell.PromptLanguageChangeMessage = true;
        }

        /// <summary>
        /// Starts every mode flag from its component's IsVisible, then lets the HideTrialProducts
        /// filter override six of them. It runs from RefreshProductInfo and again when the user
        /// toggles the filter.
        /// </summary>
        private void ProcessStandAloneMode()
        {

            BPModeVisible = EntitlementController.ByePass.IsVisible;
            MKModeVisible = EntitlementController.MalwareKiller.IsVisible;
            SSModeVisible = EntitlementController.SystemShield.IsVisible;
            SMModeVisible = EntitlementController.SystemMechanic.IsVisible;
            SRModeVisible = EntitlementController.SearchAndRecover.IsVisible;
            DSModeVisible = EntitlementController.DriveScrubber.IsVisible;
            PGModeVisible = EntitlementController.PrivacyGuardian.IsVisible;

            // The filter narrows visibility to Installed, Activated or Full components.
            // SystemMechanic is deliberately left out, so it keeps its IsVisible value.
            if (HideTrialProducts)
            {
                // For example, a PrivacyGuardian component in Trial state fails this test, so its
                // tab is hidden even if its IsVisible was true.
                PGModeVisible = EntitlementController.PrivacyGuardian.State.In(ComponentState.Installed, ComponentState.Activated, ComponentState.Full);
                BPModeVisible = EntitlementController.ByePass.State.In(ComponentState.Installed, ComponentState.Activated, ComponentState.Full);
                MKModeVisible = EntitlementController.MalwareKiller.State.In(ComponentState.Installed, ComponentState.Activated, ComponentState.Full);
                SSModeVisible = EntitlementController.SystemShield.State.In(ComponentState.Installed, ComponentState.Activated, ComponentState.Full);
                SRModeVisible = EntitlementController.SearchAndRecover.State.In(ComponentState.Installed, ComponentState.Activated, ComponentState.Full);
                DSModeVisible = EntitlementController.DriveScrubber.State.In(ComponentState.Installed, ComponentState.Activated, ComponentState.Full);
            }
        }

        /// <summary>
        /// The SDK raises this with true while an action is pending and with false when it
        /// finishes, and Options follows the inverse.
        /// </summary>
        void GlobalSDKEvents_PendingActionEvent(bool pending)
        {
            OptionsEnabled = !pending;
        }

        /// <summary>
        /// SystemMechanic is the only target that never bounces back to the previous component.
        /// </summary>
        void NavigateSystemMechanic()
        {
            lastActiveComponentType = EntitlementController.ActiveComponent.Type;
            AppContext.NavigateComponent(ComponentType.SystemMechanic);
        }

        /// <summary>
        /// Navigates to PrivacyGuardian. If the component then reports Activated, it goes straight
        /// back to whatever was active before. The other Navigate* handlers below, except
        /// NavigateSystemMechanic, follow the same pattern. lastActiveComponentType.Value cannot be
        /// null here because it is assigned on the first line.
        /// </summary>
        void NavigatePrivacyGuardian()
        {
            lastActiveComponentType = EntitlementController.ActiveComponent.Type;

            AppContext.NavigateComponent(ComponentType.PrivacyGuardian);
            if (EntitlementController.PrivacyGuardian.State.In(ComponentState.Activated))
            {
                AppContext.NavigateComponent(lastActiveComponentType.Value);
            }
        }

        void NavigateByePass()
        {
            lastActiveComponentType = EntitlementController.ActiveComponent.Type;

            AppContext.NavigateComponent(ComponentType.ByePass);
            if (EntitlementController.ByePass.State.In(ComponentState.Activated))
            {
                AppContext.NavigateComponent(lastActiveComponentType.Value);
            }
        }

        void NavigateMalwareKiller()
        {
            lastActiveComponentType = EntitlementController.ActiveComponent.Type;

            AppContext.NavigateComponent(ComponentType.MalwareKiller);
            if (EntitlementController.MalwareKiller.State.In(ComponentState.Activated))
            {
                AppContext.NavigateComponent(lastActiveComponentType.Value);
            }
        }

        void NavigateSystemShield()
        {
            lastActiveComponentType = EntitlementController.ActiveComponent.Type;

            AppContext.NavigateComponent(ComponentType.SystemShield);
            if (EntitlementController.SystemShield.State.In(ComponentState.Activated))
            {
                AppContext.NavigateComponent(lastActiveComponentType.Value);
            }
        }

        void NavigateSearchRecover()
        {
            lastActiveComponentType = EntitlementController.ActiveComponent.Type;

            AppContext.NavigateComponent(ComponentType.SearchAndRecover);
            if (EntitlementController.SearchAndRecover.State.In(ComponentState.Activated))
            {
                AppContext.NavigateComponent(lastActiveComponentType.Value);
            }
        }

        void NavigateDriveScrubber()
        {
            lastActiveComponentType = EntitlementController.ActiveComponent.Type;

            AppContext.NavigateComponent(ComponentType.DriveScrubber);
            if (EntitlementController.DriveScrubber.State.In(ComponentState.Activated))
            {
                AppContext.NavigateComponent(lastActiveComponentType.Value);
            }
        }

        /// <summary>
        /// While Windows updates are in progress, five menu entries are turned off. This method
        /// only ever disables them; OptionsEnabled can be switched back on later by the SDK
        /// pending-action event.
        /// </summary>
        void CheckWindowsUpdateRestartingState()
        {
            if (CommonUtil.IsWindowsUpdating())
            {
                SafetyNetEnabled = false;
                LanguageMenuEnabled = false;
                OptionsEnabled = false;
                HelpEnabled = false;
                MinimizeEnabled = false;
            }
        }

        /// <summary>
        /// Tells subscribers that the UI culture changed, using the same 0 payload as the other
        /// parameterless events.
        /// </summary>
        public void CallChangeUICulture()
        {
            _eventAggregator.GetEvent<UICultureChangeEvent>().Publish(0);
        }

        /// <summary>
        /// Clears every trial overlay and then sets at most one of them. Warning gives the orange
        /// overlay and Expired or MessageOnly give the red one. Any other reminder value leaves all
        /// of them hidden. The component checks run PG, MK, SS, SR, then DS, and anything else,
        /// such as SystemMechanic or ByePass, falls to the general overlay. Clearing first means
        /// the last HideHintsEvent published is true whenever an overlay ends up shown.
        /// </summary>
        void PerformTrialMessaging()
        {
            HideTrialOverlays();
            switch (EntitlementController.ActiveProduct.TrialReminder)
            {
                case TrialReminderState.Warning:
                    if (EntitlementController.ActiveComponent.IsPG)
                        DisplayPGTrialExpiryOrangeOverlay = true;
                    else if (EntitlementController.ActiveComponent.IsMK)
                        DisplayMKTrialExpiryOrangeOverlay = true;
                    else if (EntitlementController.ActiveComponent.IsSS)
                        DisplaySSTrialExpiryOrangeOverlay = true;
                    else if (EntitlementController.ActiveComponent.IsSR)
                        DisplaySRTrialExpiryOrangeOverlay = true;
                    else if (EntitlementController.ActiveComponent.IsDS)
                        DisplayDSTrialExpiryOrangeOverlay = true;
                    else
                        DisplayTrialExpiryOrangeOverlay = true;
                    // Example: a MalwareKiller component with a Warning reminder shows
                    // DisplayMKTrialExpiryOrangeOverlay and nothing else.
                    break;
                case TrialReminderState.Expired:
                case TrialReminderState.MessageOnly:
                    if (EntitlementController.ActiveComponent.IsPG)
                        DisplayPGTrialExpiryRedOverlay = true;
                    else if (EntitlementController.ActiveComponent.IsMK)
                        DisplayMKTrialExpiryRedOverlay = true;
                    else if (EntitlementController.ActiveComponent.IsSS)
                        DisplaySSTrialExpiryRedOverlay = true;
                    else if (EntitlementController.ActiveComponent.IsSR)
                        DisplaySRTrialExpiryRedOverlay = true;
                    else if (EntitlementController.ActiveComponent.IsDS)
                        DisplayDSTrialExpiryRedOverlay = true;
                    else
                        DisplayTrialExpiryRedOverlay = true;
                    break;
            }
            // The Decide Later button depends on the reminder state, which has just been read, so
            // the binding is told to re-query it.
            OnPropertyChanged(() => IsDecideLaterButtonVisible);
        }

        /// <summary>
        /// Re-picks the trial overlay only if one is already on screen, so an overlay the user
        /// dismissed through DecideLaterClick is not shown again by a later entitlement refresh.
        /// </summary>
        void UpdateTrialMessaging()
        {
            if (!DisplayPGTrialExpiryOrangeOverlay && !DisplayPGTrialExpiryRedOverlay
                && !DisplayMKTrialExpiryOrangeOverlay && !DisplayMKTrialExpiryRedOverlay
                && !DisplaySSTrialExpiryOrangeOverlay && !DisplaySSTrialExpiryRedOverlay
                && !DisplaySRTrialExpiryOrangeOverlay && !DisplaySRTrialExpiryRedOverlay
                && !DisplayDSTrialExpiryOrangeOverlay && !DisplayDSTrialExpiryRedOverlay
                && !DisplayTrialExpiryOrangeOverlay && !DisplayTrialExpiryRedOverlay)
                return;

            PerformTrialMessaging();
            // The overlay text reads TrialDaysLeft on every get, so it is re-queried after an
            // entitlement update.
            OnPropertyChanged(() => TrialWillExpireText);
        }

        /// <summary>
        /// The window binds to these command properties; the constructor assigns each one's
        /// handler.
        /// </summary>
        public DelegateCommand<Window> MinimizeCommand { get; set; }
        public DelegateCommand<Window> MaximizeCommand { get; set; }
        public DelegateCommand<Window> CloseCommand { get; set; }
        public DelegateCommand<Window> WindowsOrPhoneCommand { get; set; }
        public DelegateCommand HelpCommand { get; set; }
        public ICommand CheckForUpdateCommand { get; set; }
        public ICommand OptionsCommand { get; set; }
        public ICommand InstallOnAnotherComputerCommand { get; set; }
        public ICommand ActivationKeyCommand { get; set; }
        public DelegateCommand<Window> AboutCommand { get; set; }
        public ICommand LanguageSelectionCommand { get; set; }
        public ICommand ChangeLanguageCommand { get; set; }
        public ICommand DontChangeLanguageCommand { get; set; }

        public ICommand MalwareKillerCommand { get; set; }
        public ICommand SystemShiledCommand { get; set; }
        public ICommand SystemMechanicCommand { get; set; }
        public ICommand SearchRecoverCommand { get; set; }
        public ICommand DriveScrubberCommand { get; set; }
        public ICommand ByePassCommand { get; set; }
        public ICommand PrivacyGuardianCommand { get; set; }

        public ICommand ActivateCommand { get; set; }
        public ICommand DecideLaterButtonCommand { get; set; }
        public ICommand TrialModalEnterKeyCommand { get; set; }
        public ICommand UpgradeTimeCommand { get; set; }
        public ICommand CloseApplicationCommand { get; set; }
        public ICommand ConfirmedCloseApplicationCommand { get; set; }
        public ICommand ViewDetailsSettingCommand { get; set; }
        public ICommand NoInternetConnectionOKCommand { get; set; }
        public ICommand CancelRenewalCommand { get; set; }
        public ICommand ManageRenewalCommand { get; set; }
        public ICommand CancelRefundCommand { get; set; }

        /// <summary>
        /// A corrupted SystemMechanic entitlement, or email activation with no serial number yet,
        /// asks the controller to activate with a serial number. Every other case publishes the
        /// plain Activate action.
        /// </summary>
        void ActivateClick()
        {
            if (EntitlementController.SystemMechanic.State == ComponentState.Corrupted || (EntitlementController.IsEmailActivation && string.IsNullOrEmpty(EntitlementController.SerialNumber)))
            {
                _eventAggregator.GetEvent<ABControllerActionEvent>().Publish(ABControllerAction.ActivateWithSerialNumber);
            }
            else
            {
                _eventAggregator.GetEvent<ABControllerActionEvent>().Publish(ABControllerAction.Activate);
            }
        }

        void HelpClick()
        {
            CommonUtil.StartBrowserProcess(EntitlementController.GetHelpLink(), WebBrowsers.ConfiguredDefaultBrowser);
        }

        /// <summary>
        /// If the trial has already expired, the add-time link opens in the browser and the
        /// overlays stay up. Otherwise ServiceExpiryInfo.AddTime is called and the trial overlays
        /// are dismissed as if Decide Later was pressed.
        /// </summary>
        void AddTimeClick()
        {
            if (EntitlementController.IsTrialExpiredState)
                CommonUtil.StartBrowserProcess(EntitlementController.GetAddTimeLink(), WebBrowsers.ConfiguredDefaultBrowser);
            else
            {
                SystemMechanic.Common.ServiceExpiryInfo.AddTime();
                DecideLaterClick();    
            }
        }

        /// <summary>
        /// Reached from the offline-trial-expired overlay. It shuts the SDK down before quitting,
        /// with an exit code that differs from a normal user exit.
        /// </summary>
        void CloseApplicationClick()
        {
            SDKModel.Shutdown();
            App.Quit(ExitCode.OfflineTrialExpired, "Offline Trial Expired");
        }

        /// <summary>
        /// Manual check from the menu. It differs from the controller-triggered check below only in
        /// the first argument passed to ASyncUpdater.Run.
        /// </summary>
        void CheckForUpdateClick()
        {
            ASyncUpdater.Run(true, false);
        }
        /// <summary>
        /// Set in RefreshProductInfo to true when IsAnyProductActivated returns false.
        /// </summary>
        public bool ProductNotActivated { get; set; }
        /// <summary>
        /// The controller raises CheckForUpdates, so the run is queued onto the UI dispatcher
        /// instead of being started from the caller's thread.
        /// </summary>
        void CheckForUpdate()
        {
            App.Current.Dispatcher.BeginInvoke(new Action(() => ASyncUpdater.Run(false, false)));
        }

        /// <summary>
        /// RefreshProductInfo fills this and the other *Activated flags from each component's
        /// IsActive. SMActivated is also forced to true when SystemMechanic is in the Activated
        /// state.
        /// </summary>
        bool smActivated;
        public bool SMActivated
        {
            get { return smActivated; }
            set { SetProperty(ref smActivated, value); }
        }

        void AutoRenewHelpClick()
        {
            OpenInBrowser(EntitlementController.GetARHelpURL());
        }

        void AutoRenewEnrollClick()
        {
            OpenInBrowser(EntitlementController.GetAREnrollURL());
            if (!autoRenewEnrollTimer.Enabled)
            {
                autoRenewEnrollTimer.AutoReset = false;
                autoRenewEnrollTimer.Enabled = true;
            }
        }

        void CreateEnrollTimer()
        {
            autoRenewEnrollTimer = new System.Timers.Timer();
            autoRenewEnrollTimer.Elapsed += OnEnrollTimeout;
            autoRenewEnrollTimer.Interval = 5000;
        }

        void OnEnrollTimeout(object sender, ElapsedEventArgs e)
        {
            EntitlementController.Initialize(true);
            autoRenewEnrollTimer.Enabled = IsAutoRenewRequired;
        }

        /// <summary>
        /// Opens the URL only when an internet connection is detected. Otherwise it raises the
        /// no-connection dialog, which NoInternetConnectionOKClick closes.
        /// </summary>
        void OpenInBrowser(string url)
        {
            if (CommonUtil.IsInternetAvailable())
            {
                CommonUtil.StartBrowserProcess(url, WebBrowsers.ConfiguredDefaultBrowser);
            }
            else
            {
                NoInternetConnectionDialog = true;
            }
        }

        void NoInternetConnectionOKClick()
        {
            NoInternetConnectionDialog = false;
        }

        /// <summary>
        /// These three renewal and refund handlers open the controller's link directly, without the
        /// connectivity check that OpenInBrowser does.
        /// </summary>
        void CancelRenewalClick()
        {
            CommonUtil.StartBrowserProcess(EntitlementController.GetCancelRenewalLink(), WebBrowsers.ConfiguredDefaultBrowser);
        }

        void ManageRenewalClick()
        {
            CommonUtil.StartBrowserProcess(EntitlementController.GetManageRenewalLink(), WebBrowsers.ConfiguredDefaultBrowser);
        }

        void CancelRefundClick()
        {
            CommonUtil.StartBrowserProcess(EntitlementController.GetCancelRefundLink(), WebBrowsers.ConfiguredDefaultBrowser);
        }

        bool privacyGuardianActivated;
        public bool PGActivated
        {
            get { return privacyGuardianActivated; }
            set { SetProperty(ref privacyGuardianActivated, value); }
        }

        bool bytePassActivated;
        public bool BPActivated
        {
            get { return bytePassActivated; }
            set { SetProperty(ref bytePassActivated, value); }
        }

        bool malwareKillerActivated;
        public bool MKActivated
        {
            get { return malwareKillerActivated; }
            set { SetProperty(ref malwareKillerActivated, value); }
        }

        bool systemShieldActivated;
        public bool SSActivated
        {
            get { return systemShieldActivated; }
            set { SetProperty(ref systemShieldActivated, value); }
        }

        bool searchRecoverActivated;
        public bool SRActivated
        {
            get { return searchRecoverActivated; }
            set { SetProperty(ref searchRecoverActivated, value); }
        }

        bool driveScrubberActivated;
        public bool DSActivated
        {
            get { return driveScrubberActivated; }
            set { SetProperty(ref driveScrubberActivated, value); }
        }

        /// <summary>
        /// Backed by Settings.UserData, so the choice persists outside this view model. OnClose
        /// reads it to decide whether to skip the close tip.
        /// </summary>
        public bool DontShowCloseConfirmationTip
        {
            get
            {
                return Settings.UserData.DontShowCloseConfirmationTip;
            }
            set
            {
                Settings.UserData.DontShowCloseConfirmationTip = value;
                OnPropertyChanged(() => DontShowCloseConfirmationTip);
            }
        }

        /// <summary>
        /// Re-read on every get; RefreshProductInfo raises its change after the product name is
        /// refreshed.
        /// </summary>
        public string CloseNotificationTitle
        {
            get
            {
                return string.Format(Resources.Resources.System_Mechanic_Tip, EntitlementController.ProductName);
            }
        }

        /// <summary>
        /// Only the HideTrialProducts key is handled. It re-raises the binding, navigates to
        /// SystemMechanic, which the filter never hides, and then recomputes the mode visibility
        /// flags under the new filter value.
        /// </summary>
        void OnUserDataPropertyChanged(object sender, string property)
        {
            if (property.Equals("HideTrialProducts"))
            {
                OnPropertyChanged(() => HideTrialProducts);
                NavigateSystemMechanic();
                ProcessStandAloneMode();
            }
        }

        /// <summary>
        /// Shows OptionsView through AppContext, passing the OptionsSelectedEvent.
        /// ViewDetailsSetting opens the same view with the same arguments.
        /// </summary>
        void OptionsClick()
        {
            AppContext.DisplayView(new ViewContext("OptionsView", "", _eventAggregator.GetEvent<OptionsSelectedEvent>(), 0), true);
        }

        void ActivationKeyCommandClick()
        {
            _eventAggregator.GetEvent<ABControllerActionEvent>().Publish(ABControllerAction.EnterSerialNumber);
        }

        void InstallOnAnotherComputerClick()
        {
            _eventAggregator.GetEvent<InstallOnAnotherComputerSelectedEvent>().Publish(0);
        }

        /// <summary>
        /// The window argument comes from the command binding but is not used; the about box is
        /// left to the controller action.
        /// </summary>
        void AboutClick(Window window)
        {
            _eventAggregator.GetEvent<ABControllerActionEvent>().Publish(ABControllerAction.ShowAbout);        
        }

        /// <summary>
        /// Asks for a serial number, then dismisses the trial overlays only if the entitlement is
        /// no longer in trial state when Publish returns. If the user stays in trial, the overlay
        /// remains.
        /// </summary>
        void EnterActivationKeyClick()
        {
            _eventAggregator.GetEvent<ABControllerActionEvent>().Publish(ABControllerAction.EnterSerialNumber);
            if (!EntitlementController.IsTrialState)
                DecideLaterClick();
        }

        /// <summary>
        /// Resets only the twelve trial overlays; the offline-expiry and closing overlays keep
        /// their values. Each setter publishes HideHintsEvent(false) unless Windows is updating.
        /// </summary>
        void HideTrialOverlays()
        {
            DisplayTrialExpiryOrangeOverlay = false;
            DisplayTrialExpiryRedOverlay = false;
            DisplayPGTrialExpiryOrangeOverlay = false;
            DisplayPGTrialExpiryRedOverlay = false;
            DisplayMKTrialExpiryOrangeOverlay = false;
            DisplayMKTrialExpiryRedOverlay = false;
            DisplaySSTrialExpiryOrangeOverlay = false;
            DisplaySSTrialExpiryRedOverlay = false;
            DisplaySRTrialExpiryOrangeOverlay = false;
            DisplaySRTrialExpiryRedOverlay = false;
            DisplayDSTrialExpiryOrangeOverlay = false;
            DisplayDSTrialExpiryRedOverlay = false;
        }
        
        void DecideLaterClick()
        {
            HideTrialOverlays();
        }

        /// <summary>
        /// Keeps the displayed product name and theme in step with the controller's active product.
        /// Unlike RefreshProductInfo, it does not retitle the main window.
        /// </summary>
        void OnActiveProductChanged()
        {
            ProductName = EntitlementController.ProductName;
            ThemeManager.Init();
        }

        /// <summary>
        /// Rebuilds the shell state from the EntitlementController. The toolId argument is not
        /// read, so any payload triggers a full refresh. Theme and mode visibility come first, then
        /// names and version, banners, activation flags, menu and filter visibility, and finally
        /// the offline overlay and trial overlay refresh.
        /// </summary>
        void RefreshProductInfo(int toolId)
        {
            ThemeManager.Init();
            ProcessStandAloneMode();
            TopMenuBarVisible = EntitlementController.DisplayTabs;
            ProductName = EntitlementController.ProductName;
            ProductVersion = talnenia.Controller.Utils.GetCurrentProductVersion();
            OnPropertyChanged(() => CloseNotificationTitle);
            // Queued on the dispatcher, so the title is set after this method returns and uses the
            // ProductName assigned above.
            App.Current.Dispatcher.BeginInvoke(new Action(UpdateMainWindowTitle));

            // Each banner is built from its component's current state. The SystemMechanic banner
            // may be replaced below.
            SMTrialBanner = new TrialBanner(EntitlementController.SystemMechanic.State);
            PGTrialBanner = new TrialBanner(EntitlementController.PrivacyGuardian.State);
            BPTrialBanner = new TrialBanner(EntitlementController.ByePass.State);
            MKTrialBanner = new TrialBanner(EntitlementController.MalwareKiller.State);
            SSTrialBanner = new TrialBanner(EntitlementController.SystemShield.State);
            SRTrialBanner = new TrialBanner(EntitlementController.SearchAndRecover.State);
            DSTrialBanner = new TrialBanner(EntitlementController.DriveScrubber.State);

            SMActivated = EntitlementController.SystemMechanic.IsActive;
            PGActivated = EntitlementController.PrivacyGuardian.IsActive;
            BPActivated = EntitlementController.ByePass.IsActive;
            MKActivated = EntitlementController.MalwareKiller.IsActive;
            SSActivated = EntitlementController.SystemShield.IsActive;
            SRActivated = EntitlementController.SearchAndRecover.IsActive;
            DSActivated = EntitlementController.DriveScrubber.IsActive;

            ProductNotActivated = !EntitlementController.IsAnyProductActivated();
            // The theme menu is hidden while the entitlement is in trial state.
            ThemeMenuVisible = !EntitlementController.IsTrialState;

            // The product filter option is offered if at least one component is Corrupted or in
            // Trial. For example, every component Full except ByePass in Trial makes it visible,
            // while all Full or Activated hides it.
            IsProductFilterVisible = EntitlementController.SystemMechanic.State.In(ComponentState.Corrupted, ComponentState.Trial)
                || EntitlementController.PrivacyGuardian.State.In(ComponentState.Corrupted, ComponentState.Trial)
                || EntitlementController.ByePass.State.In(ComponentState.Corrupted, ComponentState.Trial)
                || EntitlementController.MalwareKiller.State.In(ComponentState.Corrupted, ComponentState.Trial)
                || EntitlementController.SystemShield.State.In(ComponentState.Corrupted, ComponentState.Trial)
                || EntitlementController.SearchAndRecover.State.In(ComponentState.Corrupted, ComponentState.Trial)
                || EntitlementController.DriveScrubber.State.In(ComponentState.Corrupted, ComponentState.Trial);

            // An Activated SystemMechanic replaces the state-based banner with one built from the
            // Scan text and true, and sets SMActivated as well.
            if (EntitlementController.SystemMechanic.State == ComponentState.Activated)
            {
                SMTrialBanner = new TrialBanner(Resources.Resources.Scan, true);
                SMActivated = true;
            }

            SMProductName = EntitlementController.ActiveComponent.Product.ProductName;
            DisplayOfflineTrialExpiryOverlay = EntitlementController.OfflineTrialExpired;
            // Runs last so that the overlay choice and TrialWillExpireText see the refreshed
            // entitlement.
            UpdateTrialMessaging();
        }

        void OnMinimize(Window window)
        {
            window.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// The window style is set to None on every call, then the state toggles between Maximized
        /// and Normal.
        /// </summary>
        void OnMaximize(Window window)
        {
            window.WindowStyle = WindowStyle.None;
            if (window.WindowState == WindowState.Maximized)
                window.WindowState = WindowState.Normal;
            else
                window.WindowState = WindowState.Maximized;
        }

        /// <summary>
        /// The final exit path, used by the confirm button, by OnClose when the tip is turned off,
        /// and by LanguageChangeClick. It hides the closing overlay, lets subscribers react to
        /// AppCloseEvent, shuts the SDK down, and quits with ExitCode.Normal.
        /// </summary>
        void DoClose()
        {
            DisplayClosingNotificationOverlay = false;
            if (_eventAggregator != null)
                _eventAggregator.GetEvent<AppCloseEvent>().Publish("Shell");
            SDKModel.Shutdown();
            App.Quit(ExitCode.Normal, "User Exit");
        }

        /// <summary>
        /// Shows the close tip unless the user asked not to see it. Subscribers hear
        /// AppClosingEvent before the overlay appears, and the actual exit waits for
        /// ConfirmedCloseApplicationCommand.
        /// </summary>
        void OnClose(Window window)
        {
            if (DontShowCloseConfirmationTip)
            {
                DoClose();
            }
            else
            {
                _eventAggregator.GetEvent<AppClosingEvent>().Publish(0);
                DisplayClosingNotificationOverlay = true;
            }
        }

        void ViewDetailsSetting()
        {
            AppContext.DisplayView(new ViewContext("OptionsView", "", _eventAggregator.GetEvent<OptionsSelectedEvent>(), 0), true);
        }

        /// <summary>
        /// One banner per component, each replaced as a whole by RefreshProductInfo instead of
        /// being changed in place.
        /// </summary>
        public TrialBanner SMTrialBanner
        {
            get { return smTrialBanner; }
            set { SetProperty(ref smTrialBanner, value); }
        }
        TrialBanner smTrialBanner;

        public TrialBanner PGTrialBanner
        {
            get { return pgTrialBanner; }
            set { SetProperty(ref pgTrialBanner, value); }
        }
        TrialBanner pgTrialBanner;

        public TrialBanner BPTrialBanner
        {
            get { return bpTrialBanner; }
            set { SetProperty(ref bpTrialBanner, value); }
        }
        TrialBanner bpTrialBanner;

        public TrialBanner MKTrialBanner
        {
            get { return mkTrialBanner; }
            set { SetProperty(ref mkTrialBanner, value); }
        }
        TrialBanner mkTrialBanner;

        public TrialBanner SSTrialBanner
        {
            get { return ssTrialBanner; }
            set { SetProperty(ref ssTrialBanner, value); }
        }
        TrialBanner ssTrialBanner;

        public TrialBanner SRTrialBanner
        {
            get { return srTrialBanner; }
            set { SetProperty(ref srTrialBanner, value); }
        }
        TrialBanner srTrialBanner;

        public TrialBanner DSTrialBanner
        {
            get { return dsTrialBanner; }
            set { SetProperty(ref dsTrialBanner, value); }
        }
        TrialBanner dsTrialBanner;

        /// <summary>
        /// One alert button per component, created in the constructor with its own command.
        /// </summary>
        public AlertButton SMAlertButton
        {
            get { return smAlert; }
            set
            {
                SetProperty(ref smAlert, value);
            }
        }
        AlertButton smAlert;
        void SMAlertClick()
        {
        }

        public AlertButton PGAlertButton
        {
            get { return pgAlert; }
            set
            {
                SetProperty(ref pgAlert, value);
            }
        }
        AlertButton pgAlert;
        void PGAlertClick()
        {
        }

        public AlertButton BPAlertButton
        {
            get { return bpAlert; }
            set
            {
                SetProperty(ref bpAlert, value);
            }
        }
        AlertButton bpAlert;
        void BPAlertClick()
        {
        }

        public AlertButton MKAlertButton
        {
            get { return mkAlert; }
            set
            {
                SetProperty(ref mkAlert, value);
            }
        }
        AlertButton mkAlert;
        void MKAlertClick()
        {
        }

        public AlertButton SSAlertButton
        {
            get { return ssAlert; }
            set
            {
                SetProperty(ref ssAlert, value);
            }
        }
        AlertButton ssAlert;
        void SSAlertClick()
        {
        }
        public AlertButton SRAlertButton
        {
            get { return srAlert; }
            set
            {
                SetProperty(ref srAlert, value);
            }
        }
        AlertButton srAlert;
        void SRAlertClick()
        {
        }

        public AlertButton DSAlertButton
        {
            get { return dsAlert; }
            set
            {
                SetProperty(ref dsAlert, value);
            }
        }
        AlertButton dsAlert;
        void DSAlertClick()
        {
        }

        /// <summary>
        /// Every overlay setter below follows one rule: it stores the value and publishes
        /// HideHintsEvent with it. Hiding the overlay while Windows is updating skips the publish,
        /// so hints stay hidden. The publish also happens when the value did not change.
        /// </summary>
        bool offlineTrialExpiredOverlay = false;
        public bool DisplayOfflineTrialExpiryOverlay
        {
            get { return offlineTrialExpiredOverlay; }
            set
            {
                SetProperty(ref offlineTrialExpiredOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        /// <summary>
        /// Unlike the other overlays, this one always publishes HideHintsEvent. It also re-raises
        /// DontShowCloseConfirmationTip so the checkbox on the overlay shows the stored setting
        /// each time the overlay opens or closes.
        /// </summary>
        bool displayClosingNotificationOverlay = false;
        public bool DisplayClosingNotificationOverlay
        {
            get { return displayClosingNotificationOverlay; }
            set
            {
                SetProperty(ref displayClosingNotificationOverlay, value);
                OnPropertyChanged(() => DontShowCloseConfirmationTip);

                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displayTrialExpiryRedOverlay = false;
        public bool DisplayTrialExpiryRedOverlay
        {
            get { return displayTrialExpiryRedOverlay; }
            set
            {
                SetProperty(ref displayTrialExpiryRedOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displayTrialExpiryOrangeOverlay = false;
        public bool DisplayTrialExpiryOrangeOverlay
        {
            get { return displayTrialExpiryOrangeOverlay; }
            set
            {
                SetProperty(ref displayTrialExpiryOrangeOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displayPGTrialExpiryRedOverlay = false;
        public bool DisplayPGTrialExpiryRedOverlay
        {
            get { return displayPGTrialExpiryRedOverlay; }
            set
            {
                SetProperty(ref displayPGTrialExpiryRedOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displayPGTrialExpiryOrangeOverlay = false;
        public bool DisplayPGTrialExpiryOrangeOverlay
        {
            get { return displayPGTrialExpiryOrangeOverlay; }
            set
            {
                SetProperty(ref displayPGTrialExpiryOrangeOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displayMKTrialExpiryRedOverlay = false;
        public bool DisplayMKTrialExpiryRedOverlay
        {
            get { return displayMKTrialExpiryRedOverlay; }
            set
            {
                SetProperty(ref displayMKTrialExpiryRedOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displayMKTrialExpiryOrangeOverlay = false;
        public bool DisplayMKTrialExpiryOrangeOverlay
        {
            get { return displayMKTrialExpiryOrangeOverlay; }
            set
            {
                SetProperty(ref displayMKTrialExpiryOrangeOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displaySSTrialExpiryRedOverlay = false;
        public bool DisplaySSTrialExpiryRedOverlay
        {
            get { return displaySSTrialExpiryRedOverlay; }
            set
            {
                SetProperty(ref displaySSTrialExpiryRedOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displaySSTrialExpiryOrangeOverlay = false;
        public bool DisplaySSTrialExpiryOrangeOverlay
        {
            get { return displaySSTrialExpiryOrangeOverlay; }
            set
            {
                SetProperty(ref displaySSTrialExpiryOrangeOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displaySRTrialExpiryRedOverlay = false;
        public bool DisplaySRTrialExpiryRedOverlay
        {
            get { return displaySRTrialExpiryRedOverlay; }
            set
            {
                SetProperty(ref displaySRTrialExpiryRedOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displaySRTrialExpiryOrangeOverlay = false;
        public bool DisplaySRTrialExpiryOrangeOverlay
        {
            get { return displaySRTrialExpiryOrangeOverlay; }
            set
            {
                SetProperty(ref displaySRTrialExpiryOrangeOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displayDSTrialExpiryRedOverlay = false;
        public bool DisplayDSTrialExpiryRedOverlay
        {
            get { return displayDSTrialExpiryRedOverlay; }
            set
            {
                SetProperty(ref displayDSTrialExpiryRedOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        bool displayDSTrialExpiryOrangeOverlay = false;
        public bool DisplayDSTrialExpiryOrangeOverlay
        {
            get { return displayDSTrialExpiryOrangeOverlay; }
            set
            {
                SetProperty(ref displayDSTrialExpiryOrangeOverlay, value);
                if (!value && CommonUtil.IsWindowsUpdating()) return;
                _eventAggregator.GetEvent<HideHintsEvent>().Publish(value);
            }
        }

        /// <summary>
        /// Picks the message from TrialDaysLeft. For example, 5 gives the formatted n-days text, 1
        /// gives the one-day text, 0 gives the text for tomorrow, and any negative value gives the
        /// expired text.
        /// </summary>
        public string TrialWillExpireText
        {
            get
            {
                Product activeProduct = EntitlementController.ActiveProduct;
                if (activeProduct.TrialDaysLeft > 1)
                    return string.Format(Resources.Resources.trial_will_expire_in_n_days, activeProduct.TrialDaysLeft);
                else if (activeProduct.TrialDaysLeft == 1)
                    return Resources.Resources.trial_will_expire_in_one_day;
                else if (activeProduct.TrialDaysLeft == 0)
                    return Resources.Resources.trial_will_expire_tommorow;
                else
                    return Resources.Resources.trial_period_expired;
            }
        }

        /// <summary>
        /// Menu enabled flags start true and are changed by CheckWindowsUpdateRestartingState and
        /// the SDK pending-action event.
        /// </summary>
        bool languageMenuEnabled = true;
        public bool LanguageMenuEnabled
        {
            get { return languageMenuEnabled; }
            set { SetProperty(ref languageMenuEnabled, value); }
        }

        bool helpEnabled = true;
        public bool HelpEnabled
        {
            get { return helpEnabled; }
            set { SetProperty(ref helpEnabled, value); }
        }

        bool themeMenuVisible = true;
        public bool ThemeMenuVisible
        {
            get { return themeMenuVisible; }
            set { SetProperty(ref themeMenuVisible, value); }
        }

        bool minimizeEnabled = true;
        public bool MinimizeEnabled
        {
            get { return minimizeEnabled; }
            set { SetProperty(ref minimizeEnabled, value); }
        }

        bool optionsEnabled = true;
        public bool OptionsEnabled
        {
            get { return optionsEnabled; }
            set { SetProperty(ref optionsEnabled, value); }
        }

        bool safetyNetEnabled = true;
        public bool SafetyNetEnabled
        {
            get { return safetyNetEnabled; }
            set { SetProperty(ref safetyNetEnabled, value); }
        }

        /// <summary>
        /// Mode flags start true, so every component tab is visible until ProcessStandAloneMode
        /// runs in the constructor.
        /// </summary>
        bool smModeVisible = true;
        public bool SMModeVisible
        {
            get { return smModeVisible; }
            set { SetProperty(ref smModeVisible, value); }
        }

        bool mkModeVisible = true;
        public bool MKModeVisible
        {
            get { return mkModeVisible; }
            set { SetProperty(ref mkModeVisible, value); }
        }

        bool ssModeVisible = true;
        public bool SSModeVisible
        {
            get { return ssModeVisible; }
            set { SetProperty(ref ssModeVisible, value); }
        }

        bool pgModeVisible = true;
        public bool PGModeVisible
        {
            get { return pgModeVisible; }
            set { SetProperty(ref pgModeVisible, value); }
        }

        bool srModeVisible = true;
        public bool SRModeVisible
        {
            get { return srModeVisible; }
            set { SetProperty(ref srModeVisible, value); }
        }

        bool bpModeVisible = true;
        public bool BPModeVisible
        {
            get { return bpModeVisible; }
            set { SetProperty(ref bpModeVisible, value); }
        }

        bool dsModeVisible = true;
        public bool DSModeVisible
        {
            get { return dsModeVisible; }
            set { SetProperty(ref dsModeVisible, value); }
        }

        /// <summary>
        /// Hidden only for the MessageOnly reminder; Warning, Expired and every other state show
        /// the button. PerformTrialMessaging raises the change after the reminder is read.
        /// </summary>
        public bool IsDecideLaterButtonVisible
        {
            get
            {
                return EntitlementController.ActiveProduct.TrialReminder != TrialReminderState.MessageOnly;
            }
            set
            {
                SetProperty(ref isDecideLaterButtonVisible, value);
            }
        }
        bool isDecideLaterButtonVisible = true;

        bool safetyNetAvaiable = false;
        public bool SafetyNetAvailable
        {
            get { return safetyNetAvaiable; }
            set { SetProperty(ref safetyNetAvaiable, value); }
        }

        bool languageMenuAvailable = true;
        public bool LanguageMenuAvailable
        {
            get { return languageMenuAvailable; }
            set { SetProperty(ref languageMenuAvailable, value); }
        }

        /// <summary>
        /// Set by LanguageSelectionClick and cleared by both answers in the language prompt.
        /// </summary>
        bool promptLanguageChangeMessage;
        public bool PromptLanguageChangeMessage
        {
            get { return promptLanguageChangeMessage; }
            set { SetProperty(ref promptLanguageChangeMessage, value); }
        }

        bool menuAvailable = true;
        public bool MenuAvailable
        {
            get { return menuAvailable; }
            set { SetProperty(ref menuAvailable, value); }
        }

        /// <summary>
        /// A lock disables the main menu and the top menu bar together, and an unlock re-enables
        /// both.
        /// </summary>
        void MenuLockUnlock(bool isLock)
        {
            MenuAvailable = !isLock;
            TopMenuBarEnabled = !isLock;
        }

        string productName = "";
        public string ProductName
        {
            get { return productName; }
            set { SetProperty(ref productName, value); }
        }

        string productVersion = "";
        public string ProductVersion
        {
            get { return productVersion; }
            set { SetProperty(ref productVersion, value); }
        }

        string smProductName;
        public string SMProductName
        {
            get { return smProductName; }
            set { SetProperty(ref smProductName, value); }
        }

        /// <summary>
        /// Setting visibility also sets the bar height: true gives 75 and false gives 0, so a
        /// hidden bar takes no space.
        /// </summary>
        bool topMenuBarVisible;
        public bool TopMenuBarVisible
        {
            get { return topMenuBarVisible; }
            set
            {
                SetProperty(ref topMenuBarVisible, value);
                TopMenuBarSize = (value) ? 75 : 0;
            }
        }

        bool topMenuBarEnabled = true;
        public bool TopMenuBarEnabled
        {
            get { return topMenuBarEnabled; }
            set { SetProperty(ref topMenuBarEnabled, value); }
        }

        int topMenuBarSize;
        public int TopMenuBarSize
        {
            get { return topMenuBarSize; }
            set { SetProperty(ref topMenuBarSize, value); }
        }

        /// <summary>
        /// Writes straight through to Settings.UserData. If UserData raises its own change for this
        /// key, OnUserDataPropertyChanged then re-navigates and reapplies the filter.
        /// </summary>
        public bool HideTrialProducts
        {
            get { return Settings.UserData.HideTrialProducts; }
            set
            {
                Settings.UserData.HideTrialProducts = value;
                OnPropertyChanged(() => HideTrialProducts);
            }
        }

        /// <summary>
        /// Set by RefreshProductInfo whenever any component is Corrupted or in Trial.
        /// </summary>
        bool isProductFilterVisible;
        public bool IsProductFilterVisible
        {
            get { return isProductFilterVisible; }
            set { SetProperty(ref isProductFilterVisible, value); }
        }

        public TutorialController TutorialManager
        {
            get
            {
                return TutorialController.Instance;
            }
        }

        public LanguageManager LanguageManager
        {
            get
            {
                return App.Current.LanguageManager;
            }
        }

        /// <summary>
        /// The setter also raises a change for MenuAvailable, so bindings on the menu re-query it.
        /// </summary>
        bool isAutoRenewRequired;
        public bool IsAutoRenewRequired
        {
            get { return isAutoRenewRequired; }
            set
            {
                SetProperty(ref isAutoRenewRequired, value);
                OnPropertyChanged(() => MenuAvailable);
            }
        }

        bool noInternetConnectionDialog;
        public bool NoInternetConnectionDialog
        {
            get { return noInternetConnectionDialog; }
            set { SetProperty(ref noInternetConnectionDialog, value); }
        }

        /// <summary>
        /// Reads the Name value under the current user's Control Panel\International\Geo key and
        /// returns true only for "GB". A missing key makes OpenSubKey return null, and that, a
        /// non-string value or any other exception falls through to false.
        /// </summary>
        public bool IsUKUser
        {
            get
            {
                try
                {
                    using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\International\\Geo"))
                    {
                        string geoName = (string)rk.GetValue("Name");
                        if (geoName == "GB")
                            return true;
                    }
                }
                catch
                {
                }

                return false;
            }
        }

        public string AboutMenuText
        {
            get { return string.Format(Resources.Resources.Shell_About_System_Mechanic, ProductName); }
        }

        /// <summary>
        /// Kills the tray process, schedules the main executable to start again after a delay of 5,
        /// then exits through DoClose. The relaunch must be scheduled before DoClose, because
        /// DoClose quits the application.
        /// </summary>
        public virtual void LanguageChangeClick()
        {
            PromptLanguageChangeMessage = false;
            CommonUtil.KillProcess(SMConstants.SSTrayAppProcessName);
            string path = Path.Combine(SMConstants.AppLocation, TalneniaFolderPaths.SystemMechanicExecutableName);
            CommonUtil.ExecuteDelayed(path, 5);
            DoClose();
        }

        /// <summary>
        /// Dismisses the prompt and resets the language manager, undoing the locale stored by
        /// LanguageSelectionClick.
        /// </summary>
        public virtual void DontLanguageChangeClick()
        {
            PromptLanguageChangeMessage = false;
            App.Current.LanguageManager.Reset();

        }

        /// <summary>
        /// Runs from the dispatcher queue; while no main window exists yet, the title is left
        /// alone.
        /// </summary>
        void UpdateMainWindowTitle()
        {
            if (System.Windows.Application.Current.MainWindow != null)
                System.Windows.Application.Current.MainWindow.Title = ProductName;
        }
    }
}
