/*
 * Runs the dashboard's analyze and repair cycle. It reads or runs a scan, decides which repair
 * option to offer from the tool selection and repair credits, runs a repair, and turns entitlement
 * error codes into display text. The scan result lives in itemCategoryView: ReadAnalyzeData or
 * RunAnalyze fill it, and ToolSelected, SelectOneTool, SyncToolSelection and PerformToolRepairWork
 * read it. Analysis and repair each start through an async void helper that waits two seconds
 * before doing the work. RunAnalyze and PerformToolRepairWork both publish MenuLockUnlockEvent
 * with false when they finish, whether or not they threw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using talnenia.Common;
using talnenia.Controller;
using talnenia.EntitlementDefinitions.Entitlements;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using SMCommon;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using UserData = talnenia.Common.Settings.UserData;

namespace SystemMechanic.Dashboard
{
    public partial class OverviewViewModel : BindableBase
    {
        /// <summary>
        /// Last scan result. It is replaced on each ReadAnalyzeData or RunAnalyze call and may be
        /// null when no result exists; repairs run against whatever it holds.
        /// </summary>
        private ToolResultModelBase itemCategoryView;
        /// <summary>
        /// Compared with the number of selected tools that have issues, to choose between the
        /// repair-selected and repair-all options.
        /// </summary>
        private int repairCredit;
        /// <summary>
        /// Passed as the price to Utils.HideTool for BlindSide after a successful analysis.
        /// </summary>
        private int _analyzeCredit;
        /// <summary>
        /// Set at the end of every RunAnalyze call, including one whose analysis threw.
        /// </summary>
        private bool _isAnalyzed;
        /// <summary>
        /// Set after every repair attempt; RunAnalyze copies it into IsRepairCompleted so a later
        /// re-analysis keeps the completed state.
        /// </summary>
        private bool _isRepaired;
        /// <summary>
        /// Cleared by StartRepair and set during PerformToolRepairWork when a reboot-requiring tool
        /// was repaired.
        /// </summary>
        private bool _needReboot;
        /// <summary>
        /// Cleared at the start of each repair. When it is set and no summary is shown, the tool is
        /// hidden through ToolRepairedEvent instead of marking the repair completed.
        /// </summary>
        private bool _repairFinished;

        /// <summary>
        /// Maps an entitlement error code to the error code text, message and suggestion. A code
        /// with no case leaves ErrorCodeText empty, and ErrorMessage and ErrorMessageSuggestion
        /// keep their earlier values.
        /// </summary>
        void ShowErrorMessage(int errorCode)
        {
            var ec = (talnenia.EntitlementDefinitions.Entitlements.EntitlementErrorCode)errorCode;
            // Cleared first, so the emptiness check at the end reflects only this call.
            ErrorCodeText = "";

            switch (ec)
            {
                case EntitlementErrorCode.InvalidProductKey:
                    ErrorCodeText = Resources.Error_two_with_colon;
                    ErrorMessage = Resources.Activation_Key_not_found_Please_try_again;
                    ErrorMessageSuggestion = Resources.Error_two_customer_care_suggestion;
                    break;

                case EntitlementErrorCode.InvalidEmail:
                    ErrorCodeText = Resources.Error_nine_with_colon;
                    ErrorMessage = Resources.E_mail_not_found_error;
                    ErrorMessageSuggestion = Resources.Error_nine_customer_care_suggestion;
                    break;

                case EntitlementErrorCode.ProductKeyExpired:
                    ErrorCodeText = Resources.Error_three_with_colon;
                    ErrorMessage = Resources.This_Activation_Key_has_expired;
                    ErrorMessageSuggestion = Resources.Error_three_customer_care_suggestion;
                    break;

                case EntitlementErrorCode.LicenseGenerationFailedInternalError:
                    errorCode = (int)ec;
                    break;

                case EntitlementErrorCode.SerialNumberInUseActivateLimitExceededOrLicenseDisabled:
                    ErrorCodeText = Resources.Error_six_with_colon;
                    ErrorMessage = Resources.Error_six_msg;
                    ErrorMessageSuggestion = Resources.Error_six_customer_care_suggestion;
                    break;

                case EntitlementErrorCode.NoInternetConnection:
                    ErrorCodeText = Resources.Error_one_with_colon;
                    ErrorMessage = Resources.An_internet_connection_required +
                                   Environment.NewLine +
                                   Resources.Please_connect_to_internet_and_try_again;
                    ErrorMessageSuggestion = Resources.Error_one_customer_care_suggestion;
                    break;

                case EntitlementErrorCode.ActivationKeyNotFound:
                    ErrorCodeText = Resources.Error_two_with_colon;
                    ErrorMessage = Resources.Activation_Key_not_found_Please_try_again;
                    ErrorMessageSuggestion = Resources.Error_two_customer_care_suggestion;
                    break;

                case EntitlementErrorCode.LicenseAbusedActionRequired:
                    ErrorCodeText = Resources.Error_seven_with_colon;
                    ErrorMessage = Resources.Error_seven_msg;
                    ErrorMessageSuggestion = Resources.Error_seven_customer_care_suggestion;
                    break;

                case EntitlementErrorCode.InvalidKeyFormat:
                    ErrorCodeText = Resources.Error_two_with_colon;
                    ErrorMessage = Resources.Activation_Key_not_found_Please_try_again;
                    ErrorMessageSuggestion = Resources.Error_two_customer_care_suggestion;
                    break;

                case EntitlementErrorCode.InvalidEmailFormat:
                    ErrorCodeText = Resources.Error_nine_with_colon;
                    ErrorMessage = Resources.E_mail_not_found_error;
                    ErrorMessageSuggestion = Resources.Error_nine_customer_care_suggestion;
                    break;

                case EntitlementErrorCode.GeneralOperationFailed:
                    ErrorCodeText = Resources.Error_four_with_colon;
                    ErrorMessage = Resources.activation_service_temporarily_down_wait_try_again;
                    ErrorMessageSuggestion = Resources.Error_four_customer_care_suggestion;
                    break;
            }

            // IsLicenseAbused becomes true for any code that set error text, such as
            // NoInternetConnection, not only for LicenseAbusedActionRequired.
            if (!string.IsNullOrEmpty(ErrorCodeText))
            {
                IsLicenseAbused = true;
            }
            else
            {
                IsLicenseAbused = false;
            }
        }

        /// <summary>
        /// Recomputes which repair option is offered after the tool selection changes.
        /// </summary>
        void ToolSelected(object selectedItem, bool isSelected = false)
        {
            // exclude sub tool, ie Encrypt hidden file
            var problemItem = selectedItem as BaseProblemItem;
            // Child items, those with a Parent, do not change the top-level repair options.
            if (problemItem?.Parent != null)
                return;

            // With no scan result or no tools, the current flags are left as they are.
            if ((itemCategoryView?.Tools?.Count ?? 0) == 0)
                return;

            var resList = new ToolResultList();

            // IsSelected is nullable, so only tools explicitly set to true are kept.
            var toolResultModelBases = itemCategoryView?.Tools.Where(it => it.IsSelected == true)
                .ToArray();

            if (toolResultModelBases != null)
                foreach (var t in toolResultModelBases)
                {
                    if (t == null)
                        continue;

                    resList.Add(t);
                }


            IsRepairAll = false;
            IsRepairSelected = false;
            NoToolSelected = false;

            // resList holds only selected tools, so this is true exactly when nothing is selected.
            // The no-selection warning appears only if problems were found.
            if (resList.All(s => s.IsSelected == false))
            {
                NoToolSelected = TotalProblems > 0;
            }
            else if (!IsActivateNow)
            {
                // The repair options are offered only when activation is not being asked for and
                // repair count is available.
                if (IsRepairCountAvailable())
                {
                    // Counts selected tools whose Issues is non-null, not the number of issues.
                    // With repairCredit 5, three such tools give IsRepairSelected, and five or
                    // more give IsRepairAll.
                    var issueCount = resList.Where(t => t.Issues != null)
                        .ToList()
                        .Count;

                    if (issueCount < repairCredit)
                    {
                        IsRepairSelected = EntitlementController.Repair;
                    }
                    else
                    {
                        IsRepairAll = EntitlementController.Repair;
                    }
                }
            }


            // A visible repair option hides every activation prompt. Otherwise
            // GetProductStatusInfo decides which of them to show.
            if (IsRepairSelected || IsRepairAll)
            {
                IsActivateNow = false;
                IsFixNow = false;
                IsReactivateNow = false;
            }
            else
            {
                GetProductStatusInfo();
            }
        }

        /// <summary>
        /// Leaves only the matching tool selected and clears every other tool. itemCategoryView and
        /// its Tools must be non-null.
        /// </summary>
        void SelectOneTool(ToolEnum toolId)
        {
            foreach (var tool in itemCategoryView.Tools)
            {
                if (tool == null)
                    continue;

                if (tool.ToolID == toolId)
                    tool.IsSelected = true;
                else
                    tool.IsSelected = false;
            }
        }

        /// <summary>
        /// Tools is indexed by ToolEnum. A tool with no entry is hidden with a price of 0.
        /// </summary>
        void ToolRepairedEvent(int toolid)
        {
            var price = itemCategoryView.Tools[(ToolEnum)toolid]?.RepairCredit ?? 0;
            Utils.HideTool(toolid, price, true);

            HideHomePageTools(toolid, true);

            if (_eventAggregator != null)
            {
                // Publishing 0 on HistorySelectedEvent notifies history listeners after the tool
                // is hidden.
                _eventAggregator.GetEvent<HistorySelectedEvent>().Publish(0);
            }
        }

        void ExecuteFirstAction()
        {
            ReadAnalyzeData();
        }

        /// <summary>
        /// Sets the analyzing state and the first progress step, refreshes the antivirus conflict
        /// info, and then starts the delayed analysis.
        /// </summary>
        void AnalyzeNowClick()
        {
            IsProgressVisible = false;
            IsAnalyzing = true;
            ProgressStep = 1;
            AntivirusInfoAnalyze();

            StartAnalyzeThread();
        }

        void UpdateSSStatus()
        {
            // AntivirusInfoAnalyze never clears MultipleAVsFound, so it is reset here before the
            // check runs again.
            MultipleAVsFound = false;
            AVDefsUptodate = true;
            AntivirusInfoAnalyze();
        }

        void SSInstalledEvent(int id)
        {
            // Only id 0 triggers a status refresh.
            if (id == 0)
            {
                UpdateSSStatus();
            }
        }

        void SSEnableEvent(int id)
        {
            AntivirusInfoAnalyze();
        }

        /// <summary>
        /// Fills the conflicting antivirus fields only when SystemShield is available and a
        /// conflicting name list comes back. An empty result leaves every field unchanged.
        /// </summary>
        void AntivirusInfoAnalyze()
        {
            try
            {
                if (EntitlementController.SystemShield.IsAvailable)
                {
                    var conflictAVName = WscApi.GetConflictingAVorAS();

                    if (!string.IsNullOrEmpty(conflictAVName))
                    {
                        ListOfConflictingAVs = conflictAVName;

                        // A comma after the first character means several names. For example "A,B"
                        // sets MultipleAVsFound, while "A" sets OneConflictingAVFound.
                        if (conflictAVName.IndexOf(',') > 0)
                        {
                            MultipleAVsFound = true;
                            OneConflictingAVFound = false;
                        }
                        else
                        {
                            OneConflictingAVFound = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in the query is logged, and the flags stay as they were.
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Medium, true);
            }
        }

        /// <summary>
        /// async void lets the UI thread return while waiting; RunAnalyze logs its own exceptions,
        /// as no caller observes them.
        /// </summary>
        async void StartAnalyzeThread()
        {
            await Task.Delay(2000);
            RunAnalyze();
        }

        /// <summary>
        /// Loads the last scan result with GetLastScanResult(false) and displays it if it has
        /// tools; otherwise it may start a new analysis.
        /// </summary>
        void ReadAnalyzeData()
        {
            itemCategoryView = (ToolResultModelBase)SDKModel.ToolManager.GetLastScanResult(false);

            if (itemCategoryView?.Tools != null)
            {
                try
                {
                    DisplayResult();

                }
                catch (Exception ex)
                {
                    // A display failure is only logged, and no new analysis is started in that
                    // case.
                    Logging.Log(CommonUtil.GetCurrentMethodName() + "in json format", ex, Category.Exception, Priority.Low, true
                   );
                }
            }
            else
            {
                // Analysis starts when RunOnStart is on, when there is no result, or when the
                // result is not BlindSide. It is skipped while Windows is updating.
                if (EntitlementController.RunOnStart || itemCategoryView == null || itemCategoryView.ToolID != ToolEnum.BlindSide)
                {
                    if (!CommonUtil.IsWindowsUpdating())
                    {
                        AnalyzeNowClick();
                    }
                }
            }

        }

        /// <summary>
        /// Runs the home page analysis, reloads the result with GetLastScanResult(true), displays
        /// it, and resets the analyzing state whatever the outcome.
        /// </summary>
        public void RunAnalyze()
        {
            try
            {

                HomePageTool.Analyze(true);
                itemCategoryView = (ToolResultModelBase)SDKModel.ToolManager.GetLastScanResult(true);

                if (itemCategoryView != null)
                {
                    // The last analyze time and the BlindSide hide are recorded only when a result
                    // was returned.
                    UserData.LastAnalyzeRunTime = Utils.DateTimeNow;
                    DisplayResult();

                    Utils.HideTool((int)ToolEnum.BlindSide, _analyzeCredit, true);
                }

                IsProgressVisible = false;

                _eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Medium, true);
                // After a failure, whatever itemCategoryView holds is displayed again; a second
                // failure here is ignored so the state reset below still runs.
                try
                {
                    DisplayResult();
                }
                catch
                {

                }

                IsProgressVisible = false;

                _eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
            }

            // Returns to the first tab when the issue or recommendation tab is shown.
            if (IsIssueTabVisible || IsRecommendationVisible)
                SelectedTabIndex = 0;

            _isAnalyzed = true;
            IsProgressVisible = false;
            IsAnalyzing = false;
            IsRepairCompleted = _isRepaired;
        }

        /// <summary>
        /// Ignored while a progress display is visible, so a second repair cannot start on top of a
        /// running one.
        /// </summary>
        void StartRepair(ToolEnum toolId)
        {
            if (IsProgressVisible)
                return;

            // Stored because the prompt path starts the repair later from RepairToolId, not from
            // the argument.
            RepairToolId = (int)toolId;

            _needReboot = false;

            if (UserData.PromptBeforeRepair)
            {
                PromptRepairWarning = true;
            }
            else
            {
                StartRepairThread((ToolEnum)RepairToolId);
            }
        }

        void RepairToolClick()
        {
            PromptRepairWarning = false;

            // Inverted, so ticking DontPromptAgain turns off future prompts. Confirming and
            // declining both store the choice.
            UserData.PromptBeforeRepair = !DontPromptAgain;

            StartRepairThread((ToolEnum)RepairToolId);
        }

        void DontRepairToolClick()
        {
            UserData.PromptBeforeRepair = !DontPromptAgain;

            PromptRepairWarning = false;
        }

        async void StartRepairThread(ToolEnum toolId)
        {
            // Logs the tool being repaired before the two-second delay.
            Log.DataLog("RepairByTool", new KeyValuePair<string, string>("Tool", toolId.ToString()));
            await Task.Delay(2000);
            PerformToolRepair(toolId);
        }

        /// <summary>
        /// Resets home page progress and shows progress only for tools present in the scan result.
        /// </summary>
        void SyncToolSelection()
        {
            if (itemCategoryView == null)
                return;

            foreach (var hm in HomePageTool.Tools)
            {
                if (hm == null)
                    continue;
                hm.ProgressText = "";
                hm.CurrentProgress = 0;
                var result = itemCategoryView.Tools[hm.ToolID];
                if (result != null)
                {
                    // An unset IsSelected (null) counts as selected, so progress is shown for that
                    // tool.
                    hm.ShowProgress = result.IsSelected ?? true;
                }
                else
                {
                    hm.ShowProgress = false;
                }
            }
        }

        /// <summary>
        /// Repairs against itemCategoryView and sets the reboot and finished flags from the result.
        /// It then hands off to the summary or to hiding the tool.
        /// </summary>
        public void PerformToolRepairWork(ToolEnum toolId)
        {
            _repairFinished = false;
            try
            {
                // BlindSide keeps the current selection; any other tool becomes the only selected
                // one.
                if (toolId != ToolEnum.BlindSide)
                {
                    SelectOneTool(toolId);
                }

                // False is published before the repair and true after a non-null result,
                // bracketing the work for RepairSelectedEvent listeners.
                _eventAggregator.GetEvent<RepairSelectedEvent>().Publish(false);

                var repairResult = (HomePageToolResult)HomePageTool.Repair(itemCategoryView, true, "", "");
                if (repairResult != null)
                {
                    // PerformToolRepair runs this method on a worker thread, so the delay holds
                    // that thread for ten seconds before the repair summary is processed.
                    if ((int)toolId == 410)
                    {
                        Thread.Sleep(10000);
                    }
                    // This checks the stored RepairToolId, not the toolId argument.
                    if (RepairToolId == 30)
                    {
                        _needReboot = true;
                        _repairFinished = true;
                    }
                    if (repairResult?.Tools?.Count > 0)
                    {
                        var toolsWithWarning = new List<ToolEnum>();
                        foreach (var t in repairResult.Tools)
                        {
                            if (t.ToolID == ToolEnum.NonCompatibility)
                            {
                                _needReboot = true;
                            }

                            // Any of these tools in the result marks the repair finished;
                            // NonCompatibility also requires a reboot.
                            if (t.ToolID == ToolEnum.NonCompatibility ||
                                t.ToolID == ToolEnum.InternetSecurityRepair ||
                                t.ToolID == ToolEnum.OptimizerDefragmentor ||
                                t.ToolID == ToolEnum.TwoClickTune ||
                                (int)t.ToolID == 140 ||
                                (int)t.ToolID == 8050)
                            {
                                _repairFinished = true;
                                toolsWithWarning.Add(t.ToolID);
                            }
                        }
                    }

                    _eventAggregator.GetEvent<RepairSelectedEvent>().Publish(true);

                    RepairResult = repairResult;
                    if (repairResult?.Tools?.Count > 0)
                    {
                        // The summary is shown only when the result lists tools and the user's
                        // setting allows it.
                        DisplayRepairSummary = UserData.DisplaySummaryAfterRepair;
                    }
                    // Updates the home page result before the repair count is incremented.
                    RepairResult.UpdateHomePageResult();
                    IncrementRepairCount();
                }

                _eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
                _eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
            }

            // Forcibly close the analyzing modal display
            IsProgressVisible = false;

            // Set even after a failed repair, and RunAnalyze later copies it into
            // IsRepairCompleted.
            _isRepaired = true;

            if (_repairFinished && !DisplayRepairSummary)
            {
                // Queued on the dispatcher because this method runs on a worker thread and
                // ToolRepairedEvent updates tools and publishes events.
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => ToolRepairedEvent(RepairToolId)));
            }
            else
            {
                // Otherwise the repair is marked completed, whether or not the summary is
                // displayed.
                IsRepairCompleted = true;
            }
        }

        void HandleAutomation()
        {
        }

        void AddBrowserItem(string itemName)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                new Action(() =>
                {
                }
                ));
        }
    }
}
