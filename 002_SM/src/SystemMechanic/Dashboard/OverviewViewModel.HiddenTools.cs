/*
 * Handles the part of the overview screen that hides tools, limits repairs and reacts to
 * application events. The hide dialog's choice becomes a count multiplied by 24 and is passed to
 * Utils.HideTool with the selected option index. Afterwards the product status and result display
 * are refreshed. Saved hide entries are read back per tool: the credit column is checked first,
 * then the regular column, and each entry is either a permanent marker or an expiry date. The
 * constructor wires event subscriptions and commands, then calls Init. The rest are bindable
 * display properties that raise change notifications through SetProperty.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.Threading;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using talnenia.Common;
using talnenia.SDKModels;
using talnenia.Controller;
using Microsoft.Practices.Prism;
using talnenia.Infrastructure;
using AppData = talnenia.Common.Settings.AppData;
using ToolData = talnenia.Common.Settings.ToolData;
using UserData = talnenia.Common.Settings.UserData;
using talnenia.EntitlementDefinitions.Entitlements;
using SMCommon;

namespace SystemMechanic.Dashboard
{
    public partial class OverviewViewModel : BindableBase
    {
        private AppMessanger _appMessanger;
        private HomePageToolResult repairResult;
        private string lastAnalyzedMinutesAgo;
        private long totalProblems;
        private long totalItemsScanned;
        private string totalProblemsText;
        private int totalRecommendations;
        private string totalRecommendationsText;
        private string stringTemplateHPTShowOnlyUnnecessaryDangerousStartup;
        private string stringTemplateHPTShowPasswordsDetected;
        private string stringTemplateHPTShowPasswordsDesc;
        private string stringTemplateHPTShowPotentiallyUnwantedStartup;

        /// <summary>
        /// Runs when the hide dialog is confirmed. It closes the dialog, turns the chosen option
        /// into a duration, records the hide for the current option, then refreshes the screen.
        /// </summary>
        private void HideOKClick()
        {
            IsHideDialogVisible = false;
            // Stays 0 when HideSelectedIndex is outside 0 to 3, so Utils.HideTool then receives 0.
            int hideWeeks = 0;
            switch (HideSelectedIndex)
            {
                case 0:
                    {
                        hideWeeks = 1;
                    }
                    break;
                case 1:
                    {
                        hideWeeks = 3;
                    }
                    break;
                case 2:
                    {
                       hideWeeks = 7;
                    }
                    break;
                case 3:
                    {
                        hideWeeks = 1000;
                    }
                    break;
            }
            // The selected count is scaled by 24 before it is stored. For example, index 1 gives
            // 3, which is passed as 72. Index 3 gives 1000, which is passed as 24000.
            Utils.HideTool(_optionIndex, hideWeeks * 24, false);
            // Resets the selection so the next time the dialog opens it starts on the first
            // option.
            HideSelectedIndex = 0;

            // The hide is already recorded at this point. A failure while refreshing status or
            // display is only logged, so the dialog stays closed and the hide stays in effect.
            try
            {
                GetProductStatusInfo();
                DisplayResult();
            }
            catch(Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low,true);
            }
        }

        /// <summary>
        /// Advances the stored repair counter only when the entitlement feature reports a positive
        /// click limit. Otherwise the counter is left untouched.
        /// </summary>
        private void IncrementRepairCount()
        {
            int RepairCount = EntitlementController.GetFeatureValue(EntitlementFeatureType.EntitlementFeatureNumRepairClicks, 0);
            if(RepairCount > 0)
            {
                AppData.RepairCount++;
            }
        }
        /// <summary>
        /// Decides whether another repair may run. With a positive limit the stored count must be
        /// below it: a limit of 3 allows repairs at counts 0, 1 and 2, but not at 3. Without a
        /// positive limit, the Repair flag decides, but only when a serial-number check applies or
        /// the component has no registered serial number. In every other case the answer is false.
        /// </summary>
        private bool IsRepairCountAvailable()
        {
            int RepairCount = EntitlementController.GetFeatureValue(EntitlementFeatureType.EntitlementFeatureNumRepairClicks, 0);
            if(RepairCount > 0)
            {
                return (AppData.RepairCount < RepairCount);
            }
            else if (EntitlementController.CheckForSerialNumber || (EntitlementController.SystemMechanic.State == ComponentState.NoSerialNumberRegisteredComponent))
            {
                return EntitlementController.Repair;
            }
            return false;
        }
        /// <summary>
        /// A tool counts as hidden if either the credit hide entry or the regular hide entry is
        /// still active. The regular column is only read when the credit column does not already
        /// hide the tool.
        /// </summary>
        private bool UseSavedToolResult(int toolId)
        {
            bool used = CheckHiddenTools(toolId, UserData.CreditHideToolExpiryDate);
            if(!used)
            {
                used = CheckHiddenTools(toolId, UserData.HideToolExpiryDate);
            }
            return used;
        }

        /// <summary>
        /// The stored value is looked up under the key Utils.HideTool writes: the column name, an
        /// underscore and the tool id. For example, column "X" and tool 40 give "X_40".
        /// </summary>
        private bool CheckHiddenTools(int toolId,string columnName)
        {
            bool Used = false;
            string property = columnName + "_" + toolId.ToString();
            string dt = UserData.GetProperty(property, string.Empty);

            // A missing or empty entry means the tool is not hidden.
            if (!string.IsNullOrEmpty(dt))
            {
                // An entry equal to the DontShowToolAgain resource text hides the tool with no
                // expiry.
                if (dt.Equals(talnenia.Resources.Resources.Resources.DontShowToolAgain))
                {
                    Used = true;
                }
                else
                {
                    // Any other entry is parsed as an expiry date. The tool counts as hidden only
                    // while that date is strictly in the future; an expiry equal to now is already
                    // treated as expired.
                    DateTime expiry = Utils.ConvertToDate(dt);
                    TimeSpan ts = (expiry - Utils.DateTimeNow);
                    if (ts.TotalSeconds > 0)
                    {
                        Used = true;
                    }
                }
            }
            return Used;
        }

        /// <summary>
        /// Sets each home-page tool's visibility flag to the opposite of hideTool, so passing true
        /// hides the tool. Ids with no case here are ignored.
        /// </summary>
        private void HideHomePageTools(int toolId, bool hideTool)
        {
            switch (toolId)
            {
                case 30:
                    {
                        IsInternetCleaner = !hideTool;
                    }
                    break;

                case 40:
                    {
                        IsWindowsCleaner = !hideTool;
                    }
                    break;

                case 190:
                    {
                        IsDiskDefrag = !hideTool;
                    }
                    break;
                case 140:
                    {
                        IsMemoryDefrag = !hideTool;
                    }
                    break;
                case 60:
                    {
                        IsRegistryTuner = !hideTool;
                    }
                    break;
                case 130:
                    {
                        IsSecurityOptimizer = !hideTool;
                    }
                    break;
                case 400:
                    {
                        IsNetBooster = !hideTool;
                    }
                    break;
                case 90:
                    {
                        IsStartupOptimizer = !hideTool;
                    }
                    break;
                case 8050:
                    {
                        IsStartupOptimizerRecommendation = !hideTool;
                    }
                    break;
                case 410:
                    {
                        IsRepairBrokenInternet = !hideTool;
                    }
                    break;
                case 470:
                    {
                        IsOptiCoreEnabled = !hideTool;
                    }
                    break;
                case 480:
                    {
                        IsRAMJetEnabled = !hideTool;
                    }
                    break;
                // Id 295 drives both the free and the regular variant flags together.
                case 295:
                    {
                        IsByePassFreeInstalled = !hideTool;
                        IsByePassInstalled = !hideTool;
                    }
                    break;
                case 110:
                    {
                        IsDeceptorRemover = !hideTool;
                    }
                    break;
            }
        }

        #region Hide/Clear
        public HomePageToolResult RepairResult
        {
            get { return this.repairResult; }
            set { this.SetProperty(ref this.repairResult, value, "RepairResult"); }
        }
        #endregion

        #region Constructors
        /* Dependancy Injection Constructor */
        [ImportingConstructor]
        public OverviewViewModel(IEventAggregator eventAggregator,ActiveCareViewModel activeCareVm)
        {
            // The aggregator is kept in a field for use outside the constructor.
            this._eventAggregator = eventAggregator;

            this.ActiveCareVM = activeCareVm;

            /* Subscribe to events */
            if (eventAggregator != null)
            {
                // Subscriptions are skipped when no aggregator is supplied. The rest of the
                // constructor still runs, so the view model works but never hears these events.
                eventAggregator.GetEvent<AppCloseEvent>().Subscribe(OnAppCloseEvent);
                eventAggregator.GetEvent<OverviewSelectedEvent>().Subscribe(OnViewLoadedEvent);
                eventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe(OnEntitlementUpdate);
                eventAggregator.GetEvent<HideClearedEvent>().Subscribe(OnHideClearned);
                eventAggregator.GetEvent<SSDefsUpdatedEvent>().Subscribe(OnAVDefsUpdate);
            }

            //UI Animation
            IsProgressVisible = false;
            // Starts in the unknown state until a status or result has been loaded.
            IsUnknownState = true;
            IsFirstTimeUse = CommonUtil.IsFirstTimeUse;

            /* Define all display and processing commands */
            AnalyzeNowCommand = new DelegateCommand(AnalyzeNowClick);
            FirstTimeOKCommand = new DelegateCommand(FirstTimeOKClick);

            // The repair permission is read before Init runs, so Init sees a value already set.
            this.IsRepairAllowed = EntitlementController.Repair;
            this.Init();
        }
        #endregion

        public ICommand AnalyzeNowCommand { get; set; }
        public ICommand FirstTimeOKCommand { get; set; }


        public AppMessanger AppMessangerModel
        {
            get { return _appMessanger; }
            set { SetProperty(ref this._appMessanger, value); }
        }
        /* Custom Events */
        private void OnAppCloseEvent(string appClose)
        {
            // Cancels any running home-page tool action, passing 2000, when the application
            // closes. It does nothing if no tool is set.
            if (HomePageTool != null)
            {
                HomePageTool.CancelAction(2000);
            }
        }

        private void OnViewLoadedEvent(object toolId)
        {
            // The active component is set before Repair is read, so the permission that follows is
            // taken after the switch.
            EntitlementController.SetActiveComponent(ApplicationConstants.ComponentType.SystemMechanic);
            IsRepairAllowed = EntitlementController.Repair;
            GetProductStatusInfo();
            if (!this.IsFirstTimeUse)
            {
                
                // The startup analysis runs only after first-time use is finished and only while
                // no snapshot has been stored yet.
                if (string.IsNullOrEmpty(ToolData.SOSnapshot))
                {
                    StartStartupOptimizerThread();
                }
            }
            ExecuteFirstAction();
        }

        /// <summary>
        /// Runs the analysis off the calling thread. Marking it as a background thread means it
        /// does not keep the process alive on exit.
        /// </summary>
        private void StartStartupOptimizerThread()
        {
            Thread t = new Thread(this.StartStartupOptimizer);
            t.IsBackground = true;
            t.Start();
        }

        private void StartStartupOptimizer()
        {
            try
            {
                StartupOptimizerToolResult soResult = (StartupOptimizerToolResult)this.startupOptimizer.Analyze(false);
                string snapshot = ToolData.SOSnapshot;
                // The snapshot is checked again after the analysis, because another writer may
                // have stored one in the meantime. An existing snapshot is never overwritten here.
                if (string.IsNullOrEmpty(snapshot))
                {
                    ToolData.SOSnapshot = soResult.ToString();
                }
            }
            catch(Exception ex)
            {
                // Any failure is only logged. The thread ends and the snapshot stays empty, so a
                // later view load will try again.
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }
        /// <summary>
        /// Leaves first-time mode and then starts an analysis, which the view-load path skips while
        /// first-time use is active.
        /// </summary>
        private void FirstTimeOKClick()
        {
            IsFirstTimeUse = false;
            this.AnalyzeNowClick();
        }

        /// <summary>
        /// Permission and status are refreshed on every entitlement change. Redrawing the result
        /// and security status is skipped while an analysis or progress display is running.
        /// </summary>
        private void OnEntitlementUpdate(int toolId)
        {
            IsRepairAllowed = EntitlementController.Repair;
            GetProductStatusInfo();
            if (IsProgressVisible || IsAnalyzing)
                return;

            DisplayResult();
            UpdateSSStatus();
        }

        private void OnHideClearned(int toolId)
        {
            // Once hidden entries are cleared, the first action is re-evaluated so that restored
            // tools can be offered again.
            ExecuteFirstAction();
        }

        public bool IsPrivacyShieldAvailable
        {
            get
            {
                return CommonUtil.IsWindows10();
            }
        }

        #region Date & Registration 

        /// <summary>
        /// DateTime.MinValue stands for no date and yields an empty string. Any other date uses the
        /// default culture-dependent ToString format.
        /// </summary>
        private string ParseLastAnalyzed(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                return string.Empty;
            }
            return date.ToString();
        }

        #endregion

        #region Display
        public string LastAnalyzedMinutesAgo
        {
            get { return this.lastAnalyzedMinutesAgo; }
            set { this.SetProperty(ref this.lastAnalyzedMinutesAgo, value,"LastAnalyzedMinutesAgo"); }
        }

        public long TotalProblems
        {
            get { return this.totalProblems; }
            private set
            {
                // Negative counts are clamped to 0 before notifying, so -5 is shown as 0.
                // TotalItemsScanned and TotalRecommendations follow the same rule.
                if (value < 0) value = 0;
                this.SetProperty(ref this.totalProblems, value,"TotalProblems");
            }
        }

        public long TotalItemsScanned
        {
            get { return this.totalItemsScanned; }
            private set
            {
                if (value < 0) value = 0;
                this.SetProperty(ref this.totalItemsScanned, value, "TotalItemsScanned");
            }
        }

        public string TotalProblemsText
        {
            get { return this.totalProblemsText; }
            private set { this.SetProperty(ref this.totalProblemsText, value, "TotalProblemsText"); }
        }

        public int TotalRecommendations
        {
            get { return this.totalRecommendations; }
            private set
            {
                if (value < 0) value = 0;
                this.SetProperty(ref this.totalRecommendations, value,"TotalRecommendations");
            }
        }

        /// <summary>
        /// The backing field name differs from the property name. The notification passes the
        /// property name so that bindings to this property refresh.
        /// </summary>
        public string StringTemplateHPTunnecessaryDangerousStartup
        {
            get { return this.stringTemplateHPTShowOnlyUnnecessaryDangerousStartup; }
            private set { this.SetProperty(ref this.stringTemplateHPTShowOnlyUnnecessaryDangerousStartup, value, "StringTemplateHPTunnecessaryDangerousStartup"); }
        }

        public string StringTemplateStoredPasswordsDetected
        {
            get { return this.stringTemplateHPTShowPasswordsDetected; }
            private set { this.SetProperty(ref this.stringTemplateHPTShowPasswordsDetected, value, "StringTemplateStoredPasswordsDetected"); }
        }

        public string StringTemplateStoredPasswordsDesc
        {
            get { return this.stringTemplateHPTShowPasswordsDesc; }
            private set { this.SetProperty(ref this.stringTemplateHPTShowPasswordsDesc, value, "StringTemplateStoredPasswordsDesc"); }
        }

        public string StringTemplateHPTpotentiallyUnwantedStartup
        {
            get { return this.stringTemplateHPTShowPotentiallyUnwantedStartup; }
            private set { this.SetProperty(ref this.stringTemplateHPTShowPotentiallyUnwantedStartup, value, "StringTemplateHPTpotentiallyUnwantedStartup"); }
        }

        /// <summary>
        /// The private setters on these text and count properties mean only this view model updates
        /// them. Views can only read them and receive change notifications.
        /// </summary>
        public string TotalRecommendationsText
        {
            get { return this.totalRecommendationsText; }
            private set { this.SetProperty(ref this.totalRecommendationsText, value,"TotalRecommendationsText"); }
        }
        #endregion
    }

}
