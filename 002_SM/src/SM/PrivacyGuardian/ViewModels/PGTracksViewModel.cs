/*
 * Runs the Privacy Guardian tracks screen, which shows per-browser item counts, turns scheduled
 * clearing on or off per browser, clears one browser on demand and keeps a website whitelist. When
 * the tracks page is selected, StartInitializing runs the engine's analysis on a worker task and
 * then fills the browser flags and the whitelist. The engine's FinishedAnalysing event writes the
 * counts and ends the loading state. Entitlement events recompute HasFullAccess, which gates
 * manual cleaning, the schedule values read at load and adding sites. The popular-site list and
 * the whitelist hold the same WebsiteItem objects, so each whitelist change updates both lists and
 * the engine together.
 */
using talnenia.Common;
using talnenia.Common.Settings;
using UserData = talnenia.Common.Settings.UserData;
using SM.Models.TalneniaPopularWebsites;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Utils;
using talnenia.Resources.Resources;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.ServiceLocation;
using SMCommon;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace SM.PrivacyGuardian.ViewModels
{
    /// <summary>
    /// With the Shared creation policy MEF gives every importer the same instance, so its state and
    /// event subscriptions last as long as the container.
    /// </summary>
    [Export(typeof(PGTracksViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PGTracksViewModel : BindableBase
    {
        #region Fields

        private IEventAggregator eventAggregator;
        /// <summary>
        /// Read once in the constructor; ClearBrowserData fills its placeholder with the browser's
        /// display title.
        /// </summary>
        private string _attentionDialogTemplate;
        /// <summary>
        /// Set before the running-browser check, so the attention dialog and the clean both refer
        /// to the browser most recently requested.
        /// </summary>
        private WebBrowsers _lastRequestedBrowser;

        #endregion

        #region Commands

        public ICommand CancelClearDataCommand { get; set; }
        public ICommand ClearDataCommand { get; set; }
        public ICommand OpenPGSettingsCommand { get; set; }
        public ICommand EnableAllCommand { get; set; }
        public ICommand DisableAllCommand { get; set; }
        public ICommand ClearChromeCommand { get; set; }
        public ICommand ClearFirefoxCommand { get; set; }
        public ICommand ClearIExplorerCommand { get; set; }
        public ICommand ClearEdgeCommand { get; set; }
        public ICommand ClearOperaCommand { get; set; }
        public ICommand ShowWhiteListCommand { get; set; }
        public ICommand CloseWhiteListCommand { get; set; }
        public ICommand AddToWhitelistCommand { get; set; }
        public ICommand RemoveFromWhitelistCommand { get; set; }
        public ICommand CloseAttnDialogCommand { get; set; }

        #endregion

        #region Properties

        private bool _hasFullAccess;
        /// <summary>
        /// The ManualClean* properties are computed from this value, so each one is raised again
        /// whenever it is set.
        /// </summary>
        public bool HasFullAccess
        {
            get => _hasFullAccess;
            set
            {
                SetProperty(ref _hasFullAccess, value);
                OnPropertyChanged(() => ManualCleanChrome);
                OnPropertyChanged(() => ManualCleanFirefox);
                OnPropertyChanged(() => ManualCleanIExplorer);
                OnPropertyChanged(() => ManualCleanEdge);
                OnPropertyChanged(() => ManualCleanOpera);
            }
        }

        private bool _canAdd;
        /// <summary>
        /// Set from HasFullAccess once the whitelist is loaded, and forced back to false by
        /// OnEntitlementUpdate when access is lost.
        /// </summary>
        public bool CanAdd
        {
            get => _canAdd;
            set => SetProperty(ref _canAdd, value);
        }

        private bool _isChromeAvailable;
        public bool IsChromeAvailable
        {
            get => _isChromeAvailable;
            set => SetProperty(ref _isChromeAvailable, value);
        }

        private bool _isFirefoxAvailable;
        public bool IsFirefoxAvailable
        {
            get => _isFirefoxAvailable;
            set => SetProperty(ref _isFirefoxAvailable, value);
        }

        private bool _isIExplorerAvailable;
        public bool IsIExplorerAvailable
        {
            get => _isIExplorerAvailable;
            set => SetProperty(ref _isIExplorerAvailable, value);
        }

        private bool _isEdgeAvailable;
        public bool IsEdgeAvailable
        {
            get => _isEdgeAvailable;
            set => SetProperty(ref _isEdgeAvailable, value);
        }

        private bool _isOperaAvailable;
        public bool IsOperaAvailable
        {
            get => _isOperaAvailable;
            set => SetProperty(ref _isOperaAvailable, value);
        }


        /// <summary>
        /// True from the start of StartInitializing until OnPGFinishedAnalysing writes the counts.
        /// </summary>
        private bool _loadingCookieCount;
        public bool LoadingCookieCount
        {
            get => _loadingCookieCount;
            set => SetProperty(ref _loadingCookieCount, value);
        }


        /// <summary>
        /// Counts are filled from the engine's last analysis result, where a browser with no
        /// reported count becomes 0, and after a manual clean from the clean result.
        /// </summary>
        private long _cookieCountChrome;
        public long CookieCountChrome
        {
            get => _cookieCountChrome;
            set => SetProperty(ref _cookieCountChrome, value);
        }

        private long _cookieCountFirefox;
        public long CookieCountFirefox
        {
            get => _cookieCountFirefox;
            set => SetProperty(ref _cookieCountFirefox, value);
        }

        private long _cookieCountIExplorer;
        public long CookieCountIExplorer
        {
            get => _cookieCountIExplorer;
            set => SetProperty(ref _cookieCountIExplorer, value);
        }

        private long _cookieCountEdge;
        public long CookieCountEdge
        {
            get => _cookieCountEdge;
            set => SetProperty(ref _cookieCountEdge, value);
        }

        private long _cookieCountOpera;
        public long CookieCountOpera
        {
            get => _cookieCountOpera;
            set => SetProperty(ref _cookieCountOpera, value);
        }

        private bool _scheduleCleanChrome;
        public bool ScheduleCleanChrome
        {
            get => _scheduleCleanChrome;
            // The setter ignores SetProperty's result, so it notifies and calls the engine even
            // when the value is unchanged. Then it rebuilds the global flag from the engine's
            // overall status: the flag stays true unless the engine reports the whole schedule
            // Disabled.
            set
            {
                SetProperty(ref _scheduleCleanChrome, value);
                OnPropertyChanged(() => ManualCleanChrome);
                PGEngine.Instance.EnableScheduleClearPerBrowser(WebBrowsers.Chrome, value);

                UserData.IsPrivacyGuardianAC = PGEngine.Instance.GetClearingScheduleStatus() != ScheduleStatus.Disabled;
            }
        }

        /// <summary>
        /// True only when Chrome has no schedule and access is full. For example, if
        /// ScheduleCleanChrome is true, this is false whatever HasFullAccess is.
        /// </summary>
        public bool ManualCleanChrome => (!ScheduleCleanChrome) && (HasFullAccess);

        private bool _scheduleCleanFirefox;
        /// <summary>
        /// Same sequence as ScheduleCleanChrome: store, notify ManualCleanFirefox, push to the
        /// engine, then recompute the global flag from the engine's status.
        /// </summary>
        public bool ScheduleCleanFirefox
        {
            get => _scheduleCleanFirefox;
            set
            {
                SetProperty(ref _scheduleCleanFirefox, value);
                OnPropertyChanged(() => ManualCleanFirefox);
                PGEngine.Instance.EnableScheduleClearPerBrowser(WebBrowsers.FireFox, value);

                UserData.IsPrivacyGuardianAC = PGEngine.Instance.GetClearingScheduleStatus() != ScheduleStatus.Disabled;
            }
        }

        public bool ManualCleanFirefox => (!ScheduleCleanFirefox) && (HasFullAccess);

        private bool _scheduleCleanIExplorer;
        /// <summary>
        /// Same sequence as the other schedule setters, for Internet Explorer.
        /// </summary>
        public bool ScheduleCleanIExplorer
        {
            get => _scheduleCleanIExplorer;
            set
            {
                SetProperty(ref _scheduleCleanIExplorer, value);
                OnPropertyChanged(() => ManualCleanIExplorer);
                PGEngine.Instance.EnableScheduleClearPerBrowser(WebBrowsers.IExplore, value);

                UserData.IsPrivacyGuardianAC = PGEngine.Instance.GetClearingScheduleStatus() != ScheduleStatus.Disabled;
            }
        }

        public bool ManualCleanIExplorer => (!ScheduleCleanIExplorer) && (HasFullAccess);

        private bool _scheduleCleanEdge;
        /// <summary>
        /// Same sequence as the other schedule setters, for Edge.
        /// </summary>
        public bool ScheduleCleanEdge
        {
            get => _scheduleCleanEdge;
            set
            {
                SetProperty(ref _scheduleCleanEdge, value);
                OnPropertyChanged(() => ManualCleanEdge);
                PGEngine.Instance.EnableScheduleClearPerBrowser(WebBrowsers.MicrosoftEdge, value);

                UserData.IsPrivacyGuardianAC = PGEngine.Instance.GetClearingScheduleStatus() != ScheduleStatus.Disabled;
            }
        }

        public bool ManualCleanEdge => (!ScheduleCleanEdge) && (HasFullAccess);

        private bool _scheduleCleanOpera;
        /// <summary>
        /// Same sequence as the other schedule setters, for Opera.
        /// </summary>
        public bool ScheduleCleanOpera
        {
            get => _scheduleCleanOpera;
            set
            {
                SetProperty(ref _scheduleCleanOpera, value);
                OnPropertyChanged(() => ManualCleanOpera);
                PGEngine.Instance.EnableScheduleClearPerBrowser(WebBrowsers.Opera, value);

                UserData.IsPrivacyGuardianAC = PGEngine.Instance.GetClearingScheduleStatus() != ScheduleStatus.Disabled;
            }
        }

        public bool ManualCleanOpera => (!ScheduleCleanOpera) && (HasFullAccess);

        /// <summary>
        /// The whitelist shown to the user. InitWebsiteList replaces it on each load, and it shares
        /// WebsiteItem objects with PopularWebsites.
        /// </summary>
        private WebsiteList websites;
        public WebsiteList Websites
        {
            get { return websites; }
            set { SetProperty(ref websites, value); }
        }

        /// <summary>
        /// A popular item that is whitelisted is kept Selected and not IsEnabled, so it cannot be
        /// chosen a second time.
        /// </summary>
        private WebsiteList popularWebsites;
        public WebsiteList PopularWebsites
        {
            get { return popularWebsites; }
            set { SetProperty(ref popularWebsites, value); }
        }

        private string _customWebsiteName;
        /// <summary>
        /// Holds the text of a custom site. AddToWhitelist strips the scheme and empties it once
        /// the site is added.
        /// </summary>
        public string CustomWebsiteName
        {
            get { return _customWebsiteName; }
            set { SetProperty(ref _customWebsiteName, value); }
        }

        private string _clearDataDialogTitle;
        public string ClearDataDialogTitle
        {
            get => _clearDataDialogTitle;
            private set => SetProperty(ref _clearDataDialogTitle, value);
        }

        private string _attentionDialogMessage;
        public string AttentionDialogMessage
        {
            get => _attentionDialogMessage;
            private set => SetProperty(ref _attentionDialogMessage, value);
        }

        private bool _isWhiteListDialogVisible;
        public bool IsWhiteListDialogVisible
        {
            get => _isWhiteListDialogVisible;
            set => SetProperty(ref _isWhiteListDialogVisible, value);
        }

        private bool _isAttentionDialogVisible;
        public bool IsAttentionDialogVisible
        {
            get => _isAttentionDialogVisible;
            set => SetProperty(ref _isAttentionDialogVisible, value);
        }

        /// <summary>
        /// Exposes the tutorial singleton so the view can bind to it.
        /// </summary>
        public TutorialController TutorialManager => TutorialController.Instance;
        #endregion

        #region Constructor

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed. Suppression is OK here.")]
        [ImportingConstructor]
        public PGTracksViewModel(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            // The tab-selected event payload is the page id that OnViewLoadedEvent casts to int.
            eventAggregator.GetEvent<PrivacyGuardianTracksSelectedEvent>().Subscribe(OnViewLoadedEvent);
            eventAggregator.GetEvent<EntitlementUpdatedEvent>().Subscribe((toolID) => OnEntitlementUpdate(toolID));

            // Must be loaded before any clear command runs, because ClearBrowserData formats this
            // template.
            _attentionDialogTemplate = Resources.close_before_cleared_from_browser;

            OpenPGSettingsCommand = new DelegateCommand(OpenPGSettings);
            EnableAllCommand = new DelegateCommand(EnableAll);
            DisableAllCommand = new DelegateCommand(DisableAll);
            ClearChromeCommand = new DelegateCommand(ClearChromeData);
            ClearFirefoxCommand = new DelegateCommand(ClearFirefoxData);
            ClearIExplorerCommand = new DelegateCommand(ClearIExplorerData);
            ClearEdgeCommand = new DelegateCommand(ClearEdgeData);
            ClearOperaCommand = new DelegateCommand(ClearOperaData);
            ShowWhiteListCommand = new DelegateCommand(ShowWhiteListDialog);
            CloseWhiteListCommand = new DelegateCommand(CloseWhiteListDialog);
            AddToWhitelistCommand = new DelegateCommand(AddToWhitelist);
            // An ActionCommand passes the command parameter through, and RemoveFromWhitelist reads
            // that parameter as the site name.
            RemoveFromWhitelistCommand = new ActionCommand(RemoveFromWhitelist);
            CloseAttnDialogCommand = new DelegateCommand(CloseAttentionDialog);

            // Counts only change through this handler or through a manual clean.
            PGEngine.Instance.FinishedAnalysing += OnPGFinishedAnalysing;

            // The handler ignores its argument, so 0 only triggers the first access calculation
            // before any event arrives.
            OnEntitlementUpdate(0);
        }

        private void OnEntitlementUpdate(int toolID)
        {
            // Full access needs the Privacy Guardian component full or in trial and its
            // license not suspended; the next check can still take it away.
            HasFullAccess = EntitlementController.PrivacyGuardian.State.In(ComponentState.Full, ComponentState.Trial)
                && EntitlementController.PrivacyGuardian.Product.LicenseState != LicenseState.Suspended;
            // When Privacy Guardian is the active component and the overall license is Active or
            // Suspended, full access is withdrawn even if the first check granted it.
            if (EntitlementController.ActiveComponent.IsPG && (EntitlementController.LicenseState == LicenseState.Active
                || EntitlementController.LicenseState == LicenseState.Suspended))
            {
                HasFullAccess = false;
            }

            // if current access is no longer allowed
            if (!HasFullAccess && CanAdd)
                CanAdd = false;
        }

        /// <summary>
        /// A payload that is not an int throws on the cast, and the catch below logs it.
        /// StartInitializing returns at its first await, so the whitelist dialog can open before
        /// the lists are rebuilt.
        /// </summary>
        private void OnViewLoadedEvent(object pageId)
        {
            try
            {
                StartInitializing();
                if ((int)pageId == (int)PGSelectedTab.Whitelist)
                    ShowWhiteListDialog();
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// GetItemCount returns a nullable count, and GetValueOrDefault turns a missing browser
        /// into 0, not its previous value.
        /// </summary>
        private void OnPGFinishedAnalysing()
        {
            PrivacyGuardianToolResult dataItems = PGEngine.Instance.LastResult;
            CookieCountChrome = dataItems.GetItemCount(WebBrowsers.Chrome).GetValueOrDefault();
            CookieCountFirefox = dataItems.GetItemCount(WebBrowsers.FireFox).GetValueOrDefault();
            CookieCountOpera = dataItems.GetItemCount(WebBrowsers.Opera).GetValueOrDefault();
            CookieCountIExplorer = dataItems.GetItemCount(WebBrowsers.IExplore).GetValueOrDefault();
            CookieCountEdge = dataItems.GetItemCount(WebBrowsers.MicrosoftEdge).GetValueOrDefault();
            LoadingCookieCount = false;
        }

        /// <summary>
        /// The method is async void, so its caller cannot observe failures and they must be logged
        /// here. Analysis runs on the thread pool, and the lines after the await continue on the
        /// captured context.
        /// </summary>
        private async void StartInitializing()
        {
            try
            {
                LoadingCookieCount = true;
                await Task.Run(() => Initialize());

                InitBrowserList();
                InitWebsiteList();
                // If google.com is a popular item that is already listed, nothing changes.
                // Otherwise it is added to the list and to the engine on each load.
                AddWebsiteToWhitelist("google.com");
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
                CommonUtil.DiagLog("StartInitializing - Error: " + ex.Message);
            }
        }

        private void Initialize()
        {
            PGEngine.Instance.Analyze();
        }

        /// <summary>
        /// All flags are reset first, so a browser missing from BrowsersDetails shows as
        /// unavailable after a reload.
        /// </summary>
        private void InitBrowserList()
        {
            IsChromeAvailable = false;
            IsFirefoxAvailable = false;
            IsIExplorerAvailable = false;
            IsEdgeAvailable = false;
            IsOperaAvailable = false;

            foreach (BrowserDetails detail in PGEngine.Instance.BrowsersDetails)
            {
                if (detail.Browser == WebBrowsers.Chrome)
                {
                    IsChromeAvailable = true;
                    // This goes through the setter, so the value is also pushed to the engine.
                    // Without full access it is false, and scheduled clearing for the browser is
                    // switched off there.
                    ScheduleCleanChrome = detail.IsClearingScheduled && HasFullAccess;
                }
                if (detail.Browser == WebBrowsers.FireFox)
                {
                    IsFirefoxAvailable = true;
                    ScheduleCleanFirefox = detail.IsClearingScheduled && HasFullAccess;
                }
                if (detail.Browser == WebBrowsers.IExplore)
                {
                    IsIExplorerAvailable = true;
                    ScheduleCleanIExplorer = detail.IsClearingScheduled && HasFullAccess;
                }
                if (detail.Browser == WebBrowsers.MicrosoftEdge)
                {
                    IsEdgeAvailable = true;
                    ScheduleCleanEdge = detail.IsClearingScheduled && HasFullAccess;
                }
                if (detail.Browser == WebBrowsers.Opera)
                {
                    IsOperaAvailable = true;
                    ScheduleCleanOpera = detail.IsClearingScheduled && HasFullAccess;
                }
            }
        }

        /// <summary>
        /// Both lists are rebuilt from scratch, so popular-item selection comes only from the
        /// engine's whitelist.
        /// </summary>
        private void InitWebsiteList()
        {
            PopularWebsites = new WebsiteList();
            PopularWebsites.InitPopularWebsites();

            Websites = new WebsiteList();
            foreach (string website in PGEngine.Instance.GetWhitelist())
            {
                // Only the text before the first '|' is used as the site name. For example,
                // "example.com|x" becomes "example.com", and a name without '|' is kept whole.
                string websiteName = website.Split('|')[0];
                WebsiteItem item = PopularWebsites.FindWebsite(websiteName);
                if (item != null)
                {
                    item.Selected = true;
                    item.IsEnabled = false;
                }
                Websites.AddWebsite(websiteName);
            }
            // Adding sites is only allowed after the list is loaded, and only with full access.
            CanAdd = HasFullAccess;
        }

        #endregion Constructor

        #region Command Handler

        private void OpenPGSettings()
        {
            // Opens the options view through the application context, passing the
            // OptionsSelectedEvent together with the context values given here.
            talnenia.Infrastructure.AppContext.DisplayView(new ViewContext($"{PGContexts.PGToolName}-2", "", eventAggregator.GetEvent<OptionsSelectedEvent>(), 570), true);
        }

        /// <summary>
        /// Each setter already pushes its browser to the engine and recomputes the flag. The last
        /// line sets the flag true regardless of the engine's status.
        /// </summary>
        private void EnableAll()
        {
            ScheduleCleanChrome = true;
            ScheduleCleanFirefox = true;
            ScheduleCleanIExplorer = true;
            ScheduleCleanEdge = true;
            ScheduleCleanOpera = true;
            UserData.IsPrivacyGuardianAC = true;
        }

        /// <summary>
        /// Mirrors EnableAll, and the last line sets the flag false regardless of the engine's
        /// status.
        /// </summary>
        private void DisableAll()
        {
            ScheduleCleanChrome = false;
            ScheduleCleanFirefox = false;
            ScheduleCleanIExplorer = false;
            ScheduleCleanEdge = false;
            ScheduleCleanOpera = false;
            UserData.IsPrivacyGuardianAC = false;
        }

        private void ClearChromeData()
        {
            ClearBrowserData(WebBrowsers.Chrome, Resources.Chrome);
        }

        private void ClearFirefoxData()
        {
            ClearBrowserData(WebBrowsers.FireFox, Resources.Firefox);
        }

        private void ClearIExplorerData()
        {
            ClearBrowserData(WebBrowsers.IExplore, Resources.Internet_Explorer);
        }

        private void ClearEdgeData()
        {
            ClearBrowserData(WebBrowsers.MicrosoftEdge, Resources.Edge);
        }

        private void ClearOperaData()
        {
            ClearBrowserData(WebBrowsers.Opera, Resources.Opera);
        }

        /// <summary>
        /// The message is formatted before the running check, so the dialog text always names the
        /// requested browser. If that browser is running, the dialog is shown and nothing is
        /// cleared.
        /// </summary>
        private void ClearBrowserData(WebBrowsers browser, string title)
        {
            _lastRequestedBrowser = browser;
            AttentionDialogMessage = string.Format(_attentionDialogTemplate, title);

            IsAttentionDialogVisible = CommonUtil.IsBrowserRunning(_lastRequestedBrowser);
            if (IsAttentionDialogVisible)
                return;

            // A new tool model is created for each clean, and it is given an empty string.
            PrivacyGuardianToolModel toolModel = new PrivacyGuardianToolModel("");
            PrivacyGuardianToolResult toolResult = toolModel.Clean(_lastRequestedBrowser);
            // The engine total is reduced by the removed items, but never below 0. For example, a
            // total of 10 with 25 removed becomes 0.
            PGEngine.Instance.TotalPrivacyItems = Math.Max(0, PGEngine.Instance.TotalPrivacyItems - toolResult.ItemsRemoved);
            PGEngine.Instance.RemovedPrivacyItems();

            // Only browsers reported in the clean result are updated. For the rest, ?? keeps the
            // current count.
            CookieCountChrome = toolResult.GetItemCount(WebBrowsers.Chrome) ?? CookieCountChrome;
            CookieCountFirefox = toolResult.GetItemCount(WebBrowsers.FireFox) ?? CookieCountFirefox;
            CookieCountIExplorer = toolResult.GetItemCount(WebBrowsers.IExplore) ?? CookieCountIExplorer;
            CookieCountEdge = toolResult.GetItemCount(WebBrowsers.MicrosoftEdge) ?? CookieCountEdge;
            CookieCountOpera = toolResult.GetItemCount(WebBrowsers.Opera) ?? CookieCountOpera;
        }

        /// <summary>
        /// Each installed browser goes through ClearBrowserData in turn. A running browser shows
        /// the dialog and is skipped, and each one that does overwrites the message, so the last
        /// running one is what the dialog names.
        /// </summary>
        private void ClearAllBrowserData()
        {
            System.Collections.Generic.List<WebBrowsers> browsers = CommonUtil.GetInstalledBrowsers();

            if (browsers.Contains(WebBrowsers.Chrome)) ClearBrowserData(WebBrowsers.Chrome, Resources.Chrome);
            if (browsers.Contains(WebBrowsers.FireFox)) ClearBrowserData(WebBrowsers.FireFox, Resources.Firefox);
            if (browsers.Contains(WebBrowsers.IExplore)) ClearBrowserData(WebBrowsers.IExplore, Resources.Internet_Explorer);
            if (browsers.Contains(WebBrowsers.MicrosoftEdge)) ClearBrowserData(WebBrowsers.MicrosoftEdge, Resources.Edge);
            if (browsers.Contains(WebBrowsers.Opera)) ClearBrowserData(WebBrowsers.Opera, Resources.Opera);
        }

        public void CloseWhiteListDialog()
        {
            // Whitelist edits reach the engine as they happen. Closing the dialog also asks the
            // engine to restart its gateway thread.
            IsWhiteListDialogVisible = false;
            PGEngine.Instance.RestartPGGatewayThread();
        }

        private void CloseAttentionDialog()
        {
            IsAttentionDialogVisible = false;
        }

        /// <summary>
        /// Null or empty names are ignored. A popular site is added only when it is not yet listed
        /// and is not a WebsiteItemAll, and it is added as the same object so the dialog shows it
        /// selected and locked. Other sites are added without a duplicate check.
        /// </summary>
        private void AddWebsiteToWhitelist(string website)
        {
            if (string.IsNullOrEmpty(website))
                return;

            WebsiteItem item = PopularWebsites.FindWebsite(website);
            if (item != null)
            {
                if (!Websites.ContainsWebsite(website) && !(item is WebsiteItemAll))
                {
                    item.Selected = true;
                    item.IsEnabled = false;
                    Websites.Add(item);
                    PGEngine.Instance.AddToWhitelist(website);
                }
            }
            else
            {
                Websites.AddWebsite(website);
                PGEngine.Instance.AddToWhitelist(website);
            }
        }

        #endregion Command Handler

        #region Dialog Event Handler

        #region Whitelist Dialog

        public void ShowWhiteListDialog()
        {
            IsWhiteListDialogVisible = true;
        }

        private void AddToWhitelist()
        {
            if (!string.IsNullOrEmpty(CustomWebsiteName))
            {
                CustomWebsiteName = CustomWebsiteName.Replace("http://", "");
                CustomWebsiteName = CustomWebsiteName.Replace("https://", "");
                AddWebsiteToWhitelist(CustomWebsiteName);
                CustomWebsiteName = "";
            }

            // Every popular item's IsEnabled is set to the opposite of Selected, which locks
            // selected items. Newly selected items that are not yet listed, and not
            // WebsiteItemAll, are added to the list and to the engine.
            foreach (WebsiteItem website in PopularWebsites)
            {
                website.IsEnabled = !website.Selected;
                if (website.Selected && !Websites.ContainsWebsite(website.Name) && !(website is WebsiteItemAll))
                {
                    Websites.Add(website);
                    PGEngine.Instance.AddToWhitelist(website.Name);
                }
            }
        }

        private void RemoveFromWhitelist(object website)
        {
            // A parameter that is not a string becomes null here.
            string websiteName = website as string;

            WebsiteItem item = PopularWebsites.FindWebsite(websiteName);
            if (item != null)
            {
                // A popular match is unlocked and deselected so it can be chosen again. After
                // removal from both lists and the engine, the "all" entry is re-enabled through
                // EnableAllItem(true).
                item.Selected = false;
                item.IsEnabled = true;
            }
            Websites.RemoveWebsite(websiteName);

            PGEngine.Instance.RemoveFromWhitelist(websiteName);

            PopularWebsites.EnableAllItem(true);
        }

        #endregion Whitelist Dialog

        #endregion Dialog Event Handler
    }
}
