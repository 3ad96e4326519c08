/*
 * The view-state half of the dashboard view model. It holds the bindable properties that drive the
 * issue and recommendation tab, the status text and images, the progress indicators, the hint
 * popup and the command objects the view binds to. Several setters have side effects: the
 * issue-tab setter works out the header text and the recommendation flag, the progress setter
 * clears the repair-completed state and refreshes CanAnalyze, and the analyzing setter mirrors
 * into multi-progress. Some getters mix their stored flag with TotalProblems and other live state.
 * ProblemsViewModel has to run to create the commands and subscribe to events.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using SMCommon;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Security;
using System.Windows;
using System.Windows.Input;
using talnenia.Common;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using SystemMechanic.Common;
using Cursors = System.Windows.Input.Cursors;
using talnenia.SDK;
using System.Windows.Controls;
using System.Timers;

namespace SystemMechanic.Dashboard
{
    public partial class OverviewViewModel : BindableBase
    {
        /// <summary>
        /// Changed only through the IsIssueTabVisible setter, which also refreshes
        /// IssueTabHeaderText and IsRecommendationVisible.
        /// </summary>
        private bool isIssueTabVisible;
        private bool isRecommendationVisible;
        private string issueTabHeaderText;
        private int selectedTabIndex;
        private int selectedScanTabIndex;
        private int startupOptimizerIssueCount;
        private int storedPasswordsCount;
        private int startupOptimizerPotentialIssueCount;
        private string statusText;
        private string statusTextColor;
        private string statusBackGroundImagePath;
        private string boostStatusHeading;
        private string statusGaugeImagePath;
        private bool isProgressVisible;
        private bool isMultiProgressVisible;
        private bool isAnalyzing;
        private bool isReadyToAnalyze;
        private bool repairPending;
        private bool isRepairCompleted;
        private bool isFirstTimeUse;
        private bool isTabControlVisible;
        private string actionText;
        private ActiveCareViewModel activeCareVM;
        private string reactivateText;
        /// <summary>
        /// Backs the Tools property, not a property named after the field.
        /// </summary>
        private ObservableCollection<ToolModelBase> problems;
        private HomePageTool homePageTool;
        private string hintContent;
        private bool hintsVisible;
        /// <summary>
        /// RepairCmd, FixNowCmd and ActivateNowCmd back the plain properties at the end of the
        /// class and are filled in by ProblemsViewModel.
        /// </summary>
        private ICommand RepairCmd;
        private ICommand FixNowCmd;
        private ICommand ActivateNowCmd;

        public bool IsIssueTabVisible
        {
            get { return isIssueTabVisible; }
            // Stores the value as given, then works out the header and recommendation flag from
            // TotalProblems and TotalRecommendations. With 3 problems and 2 recommendations the
            // header is Issues and recommendations show. With 0 and 2 the header is
            // Recommendations and they stay hidden. With 0 and 0 the header keeps its old text.
            private set
            {
                isIssueTabVisible = value;
                // Resetting first means the flag ends up true only when both counts are above
                // zero.
                IsRecommendationVisible = false;
                if (TotalProblems > 0)
                {
                    IssueTabHeaderText = Resources.Issues;
                    if (TotalRecommendations > 0)
                    {
                        IsRecommendationVisible = true;
                    }
                }
                else
                {
                    if (TotalRecommendations > 0)
                    {
                        IssueTabHeaderText = Resources.Recommendations;
                    }
                }
                // Raised directly rather than through SetProperty, so bindings refresh even when
                // the flag itself did not change but the derived header did.
                OnPropertyChanged(() => IsIssueTabVisible);
            }
        }

        public bool IsRecommendationVisible
        {
            get { return isRecommendationVisible; }
            private set
            {
                SetProperty(ref isRecommendationVisible, value, () => IsRecommendationVisible);
            }
        }

        public string IssueTabHeaderText
        {
            get { return issueTabHeaderText; }
            private set
            {
                SetProperty(ref issueTabHeaderText, value, () => IssueTabHeaderText);
            }
        }

        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set { SetProperty(ref selectedTabIndex, value, () => SelectedTabIndex); }
        }

        public int SelectedScanTabIndex
        {
            get { return selectedScanTabIndex; }
            private set { SetProperty(ref selectedScanTabIndex, value, () => SelectedScanTabIndex); }
        }

        /// <summary>
        /// Number of Program to optimize
        /// </summary>
        public int StartupOptimizerIssueCount
        {
            get { return startupOptimizerIssueCount; }
            private set 
            {
                // Negative counts are stored as zero, so -2 becomes 0 before SetProperty runs.
                if (value < 0)
                    value = 0;
                SetProperty(ref startupOptimizerIssueCount, value, () => StartupOptimizerIssueCount);
            }
        }

        /// <summary>
        /// Get the Number of Stored Passwords
        /// </summary>
        public int StoredPasswordsCount
        {
            get { return storedPasswordsCount; }
            private set
            {
                // Same clamp to zero as the issue count.
                if (value < 0)
                    value = 0;
                SetProperty(ref storedPasswordsCount, value, () => StoredPasswordsCount);
            }
        }
        /// <summary>
        /// Number of Potential Programs to optimize
        /// </summary>
        public int StartupOptimizerPotentialIssueCount
        {
            get { return startupOptimizerPotentialIssueCount; }
            private set 
            {
                // Same clamp to zero as the other counts.
                if (value < 0)
                    value = 0;
                SetProperty(ref startupOptimizerPotentialIssueCount, value, () => StartupOptimizerPotentialIssueCount); 
            }
        }

        public string StatusText
        {
            get { return statusText; }
            private set { SetProperty(ref statusText, value, () => StatusText); }
        }

        public string StatusTextColor
        {
            get { return statusTextColor; }
            private set { SetProperty(ref statusTextColor, value, () => StatusTextColor); }
        }

        public string StatusBackgroundImagePath
        {
            get { return statusBackGroundImagePath; }
            private set { SetProperty(ref statusBackGroundImagePath, value, () => StatusBackgroundImagePath); }
        }

        public string BoostStatusHeading
        {
            get { return boostStatusHeading; }
            private set { SetProperty(ref boostStatusHeading, value, () => BoostStatusHeading); }
        }

        public string StatusGaugeImagePath
        {
            get { return statusGaugeImagePath; }
            private set { SetProperty(ref statusGaugeImagePath, value, () => StatusGaugeImagePath); }
        }

        public bool IsProgressVisible
        {
            get { return isProgressVisible; }
            set
            {
                // Starting progress clears the completed state, so a finished-repair display does
                // not linger during a new run; hiding progress leaves it alone.
                if (value)
                    IsRepairCompleted = false;

                SetProperty(ref isProgressVisible, value, () => IsProgressVisible);

                // CanAnalyze has no setter and is worked out from this flag, so its change notice
                // has to be raised here or controls bound to it would go stale.
                OnPropertyChanged(() => CanAnalyze);
            }
        }

        public bool IsMultiProgressVisible
        {
            get { return isMultiProgressVisible; }
            set { SetProperty(ref isMultiProgressVisible, value, () => IsMultiProgressVisible); }
        }

        public bool IsAnalyzing
        {
            get => isAnalyzing;
            set
            {
                SetProperty(ref isAnalyzing, value, () => IsAnalyzing);
                // Every assignment to IsAnalyzing copies into IsMultiProgressVisible; setting that
                // property directly later can make the two differ.
                IsMultiProgressVisible = value;
            }
        }

        public bool IsReadyToAnalyze
        {
            // The stored flag is only one input. With isReadyToAnalyze true but TotalProblems at
            // 1, the getter returns false. Changes to TotalProblems, repairPending or
            // StartTrialButtonVisible do not raise a notice for this property from here.
            get { return isReadyToAnalyze && TotalProblems == 0 && !repairPending && !StartTrialButtonVisible; }
            set { SetProperty(ref isReadyToAnalyze, value, () => IsReadyToAnalyze); }
        }

        public bool CanAnalyze
        {
            // True only while no progress is shown; kept in sync by the notice in the
            // IsProgressVisible setter.
            get { return !IsProgressVisible; }
        }

        public bool IsRepairCompleted
        {
            // Reports completion only when no problems remain, so a stored true with TotalProblems
            // at 2 reads as false.
            get { return isRepairCompleted && TotalProblems == 0; }
            set { SetProperty(ref isRepairCompleted, value, () => IsRepairCompleted); }
        }

        public bool IsFirstTimeUse
        {
            get { return isFirstTimeUse; }
            set { SetProperty(ref isFirstTimeUse, value, () => this.IsFirstTimeUse); }
        }

        public bool IsTabControlVisible
        {
            get { return isTabControlVisible; }
            set { SetProperty(ref isTabControlVisible, value, () => IsTabControlVisible); }
        }

        public string ActionText
        {
            get { return actionText; }
            set { SetProperty(ref actionText, value, () => ActionText); }
        }

        public ActiveCareViewModel ActiveCareVM
        {
            get { return activeCareVM; }
            set { SetProperty(ref activeCareVM, value, () => ActiveCareVM); }
        }

        public string ReactivateText
        {
            get { return reactivateText; }
            set { SetProperty(ref reactivateText, value, () => ReactivateText); }
        }

        public ObservableCollection<ToolModelBase> Tools
        {
            get { return problems; }
            // Replacing the whole collection notifies the view. Items added to the existing
            // collection notify through the collection itself.
            set { SetProperty(ref problems, value, () => Tools); }
        }

        public HomePageTool HomePageTool
        {
            get { return homePageTool; }
            set { SetProperty(ref homePageTool, value, () => HomePageTool ); }
        }

        public string HintContent
        {
            get { return hintContent; }
            set
            {
                // The call that follows uses Application.Current.Dispatcher, so this setter
                // expects a running WPF application.
                SetProperty(ref hintContent, value, () => HintContent);
                // if a hint is being set - I need to wait until all UI rebind and then attach Popup
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(this.SetHintToAttach));
            }
        }
        public bool HintsVisible
        {
            get { return hintsVisible; }
            // Sets the field without any change notice; RaiseHintsVisibleChanged, called from
            // SetHintToAttach, is what tells the view.
            set { hintsVisible = value; }
        }

        /// <summary>Runs once the view has rebound to a new hint: the hint's visibility is read again.</summary>
        private void SetHintToAttach()
        {
            RaiseHintsVisibleChanged();
        }

        /// <summary>
        /// Despite the name, this is a method, not a constructor. It creates every command and the
        /// ServiceExpiry instance and subscribes to aggregator events. It must run before the view
        /// binds to these commands, and _eventAggregator must already be set. Calling it twice would
        /// subscribe the handlers again.
        /// </summary>
        public void ProblemsViewModel()
        {
            // Each DelegateCommand is built without a can-execute delegate, so every command here
            // reports that it can always run.
            RepairCommand = new DelegateCommand(RepairClick);
            HideOKCommand = new DelegateCommand(HideOKClick);
            HideCancelCommand = new DelegateCommand(HideCancelClick);
            FixNowCommand = new DelegateCommand(FixNowClick);
            ActivateNowCommand = new DelegateCommand(ActivateNowClick);
            ReactivateNowCommand = new DelegateCommand(ReactivateNowClick);
            AddTimeCommand = new DelegateCommand(AddTimeClick);
            StartTrialButtonCommand = new DelegateCommand(StartTrialClick);
            RepairToolCommand = new DelegateCommand(RepairToolClick);
            DontRepairToolCommand = new DelegateCommand(DontRepairToolClick);
            SummaryCloseCommand = new DelegateCommand(SummaryCloseClick);
            // These generic commands take a nullable command parameter from the view, so the
            // handlers receive null when the binding supplies none.
            RepairSelectedToolCommand = new DelegateCommand<ToolEnum?>(RepairSelectedTool);
            StartWizardCommand = new DelegateCommand<ToolEnum?>(StartToolWizard);
            StartupOptimizerWizardCommand = new DelegateCommand<int?>(this.StartupOptimizerWizard);
            DeceptorRemoverCommand = new DelegateCommand<int?>(this.DeceptorRemoverWizard);
            ActiveCareViewCommand = new DelegateCommand(this.ActiveCareView);
            LiveBoostViewCommand = new DelegateCommand(this.LiveBoostView);
            // Part of the same batch of command setup as the lines above it, ahead of the event
            // subscriptions that follow.
            InternetJunkCannotCleanOverlayOKButtonCommand = new DelegateCommand(this.InternetJunkCannotCleanOverlayOKButtonClick);
            HistoryCommand = new DelegateCommand(HistoryCommandClick);
            PrivacyShieldWizardCommand = new DelegateCommand(PrivacyShieldWizardCommandClick);
            PCStatusCommand = new DelegateCommand(PCStatusCommandClick);
            InstallSystemShieldCommand = new DelegateCommand(InstallSSClick);
            LearnAboutAVCommand = new DelegateCommand(LearnAboutAVClick);
            DisableRTPMoreInfoCommand = new DelegateCommand(DisableRTPMoreInfoClick);
            UpdateAVDefsCommand = new DelegateCommand(UpdateAVDefsClick);
            NavToAVScreenCommand = new DelegateCommand(NavToAVScreenClick);
            LicenseAbusedOKCommand = new DelegateCommand(LicenseAbusedOKClick);
            QuickScanCommand = new DelegateCommand(QuickScanClick);
            DeepScanCommand = new DelegateCommand(DeepScanClick);
            // Shares AddTimeClick with AddTimeCommand, so both bindings do the same thing.
            UpgradeTimeCommand = new DelegateCommand(AddTimeClick);
            OpenPrivacyGuardianViewCommand = new DelegateCommand(this.OpenPrivacyGuardianViewClick);
            OpenByPasssViewCommand = new DelegateCommand(this.OpenByPasssViewClick);
            OpenMKViewCommand = new DelegateCommand(this.OpenMKViewClick);
            PurchaseSMUDCommand = new DelegateCommand(this.PurchaseSMUDClick);
            OpenProductComparisonPageCommand = new DelegateCommand(this.OpenProductComparisonPageClick);
            // A new ServiceExpiryInfo is created on each call, replacing any earlier instance.
            ServiceExpiry = new ServiceExpiryInfo();
            // Prism Subscribe with only an action runs the handler on the publisher's thread, so
            // AnalyzeSelectedTool, OnAppClosing and HideHintsEventHandler may be called off the UI
            // thread.
            _eventAggregator.GetEvent<ReanalyzeSelectedToolEvent>().Subscribe(AnalyzeSelectedTool);
            _eventAggregator.GetEvent<AppClosingEvent>().Subscribe(OnAppClosing);
            _eventAggregator.GetEvent<HideHintsEvent>().Subscribe(HideHintsEventHandler);
            
        }
        public ICommand RepairCommand
        {
            // A plain get and set with no change notice; assigning a new command after the view
            // has bound will not reach the view.
            get { return RepairCmd; }
            set { RepairCmd = value; }
        }

        
        public ICommand FixNowCommand
        {
            // Like RepairCommand, this raises no change notice, so the command has to be set
            // before binding.
            get { return FixNowCmd; }
            set { FixNowCmd = value; }
        }

        public ICommand ActivateNowCommand
        {
            // Same pattern as FixNowCommand: set once in ProblemsViewModel and read by the view.
            get { return ActivateNowCmd; }
            set { ActivateNowCmd = value; }
        }
    }
}
