/*
 * Runs one unattended Active Care pass behind a toaster window: analyze the PC, adjust which tool
 * results are selected, repair them, then close the application. An ActiveCareToasterEvent
 * triggers OnViewLoadedEvent, which builds the home page tool and moves the work onto a background
 * task. ActiveCare drives the view through SetViewState and records run times in user settings.
 * Every close path, whether a command, a disabled setting or the one-minute timer, ends in
 * CloseClick. CloseClick shuts down the SDK and quits. The m_IsCanceled and m_IsClosing flags are
 * shared between that background work and CloseClick.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Timers;
using System.Windows;
using System.Windows.Input;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.ServiceLocation;

using Newtonsoft.Json.Linq;

using SMCommon;


using SystemMechanic;

using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using talnenia.SDK.Interop;
using talnenia.SDKModels;

using Settings = talnenia.Common.Settings;
using UserData = talnenia.Common.Settings.UserData;

namespace SM.SystemMechanic
{
  [PartCreationPolicy(CreationPolicy.Shared)]
  [Export(typeof(ActiveCareToasterViewModel))]
  public partial class ActiveCareToasterViewModel : BindableBase, IDisposable
  {
    #region privates

    /// <summary>
    /// Fetched from the service locator when the toaster event arrives, so it stays null until
    /// then; ActiveCare reads the user's per-tool Active Care choices from it.
    /// </summary>
    private ActiveCareViewModel m_ActiveCareViewModel;

    /// <summary>
    /// Analysis result whose selections ActiveCare edits before passing it back to Repair; null
    /// when analysis threw or returned nothing.
    /// </summary>
    private HomePageToolResult m_HomePageToolResult;

    private IEventAggregator m_EventAggregator;

    /// <summary>
    /// Set to true only after a repair returns a result, so CloseClick then skips cancelling the
    /// tool.
    /// </summary>
    private bool m_IsCanceled;
    /// <summary>
    /// Cleared when ActiveCare starts and set by CloseClick; an analysis that finishes after a
    /// close request is then ignored.
    /// </summary>
    private bool m_IsClosing;

    /// <summary>
    /// One-shot timer created by StartCloseTimer; it is stopped and disposed by its own Elapsed
    /// handler or by Dispose.
    /// </summary>
    private Timer m_CloseTimer;

    private bool m_ACSetting;

    private List<ToolEnum> m_CanceledToolList;

    #endregion privates

    #region Constructor / Destructor

    [ImportingConstructor]
    public ActiveCareToasterViewModel(IEventAggregator eventAggregator)
    {
      m_ActiveCareViewModel = null;
      m_HomePageToolResult = null;
      m_EventAggregator = null;

      m_IsCanceled = false;
      m_IsClosing = false;

      m_CloseTimer = null;
      m_ACSetting = true;
      m_CanceledToolList = new List<ToolEnum>();

      AnalyzeProgress = false;
      RepairProgress = false;
      RepairCompleted = false;

      m_EventAggregator = eventAggregator;
      // Until this event fires, Tool and m_ActiveCareViewModel stay null and nothing runs.
      this.m_EventAggregator.GetEvent<ActiveCareToasterEvent>().Subscribe(OnViewLoadedEvent);

      HelpCommand = new DelegateCommand(HelpClick);
      CloseCommand = new DelegateCommand(CloseClick);
      CancelCommand = new DelegateCommand(CancelClick);
      ViewDetailCommand = new DelegateCommand(ViewDetailClick);
    }
    #endregion

    public List<ToolEnum> CanceledToolId
    {
      get { return m_CanceledToolList; }
    }
    public ICommand CloseCommand { get; set; }

    public ICommand CancelCommand { get; set; }

    public ICommand HelpCommand { get; set; }

    public ICommand ViewDetailCommand { get; set; }


    /// <summary>
    /// The toaster was opened (ActiveCareToasterEvent): takes the Active Care settings and an
    /// Active Care home page tool, and starts the run.
    /// </summary>
    private void OnViewLoadedEvent(int id)
    {
      m_ActiveCareViewModel = ServiceLocator.Current.GetInstance<ActiveCareViewModel>();
      Tool = new HomePageTool(ProfileEnum.activecare.ToString());
      // Returns at its first await, so the handler does not wait for the run to finish.
      StartActiveCareThread();
    }

    private void HelpClick()
    {
      CommonUtil.StartBrowserProcess(EntitlementController.GetHelpLink());
    }

    private void ViewDetailClick()
    {

    }

    private void CancelClick()
    {
      CloseClick();
    }

    private void CloseClick()
    {
      // While analysis or repair may still be running, cancel it and wait a second before shutting
      // down; once a repair has completed there is nothing to cancel.
      if (!m_IsCanceled)
      {
        Tool?.CancelAction(2000);
        System.Threading.Thread.Sleep(1000);
      }

      m_IsClosing = true;

      // Shutdown comes after the cancel so the SDK is not torn down under a running tool.
      SDKModel.Shutdown();

      global::SystemMechanic.App.Quit(ExitCode.Normal, $"Active Care One Click Closed");
    }

    private async void StartActiveCareThread()
    {
      // Without the Active Care entitlement nothing runs and the toaster stays open.
      if (!EntitlementController.ActiveCare)
        return;

      try
      {
        // Runs ActiveCare on a thread-pool thread. UI work inside it goes through the dispatcher
        // or bound properties.
        await System.Threading.Tasks.Task.Run(ActiveCare);
      }
      catch (Exception e)
      {
        Logging.Log(CommonUtil.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true);
      }
    }

    private void ActiveCare()
    {
      m_ACSetting = m_ActiveCareViewModel.IsActiveCareSettingEnabled();

      if (!m_ACSetting)
      {
        try
        {
          // This runs on a background thread, so the close is queued onto the UI dispatcher.
          Application.Current.Dispatcher.BeginInvoke(new Action(CloseClick));
        }
        catch (Exception e)
        {
          Logging.Log(CommonUtil.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true);
        }
        return;
      }

      bool showAnalysisProgress = UserData.ShowProgressACAnalysis;
      bool showRepairProgress = UserData.ShowProgressACRepairs;

      SetViewState(MViewState.AnalyzeProgress);

      // Becomes true only once the optional show event has been published, so a publish failure
      // skips the auto-close timer.
      bool showProgress = false;
      m_IsClosing = false;

      try
      {
        if (showAnalysisProgress)
          m_EventAggregator.GetEvent<ActiveCareShowEvent>().Publish(0);

        showProgress = true;

        // Blocking analysis call on this background thread; an exception leaves
        // m_HomePageToolResult null, so the repair block below is skipped.
        m_HomePageToolResult = (HomePageToolResult)Tool.Analyze(false);
      }
      catch (Exception e)
      {
        Logging.Log(CommonUtil.GetCurrentMethodName(), e, Category.Exception, Priority.Medium, true);
      }

      if (m_HomePageToolResult != null && !m_IsClosing)
      {
        UserData.LastAnalyzeRunTime = Utils.DateTimeNow;

        var energyBoosterResult = (EnergyBoosterResult)m_HomePageToolResult.Tools[ToolEnum.EnergyBooster];
        var pcCleanupInternetResult = m_HomePageToolResult.Tools[ToolEnum.PCCleanupInternet];
        var pcCleanupWindowsResult = m_HomePageToolResult.Tools[ToolEnum.PCCleanupWindows];
        var pcCleanupRegistryResult = m_HomePageToolResult.Tools[ToolEnum.PCCleanupRegistry];
        var optimizeSystemDriveResult = m_HomePageToolResult.Tools[ToolEnum.OptimizeSystemDrive];
        var dataManagerResult = m_HomePageToolResult.Tools[ToolEnum.DataManager];
        var registryCleanupResult = m_HomePageToolResult.Tools[ToolEnum.RegistryCleanUp];
        var registryCheckupResult = m_HomePageToolResult.Tools[ToolEnum.RegistryCheckUp];
        var localItemFinderResult = m_HomePageToolResult.Tools[ToolEnum.LocalItemsFinder];
        var startupOptimizerToolResult = (StartupOptimizerToolResult)m_HomePageToolResult.Tools[ToolEnum.StartupOptimizer];
        var appDataCleaner = m_HomePageToolResult.Tools[ToolEnum.AppDataCleaner];

        // Each optional tool is deselected when the user turned it off for Active Care or when it
        // is on hold (see UseSavedToolResult). For example, Energy Booster with on-demand boost
        // enabled and no pending expiry stays as analysis left it.
        if (energyBoosterResult != null &&
            (!m_ActiveCareViewModel.IsOnDemandBoost || UseSavedToolResult(ToolEnum.EnergyBooster)))
        {
          energyBoosterResult.IsSelected = false;
        }

        if (pcCleanupRegistryResult != null &&
            (!m_ActiveCareViewModel.IsPCCleanupRegistry || UseSavedToolResult(ToolEnum.PCCleanupRegistry)))
        {
          pcCleanupRegistryResult.IsSelected = false;
        }

        if (pcCleanupInternetResult != null &&
            (!m_ActiveCareViewModel.IsPCCleanupInternet || UseSavedToolResult(ToolEnum.PCCleanupInternet)))
        {
          pcCleanupInternetResult.IsSelected = false;
        }

        if (pcCleanupWindowsResult != null &&
            (!m_ActiveCareViewModel.IsPCCleanupWindows || UseSavedToolResult(ToolEnum.PCCleanupWindows)))
        {
          pcCleanupWindowsResult.IsSelected = false;
        }

        if (optimizeSystemDriveResult != null &&
            (!m_ActiveCareViewModel.IsOptimizeSystemDrive || UseSavedToolResult(ToolEnum.OptimizeSystemDrive)))
        {
          optimizeSystemDriveResult.IsSelected = false;
        }

        if (startupOptimizerToolResult != null &&
            (!m_ActiveCareViewModel.IsOptimizeStartup || UseSavedToolResult(ToolEnum.StartupOptimizer)))
        {
          startupOptimizerToolResult.IsSelected = false;
        }
        else if (startupOptimizerToolResult != null)
        {
          startupOptimizerToolResult.IsSelected = true;
          foreach (var category in startupOptimizerToolResult.Categories)
          {
            if (category.Category == TUDCategory.Program && category.Items.Count > 0)
            {
              foreach (var item in category.Items)
              {
                item.IsSelected = item.Enabled.GetValueOrDefault();
              }
            }
          }
        }

        // These four tools are deselected unconditionally, so Active Care never repairs them.
        if (registryCleanupResult != null)
        {
          registryCleanupResult.IsSelected = false;
        }

        if (registryCheckupResult != null)
        {
          registryCheckupResult.IsSelected = false;
        }

        if (localItemFinderResult != null)
        {
          localItemFinderResult.IsSelected = false;
        }

        if (appDataCleaner != null)
        {
          appDataCleaner.IsSelected = false;
        }

        if (m_ACSetting)
        {

          // Reconciles window visibility between phases. If only repair progress is wanted, the
          // window appears now; if only analysis progress was wanted, it is hidden for the repair.
          // When both or neither are wanted, nothing changes.
          if (!showAnalysisProgress & showRepairProgress)
          {
            m_EventAggregator.GetEvent<ActiveCareShowEvent>().Publish(0);
          }

          if (showAnalysisProgress && !showRepairProgress)
          {
            m_EventAggregator.GetEvent<ActiveCareHideEvent>().Publish(0);
          }

          SetViewState(MViewState.RepairProgress);

          showProgress = true;

          try
          {
            // Data manager sub-results must be selected from the browser schedule before Repair
            // sees them.
            ApplyPGSettings(m_HomePageToolResult);

            var whitelistAttributes = PrivacyItemTypeList.Parse(Settings.ToolData.PGBrowserAttributes);

            // Each privacy type flag is true when that type is absent from the stored
            // PGBrowserAttributes list. For example, a list holding only Cookies yields Cookies
            // false and the other five true.
            var browserWhitelist = new JObject
              {
                new JProperty(BrowserDetailsList.FurtyName, JToken.FromObject(PGEngine.Instance.GetWhitelist())),

                new JProperty(PrivacyItemType.History.ToString(),
                  !whitelistAttributes.Contains(PrivacyItemType.History)),

                new JProperty(PrivacyItemType.Cookies.ToString(),
                  !whitelistAttributes.Contains(PrivacyItemType.Cookies)),

                new JProperty(PrivacyItemType.Passwords.ToString(),
                  !whitelistAttributes.Contains(PrivacyItemType.Passwords)),

                new JProperty(PrivacyItemType.Autofills.ToString(),
                  !whitelistAttributes.Contains(PrivacyItemType.Autofills)),

                new JProperty(PrivacyItemType.Media.ToString(),
                  !whitelistAttributes.Contains(PrivacyItemType.Media)),

                new JProperty(PrivacyItemType.Cache.ToString(),
                  !whitelistAttributes.Contains(PrivacyItemType.Cache))
              };

            var result = (HomePageToolResult)Tool.Repair(m_HomePageToolResult
                                                           , true
                                                           , Resources._ActiveCare
                                                           , browserWhitelist.ToString());

            // A null result leaves the view in repair progress and m_IsCanceled false, so the
            // later close still cancels the tool.
            if (result != null)
            {
              result.UpdateHomePageResult();
              SetViewState(MViewState.RepairCompleted);
              m_IsCanceled = true;
            }

          }
          catch (Exception e)
          {
            Logging.Log(CommonUtil.GetCurrentMethodName(), e, Category.Exception, Priority.Medium, true);
          }
        }

        // Stored for any run whose analysis produced a result and was not interrupted by a close,
        // whether or not the repair succeeded.
        UserData.ACLastTimeRunTicks = Utils.DateTimeNow.Ticks;
      }

      // The toaster then closes itself after one minute unless the user closes it first.
      if (showProgress)
        StartCloseTimer();
    }

    /// <summary>
    /// A sub-result is selected only when its browser has clearing scheduled. A null entry or a
    /// null flag counts as false, so unscheduled browsers are left alone.
    /// </summary>
    private void ApplyPGSettings(HomePageToolResult HomePageToolResult)
    {
      var pgTool = HomePageToolResult.Tools[ToolEnum.DataManager];
      // No data manager result means there are no browser selections to change.
      if (pgTool == null)
        return;

      var pgResults = PGEngine.Instance.BrowsersDetails;

      foreach (var result in pgTool.Tools)
      {
        result.IsSelected = pgResults[result.ToolID]?.IsClearingScheduled ?? false;
      }
    }

    private void StartCloseTimer()
    {
      // The interval is in milliseconds: 60000 is one minute. Elapsed runs on a thread-pool
      // thread, not the UI thread.
      m_CloseTimer = new Timer(60000);
      m_CloseTimer.Elapsed += Close_Elapsed;
      m_CloseTimer.Start();
    }

    private void Close_Elapsed(object sender, ElapsedEventArgs e)
    {
      try
      {
        if (m_CloseTimer != null)
        {
          // Stopping and disposing here makes the timer fire once, even though System.Timers.Timer
          // repeats by default.
          m_CloseTimer.Stop();
          m_CloseTimer.Dispose();
        }

        // CloseClick runs here on the timer thread. Because m_IsCanceled is already true after a
        // completed repair, it goes straight to shutdown.
        CloseClick();
      }
      catch (Exception ex)
      {
        Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
      }
    }

    #region properties

    public string ProductName
    {
      get { return m_ProductName; }
      set
      {
        // SetProperty stores the value and raises PropertyChanged only when the value differs.
        SetProperty(ref m_ProductName, value, $"{nameof(ProductName)}");
      }
    }

    private string m_ProductName;

    /// <summary>
    /// Created fresh for each toaster event with the Active Care profile name; analysis, repair and
    /// cancel all go through it.
    /// </summary>
    public HomePageTool Tool
    {
      get { return m_Tool; }
      set
      {
        SetProperty(ref m_Tool, value, $"{nameof(Tool)}");
      }
    }

    private HomePageTool m_Tool;
    
    /// <summary>
    /// The three progress flags are bound by the view and set only through SetViewState, apart from
    /// the constructor.
    /// </summary>
    public bool AnalyzeProgress
    {
      get { return m_AnalyzeProgress; }
      set
      {
        SetProperty(ref m_AnalyzeProgress, value, $"{nameof(AnalyzeProgress)}");
      }
    }

    private bool m_AnalyzeProgress;

    public bool RepairProgress
    {
      get { return m_RepairProgress; }
      set
      {
        SetProperty(ref m_RepairProgress, value, $"{nameof(RepairProgress)}");
      }
    }

    private bool m_RepairProgress;

    public bool RepairCompleted
    {
      get { return m_RepairCompleted; }
      set
      {
        SetProperty(ref m_RepairCompleted, value, $"{nameof(RepairCompleted)}");
      }
    }

    private bool m_RepairCompleted;
    #endregion

    private void SetViewState(MViewState state)
    {
      // All flags are cleared first so at most one is true at a time; an unlisted state leaves all
      // three false.
      AnalyzeProgress = false;
      RepairProgress = false;
      RepairCompleted = false;

      switch (state)
      {
        case MViewState.AnalyzeProgress:
          AnalyzeProgress = true;
          break;

        case MViewState.RepairProgress:
          RepairProgress = true;
          break;

        case MViewState.RepairCompleted:
          RepairCompleted = true;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// A tool is on hold while a stored expiry time under the key Utils.HideTool writes,
    /// "&lt;CreditHideToolExpiryDate&gt;_&lt;tool id number&gt;", lies in the future. A
    /// missing entry, or a time at or before now, means the tool is not on hold.
    /// </summary>
    private bool UseSavedToolResult(ToolEnum toolId)
    {
      bool useSavedResult = false;

      string savedExpiredTime = UserData.CreditHideToolExpiryDate + "_" + (int)toolId;
      string expiryTime = UserData.GetProperty(savedExpiredTime, "");

      if (!string.IsNullOrEmpty(expiryTime))
      {
        DateTime saveTime = Utils.ConvertToDate(expiryTime);

        // For example, an expiry five minutes ahead gives 300 seconds, so the saved result is used
        // and the tool is left unselected.
        double seconds = (saveTime - Utils.DateTimeNow).TotalSeconds;
        if (seconds > 0)
        {
          useSavedResult = true;
        }
      }
      return useSavedResult;
    }

    #region Dispose

    /// <summary>
    /// Only the close timer is released here. If StartCloseTimer never ran, this does nothing.
    /// </summary>
    public void Dispose()
    {
      if (m_CloseTimer != null)
      {
        m_CloseTimer.Stop();
        m_CloseTimer.Dispose();
      }
    }

    #endregion Dispose

    /// <summary>
    /// Private view states that map one-to-one onto the three bound progress flags.
    /// </summary>
    private enum MViewState
    {
      AnalyzeProgress,
      RepairProgress,
      RepairCompleted
    }
  }
}
