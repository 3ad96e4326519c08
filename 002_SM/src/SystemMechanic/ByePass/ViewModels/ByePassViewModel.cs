/*
 * Backs the ByePass screen with commands that open an activation URL or a landing page in a chosen
 * browser, flags for which browsers are present and which already have ByePass, and subscription
 * expiry data. Entitlement update events and ByePassSelectedEvent both lead into
 * OnEntitlementUpdate, which shows the subscription panel and refreshes the expiry info on the UI
 * thread. When the view is selected, an unknown entitlement state is refreshed first, and the
 * update is skipped if the state is still unknown afterwards.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using SystemMechanic.Common;
using SystemMechanic.Dashboard;
using SMCommon;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace SystemMechanic.ByePass.ViewModels
{
    /// <summary>
    /// With the shared creation policy the MEF container gives every importer the same instance, so
    /// the menu control's imported Model is this object.
    /// </summary>
    [Export(typeof(ByePassViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ByePassViewModel : BindableBase
    {
        IEventAggregator MyEventAggregatorE;

        /// <summary>
        /// Filled once in the constructor, so the Is*Installed getters read that snapshot and
        /// browsers installed after construction are not reflected.
        /// </summary>
        List<WebBrowsers> installedBrowsers;
        public ICommand DashboardCommand { get; set; }
        public ICommand InstallOnChromeCommand { get; set; }
        public ICommand InstallOnFirefoxCommand { get; set; }
        public ICommand InstallOnIECommand { get; set; }
        public ICommand InstallOnEdgeCommand { get; set; }
        public ICommand InstallOnOperaCommand { get; set; }


        public ICommand RunOnChromeCommand { get; set; }
        public ICommand RunOnFirefoxCommand { get; set; }
        public ICommand RunOnIECommand { get; set; }
        public ICommand RunOnEdgeCommand { get; set; }
        public ICommand RunOnOperaCommand { get; set; }

        private AlertButton dashboardAlertButton;
        private bool showSubscriptionInfo;
        private ServiceExpiryInfo serviceExpiryInfo;

        /// <summary>
        /// Subscribes to both events before the commands and collections exist, so a publish
        /// arriving during construction could reach handlers that use members not yet set.
        /// </summary>
        [ImportingConstructor]
        public ByePassViewModel(IEventAggregator eventAggregator)
        {
            MyEventAggregatorE = null;
            installedBrowsers = null; ;
            showSubscriptionInfo = false;
            this.MyEventAggregatorE = eventAggregator;

            this.MyEventAggregatorE.GetEvent<EntitlementUpdatedEvent>().Subscribe(OnEntitlementUpdate);
            this.MyEventAggregatorE.GetEvent<ByePassSelectedEvent>().Subscribe(OnViewLoadedEvent);

            DashboardCommand = new DelegateCommand(OnDashboardClicked);

            InstallOnChromeCommand = new DelegateCommand(InstallOnChrome);
            InstallOnFirefoxCommand = new DelegateCommand(InstallOnFirefox);
            InstallOnIECommand = new DelegateCommand(InstallOnIExplore);
            InstallOnEdgeCommand = new DelegateCommand(InstallOnEdge);
            InstallOnOperaCommand = new DelegateCommand(InstallOnOpera);

            RunOnChromeCommand = new DelegateCommand(RunOnChrome);
            RunOnFirefoxCommand = new DelegateCommand(RunOnFirefox);
            RunOnIECommand = new DelegateCommand(RunOnIExplore);
            RunOnEdgeCommand = new DelegateCommand(RunOnEdge);
            RunOnOperaCommand = new DelegateCommand(RunOnOpera);

            // Get the list of browsers currently installed on the system. 
            installedBrowsers = CommonUtil.GetInstalledBrowsers();

            // Create dashboard alert 
            DashboardAlertButton = new AlertButton(command: new DelegateCommand(DashboardAlertClick), tooltip: "", visible: false);
            ServiceExpiry = new ServiceExpiryInfo();
        }

        /// <summary>
        /// Runs when ByePassSelectedEvent fires, for example after the dashboard view is shown with
        /// that event as its activate event.
        /// </summary>
        void OnViewLoadedEvent(object pageId)
        {
            // Marks ByePass as the active component before its entitlement state is read.
            EntitlementController.SetActiveComponent(ApplicationConstants.ComponentType.ByePass);
            try
            {
                if (EntitlementController.ByePass.State.In(ComponentState.Unknown))
                {
                    // The re-check below only passes if the refresh has already changed the state
                    // by the time Publish returns; otherwise the method returns and the
                    // subscription info is not shown from here.
                    MyEventAggregatorE.GetEvent<ABControllerActionEvent>().Publish(ABControllerAction.Refresh);
                    if (EntitlementController.ByePass.State.In(ComponentState.Unknown))
                    {
                        return;
                    }
                }
                // Passes 0 to reuse the entitlement handler, whose int argument it does not read.
                OnEntitlementUpdate(0);
            }
            catch
            {
            }
        }
        public AlertButton DashboardAlertButton
        {
            get { return dashboardAlertButton; }
            set { SetProperty(ref dashboardAlertButton, (AlertButton)value); }
        }

        void DashboardAlertClick()
        {

        }
        public bool ShowSubscriptionInfo
        {
            get
            {
                return showSubscriptionInfo;
            }

            set
            {
                SetProperty(ref showSubscriptionInfo, value);
            }
        }

        public bool IsCromeInstalled
        {
            get { return installedBrowsers.Contains(WebBrowsers.Chrome); }
        }

        public bool IsFireFoxInstalled
        {
            get { return installedBrowsers.Contains(WebBrowsers.FireFox); }
        }

        public bool IsIExploreInstalled
        {
            get { return installedBrowsers.Contains(WebBrowsers.IExplore); }
        }

        public bool IsEdgeInstalled
        {
            get { return installedBrowsers.Contains(WebBrowsers.MicrosoftEdge); }
        }

        public bool IsOperaInstalled
        {
            get { return installedBrowsers.Contains(WebBrowsers.Opera); }
        }

        public bool IsSafariInstalled
        {
            get { return installedBrowsers.Contains(WebBrowsers.Safari); }
        }

        /// <summary>
        /// These getters call CommonUtil on each read instead of caching, and nothing in this class
        /// raises change notifications for them, so a binding sees a new value only when it reads
        /// again.
        /// </summary>
        public bool IsInstalledOnChrome
        {
            get { return CommonUtil.IsByePassInstalled(WebBrowsers.Chrome); }
        }

        public bool IsInstalledOnFireFox
        {
            get { return CommonUtil.IsByePassInstalled(WebBrowsers.FireFox); }
        }

        public bool IsInstalledOnIExplore
        {
            get { return CommonUtil.IsByePassInstalled(WebBrowsers.IExplore); }
        }

        public bool IsInstalledOnEdge
        {
            get { return CommonUtil.IsByePassInstalled(WebBrowsers.MicrosoftEdge); }
        }

        public bool IsInstalledOnOpera
        {
            get { return CommonUtil.IsByePassInstalled(WebBrowsers.Opera); }
        }

		public ServiceExpiryInfo ServiceExpiry
		{
            get { return serviceExpiryInfo; }
            set { SetProperty(ref serviceExpiryInfo, (ServiceExpiryInfo)value); }
		}



		/// <summary>
		/// Handles both the entitlement event and view selection. The flag is set at once, while
		/// the expiry refresh is queued with Dispatcher.BeginInvoke so it runs later on the
		/// application's UI thread and the caller does not wait for it.
		/// </summary>
		void OnEntitlementUpdate(int obj)
        {
            this.ShowSubscriptionInfo = true;

            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ServiceExpiry?.Update();
            }));
        }

        /// <summary>
        /// Shows the ByePass dashboard view and passes ByePassSelectedEvent as its activate event;
        /// this model and the menu control both subscribe to that event.
        /// </summary>
        void OnDashboardClicked()
        {
            talnenia.Infrastructure.AppContext.DisplayView(
                new ViewContext(appViewName: ApplicationConstants.ViewNames.ByePassDashboardView, 
                viewControlPath: "",
                activateEvent : MyEventAggregatorE.GetEvent<ByePassSelectedEvent>(),
                parameter: 0
                ), isDashboardView: true);
        }

        /// <summary>
        /// All Install commands share this one activation URL from EntitlementController and differ
        /// only in the browser it is opened in.
        /// </summary>
        void InstallByePass(WebBrowsers browser)
        {
            CommonUtil.StartBrowserProcess(EntitlementController.GetBPActivationURL(), browser);
        }

        public void InstallOnChrome()
        {
            InstallByePass(WebBrowsers.Chrome);
        }

        /// <summary>
        /// Start the Chrome browser and take the
        /// user to the landing page.
        /// </summary>
        public void RunOnChrome()
        {
            CommonUtil.StartBrowserProcess(CommonUtil.BrowsersConstants.ByePassChromeLandingPage, WebBrowsers.Chrome);
        }

        /// <summary>
        /// Opens the activation URL in Firefox.
        /// </summary>
        public void InstallOnFirefox()
        {
            InstallByePass(WebBrowsers.FireFox);
        }

        /// <summary>
        /// Start the installed Firefox browser and take the
        /// user to the landing page.
        /// </summary>
        public void RunOnFirefox()
        {
            // Firefox is the only browser here that gets its own landing page; Chrome, Edge and
            // Opera all open the Chrome one.
            CommonUtil.StartBrowserProcess(CommonUtil.BrowsersConstants.ByePassFFLandingPage, WebBrowsers.FireFox);
        }

        public void InstallOnIExplore()
        {
            InstallByePass(WebBrowsers.IExplore);
        }
        public void RunOnIExplore()
        {
        }
        public void InstallOnEdge()
        {
            InstallByePass(WebBrowsers.MicrosoftEdge);
        }
        /// <summary>
        /// Edge and Opera take the Chrome add-on, so they open the Chrome landing page.
        /// </summary>
        public void RunOnEdge()
        {
            CommonUtil.StartBrowserProcess(CommonUtil.BrowsersConstants.ByePassChromeLandingPage, WebBrowsers.MicrosoftEdge);
        }
        public void InstallOnOpera()
        {
            InstallByePass(WebBrowsers.Opera);
        }
        public void RunOnOpera()
        {
            CommonUtil.StartBrowserProcess(CommonUtil.BrowsersConstants.ByePassChromeLandingPage, WebBrowsers.Opera);
        }
    }
}
