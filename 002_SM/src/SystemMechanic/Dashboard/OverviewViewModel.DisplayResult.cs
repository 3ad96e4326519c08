/*
 * Recomputes the dashboard summary after a scan: it reads the per-tool results in
 * itemCategoryView.Tools, sets a flag for each tool that should be shown, and adds up problem
 * counts, recommendation counts and a health score. DisplayResult first resets the counters and
 * flags, checks saved tool results through UseSavedToolResult, then walks each tool in a fixed
 * order inside one try block. The summed health score picks exactly one of the Good, Fair, Low or
 * Critical flags, unless keyless or trial entitlement overrides it. UI work such as the
 * close-browsers popup and ShowPopup.ConditionalShow is queued on the application Dispatcher.
 * InitSummaryTexts is called last.
 */
using Microsoft.Practices.Prism.Regions;
using talnenia.Common;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using talnenia.SDKModels.EventHandlers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using Microsoft.Practices.Prism.ViewModel;
using SMCommon;
using Microsoft.Practices.Prism.Logging;
using talnenia.Controller;
using talnenia.Infrastructure;
using SM.Common.Plugins;

namespace SystemMechanic.Dashboard
{
    public partial class OverviewViewModel : BindableBase
    {
        /// <summary>
        /// Re-entry guard: set when DisplayResult starts and cleared at its end, so a second call
        /// during a pass returns at once.
        /// </summary>
        private bool isDisplayingResult;
        /// <summary>
        /// Despite its name, this is increased once for each tool block that adds a problem
        /// (internet, Windows, registry, memory, disk, connection), and reset to zero at the start
        /// of every pass.
        /// </summary>
        private int noIssueCount;
        /// <summary>
        /// One-shot request: when set and the internet cleaner result qualifies, the next pass
        /// rebuilds BrowsersItems and may show the close-browsers popup, then clears this flag.
        /// </summary>
        private bool isResetDeleting;
        /// <summary>
        /// Only read here: while true it stops the memory defrag result from being counted as a
        /// problem.
        /// </summary>
        private bool switchPackage;
        /// <summary>
        /// The CloseBrowser control placed in the popup; it is created on the UI thread inside the
        /// dispatcher callback.
        /// </summary>
        private CloseBrowser CloseBrowsers;
        /// <summary>
        /// Adapter around the popup that hosts CloseBrowsers; it is kept in a field so the shown
        /// window stays referenced after the callback ends.
        /// </summary>
        private FrameworkElementAdapters resetDeleteWindow;

        /// <summary>
        /// SetProperty raises change notification only when the value changes; DisplayResult resets
        /// this to false on every pass.
        /// </summary>
        public bool IsFixingIssues
        {
            get { return isFixingIssues; }
            set { SetProperty(ref isFixingIssues, value, () => IsFixingIssues); }
        }
        private bool isFixingIssues;

        /// <summary>
        /// Rebuilds all dashboard counts and state flags from the current tool results; it returns
        /// early without changes while a pass is running or when there are no tool results.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private void DisplayResult()
        {
            if (isDisplayingResult) { return; }
            // With no category view or no tool table there is nothing to read, so the previous
            // summary stays in place and the guard flag is not set.
            if (itemCategoryView == null || itemCategoryView.Tools == null) { return; }

            isDisplayingResult = true;
            IsHintsVisible = false;
            bool ToolResultFromCache = false;
            int defaultRecommendedRecoveredItems = 20; // 20 items
            // 5 * 1024 * 1024 = 5,242,880 bytes, the minimum space a cleaner must report before
            // its result is offered.
            long defaultRecommendedRecoveredSize = 5 * 1024 * 1024;
            // Holds only the internet and Windows cleaner health scores; their sum is capped at 6
            // before being added to toolResultHealthScore.
            long totalHealthScore = 0;
            // Final score that selects the health state: 0 to 5 Good, 6 to 9 Fair, 10 to 13 Low,
            // 14 or more Critical.
            long toolResultHealthScore = 0;
            // Counts the internet, Windows, registry and disk results that add a problem; memory
            // and connection problems do not increase it. It is later passed to
            // ShowPopup.ConditionalShow and drives the OEM upgrade branches.
            int toolResultCount = 0;

            // Every count and flag is reset here so that values from the previous pass cannot leak
            // into this one.
            IsFreeToUpgrade = false;
            noIssueCount = 0;
            TotalProblems = 0;
            TotalRecommendations = 0;
            IsDeceptorRemover = false;
            IsDiskDefrag = false;
            IsFixingIssues = false;
            IsReadyToAnalyze = false;

            // For each non-null tool, whether a saved result exists is looked up by its numeric ID
            // and passed to HideHomePageTools together with that ID.
            foreach (var TResult in itemCategoryView.Tools)
            {
                if (TResult == null) { continue; }

                ToolResultFromCache = UseSavedToolResult((int)TResult.ToolID);
                HideHomePageTools((int)TResult.ToolID, ToolResultFromCache);
            }
            // This is a direct cast, so itemCategoryView must really be a HomePageToolResult or an
            // InvalidCastException is thrown here, outside the try block.
            HomePageToolResult homePageTools = (HomePageToolResult)itemCategoryView;
            TotalItemsScanned = homePageTools.TotalScannedItems;

            // These six install flags start false and are set again below only when the matching
            // recommendation is counted.
            IsPrivacyGuardianInstalled = false;
            IsPrivacyGuardianFreeInstalled = false;
            IsMKInstalled = false;
            IsMKFreeInstalled = false;
            IsByePassFreeInstalled = false;
            IsByePassInstalled = false;


            StartTrialButtonVisible = false;

            // When the combined recommendation is enabled, the full-product flag is set only if
            // all three components are Registered; otherwise one recommendation is counted. When
            // it is disabled, the product is treated as full.
            if (EntitlementController.ShowSMUDRecommendation)
            {
                if (EntitlementController.ByePass.State == ComponentState.Registered &&
                    EntitlementController.PrivacyGuardian.State == ComponentState.Registered &&
                    EntitlementController.MalwareKiller.State == ComponentState.Registered)

                {
                    IsFullSMUDProduct = true;
                }
                else
                {
                    TotalRecommendations++;
                }
            }
            else
            {
                IsFullSMUDProduct = true;
            }

            // Each of these three component checks runs only when neither its Community ID nor its
            // regular ID has a saved result. It counts one recommendation when the component's
            // recommendation is enabled and its state is Registered.
            if (!UseSavedToolResult((int)ToolEnum.PrivacyGuardianCommunity) && !UseSavedToolResult((int)ToolEnum.PrivacyGuardian))
            {
                // The PrivacyGuardian check has an extra gate: it is skipped when
                // AppContext.IsPGShown is already true.
                if (!talnenia.Infrastructure.AppContext.IsPGShown)
                {
                    if (EntitlementController.ShowPGRecommendation && EntitlementController.PrivacyGuardian.State == ComponentState.Registered)
                    {
                        TotalRecommendations++;
                        IsPrivacyGuardianInstalled = true;

                        IsPrivacyGuardianFreeInstalled = false;
                    }
                }
            }


            if (!UseSavedToolResult((int)ToolEnum.MalwareKillerCommunity) && !UseSavedToolResult((int)ToolEnum.MalwareKiller))
            {
                if (EntitlementController.ShowMKRecommendation && EntitlementController.MalwareKiller.State == ComponentState.Registered)
                {
                    TotalRecommendations++;
                    IsMKInstalled = true;
                    IsMKFreeInstalled = false;
                }
            }

            if (!UseSavedToolResult((int)ToolEnum.ByePassCommunity) && !UseSavedToolResult((int)ToolEnum.ByePass))
            {


                if (EntitlementController.ShowBPRecommendation && EntitlementController.ByePass.State == ComponentState.Registered)
                {
                    TotalRecommendations++;
                    IsByePassInstalled = true;
                    IsByePassFreeInstalled = false;
                }
            }

            // The SystemShield block only hides its own recommendation when the shield is
            // available. A saved status result marks the AV definitions as up to date, which later
            // keeps the score from being forced to critical.
            if (EntitlementController.ShowSSRecommendation)
            {
                if (EntitlementController.SystemShield.IsAvailable)
                {
                    ShowSSRecommendation = false;

                    if (UseSavedToolResult((int)ToolEnum.SystemShieldStatus))
                    {
                        AVDefsUptodate = true;
                    }
                    // A saved multiple-AV result clears the conflict flag. Without one, the flag
                    // is set only when ListOfConflictingAVs is non-empty, and it is left unchanged
                    // when that list is empty.
                    if (UseSavedToolResult((int)ToolEnum.IsMultipleAVDetected))
                    {
                        MultipleAVsFound = false;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(ListOfConflictingAVs))
                        { MultipleAVsFound = true; }
                    }
                }
            }
            else
            {
                ShowSSRecommendation = false;
            }

            // Any exception in the tool blocks below is logged at low priority and skips the
            // remaining blocks. The state flags after the catch are then computed from whatever
            // counts were reached.
            try
            {
                ToolSelected(ToolEnum.InternetCleaner, false);

                if (((itemCategoryView.Tools[ToolEnum.InternetCleaner]) != null))
                {
                    InternetCleaner = (InternetCleanerToolResult)itemCategoryView.Tools[ToolEnum.InternetCleaner];
                    InternetCleaner.IsSelected = IsRepairAllowed;
                    // The cleaner is hidden unless an action is available, at least 5 MiB would be
                    // freed, and more than 20 items were found. For example, 30 items using 6 MiB
                    // are kept, while 15 items using 50 MiB are hidden. This branch can only clear
                    // IsInternetCleaner, never set it.
                    if (!(InternetCleaner.Action != ActionEnum.NoneAvailable &&
                                InternetCleaner.SpaceOccupied >= defaultRecommendedRecoveredSize) ||
                                !(InternetCleaner.ItemsFound > defaultRecommendedRecoveredItems))
                    {
                        IsInternetCleaner = false;
                    }
                    else
                    {

                        // A reset/delete request hides the cleaner for this pass and rebuilds the
                        // list of running browsers for the popup.
                        if (isResetDeleting)
                        {
                            bool chrome_Firefox_IE = false;

                            IsInternetCleaner = false;

                            // An existing collection is cleared through the dispatcher at
                            // Background priority rather than directly, because the collection
                            // belongs to the UI thread.
                            if (BrowsersItems == null)
                                BrowsersItems = new ObservableCollection<BrowserItem>();
                            else
                                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate { BrowsersItems.Clear(); }));

                            // Each running-browser flag adds one entry, with its display text
                            // taken from EncryptedStrings.
                            if (InternetCleaner.IsChromeRunning)
                                {
                                    chrome_Firefox_IE = true;
                                    AddBrowserItem(EncryptedStrings.Get(9262));
                                }

                            if(InternetCleaner.IsFirefoxRunning)
                                {
                                    chrome_Firefox_IE = true;
                                    AddBrowserItem(EncryptedStrings.Get(9292));
                                }

                            if (InternetCleaner.IsIERunning)
                                {
                                    chrome_Firefox_IE = true;
                                    AddBrowserItem(EncryptedStrings.Get(9310));
                                }

                            if (InternetCleaner.IsOperaRunning)
                                {
                                    chrome_Firefox_IE = true;
                                    AddBrowserItem(EncryptedStrings.Get(9348));
                                }

                            // The popup is built inside the dispatcher callback because WPF
                            // controls must be created on the UI thread. It is skipped entirely
                            // once the user has checked "don't prompt again".
                            if (!InternetJunkCannotCleanOverlayDontPromptAgainChecked)
                            {
                                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
                                {
                                    CloseBrowsers = new CloseBrowser();
                                    System.Windows.Controls.Primitives.Popup pop = new System.Windows.Controls.Primitives.Popup();
                                    pop.Child = CloseBrowsers;
                                    // The popup is placed at the centre of its own child, the
                                    // CloseBrowser control, and is then wrapped in an adapter so
                                    // it can be shown in a RadWindow.
                                    pop.PlacementTarget = CloseBrowsers;
                                    pop.Placement = System.Windows.Controls.Primitives.PlacementMode.Center;
                                    pop.FlowDirection = FlowDirection.LeftToRight;
                                    resetDeleteWindow = new FrameworkElementAdapters(pop);
                                    ShowPopup.DisplayContentInRadWindow(resetDeleteWindow, false);

                                }));
                            }
                            // The request is consumed whether or not the popup was shown, so it
                            // acts on only one pass.
                            isResetDeleting = false;
                        }
                    }
                    // The result is counted only if the flag is still true after the checks above;
                    // otherwise the tool is deselected and hidden.
                    if ((InternetCleaner?.ItemsFound > 0) && IsInternetCleaner)
                    {
                        // ToolSelected is attached only when no handler is present, so repeated
                        // passes do not stack duplicate handlers on the same result object.
                        if (InternetCleaner.OnItemSelection == null)
                        {
                            InternetCleaner.OnItemSelection += new ToolResultSelectionHandler(ToolSelected);
                        }

                        TotalProblems += InternetCleaner.ItemsFound;
                        totalHealthScore += InternetCleaner.HealthScore;
                        toolResultCount += 1;
                        noIssueCount += 1;
                    }
                    else
                    {
                        if (InternetCleaner != null) InternetCleaner.IsSelected = false;
                        IsInternetCleaner = false;

                    }

                }
                else
                {
                    IsInternetCleaner = false;
                }

                // The Windows cleaner follows the same 20-item and 5 MiB thresholds as the
                // internet cleaner, without the reset/delete branch.
                if (((itemCategoryView.Tools[ToolEnum.WindowsCleaner]) != null))
                {
                    WindowsCleaner = itemCategoryView.Tools[ToolEnum.WindowsCleaner];
                    WindowsCleaner.IsSelected = IsRepairAllowed;
                    if (!(WindowsCleaner.Action != ActionEnum.NoneAvailable &&
                                WindowsCleaner.SpaceOccupied >= defaultRecommendedRecoveredSize) ||
                                !(WindowsCleaner.ItemsFound > defaultRecommendedRecoveredItems))
                    {
                        IsWindowsCleaner = false;
                    }

                    if ((WindowsCleaner?.ItemsFound > 0) && IsWindowsCleaner)
                    {
                        if (WindowsCleaner.OnItemSelection == null)
                        {
                            WindowsCleaner.OnItemSelection += new ToolResultSelectionHandler(ToolSelected);
                        }

                        TotalProblems += WindowsCleaner.ItemsFound;
                        totalHealthScore += WindowsCleaner.HealthScore;
                        toolResultCount += 1;
                        noIssueCount += 1;
                    }
                    else
                    {
                        if (WindowsCleaner != null) WindowsCleaner.IsSelected = false;
                        IsWindowsCleaner = false;

                    }

                }
                else
                {
                    IsWindowsCleaner = false;
                }

                // The two cleaners together contribute at most 6 points. For example, health
                // scores of 4 and 5 sum to 9, but only 6 is added.
                if (totalHealthScore > 6)
                {
                    toolResultHealthScore += 6;
                }
                else
                {
                    toolResultHealthScore += totalHealthScore;
                }

                // Registry results are used only when the entitlement allows registry cleanup, and
                // their health score is added without a cap.
                if (((itemCategoryView.Tools[ToolEnum.RegistryCleanup]) != null) && EntitlementController.IsRegistryCleanup)
                {
                    RegCleaner = itemCategoryView.Tools[ToolEnum.RegistryCleanup];
                    RegCleaner.IsSelected = IsRepairAllowed;

                    // Registry findings are rejected when no action is available or when nothing
                    // was found; unlike the cleaners, there is no size or count threshold.
                    if ((RegCleaner.Action == ActionEnum.NoneAvailable) ||
                        (RegCleaner.ItemsFound == 0))
                    {
                        IsRegistryTuner = false;
                    }
                    if ((RegCleaner?.ItemsFound > 0) && IsRegistryTuner)
                    {
                        if (RegCleaner.OnItemSelection == null)
                        {
                            RegCleaner.OnItemSelection += new ToolResultSelectionHandler(ToolSelected);
                        }

                        TotalProblems += RegCleaner.ItemsFound;
                        toolResultHealthScore += RegCleaner.HealthScore;
                        toolResultCount += 1;
                        noIssueCount += 1;
                    }
                    else
                    {
                        if (RegCleaner != null) RegCleaner.IsSelected = false;
                        IsRegistryTuner = false;
                    }

                }

                else
                {
                    IsRegistryTuner = false;
                }

                if (((itemCategoryView.Tools[ToolEnum.StartupOptimizer]) != null))
                {
                    StartupOptimizer = (StartupOptimizerToolResult)itemCategoryView.Tools[ToolEnum.StartupOptimizer];

                    // Startup results are processed only if one of the two startup flags is
                    // already true from earlier; this block can clear those flags but never turn
                    // on IsStartupOptimizer.
                    if ((StartupOptimizer?.ItemsFound > 0) && (IsStartupOptimizer || IsStartupOptimizerRecommendation))
                    {
                        StartupOptimizer.IsSelected = IsRepairAllowed;
                        if (StartupOptimizer.OnItemSelection == null)
                        {
                            StartupOptimizer.OnItemSelection += new ToolResultSelectionHandler(ToolSelected);
                        }

                        // Startup findings add recommendations only. They never change
                        // TotalProblems or the health score.
                        if (StartupOptimizer?.Categories?.Count > 0)
                        {
                            TCategory startUpItemRun = null;
                            TCategory startUpItemDelay = null;
                            int RunStartupIssue = 0;
                            int DelayStartupIssue = 0;

                            // Enabled items are counted separately in the AutoLaunch and
                            // DelayAutoLaunch categories; items whose Enabled value is null or
                            // false are ignored.
                            foreach (TCategory cat in StartupOptimizer.Categories)
                            {
                                if (cat.Category == TUDCategory.AutoLaunch && cat.Items.Count > 0)
                                {
                                    foreach (StartupItemBase item in cat.Items)
                                    {
                                        if (item.Enabled != null && item.Enabled.Value == true)
                                            RunStartupIssue++;
                                    }

                                    // The counters accumulate across every category of the same
                                    // kind, and the last matching category with a positive running
                                    // total is kept.
                                    if (RunStartupIssue > 0)
                                        startUpItemRun = cat;
                                }
                                else if (cat.Category == TUDCategory.DelayAutoLaunch && cat.Items.Count > 0)
                                {
                                    foreach (StartupItemBase item in cat.Items)
                                    {
                                        if (item.Enabled != null && item.Enabled.Value == true)
                                            DelayStartupIssue++;
                                    }

                                    if (DelayStartupIssue > 0)
                                        startUpItemDelay = cat;
                                }
                            }

                            // Example: an AutoLaunch category with 3 items, 2 of them enabled,
                            // gives RunStartupIssue = 2 and, if IsStartupOptimizer was true, one
                            // recommendation.
                            StartupOptimizerIssueCount = RunStartupIssue;
                            if (startUpItemRun != null && RunStartupIssue > 0 && IsStartupOptimizer)
                            {
                                StartupOptimizer.IsSelected = false;
                                IsStartupOptimizer = true;
                                TotalRecommendations++;
                            }
                            else
                            {
                                IsStartupOptimizer = false;
                            }

                            StartupOptimizerPotentialIssueCount = DelayStartupIssue;
                            // The delayed-start recommendation is raised while it is not already
                            // shown and no saved result exists for that setting; once shown, it
                            // stays and is counted on each pass that still finds the items.
                            if (startUpItemDelay != null && DelayStartupIssue > 0 && !IsStartupOptimizerRecommendation)
                            {
                                if (!UseSavedToolResult(8050))
                                {
                                    StartupOptimizer.IsSelected = false;
                                    IsStartupOptimizerRecommendation = true;
                                    TotalRecommendations++;
                                }
                            }
                            else if (startUpItemDelay != null && DelayStartupIssue > 0)
                            {
                                TotalRecommendations++;
                            }
                            else
                            {

                                IsStartupOptimizerRecommendation = false;
                            }
                        }
                        else
                        {
                            IsStartupOptimizer = false;
                            IsStartupOptimizerRecommendation = false;
                        }
                    }
                    else
                    {
                        IsStartupOptimizer = false;
                        IsStartupOptimizerRecommendation = false;
                    }
                    // Whatever the branches above set, the startup result always ends this block
                    // deselected.
                    if (StartupOptimizer != null) StartupOptimizer.IsSelected = false;
                }
                else
                {
                    IsStartupOptimizer = false;
                    IsStartupOptimizerRecommendation = false;
                }

                // The security optimizer flag is taken from the entitlement on each pass and then
                // narrowed by the result below.
                IsSecurityOptimizer = EntitlementController.IsSecurityOptimizer;
                if (IsSecurityOptimizer)
                {
                    if (((itemCategoryView.Tools[ToolEnum.SecurityOptimizer]) != null))
                    {
                        SecurityOptimizer = (SecurityOptimizerToolResult)itemCategoryView.Tools[ToolEnum.SecurityOptimizer];

                        // The null check comes first, so a failed cast result hides the tool
                        // instead of throwing.
                        if (SecurityOptimizer == null || SecurityOptimizer.Action == ActionEnum.NoneAvailable || SecurityOptimizer.ItemsFound == 0)
                        {
                            IsSecurityOptimizer = false;
                        }

                        if ((SecurityOptimizer?.ItemsFound > 0) && IsSecurityOptimizer)
                        {
                            SecurityOptimizer.IsSelected = IsRepairAllowed;
                            if (SecurityOptimizer.OnItemSelection == null)
                            {
                                SecurityOptimizer.OnItemSelection += new ToolResultSelectionHandler(ToolSelected);
                            }

                            // A security finding counts only as a recommendation, never as a
                            // problem, and the result is deselected at the end of the block.
                            TotalRecommendations++;
                        }
                        else
                        {
                            IsSecurityOptimizer = false;
                        }
                        if (SecurityOptimizer != null) SecurityOptimizer.IsSelected = false;
                    }
                    else
                    {
                        IsSecurityOptimizer = false;
                    }
                }

                // Stored credentials are read only while the ByePass component is not Registered.
                // Only their count is exposed; they add no problem, recommendation or score.
                if ((((itemCategoryView.Tools[ToolEnum.CredentialsCleanup]) != null)) && !(EntitlementController.ByePass.State == ComponentState.Registered))
                {
                    StoredPasswords = (StoredPasswordsToolResult)itemCategoryView.Tools[ToolEnum.CredentialsCleanup];
                    if (StoredPasswords != null)
                    {
                        StoredPasswords.IsSelected = false;
                        if (StoredPasswords.OnItemSelection == null)
                        {
                            StoredPasswords.OnItemSelection += new ToolResultSelectionHandler(ToolSelected);
                        }

                        StoredPasswordsCount = StoredPasswords.StoredPasswords;
                    }
                    if (StoredPasswords != null) StoredPasswords.IsSelected = false;
                }

                if (((itemCategoryView.Tools[ToolEnum.MemoryDefrag]) != null))
                {
                    MemoryDefrag = (MemoryDefragToolResult)itemCategoryView.Tools[ToolEnum.MemoryDefrag];
                    MemoryDefrag.IsSelected = IsRepairAllowed;
                    // Memory is counted as one problem when the load is above 50 and no
                    // recovered-memory text exists yet. For example, a load of 72 with an empty
                    // RecoveredMemoryFmt qualifies, provided IsMemoryDefrag is still true and
                    // switchPackage is false.
                    if (((MemoryDefrag.MemoryLoad > 50) && string.IsNullOrEmpty(MemoryDefrag.RecoveredMemoryFmt)) && IsMemoryDefrag && !switchPackage)
                    {
                        if (MemoryDefrag.OnItemSelection == null)
                        {
                            MemoryDefrag.OnItemSelection += new ToolResultSelectionHandler(ToolSelected);
                        }

                        TotalProblems++;
                        toolResultHealthScore += MemoryDefrag.HealthScore;
                        noIssueCount += 1;
                        // The memory result text is cleared while a problem is pending.
                        MemoryDefragToolResult = "";
                        // For OEM installs or when the upgrade button is shown, the problem is
                        // still counted but the tool is left unselected.
                        if (EntitlementController.SystemMechanic.State == ComponentState.OEM || ShowUpgradeButton)
                        {
                            MemoryDefrag.IsSelected = false;
                        }
                    }
                    else
                    {
                        if (MemoryDefrag != null) MemoryDefrag.IsSelected = false;
                        IsMemoryDefrag = false;

                    }

                }

                else
                {
                    IsMemoryDefrag = false;
                }

                if (((itemCategoryView.Tools[ToolEnum.DiskDefrag]) != null))
                {
                    DiskDefrag = (DiskDefragToolResult)itemCategoryView.Tools[ToolEnum.DiskDefrag];
                    if (DiskDefrag != null)
                    {
                        DiskDefrag.IsSelected = IsRepairAllowed;
                    }

                    // Only the first disk item is inspected. This block depends on IsDiskDefrag
                    // being true, and that flag is reset to false at the start of the method.
                    if (((DiskDefrag?.Items?.Count) > 0) && IsDiskDefrag)
                    {
                        DiskDefragItem diskItem = (DiskDefragItem)DiskDefrag.Items[0];

                        // An Overdue value that is null, -1 or positive counts as a problem; 0 or
                        // any other negative value hides the tool.
                        if (diskItem.Overdue == null || (diskItem.Overdue == -1 || diskItem.Overdue > 0))
                        {


                            DiskDefrag.IsSelected = IsRepairAllowed;
                            if (DiskDefrag.OnItemSelection == null)
                            {
                                DiskDefrag.OnItemSelection += new ToolResultSelectionHandler(ToolSelected);
                            }

                            TotalProblems++;
                            toolResultHealthScore += DiskDefrag.HealthScore;
                            toolResultCount += 1;
                            noIssueCount += 1;
                        }
                        else
                        {
                            DiskDefrag.IsSelected = false;
                            IsDiskDefrag = false;
                        }

                    }
                    else
                    {
                        if (DiskDefrag != null) DiskDefrag.IsSelected = false;
                        IsDiskDefrag = false;

                    }

                }

                else
                {
                    IsDiskDefrag = false;
                }
                // NetworkBooster
                IsNetBooster = false;
                if (((itemCategoryView.Tools[ToolEnum.RepairBrokenInternet]) != null))
                {
                    RepairConnection = (ConnectionRepairToolResult)itemCategoryView.Tools[ToolEnum.RepairBrokenInternet];


                    if (RepairConnection != null && IsRepairBrokenInternet)
                    {
                        RepairConnection.IsSelected = IsRepairAllowed;

                        // A fresh, separate analysis is run with Analyze(false) rather than
                        // trusting the stored result, so this block can be slow.
                        ConnectionRepairToolResult repairBrokenInternetResult = (ConnectionRepairToolResult)new ToolModelBase(ToolEnum.RepairBrokenInternet, EncryptedStrings.Get(1384)).Analyze(false);
                        // Both checks must agree: the fresh result must report no connection and
                        // CommonUtil.IsInternetAvailable must return false before a problem is
                        // counted. If either finds a connection, the tool is hidden.
                        if (repairBrokenInternetResult != null && !repairBrokenInternetResult.ConnectionAvailable && !talnenia.Common.CommonUtil.IsInternetAvailable())
                        {
                            if (RepairConnection.OnItemSelection == null)
                            {
                                RepairConnection.OnItemSelection += new ToolResultSelectionHandler(ToolSelected);
                            }


                            // A connection problem adds to the score and problem count but not to
                            // toolResultCount.
                            toolResultHealthScore += RepairConnection.HealthScore;
                            noIssueCount += 1;





                            TotalProblems++;

                            if (EntitlementController.SystemMechanic.State == ComponentState.OEM || ShowUpgradeButton)
                            {
                                RepairConnection.IsSelected = false;
                            }

                        }
                        else
                        {
                            RepairConnection.IsSelected = false;
                            IsRepairBrokenInternet = false;
                        }
                    }
                    else
                    {
                        if (RepairConnection != null) RepairConnection.IsSelected = false;
                        IsRepairBrokenInternet = false;

                    }


                }
                else
                {
                    IsRepairBrokenInternet = false;
                }
            }
            catch (Exception ex)
            {
                // The log message is the current method name followed by text from
                // EncryptedStrings; the exception is swallowed and the pass carries on.
                Logging.Log(CommonUtil.GetCurrentMethodName() + EncryptedStrings.Get(9224), ex, Category.Exception, Priority.Low, true);
            }

            IsUnknownState = false;
            // With no problems, every repair action and both cleaner flags are turned off.
            // Otherwise, repairing all is offered only when the entitlement allows repair.
            if (TotalProblems == 0)
            {
                IsInternetCleaner = false;
                IsWindowsCleaner = false;
                IsRepairAll = false;
                IsRepairSelected = false;
                IsFixNow = false;
            }
            else
                IsRepairAll = EntitlementController.Repair;

            // Each of these three settings is shown as enabled by default. Only when no saved
            // result exists is the real setting read, and a disabled setting adds one
            // recommendation.
            IsActiveCareEnabled = true;
            if (!UseSavedToolResult((int)ToolEnum.ActiveCare))
            {
                IsActiveCareEnabled = ActiveCareVM.IsActiveCareSettingEnabled();
                if (!IsActiveCareEnabled)
                    TotalRecommendations++;
            }
            IsOptiCoreEnabled = true;
            IsRAMJetEnabled = true;

            if (!UseSavedToolResult((int)ToolEnum.OptiCore))
            {
                if (!AppMessangerModel.IsOptiCoreEnabled)
                {
                    IsOptiCoreEnabled = false;
                    TotalRecommendations++;
                }
            }

            if (!UseSavedToolResult((int)ToolEnum.RAMJet))
            {
                if (!AppMessangerModel.IsRamJetEnabled)
                {
                    IsRAMJetEnabled = false;
                    TotalRecommendations++;
                }
            }
            else if (toolResultCount == 0 && EntitlementController.SystemMechanic.State == ComponentState.OEM)
            {
                // On OEM with no counted results, an expired service offers reactivation;
                // otherwise a free upgrade is offered.
                if (EntitlementController.IsServiceExpired)
                {
                    IsFreeToUpgrade = false;
                    IsReactivateNow = true;
                }
                else
                {
                    IsFreeToUpgrade = true;
                    IsReactivateNow = false;
                }
            }
            else if (toolResultCount > 0 && EntitlementController.IsServiceExpired && EntitlementController.Repair)
            {
                IsFreeToUpgrade = false;
                IsRepairSelected = true;
                IsRepairAll = false;
                IsReactivateNow = false;
            }

            // Licensed protection with out-of-date definitions overrides the summed score with 14,
            // which is the Critical band, and adds one problem.
            if (EntitlementController.SystemShield.IsLicensed && !AVDefsUptodate)
            {
                toolResultHealthScore = 14;
                TotalProblems++;
            }

            // The lambda captures toolResultCount, which no longer changes after this point, so
            // the dispatcher later receives this pass's final value.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate { ShowPopup.ConditionalShow(toolResultCount); }));
            IsReadyToAnalyze = true;
            // All state flags are cleared first, so exactly one of them ends up true on each pass.
            IsGoodState = false;
            IsLowState = false;
            IsFairState = false;
            IsCriticalState = false;
            IsTrialUnknownState = false;
            IsUnknownState = false;
            IsUnavailableState = false;
            // Keyless entitlement takes priority over trial entitlement, and both override the
            // score bands.
            if (EntitlementController.IsKeylessState)
            {
                IsUnavailableState = true;
            }
            else if (EntitlementController.IsTrialState)
            {
                IsTrialUnknownState = true;
            }
            else
            {
                // The four bands cover every possible value, so one band always applies. For
                // example, a score of 9 is Fair, 10 is Low, and a negative score would be Good.
                if (toolResultHealthScore <= 5)
                {
                    IsGoodState = true;
                }
                else if (toolResultHealthScore <= 9)
                {
                    IsFairState = true;
                }
                else if (toolResultHealthScore <= 13)
                {
                    IsLowState = true;
                }
                else if (toolResultHealthScore >= 14)
                {
                    IsCriticalState = true;
                }
            }
            // Summary texts are built only after every count and flag for this pass is final, and
            // only then is the re-entry guard released.
            InitSummaryTexts();
            isDisplayingResult = false;
        }
    }
}
