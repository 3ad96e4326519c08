/*
 * Drives a multi-step cleanup wizard for one tool or a group of tools, moving through
 * pre-analysis, progress, results and clean-completed screens by toggling a set of bindable state
 * flags. Init either restores a saved analysis result and goes straight to the results, or builds
 * a fresh tool model and shows the pre-analysis tabs. The analyze and cleanup commands run the
 * tool model's Analyze or Repair on the thread pool, then ShowResultPage fills the result tabs and
 * summary text. The shared _cleanupType flag records which kind of run started and decides which
 * final state ShowResultPage enters, and _analyzeResult carries the last analysis into Repair.
 * Before an internet-junk analysis, running browsers are listed in an overlay that the analysis
 * waits on until it is dismissed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using BrowserHelperlib.BrowserSettings;
using talnenia.Common;
using talnenia.Common.Settings;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using SM.Common.Plugins;
using SMCommon;
using Microsoft.Practices.Prism.Logging;
using Settings = talnenia.Common.Settings;

namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// Shared creation policy means every importer gets the same instance, so wizard state outlives
    /// one visit; Init clears ToolModel at the start of each run for this reason.
    /// </summary>
    [Export(typeof(WizardParentViewModel))] [PartCreationPolicy(CreationPolicy.Shared)]
    public class WizardParentViewModel : BindableBase
    {
        [ImportingConstructor]
        public WizardParentViewModel(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            _eventAggregator = null;
            _cleanupType = true;
            InternetJunkCannotCleanOverlayVisibility = false;
            ResultTabList = new ObservableCollection<ToolResultModelBase>();
            ToolTabList = new ObservableCollection<ToolModelBase>();
            ProgressTabList = new ObservableCollection<ToolModelBase>();
            ResultsOutputText = string.Empty;
            FileDetailsVisible = false;
            _eventAggregator = eventAggregator;
            _logger = logger;
            // Without an aggregator the app-close and options-closed events are never subscribed,
            // so neither cancel-on-close nor refresh-after-options happens.
            if(null != eventAggregator)
            {
                eventAggregator.GetEvent<AppCloseEvent>().Subscribe(OnAppCloseEvent);
                eventAggregator.GetEvent<OptionsClosedEvent>().Subscribe(OnOptionsCloseEvent);
            }
            ExitButtonCommand = new DelegateCommand(ExitButtonClick);
            AnalyzeCommand = new DelegateCommand(AnalyzeClick);
            // Clean Selected and Clean All share one handler; what gets repaired comes from the
            // selection copied by SyncToolSelection, not from which button was pressed.
            CleanSelectedCommand = new DelegateCommand(CleanupClick);
            CleanAllCommand = new DelegateCommand(CleanupClick);
            StartOverCommand = new DelegateCommand(StartOverClick);
            CloseFileDetailsDialog = new DelegateCommand(CloseFileDialogClick);
            OptionsButtonCommand = new DelegateCommand(OptionsButtonClicked);
            ExcludeItemCommand = new DelegateCommand<object>(ExcludeItemClick);
            DetailsItemCommand = new DelegateCommand<object>(DetailsItemClick);
            InternetJunkCannotCleanOverlayOKButtonCommand = new DelegateCommand(InternetJunkCannotCleanOverlayOKButtonClick);
            IsLoadingOverlay = false;
        }

        #region Commands
        public ICommand ExitButtonCommand { get; set; }
        public ICommand CleanSelectedCommand { get; set; }
        public ICommand CleanAllCommand { get; set; }
        public ICommand StartOverCommand { get; set; }
        public ICommand OptionsButtonCommand { get; set; }
        public ICommand ExcludeItemCommand { get; set; }
        public ICommand DetailsItemCommand { get; set; }
        public ICommand CloseFileDetailsDialog { get; set; }
        public ICommand InternetJunkCannotCleanOverlayOKButtonCommand { get; set; }
        #endregion
        #region Public Properties

        public ProblemItemList FileItems
        {
            get { return _fileItems; }
            set { SetProperty(ref _fileItems, value); }
        }

        public ToolEnum ToolId
        {
            get { return _toolType; }
            set { SetProperty(ref _toolType, value); }
        }

        public bool InternetJunkCannotCleanOverlayVisibility
        {
            get { return _internetJunkCannotCleanOverlayVisibility; }
            set { SetProperty(ref _internetJunkCannotCleanOverlayVisibility, value); }
        }

        public ObservableCollection<BrowserItem> BrowsersItems
        {
            get { return _browsersItems; }
            set { SetProperty(ref _browsersItems, value); }
        }

        /// <summary>
        /// The getter reloads the persisted user setting on each read, so the checkbox follows
        /// changes made elsewhere; the setter writes straight through to the same setting before
        /// raising the change.
        /// </summary>
        public bool InternetJunkCannotCleanOverlayDontPromptAgainChecked
        {
            get
            {
                _internetJunkCannotCleanOverlayDontPromptAgainChecked = Settings.UserData.InternetJunkCannotCleanOverlayDontPromptAgain;
                return _internetJunkCannotCleanOverlayDontPromptAgainChecked;
            }

            set
            {
                _internetJunkCannotCleanOverlayDontPromptAgainChecked = value;
                Settings.UserData.InternetJunkCannotCleanOverlayDontPromptAgain = value;
                OnPropertyChanged(() => InternetJunkCannotCleanOverlayDontPromptAgainChecked);
            }
        }

        public ObservableCollection<ToolResultModelBase> ResultTabList
        {
            get { return _resultTabList; }
            set { SetProperty(ref _resultTabList, value); }
        }

        public ObservableCollection<ToolModelBase> ToolTabList
        {
            get { return _toolTabList; }
            set { SetProperty(ref _toolTabList, value); }
        }

        public ObservableCollection<ToolModelBase> ProgressTabList
        {
            get { return _progressTabList; }
            set { SetProperty(ref _progressTabList, value); }
        }

        public ToolResultModelBase ToolResultModel
        {
            get { return _toolResultModel; }
            set { SetProperty(ref _toolResultModel, value); }
        }
        public string ResultsOutputText
        {
            get { return _resultsOutputText; }
            set { SetProperty(ref _resultsOutputText, value); }
        }

        /// <summary>
        /// IsAnalyzeState, IsProgressState and IsResultState are set together by the Set*State
        /// helpers, which keep exactly one of them true after each call.
        /// </summary>
        public bool IsAnalyzeState
        {
            get { return _isAnalyzeState; }
            set { SetProperty(ref _isAnalyzeState, value); }
        }

        public bool IsProgressState
        {
            get { return _isProgressState; }
            set { SetProperty(ref _isProgressState, value); }
        }

        public bool IsResultState
        {
            get { return _isResultState; }
            set { SetProperty(ref _isResultState, value); }
        }

        /// <summary>
        /// Only SetResultState sets this, always to true.
        /// </summary>
        public bool IsCleanAll
        {
            get { return _isCleanAll; }
            set { SetProperty(ref _isCleanAll, value); }
        }

        public ToolModelBase ToolModel
        {
            get { return _toolModel; }
            set => SetProperty(ref _toolModel, value);
        }

        public bool IsCleanCompleted
        {
            get { return _isCleanCompleted; }
            set { SetProperty(ref _isCleanCompleted, value); }
        }

        public bool FileDetailsVisible
        {
            get { return _fileDetailsVisible; }
            set { SetProperty(ref _fileDetailsVisible, value); }
        }

        public bool IsPreClean
        {
            get { return _isPreClean; }
            set { SetProperty(ref _isPreClean, value); }
        }

        public bool IsLoadingOverlay
        {
            get { return _isLoadingOverlay; }
            set { SetProperty(ref _isLoadingOverlay, value); }
        }

        public string ProgressActionText
        {
            get { return _progressActionText; }
            set { SetProperty(ref _progressActionText, value); }
        }

        public ToolResultModelBase SelectedTabItem
        {
            get { return _selectedTabItem; }
            set { SetProperty(ref _selectedTabItem, value); }
        }

        /// <summary>
        /// Read by ExcludeItemClick to pick the sub-tool of the current tab, and reset by the
        /// tab-building methods.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { SetProperty(ref _selectedTabIndex, value); }
        }
        #endregion
        #region Command Handlers/Actions

        private void InternetJunkCannotCleanOverlayOKButtonClick()
        {
            InternetJunkCannotCleanOverlayVisibility = false;
        }

        /// <summary>
        /// The payload is ignored; closing the app only cancels whatever the current tool model is
        /// running.
        /// </summary>
        private void OnAppCloseEvent(string appClose)
        {
            CancelClickEvent();
        }
        /// <summary>
        /// A positive value rebuilds the pre-analysis tabs for the current tool so changed options
        /// take effect; zero or a negative value leaves the view as it is.
        /// </summary>
        private void OnOptionsCloseEvent(int isJunkUpdated)
        {
            if(isJunkUpdated > 0)
            {
                ShowPreAnalyze(ToolId);
            }
        }

        /// <summary>
        /// Accepts either cleaner item type and shows its file list; any other object, or an item
        /// whose Items is null, leaves the details dialog closed.
        /// </summary>
        private void DetailsItemClick(object item)
        {
            if(ReferenceEquals(null, item)) return;
            if(item is WindowsCleanerItem firstItem)
            {
                if(ReferenceEquals(null, firstItem.Items)) return;
                FileItems = firstItem.Items;
                FileDetailsVisible = true;
            }
            if(item is InternetCleanerItem secondItem)
            {
                if(ReferenceEquals(null, secondItem.Items)) return;
                FileItems = secondItem.Items;
                FileDetailsVisible = true;
            }
        }

        private void CloseFileDialogClick()
        {
            FileDetailsVisible = false;
        }

        /// <summary>
        /// The tool id starts as the selected tab's own id and is replaced by the sub-tool at
        /// SelectedTabIndex when that index is above zero and inside the list; for example index 2
        /// with three sub-tools uses Tools[2]. The casts below need a ListViewItem whose Content is
        /// a BaseProblemItem and throw otherwise. For tools other than the two checked below, the
        /// item is only marked excluded and stays in the result list.
        /// </summary>
        private void ExcludeItemClick(object obj)
        {
            // Get toolId from Tab
            var toolId = ((BaseProblemItem)SelectedTabItem).ToolID;
            // Check if it has sub-tools
            if(SelectedTabIndex > 0 && ToolResultModel.Tools.Count > SelectedTabIndex)
            {
                // Then get the toolId from the subtool instead
                toolId = ((BaseProblemItem)ToolResultModel.Tools[SelectedTabIndex]).ToolID;
            }
            var sender = (ListViewItem)obj;
            var problem = (BaseProblemItem)sender.Content;
            problem.IsExcluded = true;
            problem.UpdateExclusions();
            // If it is a registry entry, or if it is part of the internet junk, then this item can never be analyzed/found again, so we need to delete it from the current process.
            // Otherwise we just continue with the problem.IsSelected = false; action.
            if(toolId == ToolEnum.INTERNET_JUNK)
            {
                DeleteToolItem(SelectedTabItem, problem);
                InternetCleanerTool.AddExcludedItem(problem);
            }
            else if(toolId == ToolEnum.REGISTRY_CLEANER)
            {
                DeleteToolItem(SelectedTabItem, problem);
                RegistryCleanerTool.AddExcludedItem(problem);
            }
        }

        /// <summary>
        /// Searches the result's sub-tools for the problem and removes it, at most one level below
        /// the first. A sub-tool that still has at least one non-excluded child tool is searched
        /// through its children; otherwise its own item list is searched.
        /// </summary>
        private void DeleteToolItem(ToolResultModelBase toolResult, BaseProblemItem problem)
        {
            try
            {
                ToolResultModelBase tori = null;
                ToolResultModelBase tori2 = null;
                //Loop through the sub-tools until we find the problem, then delete it
                foreach(var tool in toolResult.Tools)
                {
                    //First check if the sub-tool tabbed, and if so, loop through those until we find the problem, then delete it
                    if(tool?.Tools?.Count(t => !t.IsExcluded) > 0)
                    {
                        foreach(var tool2 in tool.Tools)
                        {
                            if(tool2?.Items?.Count(i => !i.IsExcluded) > 0)
                            {
                                if(tool2.Items.Contains(problem))
                                {
                                    tool2.Items.Remove(problem);
                                    tori2 = tool2;
                                    break;
                                }
                            }
                        }
                        // Runs only when the problem was found in a nested tool that now has no
                        // non-excluded items; that nested tool is dropped from its parent only if
                        // its list is completely empty, and the outer search stops either way.
                        if(tori2?.Items?.Count(i => !i.IsExcluded) == 0)
                        {
                            if(null != tori2.Items && tori2.Items.Count() == 0)
                            {
                                tool.Tools.Remove(tori2);
                            }
                            break;
                        }
                    }
                    //Then check if the sub-tool had any items
                    else if(tool?.Items?.Count() > 0)
                    {
                        if(tool.Items.Contains(problem))
                        {
                            tool.Items.Remove(problem);
                            tori = tool;
                            break;
                        }
                    }
                }
                // On the single-level path the sub-tool is removed once every remaining item is
                // excluded, even when the list is not empty: for example three items with two
                // excluded, after removing the third, leave zero non-excluded and the tab goes.
                if(tori?.Items?.Count(i => !i.IsExcluded) == 0)
                {
                    toolResult.Tools.Remove(tori);
                }
            }
            catch(Exception ex)
            {
                // Failures are logged and swallowed, so the lists can be left with the problem
                // removed but its empty container still present.
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Low);
            }
        }

        private void OptionsButtonClicked()
        {
            // The current tool id goes to the options view as an int, and the closing event comes
            // back through OnOptionsCloseEvent.
            talnenia.Infrastructure.AppContext.DisplayView(new ViewContext(talnenia.Infrastructure.AppContext.ViewIds.OPTIONS, "", _eventAggregator.GetEvent<OptionsSelectedEvent>(), (int)ToolId));
        }

        private void CancelClickEvent()
        {
            ToolModel?.CancelAction();
        }

        private void ExitButtonClick()
        {
            // The running action is cancelled before leaving so no work continues after the view
            // changes.
            CancelClickEvent();
            talnenia.Infrastructure.AppContext.DisplayPreviousView();
        }

        public ICommand AnalyzeCommand { get; set; }

        /// <summary>
        /// _cleanupType true marks this run as an analysis, so ShowResultPage ends in the result
        /// state rather than clean-completed. As an async void method it returns to its caller at
        /// the first await, including when Init calls it for the update-drivers tool.
        /// </summary>
        async private void AnalyzeClick()
        {
            _cleanupType = true;
            if(ToolId == ToolEnum.INTERNET_JUNK)
            {
                ProcessInternetJunkCannotCleanDialog();
            }
            // For the grouped system cleanup tool, the browser check runs only when the internet
            // junk sub-tool has something selected; a null ToolModel skips it.
            if(ToolId == ToolEnum.SYSTEM_CLENUP)
            {
                ToolModelBase internetJunk = ToolModel?.Tools[ToolEnum.INTERNET_JUNK];
                if(!ReferenceEquals(null, internetJunk))
                {
                    if(internetJunk.IsAnySelected)
                    {
                        ProcessInternetJunkCannotCleanDialog();
                    }
                }
            }
            // Polls every 20 ms without blocking the UI thread until the overlay's OK command
            // clears the flag; the tabs, progress state and analysis start only after that.
            while(InternetJunkCannotCleanOverlayVisibility)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(20));
            }
            ShowPreAnalyze(ToolId);
            SetActionProgress();
            SetProgressState();
            StartAnalysisThread();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// _cleanupType false makes ShowResultPage finish in the clean-completed state.
        /// SyncToolSelection must run first so ShowProgress matches the user's result selection
        /// before SetActionProgress picks the progress tab.
        /// </summary>
        private void CleanupClick()
        {
            _cleanupType = false;
            SyncToolSelection();
            SetActionProgress();
            SetProgressState();
            StartRepairThread();
        }

        private void StartOverClick()
        {
            _cleanupType = true;
            // StartOver true skips loading the saved home-page result, so a fresh tool model with
            // the default policy is built.
            Init(ToolId, true);
        }

        /// <summary>
        /// The grouped system cleanup tool gets one tab per sub-tool by replacing the collection;
        /// any other tool gets a single tab for itself. With no tool model nothing changes.
        /// </summary>
        public void ShowPreAnalyze(ToolEnum toolId)
        {
            if(ReferenceEquals(null, ToolModel)) return;
            SetAnalyzeState();
            ToolTabList.Clear();
            if(ToolModel.ToolID == ToolEnum.SYSTEM_CLENUP)
            {
                ToolTabList = new ObservableCollection<ToolModelBase>(ToolModel.Tools);
            }
            else
            {
                ToolTabList.Add(ToolModel);
            }
            SelectedTabIndex = 0;
        }

        private void SetActionProgress()
        {
            if(ReferenceEquals(null, ToolModel)) return;
            ProgressTabList.Clear();
            if(ToolModel.ToolID == ToolEnum.SYSTEM_CLENUP)
            {
                // A sub-tool is shown only when at least one of its own sub-tools is selected.
                var newProgressToolList = new ToolList();
                foreach(var tool in ToolModel.Tools)
                {
                    var selectedTools = tool.Tools.Where(s => s.IsSelected == true).ToList().Count;
                    if(selectedTools > 0)
                    {
                        newProgressToolList.Add(tool);
                    }
                }
                ProgressTabList = new ObservableCollection<ToolModelBase>(newProgressToolList);
            }
            else
            {
                ProgressTabList.Add(ToolModel);
            }
            SelectedTabIndex = 0;
            // Stops at the first item that shows progress, so the index becomes its position; for
            // [A no, B yes, C yes] the index is 1. If none shows progress the index ends equal to
            // the item count.
            foreach(var item in ProgressTabList)
            {
                if(item.ShowProgress)
                {
                    break; // Select the first item that shows progress as the index
                }
                SelectedTabIndex++;
            }
        }

        /// <summary>
        /// Copies the result page's selection onto the flat list of tool models. A tool shows
        /// progress when its result entry exists, is not excluded and has IsSelected true or null,
        /// where null counts as selected. A tool with no result entry is turned off. Nothing
        /// changes when there is no result model or GetSelectedTools returns null.
        /// </summary>
        private void SyncToolSelection()
        {
            if(ReferenceEquals(null, ToolResultModel)) return;
            Dictionary<ToolEnum, ToolResultModelBase> tools = ToolResultModel.GetSelectedTools();
            if(tools != null)
            {
                foreach(var tool in ToolModel.FlatToolList.Values)
                {
                    if(tools.TryGetValue(tool.ToolID, out var value))
                    {
                        tool.ShowProgress = ((value.IsSelected ?? true) && value.IsExcluded == false);
                    }
                    else
                    {
                        tool.ShowProgress = false;
                    }
                }
            }
        }

        /// <summary>
        /// Unless starting over or opening the update-drivers tool, tries the saved home-page
        /// results, using a policy file chosen by entitlement. When this tool's saved result is an
        /// analysis, the model is built from its profile and the results page is shown at once.
        /// </summary>
        public void Init(ToolEnum toolId, bool StartOver = false)
        {
            try
            {
                ToolId = toolId;
                ToolModel = null;
                if(false == StartOver && (int)ToolId != UpdateDriversToolId)
                {
                    try
                    {
                        string policyName = EntitlementController.IsNUPlus ? Constants.HOME_RESULTS_FILE_NUPLUS : Constants.HOME_RESULTS_FILE;
                        HomePageTool loadResult = new HomePageTool(policyName);
                        HomePageToolResult resultModel = (HomePageToolResult)loadResult.ReadToolResult(Constants.ANALYZE_ACTION, policyName);
                        if(resultModel != null)
                        {
                            _analyzeResult = resultModel.Tools[toolId];
                            if(null != _analyzeResult)
                            {
                                ToolModel = SDKModel.GetToolModel(toolId, _analyzeResult.ProfileName);
                                if(_analyzeResult?.Action == Constants.ANALYZE_ACTION)
                                {
                                    _cleanupType = true;
                                    ShowResultPage(_analyzeResult);
                                    SetActionProgress();
                                    return; // Skip Init Tool Model
                                }
                            }
                        }
                    }
                    catch
                    {
                        // No prior Analyes results were saved, so just continue
                    }
                }
                // ToolModel is already set here when a saved result existed but was not an
                // analysis; that model, built from the saved profile, is kept.
                if(ToolModel == null)
                {
                    string policyName = Constants.WINDOWS_DEFAULT_POLICY;
                    if(toolId == ToolEnum.SYSTEM_CLENUP)
                    {
                        policyName = EntitlementController.IsNUPlus ? talnenia.Resources.Resources.Resources.FAV_POLICY_NUPLUS : Constants.WINDOWS_DEFAULT_POLICY;
                    }
                    ToolModel = SDKModel.GetToolModel(toolId, policyName);
                }
                // The update-drivers tool skips the pre-analysis page and starts analysing
                // immediately.
                if((int)toolId == UpdateDriversToolId)
                {
                    AnalyzeClick();
                }
                else
                {
                    IsPreClean = ToolModel.IsAnySelected;
                    ShowPreAnalyze(toolId);
                }
            }
            catch(Exception err)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), err, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Low);
            }
        }

        /// <summary>
        /// Pre-analysis screen: only the analyze flag is on, and the pre-clean and completed flags
        /// are cleared.
        /// </summary>
        private void SetAnalyzeState()
        {
            IsAnalyzeState = true;
            IsProgressState = false;
            IsResultState = false;
            IsPreClean = false;
            IsCleanCompleted = false;
        }

        /// <summary>
        /// Analysis progress screen; the app menu is locked until a result or clean-completed state
        /// publishes the unlock.
        /// </summary>
        private void SetProgressState()
        {
            IsAnalyzeState = false;
            IsProgressState = true;
            IsResultState = false;
            IsPreClean = false;
            IsCleanCompleted = false;
            ProgressActionText = Resources.Analyzing_now_with_elipses;
            _eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(true);

        }

        /// <summary>
        /// Results screen after analysis or after a run that returned no result; enables pre-clean
        /// and clean-all and unlocks the menu.
        /// </summary>
        private void SetResultState()
        {
            IsAnalyzeState = false;
            IsProgressState = false;
            IsResultState = true;
            IsPreClean = true;
            IsCleanAll = true;
            IsCleanCompleted = false;
            _eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
        }
        
        /// <summary>
        /// Repair progress screen; same flags as analysis progress with repair wording.
        /// </summary>
        private void SetCleanProgressState()
        {
            IsAnalyzeState = false;
            IsProgressState = true;
            IsResultState = false;
            IsPreClean = false;
            IsCleanCompleted = false;
            ProgressActionText = Resources.RepairingNow;
        }

        /// <summary>
        /// Shows the results area in completed mode, tells listeners which tool was repaired, and
        /// unlocks the menu.
        /// </summary>
        private void SetCleanCompletedState()
        {
            IsAnalyzeState = false;
            IsProgressState = false;
            IsResultState = true;
            IsPreClean = false;
            IsCleanCompleted = true;
            _eventAggregator.GetEvent<HomePageToolRepairedEvent>().Publish((int)ToolId);
            _eventAggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
        }

        /// <summary>
        /// Repair runs on the thread pool with the last analysis result, and the await returns to
        /// the calling context to update bindings. A thrown exception and a null result both end in
        /// SetResultState without rebuilding tabs, so the previous results stay on screen.
        /// </summary>
        async private void StartRepairThread()
        {
            SetCleanProgressState();
            // Add runner work to de-block UI thread
            Task<ToolResultModelBase> t = Task.Run(RepairWork);
            // Await here; a failed repair is logged and shown as no result
            try
            {
                RepairResult = await t;
            }
            catch(System.Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Low);
                RepairResult = null;
            }
            // Process results
            if(RepairResult != null)
            {
                ShowResultPage(RepairResult);
            }
            else
            {
                SetResultState();
            }
        }

        /// <summary>
        /// Same pattern as the repair path; a failed analysis leaves _analyzeResult null, and that
        /// null is what a later Repair receives.
        /// </summary>
        async private void StartAnalysisThread()
        {
            // Add runner work to de-block UI thread
            Task<ToolResultModelBase> t = Task.Run(AnalyzeWork);
            // Await here; a failed analysis is logged and shown as no result
            try
            {
                _analyzeResult = await t;
            }
            catch(System.Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Low);
                _analyzeResult = null;
            }
            // Process results
            if(_analyzeResult != null)
            {
                ShowResultPage(_analyzeResult);
            }
            else
            {
                SetResultState();
            }
        }

        /// <summary>
        /// Rebuilds BrowsersItems from the browsers currently running. The overlay is shown only
        /// when at least one is found and the user has not ticked "don't prompt again"; the list is
        /// still filled when the prompt is suppressed.
        /// </summary>
        private void ProcessInternetJunkCannotCleanDialog()
        {
            try
            {
                bool cannotCleanBrowserFound = false;
                if(ReferenceEquals(BrowsersItems, null))
                {
                    BrowsersItems = new ObservableCollection<BrowserItem>();
                }
                else
                {
                    BrowsersItems.Clear();
                }
                if(BrowserHelper.IsChromeRunning)
                {
                    cannotCleanBrowserFound = true;
                    BrowsersItems.Add(new BrowserItem(BrowsersList.GOOGLE_CHROME_NAME));
                }
                if(BrowserHelper.IsFireFoxRunning)
                {
                    cannotCleanBrowserFound = true;
                    BrowsersItems.Add(new BrowserItem(BrowsersList.FIREFOX_NAME));
                }
                if(BrowserHelper.IsIERunning)
                {
                    cannotCleanBrowserFound = true;
                    BrowsersItems.Add(new BrowserItem(BrowsersList.IE_NAME));
                }
                if(BrowserHelper.IsSafariRunning)
                {
                    cannotCleanBrowserFound = true;
                    BrowsersItems.Add(new BrowserItem(BrowsersList.SAFARI_NAME));
                }
                if(false == InternetJunkCannotCleanOverlayDontPromptAgainChecked)
                {
                    if(BrowsersItems.Count > 0 && cannotCleanBrowserFound == true)
                    {
                        InternetJunkCannotCleanOverlayVisibility = true;
                    }
                }
            }
            catch(System.Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Low);
            }
        }

        /// <summary>
        /// Runs on a worker thread and uses the last stored analysis result as the input for
        /// repair.
        /// </summary>
        private ToolResultModelBase RepairWork()
        {
            return ToolModel.Repair(_analyzeResult) as ToolResultModelBase;
        }

        /// <summary>
        /// Runs on a worker thread; any result that is not a ToolResultModelBase becomes null and
        /// is treated as a failed analysis.
        /// </summary>
        private ToolResultModelBase AnalyzeWork()
        {
            return ToolModel.Analyze() as ToolResultModelBase;
        }

        /// <summary>
        /// Set result tab - normally one but internet and system cleanup can have multiple tabs 
        /// OR sometimes a single tool has multiple criteria.
        /// Then update the display output text with found and repaired counts.
        /// </summary>
        /// <param name="resultModel"></param>
        private void ShowResultPage(ToolResultModelBase resultModel)
        {
            // Null is ignored here, and neither the tabs nor the state change.
            if(ReferenceEquals(null, resultModel)) return;
            try
            {
                string spaceString = string.Empty;
                // Analysis results report items found with the occupied space, for example " (12
                // MB Involved)", while any other action reports items removed with " (12 MB
                // Freed)". An empty size string leaves the suffix out.
                if(resultModel.Action == Constants.ANALYZE_ACTION)
                {
                    if(! string.IsNullOrEmpty(resultModel.SpaceOccupiedString)) spaceString = " (" + resultModel.SpaceOccupiedString + " Involved)";
                    ResultsOutputText = string.Format(talnenia.Resources.Resources.Resources.ResultsOutputText_PCCleanup, resultModel.ItemsFound, spaceString);
                }
                else
                {
                    if(!string.IsNullOrEmpty(resultModel.SpaceFreedFmt)) spaceString = " (" + resultModel.SpaceFreedFmt + " Freed)";
                    ResultsOutputText = string.Format(talnenia.Resources.Resources.Resources.ResultsOutputText_PCCleanupRepaired, resultModel.ItemsRemoved, spaceString);
                }
                FilterToolsAndItems(resultModel);
                ResultTabList.Clear();
                // Grouped system cleanup shows each sub-result as its own tab; other tools show
                // the whole result as one tab.
                if(ToolId == ToolEnum.SYSTEM_CLENUP)
                {
                    ResultTabList = new ObservableCollection<ToolResultModelBase>(resultModel.Tools);
                }
                else
                {
                    ResultTabList.Add(resultModel);
                }
                SelectedTabIndex = 0;
                ToolResultModel = resultModel;
                SelectedTabIndex = 0;
            }
            catch(Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Priority.Low);
            }
            // The final state is chosen after the try even when building the page failed, based on
            // whether the run was an analysis or a repair.
            if(_cleanupType)
                SetResultState();
            else
                SetCleanCompletedState();
        }

        /// <summary>
        /// Walks the sub-tool tree depth-first over a snapshot array and gives each tool with at
        /// least one found item its own summary text without a space suffix; tools with none keep
        /// their previous text.
        /// </summary>
        private void FilterToolsAndItems(ToolResultModelBase filterTool)
        {
            if(filterTool?.Tools?.Count > 0)
            {
                var tools = filterTool.Tools.ToArray();
                foreach(var tool in tools)
                {
                    if(tool?.ItemsFound > 0)
                    {
                        tool.ResultsOutputText = string.Format(talnenia.Resources.Resources.Resources.ResultsOutputText_PCCleanup, tool.ItemsFound, string.Empty);
                    }
                    FilterToolsAndItems(tool);
                }
            }
        }
        #endregion

        #region Variables

        /// <summary>
        /// Compared against ToolId cast to int in Init.
        /// </summary>
        private const int UpdateDriversToolId = 130;

        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerFacade _logger;
        private ProblemItemList _fileItems;
        private ToolEnum _toolType;
        private bool _isAnalyzeState;
        private bool _isProgressState;
        private bool _isResultState;
        /// <summary>
        /// Last analysis result, from a new run or restored in Init; it is passed to Repair.
        /// </summary>
        private ToolResultModelBase _analyzeResult;
        private ToolResultModelBase RepairResult;
        /// <summary>
        /// True for analysis runs and false for repair runs; ShowResultPage reads it to choose the
        /// final state.
        /// </summary>
        private bool _cleanupType = true;
        private bool _internetJunkCannotCleanOverlayVisibility = false;
        private ObservableCollection<BrowserItem> _browsersItems;
        private bool _isCleanAll;
        private ObservableCollection<ToolResultModelBase> _resultTabList;
        private ObservableCollection<ToolModelBase> _toolTabList;
        private ObservableCollection<ToolModelBase> _progressTabList;
        private ToolResultModelBase _toolResultModel;
        private string _resultsOutputText;
        private ToolModelBase _toolModel;
        private bool _fileDetailsVisible;
        private bool _isCleanCompleted;
        private bool _isPreClean;
        private bool _internetJunkCannotCleanOverlayDontPromptAgainChecked;
        private bool _isLoadingOverlay;
        private string _progressActionText;
        private ToolResultModelBase _selectedTabItem;
        private int _selectedTabIndex;

        #endregion
    }
}
