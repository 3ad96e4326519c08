/*
 * Shared view model that reports which web browsers are present and whether OneSearch is installed
 * in each, and exposes install and run commands per browser. The constructor subscribes to
 * ByePassSelectedEvent through the Prism event aggregator, wraps each public install or run method
 * in a DelegateCommand, and then caches the installed browser list once. The
 * IsChromeInstalled-style properties read that cached list, so a browser added after construction
 * is not reflected. The IsInstalledOn properties ask CommonUtil again on every read. Each install
 * method passes its browser's WebBrowsers value to InstallOneSearch.
 */
namespace SystemMechanic.OneSearch.ViewModels
{
    using System;
    using System.Collections.Generic;    
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Input;    
    using talnenia.Common;
    using talnenia.Infrastructure;   
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Commands;  
    using SMCommon;

    /// <summary>
    /// With the Shared policy the container gives the same instance to every importer, so each new
    /// OneSearchControl binds to this one object.
    /// </summary>
    [Export(typeof(OneSearchViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class OneSearchViewModel : BindableBase
    {
        IEventAggregator _eventAggregator;        
        /// <summary>
        /// Filled once in the constructor and read by the three browser-present getters, which call
        /// Contains on it directly.
        /// </summary>
        private List<WebBrowsers> installedBrowsers = null;

        [ImportingConstructor]
        public OneSearchViewModel(IEventAggregator eventAggregator)
        {
            this._eventAggregator = eventAggregator;            
           
            // OnViewLoadedEvent receives the event payload untyped as object.
            this._eventAggregator.GetEvent<ByePassSelectedEvent>().Subscribe(OnViewLoadedEvent);

            InstallOnChromeCommand = new DelegateCommand(InstallOnChrome);
            InstallOnFirefoxCommand = new DelegateCommand(InstallOnFirefox);
            InstallOnEdgeCommand = new DelegateCommand(InstallOnEdge);
            RunOnChromeCommand = new DelegateCommand(RunOnChrome);
            RunOnFirefoxCommand = new DelegateCommand(RunOnFirefox);
            RunOnEdgeCommand = new DelegateCommand(RunOnEdge);           

            // Runs after the commands are assigned; the browser-present getters depend on this
            // field being set here.
            this.installedBrowsers = CommonUtil.GetInstalledBrowsers();
        }

        #region Commands

        /// <summary>
        /// Assigned in the constructor; the public setters let a caller replace a command after
        /// construction.
        /// </summary>
        public ICommand InstallOnChromeCommand { get; set; }
        public ICommand InstallOnFirefoxCommand { get; set; }
        public ICommand InstallOnEdgeCommand { get; set; }
        public ICommand RunOnChromeCommand { get; set; }
        public ICommand RunOnFirefoxCommand { get; set; }
        public ICommand RunOnEdgeCommand { get; set; }
              
        #endregion

        void OnViewLoadedEvent(object pageId)
        {
        
        }

        public bool IsChromeInstalled
        {
            get
            {                
                return installedBrowsers.Contains(WebBrowsers.Chrome);
            }
        }

        public bool IsFireFoxInstalled
        {
            get
            {
                return installedBrowsers.Contains(WebBrowsers.FireFox);
            }
        }

        public bool IsEdgeInstalled
        {
            get
            {
                return installedBrowsers.Contains(WebBrowsers.MicrosoftEdge);
            }
        }

        /// <summary>
        /// Unlike the properties above, this calls CommonUtil on every read instead of using a
        /// cache, and nothing in this class raises a change notification for it.
        /// </summary>
        public bool IsInstalledOnChrome
        {
            get
            {
                return CommonUtil.IsOneSearchInstalled(WebBrowsers.Chrome);
            }
        }

        public bool IsInstalledOnFireFox
        {
            get
            {
                return CommonUtil.IsOneSearchInstalled(WebBrowsers.FireFox);                
            }
        }

        public bool IsInstalledOnEdge
        {
            get
            {
                return CommonUtil.IsOneSearchInstalled(WebBrowsers.MicrosoftEdge);
            }
        }

        #region INSTALL ONE SEARCH    

        private void InstallOneSearch(WebBrowsers browser)
        {                      
           
        }

        /// <summary>
        /// Edge is passed as WebBrowsers.MicrosoftEdge and Firefox as WebBrowsers.FireFox, matching
        /// the values the status properties check.
        /// </summary>
        public void InstallOnChrome()
        {                        
            InstallOneSearch(WebBrowsers.Chrome);            
        }

        public void RunOnChrome()
        {
           
        }

        public void InstallOnFirefox()
        {            
            InstallOneSearch(WebBrowsers.FireFox);            
        }

        public void RunOnFirefox()
        {
            
        }

        public void InstallOnEdge()
        {           
            InstallOneSearch(WebBrowsers.MicrosoftEdge);            
        }

        public void RunOnEdge()
        {
           
        }

        #endregion
    }
}
