/*
 * A shared view model for the main user control that turns Prism event-aggregator events and SDK
 * Windows-update callbacks into bindable flags the view shows or hides: restart needed, the
 * install-on-another-computer panel, the first-run prompt, an antivirus conflict and an engine
 * install in progress. Commands built in the constructor clear those flags or start a restart or
 * exit. Activation and about requests become static ABridgeMode switches, after the shared
 * activation telemetry record is reset. RouteResponse maps text messages to published events or to
 * view switches, which DisplayAntiMalwareScreen runs on the UI dispatcher.
 */
using talnenia.Common;
using talnenia.Controller;
using talnenia.EntitlementDefinitions.Entitlements;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Utils;
using Microsoft.Practices.Prism.Events;
using SMCommon;
using System;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Settings = talnenia.Common.Settings;

namespace SM.SystemMechanic
{
  /// <summary>
  /// With the shared creation policy, MEF gives one instance to every importer, so the flags and
  /// subscriptions here are shared by every view that imports this type.
  /// </summary>
  [PartCreationPolicy(CreationPolicy.Shared)]
  [Export(typeof (MainUserControlViewModel))]
  public class MainUserControlViewModel : BindableBase, IDisposable
  {
    private IWindowFactory _windowFactory;
    private IEventAggregator _eventAggregator;
    /// <summary>
    /// Command backing fields; the constructor fills only close, OK-conflict and the three restart
    /// commands, so the scan, activate and install-related ones stay null unless a caller assigns
    /// them through their public setters.
    /// </summary>
    private ICommand _closeButtonCommand;
    private ICommand _SMScanCommand;
    private ICommand _ActivateCommand;
    private ICommand _InstallSSCommand;
    private ICommand _DontInstallSSCommand;
    private ICommand _confirmedSSInstallCommand;
    private ICommand _okConflictCommand;
    private ICommand _restartExitButtonCommand;
    private ICommand _restartNowButtonCommand;
    private ICommand _restartExitSSButtonCommand;
    /// <summary>
    /// Backing fields for the bindable flags and values below; their setters go through
    /// SetProperty, so the view gets a change notification.
    /// </summary>
    private bool _restartRequired;
    private bool _installOnAnotherComputer;
    private InstallOnAnotherComputerViewModel _installOnAnotherComputerVM;
    private bool _isFirstProRunPrompt;
    private bool _isOtherAVsFound;
    private bool _installingAVEngine;
    private bool _restartRequiredToInstallAVEngine;
    private string _listOfConflictingAVs;

    [MethodImpl(MethodImplOptions.NoInlining)]
    [ImportingConstructor]
    public MainUserControlViewModel(IEventAggregator eventAggregator, WindowFactory windowFactory)
    {
      // These resets match the CLR defaults, so the fields hold the same values with or without
      // them.
      this._windowFactory = null;
      this._eventAggregator = null;
      this._restartRequired = false;
      this._installOnAnotherComputer = false;
      this._isFirstProRunPrompt = false;
      this._isOtherAVsFound = false;
      this._installingAVEngine = false;
      this._restartRequiredToInstallAVEngine = false;
            // The services are stored before any subscription or command, because handlers such as
            // ShowActiveCareWindow and the RestartRequired setter read _eventAggregator.
            this._windowFactory = windowFactory;
      this._eventAggregator = eventAggregator;
      // Each event gets exactly one handler; the int and string payloads are ignored by the
      // handlers they reach.
      eventAggregator.GetEvent<ABControllerActionEvent>().Subscribe(((Action<ABControllerAction>) this.ABControllerActionHandler));
      eventAggregator.GetEvent<InstallOnAnotherComputerSelectedEvent>().Subscribe(((Action<int>) (eventId => this.InstallOnAnotherComputerClick(eventId))));
      eventAggregator.GetEvent<AppCloseEvent>().Subscribe(((Action<string>) (appClose => this.OnAppCloseEvent(appClose))));
      // This is a static event, so the subscription lives as long as the event source and keeps
      // this instance reachable from it.
      GlobalSDKEvents.WindowsUpdatedEvent += new GlobalSDKEvents.WindowsUpdatedHandler(this.OnWindowsUpdatedEvent);
      eventAggregator.GetEvent<ActiveCareSchedulerEvent>().Subscribe(((Action<int>) (toolId => this.ShowActiveCareWindow(toolId))));
      eventAggregator.GetEvent<InstallSystemShieldEvent>().Subscribe(((Action<int>) (id => this.InstallSSEvent(id))));
      eventAggregator.GetEvent<SystemShieldInstalledEvent>().Subscribe(((Action<int>) (id => this.SSInstalledEvent(id))));
      eventAggregator.GetEvent<FistTimeSystemShieldInstallEvent>().Subscribe(((Action<int>) (id => this.FirstTimeInstallSS(id))));
      eventAggregator.GetEvent<SystemShieldAVConflictEvent>().Subscribe(((Action<int>) (id => this.AVConflictHandler(id))));
      this.CloseButtonCommand = new DelegateCommand(new Action(this.CloseButtonClick));
      this.OKConflictCommand = new DelegateCommand(new Action(this.OKConflictClick));
      this.RestartExitButtonCommand = new DelegateCommand(new Action(this.RestartExitButtonClicked));
      this.RestartNowButtonCommand = new DelegateCommand(new Action(this.RestartNowButtonClicked));
      this.RestartExitSSButtonCommand = new DelegateCommand(new Action(this.RestartExitSSButtonClicked));
      // Checked once at construction, so an update already in progress before any callback still
      // raises RestartRequired; later updates come through OnWindowsUpdatedEvent.
      this.CheckRestartRequiredWindowsUpdated();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnWindowsUpdatedEvent()
    {
      // Runs the same one-way check, so this callback can set RestartRequired to true but never
      // back to false.
      this.CheckRestartRequiredWindowsUpdated();
    }

    public ICommand CloseButtonCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._closeButtonCommand; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this._closeButtonCommand = value; }
    }

    public ICommand SMScanCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._SMScanCommand; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this._SMScanCommand = value; }
    }

    public ICommand ActivateCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._ActivateCommand; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this._ActivateCommand = value; }
    }

    public ICommand InstallSSCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._InstallSSCommand; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this._InstallSSCommand = value; }
    }

    public ICommand DontInstallSSCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._DontInstallSSCommand; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this._DontInstallSSCommand = value; }
    }

    public ICommand ConfirmedSSInstallCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._confirmedSSInstallCommand; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this._confirmedSSInstallCommand = value; }
    }

    public ICommand OKConflictCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._okConflictCommand; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this._okConflictCommand = value; }
    }

    public ICommand RestartExitButtonCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._restartExitButtonCommand; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this._restartExitButtonCommand = value; }
    }

    public ICommand RestartNowButtonCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._restartNowButtonCommand; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this._restartNowButtonCommand = value; }
    }

    public ICommand RestartExitSSButtonCommand
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._restartExitSSButtonCommand; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this._restartExitSSButtonCommand = value; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InstallSSEvent(int id)
    {
      // Raised on an install request and cleared in SSInstalledEvent, which RouteResponse
      // publishes with 0 on success and 1 on failure, so the flag drops in both outcomes.
      this.InstallingAVEngine = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RestartNowButtonClicked()
    {
      CommonUtil.StartShutDown(Module.IndexRef(50702));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RestartExitButtonClicked()
    {
      // Publishing on this aggregator also reaches this instance's own OnAppCloseEvent, which may
      // stop the governor before the quit below.
      if (this._eventAggregator != null)
        this._eventAggregator.GetEvent<AppCloseEvent>().Publish("EXITAPPEVENT");
      // Blocks the calling thread for 300 ms between publishing the close event and quitting the
      // app.
      Thread.Sleep(300);
      global::SystemMechanic.App.Quit(ExitCode.Normal, Module.IndexRef(50726));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckRestartRequiredWindowsUpdated()
    {
      // Only ever sets the flag; a false result from IsWindowsUpdating leaves RestartRequired as
      // it was.
      if (!CommonUtil.IsWindowsUpdating())
        return;
      this.RestartRequired = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void FirstTimeInstallSS(int id)
    {
      // Shows the first-run prompt and at the same time turns off the install dialog setting, so
      // the prompt and that dialog are not both offered.
      this.IsFirstProRunPrompt = true;
      Settings.UserData.ShowInstallSystemShieldDialog = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AVConflictHandler(int id)
    {
      // The list is read before the flag is raised, so when the view shows the conflict panel its
      // text is already in place.
      this.ListOfConflictingAVs = WscApi.GetConflictingAVorAS();
      this.IsOtherAVsFound = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OKConflictClick()
    {
      // Only hides the panel; ListOfConflictingAVs keeps its text until the next conflict event
      // replaces it.
      this.IsOtherAVsFound = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SSInstalledEvent(int id)
    {
      this.InstallingAVEngine = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RestartExitSSButtonClicked()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ABControllerActionHandler(ABControllerAction aBControllerAction)
    {
      // The shared activation telemetry record is reset to not-activated defaults before every
      // action, so values from an earlier run cannot carry over; ECommId and ProductId must be
      // valid GUID strings, or the Guid constructor throws FormatException before the switch is
      // reached.
      TelemetryController.activationEvent.ActivationResult = ActivationResult.NotActivated;
      TelemetryController.activationEvent.ActivationType = new ActivationType?(ActivationType.ActivationScreen);
      TelemetryController.activationEvent.CancelPoint = new int?(0);
      TelemetryController.activationEvent.Email = (string) null;
      TelemetryController.activationEvent.SerialNumber = (string) null;
      TelemetryController.activationEvent.ErrorCode = new EntitlementErrorCode?();
      TelemetryController.activationEvent.EcommID = new Guid(EntitlementController.ECommId);
      TelemetryController.activationEvent.ProductID = new Guid(EntitlementController.ProductId);
      TelemetryController.activationEvent.Version = EntitlementController.ProductVersion;
      switch (aBControllerAction)
      {
        // Each case sets the three static ABridgeMode switches and then calls RunMode; buy option
        // and always set the same switches and differ only in the telemetry step after RunMode.
        case ABControllerAction.ShowAbout:
          ABridgeMode.ShowAboutScreen = true;
          ABridgeMode.ShowActivationScreen = false;
          ABridgeMode.IsFree = false;
          ABridgeMode.RunMode();
          break;
        case ABControllerAction.ShowActivationForFree:
          ABridgeMode.ShowAboutScreen = false;
          ABridgeMode.ShowActivationScreen = true;
          ABridgeMode.IsFree = true;
          ABridgeMode.RunMode();
          break;
        case ABControllerAction.ShowActivationForBuyOption:
          ABridgeMode.ShowAboutScreen = false;
          ABridgeMode.ShowActivationScreen = true;
          ABridgeMode.IsFree = false;
          ABridgeMode.RunMode();
          break;
        case ABControllerAction.ShowActivationForAlways:
          ABridgeMode.ShowAboutScreen = false;
          ABridgeMode.ShowActivationScreen = true;
          ABridgeMode.IsFree = false;
          ABridgeMode.RunMode();
          // RunMode may update the telemetry record; if ActivationResult is still NotActivated, as
          // reset above, the data is sent on a thread-pool task so this handler returns at once,
          // and any other result sends nothing here.
          if (TelemetryController.activationEvent.ActivationResult != ActivationResult.NotActivated)
            break;
          Task.Run((Action) (() => TelemetryController.SendActivationTelemetryData()));
          break;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InstallOnAnotherComputerClick(int obj)
    {
      // A new child view model is built on every click, so the panel always starts fresh;
      // CloseButtonClick only hides it and leaves this instance in place.
      this.InstallOnAnotherComputerVM = new InstallOnAnotherComputerViewModel(this._eventAggregator);
      this.InstallOnAnotherComputer = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowActiveCareWindow(int toolId)
    {
      // The window is shown first and the toaster event is published with 0 afterwards; toolId
      // plays no part.
      this._windowFactory.ShowActiveCareWindow(this._eventAggregator);
      this._eventAggregator.GetEvent<ActiveCareToasterEvent>().Publish(0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CloseButtonClick()
    {
      this.InstallOnAnotherComputer = false;
    }

    public bool RestartRequired
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._restartRequired; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // SetProperty raises the change notification; when the value is true, HideHintsEvent is
        // then published on every set, even if the flag was already true, because SetProperty's
        // result is not checked.
        this.SetProperty<bool>(ref this._restartRequired, value, Module.IndexRef(50790));
        if (!value)
          return;
        this._eventAggregator.GetEvent<HideHintsEvent>().Publish(true);
      }
    }

    public bool InstallOnAnotherComputer
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._installOnAnotherComputer; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this.SetProperty<bool>(ref this._installOnAnotherComputer, value, Module.IndexRef(50824)); }
    }

    public InstallOnAnotherComputerViewModel InstallOnAnotherComputerVM
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._installOnAnotherComputerVM; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this.SetProperty<InstallOnAnotherComputerViewModel>(ref this._installOnAnotherComputerVM, value, Module.IndexRef(50876)); }
    }

    public bool IsFirstProRunPrompt
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._isFirstProRunPrompt; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this.SetProperty<bool>(ref this._isFirstProRunPrompt, value, Module.IndexRef(50932)); }
    }

    public bool IsOtherAVsFound
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._isOtherAVsFound; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this.SetProperty<bool>(ref this._isOtherAVsFound, value, Module.IndexRef(50974)); }
    }

    public bool InstallingAVEngine
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._installingAVEngine; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this.SetProperty<bool>(ref this._installingAVEngine, value, Module.IndexRef(51008)); }
    }

    public bool RestartRequiredToInstallAVEngine
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._restartRequiredToInstallAVEngine; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this.SetProperty<bool>(ref this._restartRequiredToInstallAVEngine, value, Module.IndexRef(51048)); }
    }

    public string ListOfConflictingAVs
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get { return this._listOfConflictingAVs; }
      [MethodImpl(MethodImplOptions.NoInlining)] set { this.SetProperty<string>(ref this._listOfConflictingAVs, value, Module.IndexRef(13506)); }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnAppCloseEvent(string appClose)
    {
      // The governor is stopped only when scheduled tasks are disabled in the user settings;
      // otherwise it keeps running after the app closes, and the appClose text is ignored.
      if (!Settings.UserData.ScheduledTasksDisabled)
        return;
      InfrastructureUtils.StopGovernor();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UpdateDefinitionThread()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RouteResponse(string message)
    {
      // Both settings stores are reloaded before dispatch, so handlers of the published events
      // read fresh values; message must be non-null or Equals throws, the checks run in order with
      // the first match winning, and a message matching none of them only reloads settings.
      Settings.AppData.ReloadData();
      Settings.UserData.ReloadData();
      if (message.Equals(SMConstants.AVDefsMessage))
        this._eventAggregator.GetEvent<SystemShieldUpdateEvent>().Publish(0);
      else if (message.Equals(SMConstants.AVDefsFailedMessage))
        this._eventAggregator.GetEvent<SystemShieldUpdateEvent>().Publish(1);
      else if (message.Equals(SMConstants.AVInstalled))
        this._eventAggregator.GetEvent<SystemShieldInstalledEvent>().Publish(0);
      else if (message.Equals(SMConstants.AVInstallFailed))
        this._eventAggregator.GetEvent<SystemShieldInstalledEvent>().Publish(1);
      else if (message.Equals(SMConstants.AVDisplaySS))
      {
        // The three System Shield views, modes 0 to 2, are queued only when that component is
        // available; the System Mechanic, Privacy Guardian and Malware Killer views, modes 3 to 5,
        // are queued unconditionally.
        if (EntitlementController.SystemShield.IsAvailable)
          Application.Current.Dispatcher.BeginInvoke((Action) (() => this.DisplayAntiMalwareScreen(0)), new object[0]);
      }
      else if (message.Equals(SMConstants.AVDisplaySSScan))
      {
        if (EntitlementController.SystemShield.IsAvailable)
          Application.Current.Dispatcher.BeginInvoke((Action) (() => this.DisplayAntiMalwareScreen(1)), new object[0]);
      }
      else if (message.Equals(SMConstants.AVDisplaySSSettings))
      {
        if (EntitlementController.SystemShield.IsAvailable)
          Application.Current.Dispatcher.BeginInvoke((Action) (() => this.DisplayAntiMalwareScreen(2)), new object[0]);
      }
      else if (message.Equals(SMConstants.AVDisplaySM))
        Application.Current.Dispatcher.BeginInvoke((Action) (() => this.DisplayAntiMalwareScreen(3)), new object[0]);
      else if (message.Equals(SMConstants.AVDisplayPG))
        Application.Current.Dispatcher.BeginInvoke((Action) (() => this.DisplayAntiMalwareScreen(4)), new object[0]);
      else if (message.Equals(SMConstants.AVDisplayMK))
        Application.Current.Dispatcher.BeginInvoke((Action) (() => this.DisplayAntiMalwareScreen(5)), new object[0]);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DisplayAntiMalwareScreen(int mode)
    {
      // Modes: 0 is the System Shield home, 1 its update view, 2 its settings, 3 the System
      // Mechanic home, 4 the Privacy Guardian dashboard and 5 the Malware Killer home; each branch
      // sets the active component before calling DisplayView.
      if (mode == 0)
      {
        EntitlementController.SetActiveComponent(ApplicationConstants.ComponentType.SystemShield);
        // Availability is checked again here because the call was queued through the dispatcher;
        // if System Shield is no longer available by then, the report view is shown in place of
        // the home view.
        if (EntitlementController.SystemShield.IsAvailable)
          talnenia.Infrastructure.AppContext.DisplayView(new ViewContext("loSystemShield", Module.IndexRef(51116), this._eventAggregator.GetEvent<AntiMalwareProSelectedEvent>(), 0), true);
        else
          talnenia.Infrastructure.AppContext.DisplayView(new ViewContext(Module.IndexRef(51142), Module.IndexRef(51116), this._eventAggregator.GetEvent<AntiMalwareReportSelectedEvent>(), 0), true);
      }
      else if (mode == 1)
      {
        EntitlementController.SetActiveComponent(ApplicationConstants.ComponentType.SystemShield);
        // Unlike mode 0, this view and the settings view below do not check availability again
        // once they run.
        talnenia.Infrastructure.AppContext.DisplayView(new ViewContext("loSystemShield", "", this._eventAggregator.GetEvent<SystemShieldUpdateEvent>(), 3), true);
      }
      else if (mode == 2)
      {
        EntitlementController.SetActiveComponent(ApplicationConstants.ComponentType.SystemShield);
        talnenia.Infrastructure.AppContext.DisplayView(new ViewContext("loSyshldSettings", "", this._eventAggregator.GetEvent<OptionsSelectedEvent>(), 540), true);
      }
      else if (mode == 3)
      {
        EntitlementController.SetActiveComponent(ApplicationConstants.ComponentType.SystemMechanic);
        talnenia.Infrastructure.AppContext.DisplayView(new ViewContext("loSMHome", Module.IndexRef(51116), this._eventAggregator.GetEvent<OverviewSelectedEvent>(), 0), true);
      }
      else if (mode == 4)
      {
        EntitlementController.SetActiveComponent(ApplicationConstants.ComponentType.PrivacyGuardian);
        talnenia.Infrastructure.AppContext.DisplayView(new ViewContext("loPGDashboard", Module.IndexRef(11058), this._eventAggregator.GetEvent<PrivacyGuardianDashboardSelectedEvent>(), 0), true);
      }
      else
      {
        // Any value outside 0 to 5 returns here without changing the active component or the view.
        if (mode != 5)
          return;
        // Same pattern as modes 3 and 4: the active component is switched first, so the view
        // opened next belongs to Malware Killer.
        EntitlementController.SetActiveComponent(ApplicationConstants.ComponentType.MalwareKiller);
        talnenia.Infrastructure.AppContext.DisplayView(new ViewContext("loMalwareKillerHome", Module.IndexRef(11182), this._eventAggregator.GetEvent<MalwareKillerSelectedEvent>(), 0), true);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
    }
  }
}
