/*
 * Backs the privacy dashboard screen. It turns engine state into a 0 to 100 privacy score, maps
 * that score to one of six status flags, and exposes counts, lists and commands for binding. The
 * constructor subscribes to Prism events, engine events and tutorial events, builds the commands,
 * loads the removal history and applies the current entitlement. Selecting the dashboard checks
 * the entitlement and then runs a scan on a pool thread, which recomputes the status and refreshes
 * the counts. Maximize first checks for open browsers. If none are open, it runs the engine's
 * maximize, cleans the browsers, rescans and raises change notifications for the computed
 * properties on the UI dispatcher. Tutorial step changes open the screen that matches each step.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using talnenia.Common;
using talnenia.Common.Settings;
using UserData = talnenia.Common.Settings.UserData;
using ToolData = talnenia.Common.Settings.ToolData;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Utils;
using talnenia.Resources;
using talnenia.SDKModels;
using SM.Models.TalneniaPopularWebsites;
using Microsoft.Practices.Prism.Logging;
using Newtonsoft.Json;
using SystemMechanic.Common;
using SystemMechanic.Dashboard;
using AppContext = talnenia.Infrastructure.AppContext;
using Resources = talnenia.Resources.Resources;


namespace SM.PrivacyGuardian.ViewModels
{
    /// <summary>
    /// Exported to MEF as a shared part, so each import of this type from a container gets the same
    /// instance, and the event subscriptions made in its constructor last as long as that instance.
    /// </summary>
    [Export( typeof( PGDashboardViewModel ) )]
    [PartCreationPolicy( System.ComponentModel.Composition.CreationPolicy.Shared )]
    public class PGDashboardViewModel : SMCommon.BindableBase
    {
        /// <summary>
        /// Used for two jobs: subscribing to events in the constructor, and fetching the event
        /// object that each navigation passes into its ViewContext.
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Set only in OnEntitlementUpdate. CalculateScore reads it to decide CanMaximizePrivacy.
        /// </summary>
        private bool _hasFullAccess;
        private bool _hasReadOnlyAccess;
        private bool _noCookiesRemovedChanges;
        private bool _noFingerprintChanges;
        private bool _noTrackingBlocked;
        /// <summary>
        /// Together with the next five flags this holds the current status. Once SetPGStatus has
        /// run, exactly one of the six is true.
        /// </summary>
        private bool _pGStatusGood;
        private bool _pGStatusFair;
        private bool _pGStatusLow;
        private bool _pGStatusCritical;
        private bool _pGStatusUnknown;
        private bool _pGStatusTrial;
        /// <summary>
        /// Stays null until CheckOpenBrowsers finds an open browser it can name. After that it is
        /// cleared and reused in place on later checks.
        /// </summary>
        private List<string> _openBrowserList;
        private AlertButton _dashboardAlertButton;
        private AlertButton _browsersAlertButton;
        private AlertButton _tracksAlertButton;
        private AlertButton _privateSearchAlertButton;
        private AlertButton _historyAlertButton;
        private bool _trackingDetection;
        private string _unprotectedBrowsersCountTxt;
        /// <summary>
        /// History rows for this tool, in reverse table order. PopulateCookiesRemovedList rebuilds
        /// it.
        /// </summary>
        private List<RemovedCookie> _removedCookies;
        private ScheduleStatus _scheduleStatus;
        private bool _unprotectedBrowsersSet;
        private bool _cookiesWhitelistSet;
        private string _cookiesWhitelistCountTxt;
        private string _totalAttemptsBlockedCount;
        private string _totalCookiesCount;
        private object _fingerPrints;
        private bool _isProcessing;
        /// <summary>
        /// Starts true and is overwritten by each call to CalculateScore.
        /// </summary>
        private bool _canMaximizePrivacy = true;
        private int _selectedTabIndex;
        private global::SystemMechanic.Common.ServiceExpiryInfo _serviceExpiry;
        private bool _privacyShieldSupported;
        private bool _isAttentionDialogVisible;
        private bool _isPrivacyItemsListVisible;

        #region Command Construction
        public ICommand NavToPrivacyGuardianBrowserScreenCommand { get; set; }
        public ICommand NavToPrivacyGuardianTracksScreenCommand { get; set; }
        public ICommand NavToPrivacyGuardianDashboardScreenCommand { get; set; }
        public ICommand NavToPrivacyGuardianPrivateSearchScreenCommand { get; set; }
        public ICommand NavToPrivacyGuardianReportsScreenCommand { get; set; }
        public ICommand NavToPrivacyShieldScreenCommand { get; set; }
        public ICommand OptionsButtonCommand { get; set; }
        public ICommand BrowsersButtonCommand { get; set; }
        public ICommand CookieScheduleButtonCommand { get; set; }
        public ICommand PrivacyShieldButtonCommand { get; set; }
        public ICommand CookieWhitelistButtonCommand { get; set; }
        public ICommand ClearFingerprintCommand { get; set; }
        public ICommand ClearTrackingCommand { get; set; }
        public ICommand ClearCookiesRemovedCommand { get; set; }
        public ICommand MaximizePrivacyCommand { get; set; }
        public ICommand ActivateNowCommand { get; set; }
        public ICommand CloseAttnDialogCommand { get; set; }
        public ICommand ViewTutorialLinkCommand { get; set; }
        public ICommand ShowPrivacyItemsCommand { get; set; }
        public ICommand ClosePrivacyItemsPopupCommand { get; set; }

        #endregion

        #region Construction


        /// <summary>
        /// The order of steps matters. IsPrivacyShieldSupported is set before
        /// PopulateCookiesRemovedList and OnEntitlementUpdate because both can reach
        /// CalculateScore, which picks its weights from that flag. ServiceExpiry is created before
        /// OnEntitlementUpdate queues its Update call.
        /// </summary>
        [ImportingConstructor]
        public PGDashboardViewModel( IEventAggregator eventAggregator )
        {
            _eventAggregator = eventAggregator;

            // This is the same event that NavToPrivacyGuardianDashboardScreenClick passes in its
            // ViewContext, so showing the dashboard goes through OnViewLoadedEvent.
            _eventAggregator.GetEvent<PrivacyGuardianDashboardSelectedEvent>().Subscribe( OnViewLoadedEvent );
            _eventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe( OnEntitlementUpdate );
            // Engine events keep TrackingDetection, the status flags and the history list in step
            // with engine changes made elsewhere.
            PGEngine.Instance.FilterStateChanged += OnPGFilterStateChanged;
            PGEngine.Instance.PrivacyItemsRemoved += OnPGCookiesRemoved;
            NavToPrivacyGuardianBrowserScreenCommand = new DelegateCommand( NavToPrivacyGuardianBrowserScreenClick );
            NavToPrivacyGuardianTracksScreenCommand = new DelegateCommand( NavToPrivacyGuardianTracksScreenClick );
            NavToPrivacyGuardianDashboardScreenCommand = new DelegateCommand( NavToPrivacyGuardianDashboardScreenClick );
            NavToPrivacyGuardianPrivateSearchScreenCommand = new DelegateCommand( NavToPrivacyGuardianPrivateSearchScreenClick );
            NavToPrivacyGuardianReportsScreenCommand = new DelegateCommand( NavToPrivacyGuardianReportsScreenClick );
            NavToPrivacyShieldScreenCommand = new DelegateCommand( NavToPrivacyShieldScreenClick );
            OptionsButtonCommand = new DelegateCommand( OptionsButtonClicked );
            BrowsersButtonCommand = new DelegateCommand( BrowsersButtonClicked );
            CookieScheduleButtonCommand = new DelegateCommand( CookieScheduleButtonClicked );
            PrivacyShieldButtonCommand = new DelegateCommand( PrivacyShieldButtonClicked );
            CookieWhitelistButtonCommand = new DelegateCommand( CookieWhitelistButtonClicked );
            ClearFingerprintCommand = new DelegateCommand( ClearFingerprintRecords );

            ClearTrackingCommand = new DelegateCommand( ClearTrackingActivities );
            ClearCookiesRemovedCommand = new DelegateCommand( ClearCookiesRemovedClick );

            MaximizePrivacyCommand = new DelegateCommand( MaximizePrivacyClicked );
            ActivateNowCommand = new DelegateCommand( ActivateNowClick );
            CloseAttnDialogCommand = new DelegateCommand(
                () => { IsAttentionDialogVisible = false; } );

            ViewTutorialLinkCommand = new DelegateCommand( ViewTutorialLinkClicked );
            ShowPrivacyItemsCommand = new DelegateCommand( ShowPrivacyItems );
            ClosePrivacyItemsPopupCommand = new DelegateCommand( ClosePrivacyItemsPopup );

            // Each alert button gets its own click handler and an empty text.
            DashboardAlertButton = new AlertButton( new DelegateCommand( DashboardAlertClick ), "" );
            BrowsersAlertButton = new AlertButton( new DelegateCommand( BrowsersAlertClick ), "" );
            TracksAlertButton = new AlertButton( new DelegateCommand( TracksAlertClick ), "" );
            PrivateSearchAlertButton = new AlertButton( new DelegateCommand( PrivateSearchAlertClick ), "" );
            HistoryAlertButton = new AlertButton( new DelegateCommand( HistoryAlertClick ), "" );

            // Fixed once here. It picks the score weights in CalculateScore and decides whether
            // tutorial steps 4 and 5 show the shield screen or are skipped.
            IsPrivacyShieldSupported = CommonUtil.IsGreaterThanWindows7();

            TutorialManager.StepChanged += NavigateTutorialStep;
            TutorialManager.HideTutorial += OnHideTutorial;

            ServiceExpiry = new global::SystemMechanic.Common.ServiceExpiryInfo();

            // Loads the history list. When the history holds rows, this also computes a first
            // status through UpdateStatus.
            PopulateCookiesRemovedList();
            // The tool id argument is not read, so 0 only satisfies the signature.
            OnEntitlementUpdate( 0 );
        }

        #endregion

        #region Public functions
        /// <summary>
        /// Runs when the dashboard view is selected. If the component is Hidden, it publishes
        /// DisableTool and checks the state again, and it stops only if the state is still Hidden.
        /// Otherwise it refreshes the expiry info and starts the background scan. Any exception is
        /// logged and not rethrown.
        /// </summary>
        private void OnViewLoadedEvent( object pageId )
        {
            try
            {
                EntitlementController.SetActiveComponent( talnenia.Common.ApplicationConstants.ComponentType.PrivacyGuardian );
                if ( EntitlementController.PrivacyGuardian.State.In( ComponentState.Hidden ) )
                {
                    _eventAggregator.GetEvent<ABControllerActionEvent>().Publish( ABControllerAction.DisableTool );
                    if ( EntitlementController.PrivacyGuardian.State.In( ComponentState.Hidden ) ) return;
                }

                ServiceExpiry.Update();

                StartScanThread();
            }
            catch ( Exception ex )
            {
                Logging.Log( CommonUtil.GetCurrentMethodName(), ex );
            }
        }
        /// <summary>
        /// Recomputes the access flags from the entitlement. Full access needs a Full or Trial
        /// state and a license state other than Expired. Read-only access is granted for the Free
        /// state or whenever full access holds.
        /// </summary>
        private void OnEntitlementUpdate( int toolID )
        {
            // Set full access flag
            HasFullAccess = EntitlementController.PrivacyGuardian.State.In( ComponentState.Full, ComponentState.Trial ) &&
                            EntitlementController.PrivacyGuardian.Product.LicenseState != LicenseState.Expired;

            // Set read-only flag
            HasReadOnlyAccess = EntitlementController.PrivacyGuardian.State.In( ComponentState.Free ) || HasFullAccess;

            // Expired dat just check the License State
            if ( EntitlementController.PrivacyGuardian.Product.IsLicenseExpired )
            {
                // An expired license overrides both flags, whatever the component state, and ends
                // any running tutorial.
                HasFullAccess = false;
                HasReadOnlyAccess = false;
                if ( TutorialManager.IsStarted ) TutorialManager.Close();
            }

            // This writes to the engine, not just to the view model. Losing full access turns
            // detection off, which alone costs 30 points in CalculateScore.
            if ( !HasFullAccess )
                PGEngine.Instance.IsTrackingDetectionOn = false;

            TrackingDetection = PGEngine.Instance.IsTrackingDetectionOn;

            // BeginInvoke queues the refresh on the UI dispatcher without waiting for it, so it
            // can run after UpdateStatus below has finished.
            Application.Current.Dispatcher.BeginInvoke( new Action( () =>
            {
                ServiceExpiry?.Update();
            } ) );

            // The tutorial starts automatically only for users with full access who have not
            // hidden it and when it is not already running.
            if ( HasFullAccess && !UserData.PGTutorialHidden && !TutorialManager.IsStarted )
                TutorialManager.Start();

            // Must follow the flag updates because CalculateScore reads HasFullAccess when it sets
            // CanMaximizePrivacy.
            UpdateStatus();
        }

        /// <summary>
        /// Saves the step first, then opens the screen for it. Cases guarded by back navigate only
        /// when moving backward. Moving forward, the screen opened by the previous step stays in
        /// place: step 2 opens the browsers screen, and step 3 forward leaves it showing. Step 7,
        /// and any step not listed, navigates nowhere.
        /// </summary>
        private void NavigateTutorialStep( int step, bool back )
        {
            UserData.PGTutorialStep = step;
            switch ( step )
            {
                case 1:
                    if ( back )
                        NavToPrivacyGuardianDashboardScreenClick();
                    break;
                case 2:
                    NavToPrivacyGuardianBrowserScreenClick();
                    break;
                case 3:
                    if ( back )
                        NavToPrivacyGuardianBrowserScreenClick();
                    break;
                // Without shield support, adding 2 moves step 4 straight to step 6.
                case 4:
                    if ( IsPrivacyShieldSupported )
                        NavToPrivacyShieldScreenClick();
                    else TutorialManager.CurrentStep += 2;
                    break;
                // Going back from step 5 without shield support subtracts 2, which lands on step
                // 3.
                case 5:
                    if ( back )
                    {
                        if ( IsPrivacyShieldSupported )
                            NavToPrivacyShieldScreenClick();
                        else TutorialManager.CurrentStep -= 2;
                    }
                    break;
                case 6:
                    NavToPrivacyGuardianTracksScreenClick();
                    break;
                case 8:
                    if ( back )
                        NavToPrivacyGuardianTracksScreenClick();
                    break;
                case 9:
                    OptionsButtonClicked();
                    break;

                case 10:
                    if ( back )
                        OptionsButtonClicked();
                    break;
                // Steps back out of the previously displayed view before it opens the private
                // search screen.
                case 11:
                    AppContext.DisplayPreviousView();
                    NavToPrivacyGuardianPrivateSearchScreenClick();
                    break;
                case 12:
                    if ( back )
                        NavToPrivacyGuardianPrivateSearchScreenClick();
                    break;
                case 13:
                    NavToPrivacyGuardianReportsScreenClick();
                    break;
                case 14:
                    if ( back )
                        NavToPrivacyGuardianReportsScreenClick();
                    break;
                case 15:
                    NavToPrivacyGuardianDashboardScreenClick();
                    break;
            }
        }

        /// <summary>
        /// Hiding the tutorial always leaves the user on the options view.
        /// </summary>
        private void OnHideTutorial()
        {
            OptionsButtonClicked();
        }

        private void ViewTutorialLinkClicked()
        {
            TutorialManager.Start();
        }

        /// <summary>
        /// The popup opens only when the engine reports at least one privacy item. With a count of
        /// 0 the click does nothing.
        /// </summary>
        private void ShowPrivacyItems()
        {
            if ( PGEngine.Instance.TotalPrivacyItems == 0 ) return;

            IsPrivacyItemsListVisible = true;
        }

        private void ClosePrivacyItemsPopup()
        {
            IsPrivacyItemsListVisible = false;
        }

        /// <summary>
        /// Raised by the engine when its filter state changes. It refreshes the detection toggle
        /// and recomputes the status.
        /// </summary>
        private void OnPGFilterStateChanged()
        {
            TrackingDetection = PGEngine.Instance.IsTrackingDetectionOn;
            UpdateStatus();
        }
        private void OnPGCookiesRemoved()
        {
            PopulateCookiesRemovedList();
        }
        private void NavToPrivacyGuardianDashboardScreenClick()
        {
            AppContext.DisplayView( new ViewContext( Constants.ModuleNames.PrivacyGuardianModuleName, Constants.XMLViewFiles.PrivacyGuardianDashboard, _eventAggregator.GetEvent<PrivacyGuardianDashboardSelectedEvent>() ) );
        }

        private void NavToPrivacyShieldScreenClick()
        {
            AppContext.DisplayView( new ViewContext( Constants.ModuleNames.PrivacyGuardianModuleName, Constants.XMLViewFiles.PrivacyShield, _eventAggregator.GetEvent<PrivacyShieldSelectedEvent>() ) );
        }

        /// <summary>
        /// Reads the fingerprint records before it shows the reports view. DisplayDashboard then
        /// refreshes the counts and clears IsProcessing.
        /// </summary>
        private void NavToPrivacyGuardianReportsScreenClick()
        {
            FingerPrints = PGEngine.Instance.ReadFingerprintRecords();
            AppContext.DisplayView( new ViewContext( Constants.ModuleNames.PrivacyGuardianModuleName, Constants.XMLViewFiles.PrivacyGuardianReports, _eventAggregator.GetEvent<PrivacyGuardianReportsSelectedEvent>() ) );
            DisplayDashboard();
        }

        private void NavToPrivacyGuardianPrivateSearchScreenClick()
        {
            AppContext.DisplayView( new ViewContext( Constants.ModuleNames.PrivacyGuardianModuleName, Constants.XMLViewFiles.PrivacyGuardianPrivateSearch, _eventAggregator.GetEvent<PrivacyGuardianPrivateSearchSelectedEvent>() ) );
        }

        private void NavToPrivacyGuardianBrowserScreenClick()
        {
            AppContext.DisplayView( new ViewContext( Constants.ModuleNames.PrivacyGuardianModuleName, Constants.XMLViewFiles.PrivacyGuardianBrowsers, _eventAggregator.GetEvent<PrivacyGuardianBrowsersSelectedEvent>() ) );
        }

        private void NavToPrivacyGuardianTracksScreenClick()
        {
            AppContext.DisplayView( new ViewContext( Constants.ModuleNames.PrivacyGuardianModuleName, Constants.XMLViewFiles.PrivacyGuardianTracks, _eventAggregator.GetEvent<PrivacyGuardianTracksSelectedEvent>() ) );
        }

        #endregion

        #region Private
        /// <summary>
        /// async void, so the caller returns at once. PerformScan runs on a pool thread, and any
        /// exception it throws comes back at the await and is logged here.
        /// </summary>
        private async void StartScanThread()
        {
            try
            {
                await Task.Run( () => PerformScan() );
            }
            catch ( Exception ex )
            {
                Logging.Log( CommonUtil.GetCurrentMethodName(), ex );
            }
        }
        /// <summary>
        /// Same pattern as StartScanThread, but for PerformMaximize. It is started by
        /// MaximizePrivacyClicked after IsProcessing has been set.
        /// </summary>
        private async void StartMaximizeThread()
        {
            try
            {
                await Task.Run( () => PerformMaximize() );
            }
            catch ( Exception ex )
            {
                Logging.Log( CommonUtil.GetCurrentMethodName(), ex );
            }
        }

        /// <summary>
        /// Copies engine counts into bindable properties. A count of 0 gives an empty text and a
        /// false flag. A count of 3 gives "3" and true.
        /// </summary>
        private void DisplayDashboard()
        {
            TrackingDetection = PGEngine.Instance.IsTrackingDetectionOn;

            int nUnprotected = PGEngine.Instance.GetUnprotectedBrowsersCount();
            if ( nUnprotected > 0 )
            {
                UnprotectedBrowsersCountTxt = nUnprotected.ToString();
                UnprotectedBrowsersSet = true;
            }
            else
            {
                UnprotectedBrowsersCountTxt = "";
                UnprotectedBrowsersSet = false;
            }
            // The whitelist count is the length of the array returned by GetWhitelist.
            ScheduleStatus = PGEngine.Instance.GetClearingScheduleStatus();
            int nWhitelist = PGEngine.Instance.GetWhitelist().Length;
            if ( nWhitelist > 0 )
            {
                CookiesWhitelistCountTxt = nWhitelist.ToString();
                CookiesWhitelistSet = true;
            }
            else
            {
                CookiesWhitelistCountTxt = "";
                CookiesWhitelistSet = false;
            }
            TotalCookiesCount = PGEngine.Instance.TotalPrivacyItems.ToString();

            // Ends the busy state that MaximizePrivacyClicked sets. Any scan that reaches here
            // clears it too.
            IsProcessing = false;
        }

        /// <summary>
        /// Rebuilds the history list for this tool. The list and the empty flag are reset first, so
        /// an empty table or an exception leaves an empty list with NoCookiesRemovedChanges true.
        /// Rows with an empty ToolID are skipped. A ToolID or TimeStamp that is not numeric makes
        /// Parse throw, and the exception is logged.
        /// </summary>
        private void PopulateCookiesRemovedList()
        {
            NoCookiesRemovedChanges = true;
            RemovedCookies = new List<RemovedCookie>();

            try
            {
                UserDBController.Instance.PrepareHistory();

                var data = UserDBController.Instance.HistoryTable.Data;

                if ( data == null || data.Length == 0 ) return;

                foreach ( var row in data )
                {
                    if ( !String.IsNullOrEmpty( row.ToolID ) && int.Parse( row.ToolID ) == ( int )ToolIDs.PrivacyGuardian )
                    {
                        // TimeStamp holds DateTime ticks, and the DateTime(long) constructor reads
                        // it that way. The text shown uses the current culture's default format.
                        var dt = new DateTime( Int64.Parse( row.TimeStamp ) );
                        RemovedCookies.Add( new RemovedCookie { DateTime = dt.ToString(), ItemsCount = row.ItemsCount, Description = row.ToolName } );
                    }
                }
                if ( RemovedCookies.Count > 0 )
                {
                    NoCookiesRemovedChanges = false;
                    // Reversing shows the row stored last at the top.
                    RemovedCookies.Reverse();
                }

                TotalCookiesCount = PGEngine.Instance.TotalPrivacyItems.ToString();

                // Reached only when the table has rows, because an empty table returns early
                // above.
                UpdateStatus();

            }
            catch ( Exception ex )
            {
                Logging.Log( CommonUtil.GetCurrentMethodName(), ex );
            }
        }

        /// <summary>
        /// Recomputes the status flags first, then refreshes the counts. DisplayDashboard also
        /// clears IsProcessing.
        /// </summary>
        private void PerformScan()
        {
            UpdateStatus();

            DisplayDashboard();
        }

        /// <summary>
        /// Runs on a pool thread in a fixed order: maximize in the engine, clear the whitelist and
        /// cookies, then rescan so the score reflects the new state.
        /// </summary>
        private void PerformMaximize()
        {
            PGEngine.Instance.MaximizePrivacy();

            ClearBrowsersData();

            PerformScan();

            // IsPrivacyMaximized, PrivacyShieldStatus and EstimatedPrivacyScore have no backing
            // fields, so bindings see new values only after these explicit notifications, which
            // are raised on the UI dispatcher.
            Application.Current.Dispatcher.BeginInvoke( new Action( () =>
            {
                OnPropertyChanged( () => IsPrivacyMaximized );
                OnPropertyChanged( () => PrivacyShieldStatus );
                OnPropertyChanged( () => EstimatedPrivacyScore );
                OnPropertyChanged( () => TotalCookiesCount );
            } ) );
        }

        private void UpdateStatus()
        {
            SetPGStatus( GetPGStatus() );
        }

        /// <summary>
        /// Starts at 100 and subtracts weighted penalties. Each weighted term is cast to int, which
        /// truncates. The largest possible deductions add up to exactly 100 in both layouts: with
        /// shield support 30+20+20+15+15, and without it 30+29+20+21. The method also sets
        /// CanMaximizePrivacy, so every caller, including the two property getters, updates that
        /// flag.
        /// </summary>
        private int CalculateScore()
        {
            int score = 100;
            int warningSize;
            int browserCount = CommonUtil.GetInstalledBrowsers().Count;

            // TrackingDetect
            if ( !PGEngine.Instance.IsTrackingDetectionOn )
                score -= 30;

            // Unsecured Browsers
            if ( IsPrivacyShieldSupported )
            {
                // Only these two shield states cost points: PartialProtection costs 10 and
                // NeedsReview costs 20. Any other status costs nothing.
                if ( PrivacyShieldStatus == PrivacyShieldTool.Status.PartialProtection )
                    score -= 10;

                else
                    if ( PrivacyShieldStatus == PrivacyShieldTool.Status.NeedsReview )
                        score -= 20;
            }

            // The penalty is the weight times the share of installed browsers that have no
            // scheduled clearing. For example, 4 browsers with 1 scheduled and shield support
            // gives 20*(1-0.25)=15. With no installed browsers this term is skipped.
            warningSize = IsPrivacyShieldSupported ? 20 : 29;

            if ( browserCount != 0 )
                score -= ( int )( warningSize *
                     ( 1 - PGEngine.Instance.GetClearingScheduledCount() / ( double )browserCount ) );

            // Cookies
            warningSize = IsPrivacyShieldSupported ? 15 : 20;
            // Grows with the item count but never reaches the full weight. With shield support, 0
            // items cost 0, 1 item costs 15*(1-16/17)=0.88, which truncates to 0, and 16 items
            // cost 7.5, which truncates to 7.
            score -= ( int )( warningSize *
                              ( 1 - 16 / ( PGEngine.Instance.TotalPrivacyItems + ( double )16 ) ) );

            // Whitelist
            warningSize = IsPrivacyShieldSupported ? 15 : 21;
            // Scales the weight by the number of whitelisted sites divided by the length of the
            // popular-websites name list.
            score -= ( int )( warningSize *
                              ( PGEngine.Instance.GetPrivacyWhitelistCount() /
                                 ( double )PGPopularWebsites.WebsiteNames.Length ) );

            // Keeps the score at 0 or above, even if the penalty terms add up to more than 100.
            if ( score < 0 ) score = 0;

            // Maximize is offered only with full access and only when at least one point was lost.
            CanMaximizePrivacy = score < 100 && HasFullAccess;

            return score;
        }

        /// <summary>
        /// The score is computed before the trial check so CanMaximizePrivacy is still refreshed in
        /// trial. Trial takes priority over any score. Otherwise 0 to 24 is Critical, 25 to 49 is
        /// Low, 50 to 74 is Fair and 75 or more is Good, so a score of 74 gives Fair.
        /// </summary>
        private PGStatus GetPGStatus()
        {
            int score = CalculateScore();
            if ( EntitlementController.IsTrialState )
                return PGStatus.Trial;
            if ( score < 0 )
                return PGStatus.Unknown;
            if ( score < 25 )
                return PGStatus.Critical;
            if ( score < 50 )
                return PGStatus.Low;
            if ( score < 75 )
                return PGStatus.Fair;
            return PGStatus.Good;
        }
        /// <summary>
        /// Each case writes all six flags, so the previously true flag is cleared in the same call
        /// that sets the new one.
        /// </summary>
        private void SetPGStatus( PGStatus pGStatus )
        {

            switch ( pGStatus )
            {
                case PGStatus.Good:
                    PGStatusGood = true;
                    PGStatusFair = false;
                    PGStatusLow = false;
                    PGStatusCritical = false;
                    PGStatusUnknown = false;
                    PGStatusTrial = false;
                    break;

                case PGStatus.Fair:
                    PGStatusGood = false;
                    PGStatusFair = true;
                    PGStatusLow = false;
                    PGStatusCritical = false;
                    PGStatusUnknown = false;
                    PGStatusTrial = false;
                    break;

                case PGStatus.Low:
                    PGStatusGood = false;
                    PGStatusFair = false;
                    PGStatusLow = true;
                    PGStatusCritical = false;
                    PGStatusUnknown = false;
                    PGStatusTrial = false;
                    break;

                case PGStatus.Critical:
                    PGStatusGood = false;
                    PGStatusFair = false;
                    PGStatusLow = false;
                    PGStatusCritical = true;
                    PGStatusUnknown = false;
                    PGStatusTrial = false;
                    break;

                case PGStatus.Unknown:
                    PGStatusGood = false;
                    PGStatusFair = false;
                    PGStatusLow = false;
                    PGStatusCritical = false;
                    PGStatusUnknown = true;
                    PGStatusTrial = false;
                    break;

                case PGStatus.Trial:
                    PGStatusGood = false;
                    PGStatusFair = false;
                    PGStatusLow = false;
                    PGStatusCritical = false;
                    PGStatusUnknown = false;
                    PGStatusTrial = true;
                    break;
            }

        }
        #endregion

        #region Properties
        public bool HasFullAccess { get { return _hasFullAccess; } set { SetProperty( ref _hasFullAccess, value, () => HasFullAccess ); } }
        public bool HasReadOnlyAccess { get { return _hasReadOnlyAccess; } set { SetProperty( ref _hasReadOnlyAccess, value, () => HasReadOnlyAccess ); } }
        public bool NoCookiesRemovedChanges { get { return _noCookiesRemovedChanges; } set { SetProperty( ref _noCookiesRemovedChanges, value, () => NoCookiesRemovedChanges ); } }
        public bool NoFingerprintChanges { get { return _noFingerprintChanges; } set { SetProperty( ref _noFingerprintChanges, value, () => NoFingerprintChanges ); } }
        public bool NoTrackingBlocked { get { return _noTrackingBlocked; } set { SetProperty( ref _noTrackingBlocked, value, () => NoTrackingBlocked ); } }

        public bool PGStatusGood { get { return _pGStatusGood; } set { SetProperty( ref _pGStatusGood, value, () => PGStatusGood ); } }
        public bool PGStatusFair { get { return _pGStatusFair; } set { SetProperty( ref _pGStatusFair, value, () => PGStatusFair ); } }
        public bool PGStatusLow { get { return _pGStatusLow; } set { SetProperty( ref _pGStatusLow, value, () => PGStatusLow ); } }
        public bool PGStatusCritical { get { return _pGStatusCritical; } set { SetProperty( ref _pGStatusCritical, value, () => PGStatusCritical ); } }
        public bool PGStatusUnknown { get { return _pGStatusUnknown; } set { SetProperty( ref _pGStatusUnknown, value, () => PGStatusUnknown ); } }
        public bool PGStatusTrial { get { return _pGStatusTrial; } set { SetProperty( ref _pGStatusTrial, value, () => PGStatusTrial ); } }

        public List<string> OpenBrowserList { get { return _openBrowserList; } set { SetProperty( ref _openBrowserList, value, () => OpenBrowserList ); } }

        /// <summary>
        /// Casts the integer stored in ToolData each time it is read. Change notification for it
        /// comes only from PerformMaximize.
        /// </summary>
        public PrivacyShieldTool.Status PrivacyShieldStatus
        {
            get { return ( PrivacyShieldTool.Status )ToolData.PrivacyShieldStatus; }
        }

        /// <summary>
        /// Passes the tool id as the fourth ViewContext argument. Tutorial steps 9 and 10 and
        /// OnHideTutorial also use this method.
        /// </summary>
        private void OptionsButtonClicked()
        {
            AppContext.DisplayView( new ViewContext( Constants.ModuleNames.PrivacyGuardianModuleName,
                Constants.XMLViewFiles.PrivacyGuardianOptions, _eventAggregator.GetEvent<OptionsSelectedEvent>(),
                ( int )ToolIDs.PrivacyGuardian ) );
        }

        private void BrowsersButtonClicked()
        {
            AppContext.DisplayView( new ViewContext( Constants.ModuleNames.PrivacyGuardianModuleName,
                Constants.XMLViewFiles.PrivacyGuardianBrowsers, _eventAggregator.GetEvent<PrivacyGuardianBrowsersSelectedEvent>(),
                ( int )ToolIDs.PrivacyGuardian ) );
        }

        private void CookieScheduleButtonClicked()
        {
            AppContext.DisplayView( new ViewContext( Constants.ModuleNames.PrivacyGuardianModuleName,
                Constants.XMLViewFiles.PrivacyGuardianTracks, _eventAggregator.GetEvent<PrivacyGuardianTracksSelectedEvent>() ) );
        }

        private void PrivacyShieldButtonClicked()
        {
            NavToPrivacyShieldScreenClick();
        }

        /// <summary>
        /// Opens the same tracks view as the schedule button, but passes 1 as the fourth
        /// ViewContext argument.
        /// </summary>
        private void CookieWhitelistButtonClicked()
        {
            AppContext.DisplayView( new ViewContext( Constants.ModuleNames.PrivacyGuardianModuleName, Constants.XMLViewFiles.PrivacyGuardianTracks,
                _eventAggregator.GetEvent<PrivacyGuardianTracksSelectedEvent>(), 1 ) );
        }

        /// <summary>
        /// Keeps only history rows with a non-empty ToolID that belongs to a different tool. So
        /// both this tool's rows and rows with an empty ToolID are dropped before the table is
        /// saved. An empty table returns before anything is saved.
        /// </summary>
        private void ClearCookiesRemovedClick()
        {
            try
            {
                UserDBController.Instance.PrepareHistory();

                var updatedList = new List<HistoryColumns>();
                var data = UserDBController.Instance.HistoryTable.Data;
                if ( data == null || data.Length == 0 ) return;

                foreach ( var row in data )
                {
                    if ( !String.IsNullOrEmpty( row.ToolID ) && !( int.Parse( row.ToolID ) == ( int )ToolIDs.PrivacyGuardian ) )
                    {
                        updatedList.Add( row );
                    }
                }
                UserDBController.Instance.HistoryTable.Data = updatedList.ToArray();
                UserDBController.Instance.SaveHistory();

                // Reloads the list from the saved table, which now holds no rows for this tool.
                PopulateCookiesRemovedList();
            }
            catch ( Exception ex )
            {
                Logging.Log( CommonUtil.GetCurrentMethodName(), ex );
            }

        }

        /// <summary>
        /// Refreshes the list of open browsers first. If any can be named, it shows the attention
        /// dialog and stops without cleaning. Otherwise it marks the view busy and starts the
        /// maximize on a pool thread.
        /// </summary>
        private void MaximizePrivacyClicked()
        {
            CheckOpenBrowsers();

            // A null list, or one left empty by CheckOpenBrowsers, means nothing needs closing, so
            // the dialog stays hidden.
            IsAttentionDialogVisible = OpenBrowserList != null && OpenBrowserList.Count != 0;

            if ( IsAttentionDialogVisible ) return; // Don't clean anything

            IsProcessing = true;
            StartMaximizeThread();

        }

        /// <summary>
        /// Maps each open browser to its localized name. Values other than the five listed add
        /// nothing, so the list can end up empty even when the open-browser list is not.
        /// </summary>
        private void CheckOpenBrowsers()
        {
            // Clears the existing list in place, so when no browser is open the early return
            // leaves OpenBrowserList empty rather than holding stale names.
            OpenBrowserList?.Clear();

            List<WebBrowsers> openBrowsers = CommonUtil.GetOpenBrowserList();
            if ( openBrowsers.Count == 0 ) return;
            List<string> openBrowserList = new List<string>();

            foreach ( var browser in openBrowsers )
            {
                switch ( browser )
                {
                    case WebBrowsers.Chrome:
                        openBrowserList.Add( Resources.Resources.Chrome );
                        break;
                    case WebBrowsers.FireFox:
                        openBrowserList.Add( Resources.Resources.Firefox );
                        break;
                    case WebBrowsers.IExplore:
                        openBrowserList.Add( Resources.Resources.Internet_Explorer );
                        break;
                    case WebBrowsers.MicrosoftEdge:
                        openBrowserList.Add( Resources.Resources.Edge );
                        break;
                    case WebBrowsers.Opera:
                        openBrowserList.Add( Resources.Resources.Opera );
                        break;
                }
            }
            OpenBrowserList = openBrowserList;
        }


        /// <summary>
        /// With no email address on record it publishes DisableTool. Otherwise it publishes
        /// RequestEntitlement.
        /// </summary>
        private void ActivateNowClick()
        {
            if ( String.IsNullOrEmpty( EntitlementController.EmailAddress ) )
                _eventAggregator.GetEvent<ABControllerActionEvent>().Publish( ABControllerAction.DisableTool );
            else
                _eventAggregator.GetEvent<ABControllerActionEvent>().Publish( ABControllerAction.RequestEntitlement );
        }

        /// <summary>
        /// Clears the whitelist before cleaning cookies in every browser. It then lowers the
        /// engine's item total by the number removed, with 0 as the floor: a total of 10 with 12
        /// removed becomes 0. Finally it reloads the history list.
        /// </summary>
        private void ClearBrowsersData()
        {
            //Remove whitelist as well
            PGEngine.Instance.ClearWhiteList();
            // Remove cookies
            var cookies = new PrivacyGuardianToolModel( "PrivacyGuardian" );
            var result = cookies.Clean( WebBrowsers.AllBrowsers );
            PGEngine.Instance.TotalPrivacyItems = Math.Max( 0, PGEngine.Instance.TotalPrivacyItems - result.ItemsRemoved );
            PopulateCookiesRemovedList();
        }

        private void ClearTrackingActivities()
        {
        }

        /// <summary>
        /// Deletes the stored records and sets FingerPrints to null, so the bound reports view
        /// shows no records.
        /// </summary>
        private void ClearFingerprintRecords()
        {
            PGEngine.Instance.DeleteFingerprintsRecords();
            FingerPrints = null;
        }


        /// <summary>
        /// Each alert button property is assigned once in the constructor with its own click
        /// command.
        /// </summary>
        public AlertButton DashboardAlertButton
        {
            get { return _dashboardAlertButton; }
            set { SetProperty( ref _dashboardAlertButton, value, () => DashboardAlertButton ); }
        }
        private void DashboardAlertClick()
        {
        }


        public AlertButton BrowsersAlertButton
        {
            get { return _browsersAlertButton; }
            set { SetProperty( ref _browsersAlertButton, value, () => BrowsersAlertButton ); }
        }
        private void BrowsersAlertClick()
        {
        }


        public AlertButton TracksAlertButton
        {
            get { return _tracksAlertButton; }
            set { SetProperty( ref _tracksAlertButton, value, () => TracksAlertButton ); }
        }
        private void TracksAlertClick()
        {
        }


        public AlertButton PrivateSearchAlertButton
        {
            get { return _privateSearchAlertButton; }
            set { SetProperty( ref _privateSearchAlertButton, value, () => PrivateSearchAlertButton ); }
        }
        private void PrivateSearchAlertClick()
        {
        }

        public AlertButton HistoryAlertButton
        {
            get { return _historyAlertButton; }
            set { SetProperty( ref _historyAlertButton, value, () => HistoryAlertButton ); }
        }
        private void HistoryAlertClick()
        {
        }


        public bool TrackingDetection { get { return _trackingDetection; } set { SetProperty( ref _trackingDetection, value, () => TrackingDetection ); } }

        public string UnprotectedBrowsersCountTxt { get { return _unprotectedBrowsersCountTxt; } set { SetProperty( ref _unprotectedBrowsersCountTxt, value, () => UnprotectedBrowsersCountTxt ); } }
        public List<RemovedCookie> RemovedCookies { get { return _removedCookies; } set { SetProperty( ref _removedCookies, value, () => RemovedCookies ); } }
        public ScheduleStatus ScheduleStatus { get { return _scheduleStatus; } set { SetProperty( ref _scheduleStatus, value, () => ScheduleStatus ); } }
        public bool UnprotectedBrowsersSet { get { return _unprotectedBrowsersSet; } set { SetProperty( ref _unprotectedBrowsersSet, value, () => UnprotectedBrowsersSet ); } }
        public bool CookiesWhitelistSet { get { return _cookiesWhitelistSet; } set { SetProperty( ref _cookiesWhitelistSet, value, () => CookiesWhitelistSet ); } }
        public string CookiesWhitelistCountTxt { get { return _cookiesWhitelistCountTxt; } set { SetProperty( ref _cookiesWhitelistCountTxt, value, () => CookiesWhitelistCountTxt ); } }
        public string TotalAttemptsBlockedCount { get { return _totalAttemptsBlockedCount; } set { SetProperty( ref _totalAttemptsBlockedCount, value, () => TotalAttemptsBlockedCount ); } }
        public string TotalCookiesCount { get { return _totalCookiesCount; } set { SetProperty( ref _totalCookiesCount, value, () => TotalCookiesCount ); } }

        /// <summary>
        /// Reads the engine's list on every get. No change notification is raised for it here.
        /// </summary>
        public List<string> PrivacyItemsList
        {
            get { return PGEngine.Instance.PrivacyItems; }
        }

        public object FingerPrints { get { return _fingerPrints; } set { SetProperty( ref _fingerPrints, value, () => FingerPrints ); } }
        public bool IsProcessing { get { return _isProcessing; }set { SetProperty( ref _isProcessing, value, () => IsProcessing ); } }
        public bool CanMaximizePrivacy { get { return _canMaximizePrivacy; } set { SetProperty( ref _canMaximizePrivacy, value, () => CanMaximizePrivacy ); } }
        /// <summary>
        /// Computes a fresh score on each read and formats it into the localized text. Each read
        /// also resets CanMaximizePrivacy.
        /// </summary>
        public string EstimatedPrivacyScore => string.Format( Resources.Resources.Estimated_privacy_score, CalculateScore() );

        public int SelectedTabIndex { get { return _selectedTabIndex; } set { SetProperty( ref _selectedTabIndex, value, () => SelectedTabIndex ); } }

        // Service Expiration
        public global::SystemMechanic.Common.ServiceExpiryInfo ServiceExpiry { get { return _serviceExpiry; } set { SetProperty( ref _serviceExpiry, value, () => ServiceExpiry );} }

        //PrivacyGuardianServices
        public bool IsPrivacyShieldSupported
        {
            get { return _privacyShieldSupported; }
            set { SetProperty( ref _privacyShieldSupported, value, () => IsPrivacyShieldSupported ); }
        }

        /// <summary>
        /// True only when no point at all is lost after truncation. For example, a single privacy
        /// item still allows 100 because its penalty truncates to 0.
        /// </summary>
        public bool IsPrivacyMaximized => CalculateScore() == 100;

        public bool IsAttentionDialogVisible
        {
            get { return _isAttentionDialogVisible; }
            set { SetProperty( ref _isAttentionDialogVisible, value, () => IsAttentionDialogVisible ); }
        }

        public bool IsPrivacyItemsListVisible
        {
            get { return _isPrivacyItemsListVisible; }
            set { SetProperty( ref _isPrivacyItemsListVisible, value, () => IsPrivacyItemsListVisible ); }
        }

        /// <summary>
        /// Always returns the singleton controller. The constructor subscribes to its StepChanged
        /// and HideTutorial events.
        /// </summary>
        public TutorialController TutorialManager
        {
            get { return TutorialController.Instance; }
        }

        /// <summary>
        /// One row of the history list built in PopulateCookiesRemovedList. DateTime holds the
        /// formatted timestamp, and Description holds the row's ToolName.
        /// </summary>
        public class RemovedCookie
        {
            public string DateTime { get; set; }
            public string ItemsCount { get; set; }
            public string Description { get; set; }
        }
        #endregion
    }
}
