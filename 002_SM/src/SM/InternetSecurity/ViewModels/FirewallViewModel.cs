/*
 * Drives a WPF firewall status panel. It asks a security info tool whether the Windows firewall or
 * another firewall is on, maps the answer to one of four states, and sets bound text, images,
 * colors and visibility flags for that state. Showing the report (an aggregated event) or pressing
 * refresh runs the analysis on a worker task. The monitoring switch, stored in user settings,
 * decides whether the analysis runs or the panel shows the not-monitored state. The control button
 * reads the last state kept in m_FirewallStatus to decide whether to turn the Windows firewall off
 * or on, then runs the analysis again.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading.Tasks;
using talnenia.Common;
using talnenia.Common.Settings;
using UserData = talnenia.Common.Settings.UserData;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.Resources.Resources;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism;
using System.Windows.Input;
using Microsoft.Practices.Prism.Logging;

namespace SM.InternetSecurity.ViewModels
{
    /// <summary>
    /// MEF exports this view model with a non-shared policy, so each import gets its own instance
    /// with its own event subscription and state.
    /// </summary>
    [Export(typeof(FirewallViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FirewallViewModel : NotificationObject
    {
        #region Properties
        
        /// <summary>
        /// Each analysis sets this to whether an enabled firewall other than Windows' was reported
        /// while the Windows firewall was off. UpdateFWStatus reads it in the Safe and Disabled
        /// cases to decide whether to set Btn_FW_ThirdParty_Control_Disabled.
        /// </summary>
        private bool Isthirdparty = false;
        
        // Enums
        private enum FirewallStatus
        {
            /// <summary>
            /// Windows firewall on, or another enabled firewall found while it is off; the control
            /// button offers to turn the Windows firewall off.
            /// </summary>
            Safe,
            /// <summary>
            /// Windows firewall off, no domain policy and no other enabled firewall; the control
            /// button offers to turn it on.
            /// </summary>
            Disabled,
            /// <summary>
            /// Windows firewall off but the analysis reports a domain policy; the control button is
            /// disabled, and the repair switch has no action for this state.
            /// </summary>
            Enabled,
            /// <summary>
            /// Monitoring is switched off in user settings. This is also the starting value, so a
            /// control click before any analysis only analyzes again.
            /// </summary>
            NotMonitored
        }


        /// <summary>
        /// Bound to the control button; see Btn_FW_Control_Clicked for how the action is chosen.
        /// </summary>
        public ICommand Btn_FW_Control_Command { get; set; }
        public ICommand Link_RefreshFWStatusCommand { get; set; }
        public ICommand Btn_OpenWindowsFwCommand { get; set; }

        public ICommand Btn_FW_Monitoring_Command { get; set; }
        public ICommand LearnFirewallInstalledCommand { get; set; }
        /// <summary>
        /// The last state applied by UpdateFWStatus, and the only input FirewallInfoRepairThread
        /// uses to pick an action.
        /// </summary>
        private FirewallStatus m_FirewallStatus = FirewallStatus.NotMonitored;
        private string fw_BkgImage;
        /// <summary>
        /// This and the other bound properties below raise PropertyChanged only when the value
        /// differs, so assigning the same value again sends no notification.
        /// </summary>
        public string FwBkgImage
        {
            get { return fw_BkgImage; }
            set
            {
                if(fw_BkgImage != value) {
                    fw_BkgImage = value;
                    RaisePropertyChanged(() => FwBkgImage);
                }
                
            }
        }
        /// <summary>
        /// Reads and writes the monitoring flag directly in UserData, with no backing field and no
        /// change notification. A bound view learns of changes only through the label and button
        /// properties that ReadSMFWMonitoring sets.
        /// </summary>
        public bool SMFirewallMonitor
        {
            get { return UserData.SMFirewallMonitor; }
            set
            {
                UserData.SMFirewallMonitor = value;
            }

        }

        private string img_FirewallShield_Src;
        public string Img_FirewallShield_Src {
            get { return img_FirewallShield_Src; }
            set {
                if (img_FirewallShield_Src != value) {
                    img_FirewallShield_Src = value;
                    RaisePropertyChanged(() => Img_FirewallShield_Src);
                }
            }
        }


        /// <summary>
        /// The four visibility flags choose which panel the view shows. After any UpdateFWStatus
        /// call exactly one is true, and the constructor starts with only the scanning flag on.
        /// </summary>
        private bool firewallDetectedControl_Visibility;
        public bool FirewallDetectedControl_Visibility {
            get { return firewallDetectedControl_Visibility; }
            set {
                if (firewallDetectedControl_Visibility != value) {
                    firewallDetectedControl_Visibility = value;
                    RaisePropertyChanged(() => FirewallDetectedControl_Visibility);
                }
            }
        }

        private bool firewallDisabledControl_Visibility;
        public bool FirewallDisabledControl_Visibility {
            get { return firewallDisabledControl_Visibility; }
            set {
                if (firewallDisabledControl_Visibility != value) {
                    firewallDisabledControl_Visibility = value;
                    RaisePropertyChanged(() => FirewallDisabledControl_Visibility);
                }
            }
        }

        private bool firewallNotMonitoredControl_Visibility;
        public bool FirewallNotMonitoredControl_Visibility {
            get { return firewallNotMonitoredControl_Visibility; }
            set {
                if (firewallNotMonitoredControl_Visibility != value) {
                    firewallNotMonitoredControl_Visibility = value;
                    RaisePropertyChanged(() => FirewallNotMonitoredControl_Visibility);
                }
            }
        }


        private bool firewallScanningControl_Visibility;
        public bool FirewallScanningControl_Visibility {
            get { return firewallScanningControl_Visibility; }
            set {
                if (firewallScanningControl_Visibility != value) {
                    firewallScanningControl_Visibility = value;
                    RaisePropertyChanged(() => FirewallScanningControl_Visibility);
                }
            }
        }

        /// <summary>
        /// False for Enabled and NotMonitored, where a click would neither enable nor disable the
        /// Windows firewall.
        /// </summary>
        private bool btn_FW_Control_Enabled;
        public bool Btn_FW_Control_Enabled {
            get { return btn_FW_Control_Enabled; }
            set {
                if (btn_FW_Control_Enabled != value) {
                    btn_FW_Control_Enabled = value;
                    RaisePropertyChanged(() => Btn_FW_Control_Enabled);
                }
            }
        }
        /// <summary>
        /// UpdateFWStatus sets this true for Safe and Disabled only when no other firewall was
        /// found. It is set false for a third-party result, Enabled and NotMonitored, and otherwise
        /// keeps its last value.
        /// </summary>
        private bool btn_FW_ThirdParty_Control_Disabled;
        public bool Btn_FW_ThirdParty_Control_Disabled {
            get { return btn_FW_ThirdParty_Control_Disabled; }
            set {
                if (btn_FW_ThirdParty_Control_Disabled != value) {
                    btn_FW_ThirdParty_Control_Disabled = value;
                    RaisePropertyChanged(() => Btn_FW_ThirdParty_Control_Disabled);
                }
            }
        }

        private string txt_DetectedFwDescription_Text;
        public string Txt_DetectedFwDescription_Text {
            get { return txt_DetectedFwDescription_Text; }
            set {
                if (txt_DetectedFwDescription_Text != value) {
                    txt_DetectedFwDescription_Text = value;
                    RaisePropertyChanged(() => Txt_DetectedFwDescription_Text);
                }
            }
        }
        private string txt_DetectedFw_Text;
        public string Txt_DetectedFw_Text {
            get { return txt_DetectedFw_Text; }
            set {
                if (txt_DetectedFw_Text != value) {
                    txt_DetectedFw_Text = value;
                    RaisePropertyChanged(() => Txt_DetectedFw_Text);
                }
            }
        }

        private string txt_DetectedFw_Color;
        public string Txt_DetectedFw_Color {
            get { return txt_DetectedFw_Color; }
            set {
                if (txt_DetectedFw_Color != value) {
                    txt_DetectedFw_Color = value;
                    RaisePropertyChanged(() => Txt_DetectedFw_Color);
                }
            }
        }

        private string btn_FW_Control_Content;
        public string Btn_FW_Control_Content {
            get { return btn_FW_Control_Content; }
            set {
                if (btn_FW_Control_Content != value) {
                    btn_FW_Control_Content = value;
                    RaisePropertyChanged(() => Btn_FW_Control_Content);
                }
            }
        }
        private string btn_FW_Monitoring_Content;
        public string Btn_FW_Monitoring_Content {
            get { return btn_FW_Monitoring_Content; }
            set {
                if (btn_FW_Monitoring_Content != value) {
                    btn_FW_Monitoring_Content = value;
                    RaisePropertyChanged(() => Btn_FW_Monitoring_Content);
                }
            }
        }

        private string txtWindowsFirewall;
        public string TxtWindowsFirewall {
            get { return txtWindowsFirewall; }
            set {
                if (txtWindowsFirewall != value) {
                    txtWindowsFirewall = value;
                    RaisePropertyChanged(() => TxtWindowsFirewall);
                }
            }
        }

        /// <summary>
        /// Describes the monitoring switch and is formatted with the product name by
        /// ReadSMFWMonitoring; Btn_FW_Monitoring_Content holds the matching action word.
        /// </summary>
        private string txt_WindowsFirewallMonitoring;
        public string Txt_WindowsFirewallMonitoring
        {
            get
            {
                return txt_WindowsFirewallMonitoring;
            }
            set
            {
                if (txt_WindowsFirewallMonitoring != value)
                {
                    txt_WindowsFirewallMonitoring = value;
                    RaisePropertyChanged(() => Txt_WindowsFirewallMonitoring);
                }

            }
        }
        #endregion




        #region Init view model

        /// <summary>
        /// Creates the commands, shows only the scanning panel until the first result, and
        /// subscribes to the report event that starts analysis. Any exception is logged and
        /// swallowed, so construction still completes with whatever steps ran before the failure.
        /// </summary>
        [ImportingConstructor]
        public FirewallViewModel(IEventAggregator eventAggregator)
        {
            try
            {
                // Init button commands
                Btn_FW_Control_Command = new DelegateCommand(Btn_FW_Control_Clicked);
                Link_RefreshFWStatusCommand = new DelegateCommand(Link_RefreshFWStatusClicked);
                Btn_OpenWindowsFwCommand = new DelegateCommand(Btn_OpenWindowsFwClicked);
                Btn_FW_Monitoring_Command = new DelegateCommand(Btn_FW_Monitoring_Clicked);
                Btn_FW_Monitoring_Command = new DelegateCommand(Btn_FW_Monitoring_Clicked);
                LearnFirewallInstalledCommand = new DelegateCommand(LearnFirewallInstalledClick);

                FirewallDetectedControl_Visibility = false;

                FirewallScanningControl_Visibility = true;
                // Each time FirewallReportSelectedEvent is published, the panel refreshes through
                // OnViewLoadedEvent; the event payload is not used.
                eventAggregator.GetEvent<FirewallReportSelectedEvent>().Subscribe(OnViewLoadedEvent);
                

            } catch (Exception ex) {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// With monitoring on, this starts the background analysis, and ReadSMFWMonitoring(false)
        /// then runs a second analysis on the calling thread, which is the overlap the analysis
        /// comment refers to. With monitoring off, both paths end in the not-monitored state.
        /// </summary>
        private void OnViewLoadedEvent(object toolId) {
            
            if (SMFirewallMonitor == true)
                FirewallInfoAnalyze();
            else
                UpdateFWStatus(FirewallStatus.NotMonitored);
            ReadSMFWMonitoring(false);
        }
        private void LearnFirewallInstalledClick() {
            // The help address comes from EntitlementController and is opened with Chrome given as
            // the browser choice.
            string iurl = EntitlementController.NoFirewallInstalled();
            CommonUtil.StartBrowserProcess(iurl, WebBrowsers.Chrome);
        }
        #endregion


        #region Buttons
        /// <summary>
        /// Passing true makes ReadSMFWMonitoring flip the stored setting and repaint for the new
        /// value.
        /// </summary>
        private void Btn_FW_Monitoring_Clicked() {
            ReadSMFWMonitoring(true);
        }
        private void Btn_OpenWindowsFwClicked() {
            // With UseShellExecute, the shell resolves the constant's target, so it need not be a
            // path to an executable.
            var result = new ProcessStartInfo(Constants.C_OPEN_WINSFW);
            result.UseShellExecute = true;
            Process.Start(result);

        }

        /// <summary>
        /// Runs the analysis whatever the monitoring setting is, so a refresh while not monitored
        /// replaces the not-monitored panel with a real status.
        /// </summary>
        private void Link_RefreshFWStatusClicked(){
            FirewallInfoAnalyze();
        }
        /// <summary>
        /// The handler is async void so it can await the worker task. Exceptions from that task are
        /// caught and logged here, because an async void method has no caller to observe them.
        /// </summary>
        private async void Btn_FW_Control_Clicked() {
            try {
                // The field is read when the lambda runs on the worker, so the action follows the
                // state shown at that moment.
                await Task.Run(() => FirewallInfoRepairThread(m_FirewallStatus));
            } catch (Exception ex) {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
       
        }

        #endregion

        #region threads
        /// <summary>
        /// Safe turns the Windows firewall off and Disabled turns it on; Enabled and NotMonitored
        /// match no case and go straight to analysis. The tool results are not inspected, so the
        /// new state comes only from the analysis that follows.
        /// </summary>
        private void FirewallInfoRepairThread(FirewallStatus FwStatus) {
            try {
                var pCtrl = new SecurityInfoTool(Constants.C_SECURITYINFOTOOL);
                switch (FwStatus) {
                    case FirewallStatus.Safe:
                        SecurityInfoToolResult pDisable = pCtrl.DisableWindowsFirewall();
                        break;
                    case FirewallStatus.Disabled:
                        SecurityInfoToolResult pEnable = pCtrl.EnableWindowsFirewall();
                        break;
                }
               
                // Called from the worker, this starts another task and returns without waiting for
                // it, so the repair task ends before the panel shows the change.
                FirewallInfoAnalyze();
            } catch (Exception ex) {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }
        /// <summary>
        /// An async void wrapper that moves the blocking analysis off the caller's thread. Callers
        /// get no task to wait on, so several analyses can run at once and whichever finishes last
        /// sets the panel.
        /// </summary>
        private async void FirewallInfoAnalyze() {
            try{
                await Task.Run(() => FirewallInfoAnalyzeThread());
            } catch (Exception ex) {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }


        }
        private void FirewallInfoAnalyzeThread() {
            try {
                var pCtrl = new SecurityInfoTool(Constants.C_SECURITYINFOTOOL);
                // The result of Analyze(false) is cast to SecurityInfoToolResult. A different
                // runtime type throws InvalidCastException, which the catch below logs, and the
                // panel then keeps its previous state.
                var pAnalyzeResult = (SecurityInfoToolResult)pCtrl.Analyze(false);
                bool thirdParty = false;
                
                // A null FWList counts as no other firewall. Because the test also requires the
                // Windows firewall to be off, an enabled Windows firewall never gives a
                // third-party result. Examples: Windows off with one enabled list item gives Safe;
                // Windows off, no enabled item and domain policy true gives Enabled; all false
                // gives Disabled.
                if (pAnalyzeResult.FWList != null) {
                   
                    foreach (var item in pAnalyzeResult.FWList) {
                        if (item.Enabled && pAnalyzeResult.WindowsFwEnabled == false) {
                            // Found per analysis and stored once below, so Isthirdparty reflects
                            // only the latest result, even while the two analyses of a showing overlap.
                            thirdParty = true;
                        }
                    }
                }
                Isthirdparty = thirdParty;


                if(Isthirdparty == false) {
                    if (pAnalyzeResult.WindowsFwEnabled == true) {
                        UpdateFWStatus(FirewallStatus.Safe);
                        
                    } else if (pAnalyzeResult.WindowsFwUseDomainPolicy == true) {
                        UpdateFWStatus(FirewallStatus.Enabled);
                    } else
                        UpdateFWStatus(FirewallStatus.Disabled);
                }else {
                    // Cleared before UpdateFWStatus, because the Safe case sets this flag only
                    // when no other firewall was found and would otherwise leave a stale value.
                    Btn_FW_ThirdParty_Control_Disabled = false;
                    UpdateFWStatus(FirewallStatus.Safe);
                }
                
                
            } catch (Exception ex) {
                talnenia.Common.Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        #endregion
        #region Update UI control
     
        /// <summary>
        /// The labels and button text describe the action the switch offers: with monitoring on
        /// they say Disable, and with it off they say Enable.
        /// </summary>
        private void ReadSMFWMonitoring(bool Toogle = false) {
            if (SMFirewallMonitor == true) {
                Txt_WindowsFirewallMonitoring = string.Format(Resources.Txt_WindowsFirewallMonitoring_Disable, EntitlementController.ProductName);
                Btn_FW_Monitoring_Content = Resources.GeneralProperty_Disable;
                // On a toggle, the setting is flipped and the method calls itself with false, so
                // the labels are rewritten for the new value and its status step runs. The outer
                // call then continues with the flipped value.
                if (Toogle == true) {
                    SMFirewallMonitor = false;
                    ReadSMFWMonitoring(false);
                }
            } else {
                Txt_WindowsFirewallMonitoring = string.Format(Resources.Txt_WindowsFirewallMonitoring_Enable, EntitlementController.ProductName);
                Btn_FW_Monitoring_Content = Resources.GeneralProperty_Enable;
                if (Toogle == true) {
                    SMFirewallMonitor = true;
                    ReadSMFWMonitoring(false);
                }
            }

            // Runs the analysis on the calling thread rather than through FirewallInfoAnalyze.
            if (SMFirewallMonitor == true)
                FirewallInfoAnalyzeThread();
            else
                UpdateFWStatus(FirewallStatus.NotMonitored);
        }
        private void UpdateFWStatus(FirewallStatus FWStatus) {
            // These two lines, with the Enabled case clearing the disabled and not-monitored
            // flags, set the visibility for Enabled; the other cases set all four flags themselves.
            FirewallDetectedControl_Visibility = true;
            FirewallScanningControl_Visibility = false;
            switch (FWStatus) {

                // Domain policy state: the control button is turned off because the repair switch
                // has no action for this state.
                case FirewallStatus.Enabled:
                    FirewallNotMonitoredControl_Visibility = false;
                    FirewallDisabledControl_Visibility = false;
                    m_FirewallStatus = FirewallStatus.Enabled;
                    // Update controls
                    Btn_FW_Control_Enabled                  = false;
                    Btn_FW_ThirdParty_Control_Disabled      = false;

                    Txt_DetectedFwDescription_Text          = Resources.Txt_DetectedFwDescription_Text_Domain;
                    TxtWindowsFirewall                      = Resources.TxtWindowsFirewall_Disable;
                    Btn_FW_Control_Content                  = Resources.GeneralProperty_Disable;
                    // Pack URIs resolve images embedded as resources in the iNetSec assembly.
                    Img_FirewallShield_Src                  = "pack://application:,,,/iNetSec;component/Resources/Images/large_green_circle.png";
                    FwBkgImage                              = "pack://application:,,,/iNetSec;component/Resources/Images/result_4-text-bkg.png";
                    Txt_DetectedFw_Color                    = "#FF78AB03";
                    Txt_DetectedFw_Text                     = Resources.Txt_DetectedFw_Text_Domain;
                    break;
                // Also applied for a third-party firewall, so in that case too the button is
                // enabled and labelled with the disable action.
                case FirewallStatus.Safe:
                    
                    FirewallNotMonitoredControl_Visibility = false;
                    FirewallDetectedControl_Visibility = true;
                    FirewallScanningControl_Visibility = false;
                    FirewallDisabledControl_Visibility = false;
                    if(Isthirdparty == false) {
                        Btn_FW_ThirdParty_Control_Disabled = true;
                    }
                    // Stored so the next control click turns the Windows firewall off.
                    m_FirewallStatus = FirewallStatus.Safe;

                    // Update controls
                    Btn_FW_Control_Enabled                  = true;
                    TxtWindowsFirewall = Resources.TxtWindowsFirewall_Disable;
                    Btn_FW_Control_Content                  = Resources.GeneralProperty_Disable;
                    Img_FirewallShield_Src                  = "pack://application:,,,/iNetSec;component/Resources/Images/large_green_shield.png";
                    FwBkgImage                              = "pack://application:,,,/iNetSec;component/Resources/Images/result_4-text-bkg.png";
                    Txt_DetectedFw_Color                    = "#FF78AB03";
                    Txt_DetectedFw_Text                     = Resources.Txt_DetectedFw_Text_Enabled;
                    Txt_DetectedFwDescription_Text          = Resources.Txt_DetectedFwDescription_Text_Enabled;

                    
                    break;
                case FirewallStatus.Disabled:
                    FirewallNotMonitoredControl_Visibility = false;
                    FirewallDetectedControl_Visibility = false;
                    FirewallScanningControl_Visibility = false;
                    FirewallDisabledControl_Visibility = true;
                    if (Isthirdparty == false) {
                        Btn_FW_ThirdParty_Control_Disabled = true;
                    }
                    m_FirewallStatus = FirewallStatus.Disabled;

                    // Update controls
                    Btn_FW_Control_Enabled                  = true;
                    TxtWindowsFirewall = Resources.TxtWindowsFirewall_Enable;
                    // The button text names what a click does here: the repair switch enables the
                    // Windows firewall from the Disabled state.
                    Btn_FW_Control_Content                  = Resources.GeneralProperty_Enable;
                    Img_FirewallShield_Src                  = "pack://application:,,,/iNetSec;component/Resources/Images/large_red_shield.png";
                    FwBkgImage                              = "pack://application:,,,/iNetSec;component/Resources/Images/result_4-text-OFF-bkg.png";
                    Txt_DetectedFw_Color                    = "#E01E18";
                    Txt_DetectedFw_Text                     = Resources.Txt_DetectedFw_Text_Disabled;
                    Txt_DetectedFwDescription_Text          = Resources.Txt_DetectedFwDescription_Text_Disabled;

                    
                    break;
                // Hides the detected and disabled panels and disables the control button. The
                // description reuses the disabled text, while the headline uses the not-monitored
                // resource.
                case FirewallStatus.NotMonitored:
                    FirewallNotMonitoredControl_Visibility          = true;
                    FirewallDetectedControl_Visibility              = false;
                    FirewallScanningControl_Visibility              = false;
                    FirewallDisabledControl_Visibility              = false;
                    Btn_FW_ThirdParty_Control_Disabled              = false;
                    m_FirewallStatus = FirewallStatus.NotMonitored;
                    // Update controls
                    Btn_FW_Control_Enabled                          = false;
                    Txt_DetectedFwDescription_Text                  = Resources.Txt_DetectedFwDescription_Text_Disabled;
                    TxtWindowsFirewall = Resources.TxtWindowsFirewall_Disable;
                    Btn_FW_Control_Content                          = Resources.GeneralProperty_Disable;
                    Img_FirewallShield_Src                          = "pack://application:,,,/iNetSec;component/Resources/Images/large_green_circle.png";
                    FwBkgImage                                      = "pack://application:,,,/iNetSec;component/Resources/Images/result_lost_bkg.png";
                    Txt_DetectedFw_Color                            = "#FF78AB03";
                    Txt_DetectedFw_Text                             = Resources.Txt_DetectedFwDescription_Text_NotMonitored;
                    break;

               
            }
        }

        #endregion
    }
}
