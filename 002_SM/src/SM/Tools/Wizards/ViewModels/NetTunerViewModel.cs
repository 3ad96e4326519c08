/*
 * Backs a network-settings screen that reads TCP and related settings through a tool model, shows
 * them in three columns, lets the user edit the current column and writes the edits back after a
 * confirmation. Selecting the view creates a NetBoosterTool, shows a progress grid and starts a
 * read. When results arrive, UpdateView fills the current column as a display string plus a combo
 * index, the default column from DefaultTCP and the original column from OriginalTCP, then
 * schedules the DNS and browser video-autoplay part on the UI dispatcher. Editing any index or
 * number setter enables OK. Apply, OK and the three restore buttons only pick an OptimizationMode
 * and raise NetBoosterConfirm; the confirmation's OK starts the tool action, and OK also navigates
 * back.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Media;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

using System.Reflection;


using talnenia.Infrastructure;
using talnenia.Common;

using talnenia.SDKModels;

using System.Windows.Threading;
using Microsoft.Practices.Prism.Logging;
using System.Windows.Controls;

using talnenia.Resources.Resources;



namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// NetTunerViewModel
    /// </summary>
    [Export( typeof( NetTunerViewModel ) )]
    [PartCreationPolicy( CreationPolicy.Shared )]
    public class NetTunerViewModel : NetBoosterViewModelBase
    {
        #region Constructors
        /// <summary>
        /// Built once by MEF, since the part is Shared. It zeroes the edit state and builds the
        /// label table before anything can call UpdateView. It then wires events and commands
        /// inside a guarded block and finally creates the three per-browser autoplay objects. The
        /// browser objects sit outside the try, so they exist even if a subscription or command
        /// creation throws.
        /// </summary>
        [ImportingConstructor]
        public NetTunerViewModel(WizardParentViewModel wizardParentViewModel, Microsoft.Practices.Prism.Events.IEventAggregator eventAggregator)
            : base( wizardParentViewModel, eventAggregator )
        {
            // The flag starts false so that only an OK press, not Apply, makes the confirmation
            // navigate back.
            OptOKClicked = false;
            // The backing fields are written directly so that the edit-tracking setters, which
            // enable OK on any change, are not triggered during construction.
            _TCP_MTU_Value = 0;
            _TCP_MaxSYNRetransmissions = 0;
            // UpdateView indexes TcpValues for every combo label, so the table must exist before
            // the first model refresh or culture change.
            RefreshTcpValuesnames();

            {
                // If any subscription or command creation throws, the exception is logged at Low
                // priority and the rest of this block is skipped. The constructor still finishes,
                // and commands created after the failing line stay null.
                try
                {
                    // The aggregator is kept in a field here, in addition to being passed to the
                    // base constructor.
                    m_EventAggregator = eventAggregator;
                   
                    // Subscribe to event...                    
                    m_EventAggregator.GetEvent<talnenia.Infrastructure.NetTunerSelectedEvent>().Subscribe( this.OnViewLoadedEvent );
                    // A culture switch rebuilds the translated label table and redraws every
                    // column; see OnUICultureChangedEvent.
                    m_EventAggregator.GetEvent<talnenia.Infrastructure.UICultureChangeEvent>().Subscribe( this.OnUICultureChangedEvent );
                    // Create command...
                    this.ExitButtonCommand = new DelegateCommand( this.ExitButtonClicked );
                    // Apply and OK do not write settings themselves. They choose a mode and open
                    // the confirmation, and OK also sets OptOKClicked so the view closes after
                    // confirming.
                    this.ApplyButtonCommand = new DelegateCommand( this.ApplyButtonClicked );
                    this.OKButtonCommand = new DelegateCommand( this.OKButtonClicked );

                    // The three restore buttons differ only in the OptimizationMode they store
                    // before raising the confirmation.
                    this.RestoreOptimalButtonCommand = new DelegateCommand( this.RestoreOptimalButtonCommandClicked );
                    this.RestoreDefaultButtonCommand = new DelegateCommand( this.RestoreDefaultButtonCommandClicked );
                    this.RestoreOriginalButtonCommand = new DelegateCommand( this.RestoreOriginalButtonCommandClicked );

                    // These two commands answer the confirmation that NetBoosterConfirm shows.
                    // Only the OK answer starts the tool action for the stored mode.
                    this.OptimizeOKButtonCommand = new DelegateCommand(this.RestoreOKButtonClicked);
                    this.OptimizeCancelButtonCommand = new DelegateCommand(this.RestoreCancelButtonClicked);
                   
                    // Dismisses the warning raised when the Firefox autoplay setting is changed
                    // while that browser is running.
                    this.CloseAttnDialogCommand = new DelegateCommand(CloseAttentionDialog);
                    
                    // Each model refresh redraws all three columns and hides the progress grid.
                    ModelChanged += this.NetTunerViewModel_ModelChanged;
                    
                    // The confirmation starts hidden. It is set again through the property so that
                    // bindings see the state.
                    NetBoosterConfirm = false;
                }

                catch( Exception ex )
                {
                    talnenia.Common.Logging.Log( talnenia.Common.CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true );
                }

            }

            // Firefox gets its own handler because, besides enabling OK, it warns when the browser
            // is running.
            VAP_FireFox = new VideoAutoPlay();
            VAP_FireFox.PropertyChanged += OnVAP_FireFox_PropertyChanged;

            VAP_Chrome = new VideoAutoPlay();
            VAP_Chrome.PropertyChanged += OnVAP_PropertyChanged;
            // Chrome starts unsupported. UpdateView only ever lowers Supported, so nothing in this
            // class turns it back on.
            VAP_Chrome.Supported = false;

            VAP_Edge = new VideoAutoPlay();
            VAP_Edge.PropertyChanged += OnVAP_PropertyChanged;
            // Edge is supported only on systems newer than Windows 7. It can still be lowered
            // later if UpdateView finds it is not installed.
            VAP_Edge.Supported = CommonUtil.IsGreaterThanWindows7();
        }

        /// <summary>
        /// The labels are rebuilt first because UpdateView copies strings out of TcpValues.
        /// Reversing the order would redraw the columns in the old language.
        /// </summary>
        private void OnUICultureChangedEvent(int _call)
        {
            RefreshTcpValuesnames();
            UpdateView();
        }

        /// <summary>
        /// Builds the table that turns a stored integer code into a display label: the position in
        /// the array is the code. For example, code 0 shows NB_Default, code 2 shows NB_Disabled,
        /// code 7 shows NB_Automatic and code 10 shows WDOValues[0]. Every code read from the model
        /// into TcpValues must lie in 0 to 10, or the lookup throws.
        /// </summary>
        private void RefreshTcpValuesnames()
        {
            // The array holds the strings as they are at this call, so a language change needs a
            // new array rather than a re-read.
            TcpValues = new String[]
            {
                Resources.NB_Default,
                Resources.NB_Enabled,
                Resources.NB_Disabled,
                Resources.NB_Normal,
                Resources.NB_Highlyrestricted,
                Resources.NB_Restricted,
                Resources.NB_Experimental,
                Resources.NB_Automatic,
                Resources.NB_None,
                Resources.NB_Ctcp,
              WDOValues[0]
            };
        }

        /// <summary>
        /// Runs whenever the tool model reports new results. It redraws from resultModel, then
        /// removes the progress overlay shown while the read or write ran.
        /// </summary>
        void NetTunerViewModel_ModelChanged(object sender, EventArgs e)
        {
            UpdateView();
            // The overlay is hidden after UpdateView so that the columns are filled before the
            // grid is revealed again.
            Grid_AnalysisInProgressVisibility = false;
        }
        #endregion

        #region commands
        /// <summary>
        /// Get: The command for handling the Exit button click.
        /// Set: The command for handling the Exit button click.
        /// </summary>
        public ICommand ExitButtonCommand { get; set; }

        /// <summary>
        /// Bound to the Apply button. It stages the edits and opens the confirmation without
        /// leaving the view.
        /// </summary>
        public ICommand ApplyButtonCommand { get; set; }

        /// <summary>
        /// Bound to the OK button. It does the same as Apply and also marks that the view should
        /// close once the user confirms.
        /// </summary>
        public ICommand OKButtonCommand { get; set; }

        /// <summary>
        /// Picks OptimizationMode.Optimize and asks for confirmation.
        /// </summary>
        public ICommand RestoreOptimalButtonCommand { get; set; }

        /// <summary>
        /// Picks OptimizationMode.RestoreWindowsDefault and asks for confirmation.
        /// </summary>
        public ICommand RestoreDefaultButtonCommand { get; set; }

        /// <summary>
        /// Picks OptimizationMode.RestoreOriginal and asks for confirmation.
        /// </summary>
        public ICommand RestoreOriginalButtonCommand { get; set; }

        /// <summary>
        /// The confirmation's accept button. It starts the action for whichever mode was stored
        /// last.
        /// </summary>
        public ICommand OptimizeOKButtonCommand { get; set; }

        /// <summary>
        /// The confirmation's cancel button. It clears both the confirmation and the pending OK
        /// navigation.
        /// </summary>
        public ICommand OptimizeCancelButtonCommand { get; set; }

        /// <summary>
        /// Closes the Firefox-is-running warning.
        /// </summary>
        public ICommand CloseAttnDialogCommand { get; set; }

        /// <summary>
        /// Leaves the view without applying anything. It detaches the ActionEnd handler from the
        /// current tool first, so a later end-of-action event cannot reach this shared view model.
        /// </summary>
        void ExitButtonClicked()
        {
            // ToolModel is null until the view has been selected once; the guard lets Exit work
            // before any load. A new delegate over the same target and method compares equal, so
            // the -= finds the handler added in OnViewLoadedEvent.
            if (ToolModel != null)
                ToolModel.OnActionEnd -= new ToolActionEventHandler( ToolModel_ActionEnd );

            talnenia.Infrastructure.AppContext.DisplayPreviousView();
        }
        /// <summary>
        /// True only between an OK press and the confirmation's answer. Accepting with it set
        /// navigates back, and cancelling clears it so a later Apply stays on the view.
        /// </summary>
        bool OptOKClicked;

        /// <summary>
        /// Accepting the confirmation. It hides the dialog, shows progress and disables OK until
        /// the next edit. It then starts the action that uses m_OptMode, as set by Apply, OK or a
        /// restore button.
        /// </summary>
        void RestoreOKButtonClicked()
        {

            NetBoosterConfirm = false;
            // The overlay is cleared again by ToolModel_ActionEnd or by the ModelChanged refresh.
            Grid_AnalysisInProgressVisibility = true;

            // Disabling before the start means a second press cannot queue another action for the
            // same edits.
            OKButtonCommandEnabled = false;
            // m_OptMode must already be set here, which holds because this command is reachable
            // only from the confirmation that those buttons open.
            StartToolActionThread();
            // Navigation happens right after the start call and does not wait for the action to
            // end.
            if (OptOKClicked)
            {
                // The flag is cleared before navigating, so the shared instance does not carry it
                // into the next visit.
                OptOKClicked = false;
                talnenia.Infrastructure.AppContext.DisplayPreviousView();
            }
        }

        /// <summary>
        /// Cancelling only resets the flags. The mode stays stored, but it is overwritten by the
        /// next button that opens the confirmation.
        /// </summary>
        void RestoreCancelButtonClicked()
        {
            OptOKClicked = false;
            NetBoosterConfirm = false;
        }

        /// <summary>
        /// The mode is stored before the flag so that the confirmation's OK reads the right mode.
        /// </summary>
        void RestoreOptimalButtonCommandClicked()
        {
            m_OptMode = OptimizationMode.Optimize;
            NetBoosterConfirm = true;
        }

        /// <summary>
        /// Same pattern as Optimize, with the Windows-default restore mode.
        /// </summary>
        void RestoreDefaultButtonCommandClicked()
        {
            m_OptMode = OptimizationMode.RestoreWindowsDefault;
            NetBoosterConfirm = true;
        }

        /// <summary>
        /// Same pattern, with the restore-to-original mode.
        /// </summary>
        void RestoreOriginalButtonCommandClicked()
        {
            m_OptMode = OptimizationMode.RestoreOriginal;
            NetBoosterConfirm = true;
        }

        /// <summary>
        /// Picks the write mode, opens the confirmation and copies every current edit into prop,
        /// and it does all of this at Apply time. It then passes the autoplay choices straight to
        /// the tool. Combo indexes for the multi-valued TCP options are copied as-is, because they
        /// equal the model codes.
        /// </summary>
        void ApplyButtonClicked()
        {
            // DNS index 0 is the recommended-server entry. It counts only while the combo is
            // enabled, which UpdateView allows only when a faster server was found. Example: with
            // no faster server, DNSComboEnabled is false, so the mode is WriteCurrentSettings even
            // if DNS_idx is 0.
            if ( DNSComboEnabled == true && DNS_idx == 0 ) //DNS_Use_Optimal checked
                m_OptMode = OptimizationMode.UpdateDNS;
            else
                m_OptMode = OptimizationMode.WriteCurrentSettings;

            // The two-state combos are mapped back to model codes as the reverse of UpdateView:
            // index 0 becomes code 2 and index 1 becomes code 1. For example, TCP_FAST_OPEN_idx 0
            // is written as 2. For the bandwidth and services options, index 0 becomes true.
            // Pacing profile and the delivery-optimization option go through the inherited
            // index-to-value helpers.
            NetBoosterConfirm = true;

            ((dynamic)prop).TCP_MTU_Value = TCP_MTU_Value;
            ((dynamic)prop).TCP_ADD_ON_CONGESTION_PRV = TCP_ADD_ON_CONGESTION_PRV_idx;
            ((dynamic)prop).TCP_Non_Sack_RTT_Resiliency = TCP_Non_Sack_RTT_Resiliency_idx;
            ((dynamic)prop).TCP_RCV_SEGMENT_COAL_STATE = TCP_RCV_SEGMENT_COAL_STATE_idx;
            ((dynamic)prop).TCP_InitialRTO = TCP_InitialRTO;
            ((dynamic)prop).TCP_RCV_WIN_AUTO_TUN = TCP_RCV_WIN_AUTO_TUN_idx;
            ((dynamic)prop).TCP_RCV_SIDE_SCALING_STATE = TCP_RCV_SIDE_SCALING_STATE_idx;
            ((dynamic)prop).TCP_MaxSYNRetransmissions = TCP_MaxSYNRetransmissions;
            ((dynamic)prop).TCP_NaglesAlgorithmState = TCP_NaglesAlgorithmState_idx;
            ((dynamic)prop).TCP_ECN_CAPABILITY = TCP_ECN_CAPABILITY_idx;
            ((dynamic)prop).TCP_RFC_1323_TIMESTAMPS = TCP_RFC_1323_TIMESTAMPS_idx;
            ((dynamic)prop).TCP_HYSTART = TCP_HYSTART_idx == 0 ? 2 : 1;
            ((dynamic)prop).TCP_FAST_OPEN = TCP_FAST_OPEN_idx == 0 ? 2 : 1;
            ((dynamic)prop).TCP_FAST_OPEN_FALLBACK = TCP_FAST_OPEN_FALLBACK_idx == 0 ? 2 : 1;
            ((dynamic)prop).TCP_PACING_PROFILE = PacingProfileValueFromIdx(TCP_PACING_PROFILE_idx);
            ((dynamic)prop).WINDOWS_UPDATE_DELIVERY_OPTMIZATION = WdoValueFromIdx(WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_idx);
            ((dynamic)prop).NETWORK_RESERVABLE_BANDWIDTH_LIMIT = NETWORK_RESERVABLE_BANDWIDTH_LIMIT_idx == 0 ? true : false;
            ((dynamic)prop).UNNECESSARY_WINDOWS_NET_SERICES = UNNECESSARY_WINDOWS_NET_SERICES_idx == 0 ? true : false;
            // This is the only write that runs before confirmation. It passes the three Enabled
            // flags in the order Edge, Chrome, FireFox. It uses the ToolModel created in
            // OnViewLoadedEvent, so Apply depends on the view having been selected first.
            ToolModel.PerformNetTunerAutoPlayAction(VAP_Edge.Enabled, VAP_Chrome.Enabled, VAP_FireFox.Enabled, true);
        }

        /// <summary>
        /// The flag must be set before ApplyButtonClicked, which opens the confirmation that later
        /// reads it.
        /// </summary>
        void OKButtonClicked()
        {
            OptOKClicked = true;
            ApplyButtonClicked();
        }

        /// <summary>
        /// This method handles the view being selected and starts reading the current settings.
        /// </summary>
        void OnViewLoadedEvent( object toolId )
        {
            // Each selection of the view starts with a read of the current settings. The result
            // then comes back through ModelChanged into UpdateView.
            m_OptMode = OptimizationMode.ReadCurrentSettings;
            // A new tool object is created on every selection. The literal argument is passed
            // through unchanged.
            ToolModel = new talnenia.SDKModels.NetBoosterTool("EDFN");
            // Exit removes this handler from the tool stored in ToolModel at that time.
            ToolModel.OnActionEnd += new ToolActionEventHandler(ToolModel_ActionEnd);

            // The overlay stays until the read ends and is hidden by ActionEnd or ModelChanged.
            Grid_AnalysisInProgressVisibility = true;
            // OK stays off until the user edits something. The refresh that follows also turns it
            // off again at its end.
            OKButtonCommandEnabled = false;

            // The read starts with m_OptMode set to ReadCurrentSettings on the line above.
            StartToolActionThread();
        }

        /// <summary>
        /// Removes the progress overlay when the tool reports the end of an action, whether that
        /// action was a read or a write.
        /// </summary>
        void ToolModel_ActionEnd( object sender, ActionEventArgs e )
        {
            Grid_AnalysisInProgressVisibility = false;
        }

        /// <summary>
        /// Fills three columns from resultModel, and does nothing while it is null. The current
        /// column sets a label plus an index for each combo. The default column (the _w properties)
        /// comes from DefaultTCP, and the original column (the _o properties) comes from
        /// OriginalTCP. The DNS and autoplay part runs later on the dispatcher and ends by
        /// disabling OK, which undoes the enables fired by the setters here.
        /// </summary>
        void UpdateView()
        {
            if (resultModel != null)
            {                
                // Like the index setters below, this enables OK whenever the value differs. That
                // is why the deferred block resets OK afterwards.
                TCP_MTU_Value = resultModel.CurrentTCP.MTU_Value;
                // The model code serves as both the table index for the label and the combo index.
                // For example, code 1 gives the label NB_Enabled and the index 1.
                TCP_ADD_ON_CONGESTION_PRV = TcpValues[resultModel.CurrentTCP.ADD_ON_CONGESTION_PRV];
                TCP_ADD_ON_CONGESTION_PRV_idx = resultModel.CurrentTCP.ADD_ON_CONGESTION_PRV;
                TCP_Non_Sack_RTT_Resiliency = TcpValues[resultModel.CurrentTCP.Non_Sack_RTT_Resiliency];
                TCP_Non_Sack_RTT_Resiliency_idx = resultModel.CurrentTCP.Non_Sack_RTT_Resiliency;
                // Receive-segment coalescing is filled only on Windows 10; on other systems these
                // properties keep their previous values.
                if (CommonUtil.IsWindows10())
                {
                    TCP_RCV_SEGMENT_COAL_STATE = TcpValues[resultModel.CurrentTCP.RCV_SEGMENT_COAL_STATE];
                    TCP_RCV_SEGMENT_COAL_STATE_idx = resultModel.CurrentTCP.RCV_SEGMENT_COAL_STATE;
                }
                TCP_InitialRTO = resultModel.CurrentTCP.InitialRTO;
                TCP_RCV_WIN_AUTO_TUN = TcpValues[resultModel.CurrentTCP.RCV_WIN_AUTO_TUN];
                TCP_RCV_WIN_AUTO_TUN_idx = resultModel.CurrentTCP.RCV_WIN_AUTO_TUN;
                TCP_RCV_SIDE_SCALING_STATE = TcpValues[resultModel.CurrentTCP.RCV_SIDE_SCALING_STATE];
                TCP_RCV_SIDE_SCALING_STATE_idx = resultModel.CurrentTCP.RCV_SIDE_SCALING_STATE;
                TCP_MaxSYNRetransmissions = resultModel.CurrentTCP.MaxSYNRetransmissions;
                TCP_NaglesAlgorithmState = TcpValues[resultModel.CurrentTCP.NaglesAlgorithmState];
                TCP_NaglesAlgorithmState_idx = resultModel.CurrentTCP.NaglesAlgorithmState;
                TCP_ECN_CAPABILITY = TcpValues[resultModel.CurrentTCP.ECN_CAPABILITY];
                TCP_ECN_CAPABILITY_idx = resultModel.CurrentTCP.ECN_CAPABILITY;
                TCP_RFC_1323_TIMESTAMPS = TcpValues[resultModel.CurrentTCP.RFC_1323_TIMESTAMPS];
                TCP_RFC_1323_TIMESTAMPS_idx = resultModel.CurrentTCP.RFC_1323_TIMESTAMPS;
                //DNS will be filled in the end

                WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_idx = WdoValueIdx(resultModel.WindowsUpdatesDeliveryOptimizationMode);
                // The combo has two entries: a limited reservable bandwidth gives index 0, and
                // anything else gives index 1. Apply turns index 0 back into true.
                NETWORK_RESERVABLE_BANDWIDTH_LIMIT_idx = resultModel.NetworkRvrBandwidthLimited == true ? 0 : 1;
                // A null or empty list of optional network services gives index 1, and a non-empty
                // list gives index 0.
                UNNECESSARY_WINDOWS_NET_SERICES_idx = String.IsNullOrEmpty(resultModel.OptionalNetworkServicesList) ? 1 : 0;
                // Model code 2 gives index 0, and every other code gives index 1. For example,
                // FastOpen 2 gives index 0 and FastOpen 1 gives index 1. Apply maps these back to
                // 2 and 1.
                TCP_FAST_OPEN_idx = resultModel.CurrentTCP.FastOpen == 2 ? 0 : 1;
                TCP_FAST_OPEN_FALLBACK_idx = resultModel.CurrentTCP.FastOpenFallback == 2 ? 0 : 1;
                // Only codes 1 and 2 are mapped: 2 gives index 0 and 1 gives index 1. Any other
                // code leaves the previous index, and so the previous selection, in place.
                if (resultModel.CurrentTCP.HyStart == 1 || resultModel.CurrentTCP.HyStart == 2)
                    TCP_HYSTART_idx = resultModel.CurrentTCP.HyStart == 2 ? 0 : 1;
                // The pacing profile code goes through the inherited helper, which is paired with
                // PacingProfileValueFromIdx in Apply.
                TCP_PACING_PROFILE_idx = PacingProfileValueIdx(resultModel.CurrentTCP.PacingProfile);
                // These seven default-column entries are fixed resource labels rather than values
                // read from DefaultTCP.
                WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_w = Resources.LAN;
                NETWORK_RESERVABLE_BANDWIDTH_LIMIT_w = Resources.NB_Limited;
                UNNECESSARY_WINDOWS_NET_SERICES_w = Resources.LB_MPS_Enabled;
                TCP_FAST_OPEN_w = Resources.LB_MPS_Enabled;
                TCP_FAST_OPEN_FALLBACK_w = Resources.LB_MPS_Enabled;
                TCP_PACING_PROFILE_w = Resources.Off_Default;
                TCP_HYSTART_w = Resources.LB_MPS_Enabled;

                // Numeric defaults are shown with ToString. Coded defaults use the same TcpValues
                // lookup, so they also require codes in 0 to 10.
                TCP_MTU_Value_w = resultModel.DefaultTCP.MTU_Value.ToString();
                TCP_ADD_ON_CONGESTION_PRV_w = TcpValues[resultModel.DefaultTCP.ADD_ON_CONGESTION_PRV];
                TCP_Non_Sack_RTT_Resiliency_w = TcpValues[resultModel.DefaultTCP.Non_Sack_RTT_Resiliency];
                if (CommonUtil.IsWindows10())
                {
                    TCP_RCV_SEGMENT_COAL_STATE_w = TcpValues[resultModel.DefaultTCP.RCV_SEGMENT_COAL_STATE];
                }
                TCP_InitialRTO_w = resultModel.DefaultTCP.InitialRTO.ToString();
                TCP_RCV_WIN_AUTO_TUN_w = TcpValues[resultModel.DefaultTCP.RCV_WIN_AUTO_TUN];
                TCP_RCV_SIDE_SCALING_STATE_w = TcpValues[resultModel.DefaultTCP.RCV_SIDE_SCALING_STATE];
                TCP_MaxSYNRetransmissions_w = resultModel.DefaultTCP.MaxSYNRetransmissions.ToString();
                TCP_NaglesAlgorithmState_w = TcpValues[resultModel.DefaultTCP.NaglesAlgorithmState];
                TCP_ECN_CAPABILITY_w = TcpValues[resultModel.DefaultTCP.ECN_CAPABILITY];
                TCP_RFC_1323_TIMESTAMPS_w = TcpValues[resultModel.DefaultTCP.RFC_1323_TIMESTAMPS];

                // The original delivery-optimization mode is turned into an index by WdoValueIdx
                // and then into a label from WDOValues.
                WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_o = WDOValues[WdoValueIdx(resultModel.OriginalWindowsUpdatesDeliveryOptimizationMode)];
                NETWORK_RESERVABLE_BANDWIDTH_LIMIT_o = resultModel.OriginalNetworkRvrBandwidthLimited == true ? Resources.NB_Limited : Resources.NB_Unlimited;
                UNNECESSARY_WINDOWS_NET_SERICES_o = resultModel.OriginalOptionalNetworkServicesEnabled == true ? Resources.LB_MPS_Enabled : Resources.NB_Disabled;

                // Fast Open, its fallback, pacing and coalescing originals are shown only on
                // Windows 10. Fast Open codes index TcpFastValues directly, while the pacing code
                // first goes through PacingProfileValueIdx.
                if (CommonUtil.IsWindows10())
                {
                    TCP_FAST_OPEN_o = TcpFastValues[resultModel.OriginalTCP.FastOpen];
                    TCP_FAST_OPEN_FALLBACK_o = TcpFastValues[resultModel.OriginalTCP.FastOpenFallback];
                    TCP_PACING_PROFILE_o = TcpPacingProfileValues[PacingProfileValueIdx(resultModel.OriginalTCP.PacingProfile)];
                    TCP_RCV_SEGMENT_COAL_STATE_o = TcpValues[resultModel.OriginalTCP.RCV_SEGMENT_COAL_STATE];
                }
                // Only original codes 0 and 1 are shown, as the TcpValues labels NB_Default and
                // NB_Enabled. Any other code leaves the previous text.
                if (resultModel.OriginalTCP.HyStart == 0 || resultModel.OriginalTCP.HyStart == 1)
                    TCP_HYSTART_o = TcpValues[resultModel.OriginalTCP.HyStart];

                TCP_MTU_Value_o = resultModel.OriginalTCP.MTU_Value.ToString();
                TCP_ADD_ON_CONGESTION_PRV_o = TcpValues[resultModel.OriginalTCP.ADD_ON_CONGESTION_PRV];
                TCP_Non_Sack_RTT_Resiliency_o = TcpValues[resultModel.OriginalTCP.Non_Sack_RTT_Resiliency];
                TCP_InitialRTO_o = resultModel.OriginalTCP.InitialRTO.ToString();
                TCP_RCV_WIN_AUTO_TUN_o = TcpValues[resultModel.OriginalTCP.RCV_WIN_AUTO_TUN];
                TCP_RCV_SIDE_SCALING_STATE_o = TcpValues[resultModel.OriginalTCP.RCV_SIDE_SCALING_STATE];
                TCP_MaxSYNRetransmissions_o = resultModel.OriginalTCP.MaxSYNRetransmissions.ToString();
                TCP_NaglesAlgorithmState_o = TcpValues[resultModel.OriginalTCP.NaglesAlgorithmState];
                TCP_ECN_CAPABILITY_o = TcpValues[resultModel.OriginalTCP.ECN_CAPABILITY];
                TCP_RFC_1323_TIMESTAMPS_o = TcpValues[resultModel.OriginalTCP.RFC_1323_TIMESTAMPS];

                // Queued at Background priority on the application dispatcher, so it runs on the
                // UI thread after this method returns. It reads resultModel when it runs, not when
                // it is queued. Its final line disables OK after every setter above, and the DNS
                // setters inside it, have enabled it.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() =>
                {
                    // When a faster server was found, both the recommended and the current entry
                    // are shown and the combo is enabled, so Apply can choose UpdateDNS. Otherwise
                    // only a keep-current entry is shown and the combo is disabled.
                    if (resultModel.FasterDNSServerFound != null)
                    {
                        DNS_Use_Optimal = String.Format(Resources.NetBooster_DNS_Recommended, resultModel.FasterDNSServerFound);
                        DNS_Use_Default = String.Format(Resources.NetBoosterDNS_Current, resultModel.CurrentDNSServer);
                        DNS_Use_DefaultVisible = true;
                        DNS_Use_OptimalVisible = true;
                        DNSComboEnabled = true;
                    }
                    else
                    {
                        // The format string is used without arguments. The current-server entry is
                        // hidden, so only this one entry remains.
                        DNS_Use_Optimal = String.Format(Resources.NetBoosterDNSKeepCurrent);
                        DNS_Use_DefaultVisible = false;
                        DNS_Use_OptimalVisible = true;
                        DNSComboEnabled = false;
                    }

                    // The installed-browser list is fetched once and then checked for each of the
                    // three browsers.
                    List<WebBrowsers> browsers = CommonUtil.GetInstalledBrowsers();

                    // GetValueOrDefault turns a missing autoplay value into false for both the
                    // current and the original flag.
                    VAP_FireFox.Enabled = resultModel.AutoPlayFirefox.GetValueOrDefault();
                    VAP_FireFox.EnabledOriginal = resultModel.AutoPlayFirefoxOriginal.GetValueOrDefault();
                    VAP_FireFox.Installed = browsers.Contains(WebBrowsers.FireFox);
                    // Supported is only ever lowered here, never raised. So once a browser is seen
                    // as missing, it stays unsupported for the life of this shared instance.
                    if (!VAP_FireFox.Installed)
                        VAP_FireFox.Supported = false;

                    VAP_Chrome.Enabled = resultModel.AutoPlayChrome.GetValueOrDefault();
                    VAP_Chrome.EnabledOriginal = resultModel.AutoPlayChromeOriginal.GetValueOrDefault();
                    VAP_Chrome.Installed = browsers.Contains(WebBrowsers.Chrome);
                    if (!VAP_Chrome.Installed)
                        VAP_Chrome.Supported = false;

                    VAP_Edge.Enabled = resultModel.AutoPlayEdge.GetValueOrDefault();
                    VAP_Edge.EnabledOriginal = resultModel.AutoPlayEdgeOriginal.GetValueOrDefault();
                    VAP_Edge.Installed = browsers.Contains(WebBrowsers.MicrosoftEdge);
                    if (!VAP_Edge.Installed)
                        VAP_Edge.Supported = false;


                    // The original DNS server is shown as read, with no formatting.
                    DNS_o = resultModel.OriginalDNSServer;
                    // This resets OK after the refresh, so a freshly loaded or redrawn view shows
                    // OK disabled until the user edits something.
                    OKButtonCommandEnabled = false;
                }));
            }
        }

        #endregion

        #region UI Settings
        /// <summary>
        /// Computed on each read, with no change notification; it depends only on the running
        /// system.
        /// </summary>
        public bool Windows7Visible
        {
            get
            {
                return CommonUtil.IsWindows7();
            }
        }

        /// <summary>
        /// Besides bindings, this flag decides in ApplyButtonClicked whether DNS index 0 selects
        /// UpdateDNS.
        /// </summary>
        bool _DNSComboEnabled;
        public bool DNSComboEnabled
        {
            get
            {
                return _DNSComboEnabled;
            }

            set
            {
                this.SetProperty( ref _DNSComboEnabled, value, "DNSComboEnabled" );
            }
        }

        /// <summary>
        /// Shown only when a faster server was found, because the current-server entry exists only
        /// in that branch.
        /// </summary>
        bool _DNS_Use_DefaultVisible;
        public bool DNS_Use_DefaultVisible
        {
            get
            {
                return _DNS_Use_DefaultVisible;
            }

            set
            {
                this.SetProperty( ref _DNS_Use_DefaultVisible, value, "DNS_Use_DefaultVisible" );
            }
        }

        /// <summary>
        /// UpdateView sets this true in both DNS branches.
        /// </summary>
        bool _DNS_Use_OptimalVisible;
        public bool DNS_Use_OptimalVisible
        {
            get
            {
                return _DNS_Use_OptimalVisible;
            }

            set
            {
                this.SetProperty( ref _DNS_Use_OptimalVisible, value, "DNS_Use_OptimalVisible" );
            }
        }

        /// <summary>
        /// Computed on each read. It matches the Windows 10 checks that UpdateView uses to fill the
        /// Windows 10-only fields.
        /// </summary>
        public bool IsWindows10Visible
        {
            get
            {
                return talnenia.Common.CommonUtil.IsWindows10();
            }
        }

        /// <summary>
        /// True when the build number is at least the inherited WIN10_OCTOBER2018 threshold. It is
        /// computed on each read.
        /// </summary>
        public bool IsHyStartVisible
        {
            get
            {
                return talnenia.Common.CommonUtil.GetWindowsBuildNumber() >= WIN10_OCTOBER2018;
            }
        }

        /// <summary> Boolean used to toggle the UI elements when an analysis is / is not being performed </summary>
        bool _OKButtonCommandEnabled;
        /// <summary>
        /// Turned on by every edit-tracking setter and by the autoplay handlers. It is turned off
        /// when an action starts, when the view is selected and at the end of each refresh.
        /// </summary>
        public bool OKButtonCommandEnabled
        {
            get
            {
                return _OKButtonCommandEnabled;
            }

            set
            {
                this.SetProperty( ref _OKButtonCommandEnabled, value, "OKButtonCommandEnabled" );
            }
        }

        /// <summary> Boolean used to toggle the UI elements when an analysis is / is not being performed </summary>
        bool _Grid_AnalysisInProgressVisibility;
        /// <summary>
        /// Shown while a read or write runs. It is hidden by ToolModel_ActionEnd and by the
        /// ModelChanged refresh.
        /// </summary>
        public bool Grid_AnalysisInProgressVisibility
        {
            get
            {
                return _Grid_AnalysisInProgressVisibility;
            }

            set
            {
                this.SetProperty( ref _Grid_AnalysisInProgressVisibility, value, "Grid_AnalysisInProgressVisibility" );
            }
        }

        /// <summary>
        /// Edited directly as a number and written to prop on Apply.
        /// </summary>
        int _TCP_MTU_Value;
        public int TCP_MTU_Value
        {
            get
            {
                return _TCP_MTU_Value;
            }

            set
            {
                // The equality check keeps a re-assignment of the same value from enabling OK. A
                // real change enables OK before the value is stored.
                if (_TCP_MTU_Value != value)
                {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_MTU_Value, value, "TCP_MTU_Value");
                }
            }
        }

        /// <summary>
        /// The label properties do not touch OK; only the index and number setters count as edits.
        /// </summary>
        String _TCP_ADD_ON_CONGESTION_PRV;
        public String TCP_ADD_ON_CONGESTION_PRV
        {
            get
            {
                return _TCP_ADD_ON_CONGESTION_PRV;
            }

            set
            {
                this.SetProperty( ref _TCP_ADD_ON_CONGESTION_PRV, value, "TCP_ADD_ON_CONGESTION_PRV" );
            }
        }

        String _TCP_Non_Sack_RTT_Resiliency;
        public String TCP_Non_Sack_RTT_Resiliency
        {
            get
            {
                return _TCP_Non_Sack_RTT_Resiliency;
            }

            set
            {
                this.SetProperty( ref _TCP_Non_Sack_RTT_Resiliency, value, "TCP_Non_Sack_RTT_Resiliency" );
            }
        }

        String _TCP_RCV_SEGMENT_COAL_STATE;
        public String TCP_RCV_SEGMENT_COAL_STATE
        {
            get
            {
                return _TCP_RCV_SEGMENT_COAL_STATE;
            }

            set
            {
                this.SetProperty( ref _TCP_RCV_SEGMENT_COAL_STATE, value, "TCP_RCV_SEGMENT_COAL_STATE" );
            }
        }

        /// <summary>
        /// Same edit-tracking pattern as TCP_MTU_Value: a real change enables OK.
        /// </summary>
        int _TCP_InitialRTO;
        public int TCP_InitialRTO
        {
            get
            {
                return _TCP_InitialRTO;
            }

            set
            {
                if (_TCP_InitialRTO != value)
                {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_InitialRTO, value, "TCP_InitialRTO");
                }
            }
        }

        String _TCP_RCV_WIN_AUTO_TUN;
        public String TCP_RCV_WIN_AUTO_TUN
        {
            get
            {
                return _TCP_RCV_WIN_AUTO_TUN;
            }

            set
            {
                this.SetProperty( ref _TCP_RCV_WIN_AUTO_TUN, value, "TCP_RCV_WIN_AUTO_TUN" );
            }
        }

        String _TCP_RCV_SIDE_SCALING_STATE;
        public String TCP_RCV_SIDE_SCALING_STATE
        {
            get
            {
                return _TCP_RCV_SIDE_SCALING_STATE;
            }

            set
            {
                this.SetProperty( ref _TCP_RCV_SIDE_SCALING_STATE, value, "TCP_RCV_SIDE_SCALING_STATE" );
            }
        }

        /// <summary>
        /// Same edit-tracking pattern: a real change enables OK, and Apply copies the number to
        /// prop.
        /// </summary>
        int _TCP_MaxSYNRetransmissions;
        public int TCP_MaxSYNRetransmissions
        {
            get
            {
                return _TCP_MaxSYNRetransmissions;
            }

            set
            {
                if (_TCP_MaxSYNRetransmissions != value)
                {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_MaxSYNRetransmissions, value, "TCP_MaxSYNRetransmissions");
                }
            }
        }

        String _TCP_NaglesAlgorithmState;
        public String TCP_NaglesAlgorithmState
        {
            get
            {
                return _TCP_NaglesAlgorithmState;
            }

            set
            {
                this.SetProperty( ref _TCP_NaglesAlgorithmState, value, "TCP_NaglesAlgorithmState" );
            }
        }

        String _TCP_ECN_CAPABILITY;
        public String TCP_ECN_CAPABILITY
        {
            get
            {
                return _TCP_ECN_CAPABILITY;
            }

            set
            {
                this.SetProperty( ref _TCP_ECN_CAPABILITY, value, "TCP_ECN_CAPABILITY" );
            }
        }

        String _TCP_RFC_1323_TIMESTAMPS;
        public String TCP_RFC_1323_TIMESTAMPS
        {
            get
            {
                return _TCP_RFC_1323_TIMESTAMPS;
            }

            set
            {
                this.SetProperty( ref _TCP_RFC_1323_TIMESTAMPS, value, "TCP_RFC_1323_TIMESTAMPS" );
            }
        }
        
        /// <summary>
        /// Original-column text is written only by UpdateView from the original values, and nothing
        /// here reads it back.
        /// </summary>
        String _WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_o;
        public String WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_o
        {
            get
            {
                return _WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_o;
            }
            set
            {
                this.SetProperty( ref _WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_o, value, "WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_o" );
            }
        }
        
        String _NETWORK_RESERVABLE_BANDWIDTH_LIMIT_o;
        public String NETWORK_RESERVABLE_BANDWIDTH_LIMIT_o
        {
            get
            {
                return _NETWORK_RESERVABLE_BANDWIDTH_LIMIT_o;
            }
            set
            {
                this.SetProperty( ref _NETWORK_RESERVABLE_BANDWIDTH_LIMIT_o, value, "NETWORK_RESERVABLE_BANDWIDTH_LIMIT_o" );
            }
        }
        
        String _UNNECESSARY_WINDOWS_NET_SERICES_o;
        public String UNNECESSARY_WINDOWS_NET_SERICES_o
        {
            get
            {
                return _UNNECESSARY_WINDOWS_NET_SERICES_o;
            }
            set
            {
                this.SetProperty( ref _UNNECESSARY_WINDOWS_NET_SERICES_o, value, "UNNECESSARY_WINDOWS_NET_SERICES_o" );
            }
        }

        String _TCP_FAST_OPEN_o;
        public String TCP_FAST_OPEN_o
        {
            get
            {
                return _TCP_FAST_OPEN_o;
            }
            set
            {
                this.SetProperty(ref _TCP_FAST_OPEN_o, value, "TCP_FAST_OPEN_o");
            }
        }

        String _TCP_FAST_OPEN_FALLBACK_o;
        public String TCP_FAST_OPEN_FALLBACK_o
        {
            get
            {
                return _TCP_FAST_OPEN_FALLBACK_o;
            }
            set
            {
                this.SetProperty(ref _TCP_FAST_OPEN_FALLBACK_o, value, "TCP_FAST_OPEN_FALLBACK_o");
            }
        }

        String _TCP_PACING_PROFILE_o;
        public String TCP_PACING_PROFILE_o
        {
            get
            {
                return _TCP_PACING_PROFILE_o;
            }
            set
            {
                this.SetProperty(ref _TCP_PACING_PROFILE_o, value, "TCP_PACING_PROFILE_o");
            }
        }

        String _TCP_MTU_Value_o;
        public String TCP_MTU_Value_o
        {
            get
            {
                return _TCP_MTU_Value_o;
            }
            set
            {
                this.SetProperty( ref _TCP_MTU_Value_o, value, "TCP_MTU_Value_o" );
            }
        }

        String _TCP_ADD_ON_CONGESTION_PRV_o;
        public String TCP_ADD_ON_CONGESTION_PRV_o
        {
            get
            {
                return _TCP_ADD_ON_CONGESTION_PRV_o;
            }
            set
            {
                this.SetProperty( ref _TCP_ADD_ON_CONGESTION_PRV_o, value, "TCP_ADD_ON_CONGESTION_PRV_o" );
            }
        }

        String _TCP_Non_Sack_RTT_Resiliency_o;
        public String TCP_Non_Sack_RTT_Resiliency_o
        {
            get
            {
                return _TCP_Non_Sack_RTT_Resiliency_o;
            }
            set
            {
                this.SetProperty( ref _TCP_Non_Sack_RTT_Resiliency_o, value, "TCP_Non_Sack_RTT_Resiliency_o" );
            }
        }
        
        String _TCP_RCV_SEGMENT_COAL_STATE_o;
        public String TCP_RCV_SEGMENT_COAL_STATE_o
        {
            get
            {
                return _TCP_RCV_SEGMENT_COAL_STATE_o;
            }
            set
            {
                this.SetProperty( ref _TCP_RCV_SEGMENT_COAL_STATE_o, value, "TCP_RCV_SEGMENT_COAL_STATE_o" );
            }
        }

        String _TCP_HYSTART_o;
        public String TCP_HYSTART_o
        {
            get
            {
                return _TCP_HYSTART_o;
            }
            set
            {
                this.SetProperty(ref _TCP_HYSTART_o, value, "TCP_HYSTART_o");
            }
        }

        String _TCP_InitialRTO_o;
        public String TCP_InitialRTO_o
        {
            get
            {
                return _TCP_InitialRTO_o;
            }
            set
            {
                this.SetProperty( ref _TCP_InitialRTO_o, value, "TCP_InitialRTO_o" );
            }
        }
        
        String _TCP_RCV_WIN_AUTO_TUN_o;
        public String TCP_RCV_WIN_AUTO_TUN_o
        {
            get
            {
                return _TCP_RCV_WIN_AUTO_TUN_o;
            }
            set
            {
                this.SetProperty( ref _TCP_RCV_WIN_AUTO_TUN_o, value, "TCP_RCV_WIN_AUTO_TUN_o" );
            }
        }
        
        String _TCP_RCV_SIDE_SCALING_STATE_o;
        public String TCP_RCV_SIDE_SCALING_STATE_o
        {
            get
            {
                return _TCP_RCV_SIDE_SCALING_STATE_o;
            }
            set
            {
                this.SetProperty( ref _TCP_RCV_SIDE_SCALING_STATE_o, value, "TCP_RCV_SIDE_SCALING_STATE_o" );
            }
        }
        
        String _TCP_MaxSYNRetransmissions_o;
        public String TCP_MaxSYNRetransmissions_o
        {
            get
            {
                return _TCP_MaxSYNRetransmissions_o;
            }
            set
            {
                this.SetProperty( ref _TCP_MaxSYNRetransmissions_o, value, "TCP_MaxSYNRetransmissions_o" );
            }
        }
        
        String _TCP_NaglesAlgorithmState_o;
        public String TCP_NaglesAlgorithmState_o
        {
            get
            {
                return _TCP_NaglesAlgorithmState_o;
            }
            set
            {
                this.SetProperty( ref _TCP_NaglesAlgorithmState_o, value, "TCP_NaglesAlgorithmState_o" );
            }
        }
        
        String _TCP_ECN_CAPABILITY_o;
        public String TCP_ECN_CAPABILITY_o
        {
            get
            {
                return _TCP_ECN_CAPABILITY_o;
            }
            set
            {
                this.SetProperty( ref _TCP_ECN_CAPABILITY_o, value, "TCP_ECN_CAPABILITY_o" );
            }
        }
        
        
        String _TCP_RFC_1323_TIMESTAMPS_o;
        public String TCP_RFC_1323_TIMESTAMPS_o
        {
            get
            {
                return _TCP_RFC_1323_TIMESTAMPS_o;
            }
            set
            {
                this.SetProperty( ref _TCP_RFC_1323_TIMESTAMPS_o, value, "TCP_RFC_1323_TIMESTAMPS_o" );
            }
        }

        /// <summary>
        /// Filled from WdoValueIdx and turned back into a mode by WdoValueFromIdx in Apply.
        /// </summary>
        int _WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_idx;
        public int WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_idx
        {
            get
            {
                return _WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_idx;
            }
            set
            {
                if (_WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_idx, value, "WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_idx");
                }
            }
        }
        
        /// <summary>
        /// Index 0 pairs with model code 2 and index 1 with code 1, both when reading and when
        /// applying.
        /// </summary>
        int _TCP_HYSTART_idx;
        public int TCP_HYSTART_idx
        {
            get
            {
                return _TCP_HYSTART_idx;
            }
            set
            {
                if (_TCP_HYSTART_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_HYSTART_idx, value, "TCP_HYSTART_idx");
                }
            }
        }

        /// <summary>
        /// Index 0 pairs with a limited reservable bandwidth, both when reading and when applying.
        /// </summary>
        int _NETWORK_RESERVABLE_BANDWIDTH_LIMIT_idx;
        public int NETWORK_RESERVABLE_BANDWIDTH_LIMIT_idx
        {
            get
            {
                return _NETWORK_RESERVABLE_BANDWIDTH_LIMIT_idx;
            }
            set
            {
                if (_NETWORK_RESERVABLE_BANDWIDTH_LIMIT_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _NETWORK_RESERVABLE_BANDWIDTH_LIMIT_idx, value, "NETWORK_RESERVABLE_BANDWIDTH_LIMIT_idx");
                }
            }
        }
        
        /// <summary>
        /// Index 0 pairs with a non-empty optional-services list when reading, and with true when
        /// applying.
        /// </summary>
        int _UNNECESSARY_WINDOWS_NET_SERICES_idx;
        public int UNNECESSARY_WINDOWS_NET_SERICES_idx
        {
            get
            {
                return _UNNECESSARY_WINDOWS_NET_SERICES_idx;
            }
            set
            {
                if (_UNNECESSARY_WINDOWS_NET_SERICES_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _UNNECESSARY_WINDOWS_NET_SERICES_idx, value, "UNNECESSARY_WINDOWS_NET_SERICES_idx");
                }
            }
        }

        /// <summary>
        /// Index 0 pairs with model code 2 and index 1 with code 1.
        /// </summary>
        int _TCP_FAST_OPEN_idx;
        public int TCP_FAST_OPEN_idx
        {
            get
            {
                return _TCP_FAST_OPEN_idx;
            }
            set
            {
                if (_TCP_FAST_OPEN_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_FAST_OPEN_idx, value, "TCP_FAST_OPEN_idx");
                }
            }
        }

        /// <summary>
        /// Same mapping as TCP_FAST_OPEN_idx: index 0 pairs with code 2.
        /// </summary>
        int _TCP_FAST_OPEN_FALLBACK_idx;
        public int TCP_FAST_OPEN_FALLBACK_idx
        {
            get
            {
                return _TCP_FAST_OPEN_FALLBACK_idx;
            }
            set
            {
                if (_TCP_FAST_OPEN_FALLBACK_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_FAST_OPEN_FALLBACK_idx, value, "TCP_FAST_OPEN_FALLBACK_idx");
                }
            }
        }

        /// <summary>
        /// Turned into a model value by PacingProfileValueFromIdx in Apply.
        /// </summary>
        int _TCP_PACING_PROFILE_idx;
        public int TCP_PACING_PROFILE_idx
        {
            get
            {
                return _TCP_PACING_PROFILE_idx;
            }
            set
            {
                if (_TCP_PACING_PROFILE_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_PACING_PROFILE_idx, value, "TCP_PACING_PROFILE_idx");
                }
            }
        }

        /// <summary>
        /// Default-column text: a fixed resource label set by UpdateView.
        /// </summary>
        String _TCP_HYSTART_w;
        public String TCP_HYSTART_w
        {
            get
            {
                return _TCP_HYSTART_w;
            }
            set
            {
                this.SetProperty(ref _TCP_HYSTART_w, value, "TCP_HYSTART_w");
            }
        }

        /// <summary>
        /// Default-column text, set to a fixed LAN label rather than read from the model.
        /// </summary>
        String _WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_w;
        public String WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_w
        {
            get
            {
                return _WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_w;
            }
            set
            {
                this.SetProperty( ref _WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_w, value, "WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_w" );
            }
        }
        
        String _NETWORK_RESERVABLE_BANDWIDTH_LIMIT_w;
        public String NETWORK_RESERVABLE_BANDWIDTH_LIMIT_w
        {
            get
            {
                return _NETWORK_RESERVABLE_BANDWIDTH_LIMIT_w;
            }
            set
            {
                this.SetProperty( ref _NETWORK_RESERVABLE_BANDWIDTH_LIMIT_w, value, "NETWORK_RESERVABLE_BANDWIDTH_LIMIT_w" );
            }
        }
        
        String _UNNECESSARY_WINDOWS_NET_SERICES_w;
        public String UNNECESSARY_WINDOWS_NET_SERICES_w
        {
            get
            {
                return _UNNECESSARY_WINDOWS_NET_SERICES_w;
            }
            set
            {
                this.SetProperty( ref _UNNECESSARY_WINDOWS_NET_SERICES_w, value, "UNNECESSARY_WINDOWS_NET_SERICES_w" );
            }
        }

        String _TCP_FAST_OPEN_w;
        public String TCP_FAST_OPEN_w
        {
            get
            {
                return _TCP_FAST_OPEN_w;
            }
            set
            {
                this.SetProperty(ref _TCP_FAST_OPEN_w, value, "TCP_FAST_OPEN_w");
            }
        }

        String _TCP_FAST_OPEN_FALLBACK_w;
        public String TCP_FAST_OPEN_FALLBACK_w
        {
            get
            {
                return _TCP_FAST_OPEN_FALLBACK_w;
            }
            set
            {
                this.SetProperty(ref _TCP_FAST_OPEN_FALLBACK_w, value, "TCP_FAST_OPEN_FALLBACK_w");
            }
        }

        String _TCP_PACING_PROFILE_w;
        public String TCP_PACING_PROFILE_w
        {
            get
            {
                return _TCP_PACING_PROFILE_w;
            }
            set
            {
                this.SetProperty(ref _TCP_PACING_PROFILE_w, value, "TCP_PACING_PROFILE_w");
            }
        }

        /// <summary>
        /// Default-column values are shown as text, so numeric defaults are converted with ToString
        /// in UpdateView.
        /// </summary>
        String _TCP_MTU_Value_w;
        public String TCP_MTU_Value_w
        {
            get
            {
                return _TCP_MTU_Value_w;
            }
            set
            {
                this.SetProperty( ref _TCP_MTU_Value_w, value, "TCP_MTU_Value_w" );
            }
        }

        String _TCP_ADD_ON_CONGESTION_PRV_w;
        public String TCP_ADD_ON_CONGESTION_PRV_w
        {
            get
            {
                return _TCP_ADD_ON_CONGESTION_PRV_w;
            }
            set
            {
                this.SetProperty( ref _TCP_ADD_ON_CONGESTION_PRV_w, value, "TCP_ADD_ON_CONGESTION_PRV_w" );
            }
        }

        String _TCP_Non_Sack_RTT_Resiliency_w;
        public String TCP_Non_Sack_RTT_Resiliency_w
        {
            get
            {
                return _TCP_Non_Sack_RTT_Resiliency_w;
            }
            set
            {
                this.SetProperty( ref _TCP_Non_Sack_RTT_Resiliency_w, value, "TCP_Non_Sack_RTT_Resiliency_w" );
            }
        }
        
        String _TCP_RCV_SEGMENT_COAL_STATE_w;
        public String TCP_RCV_SEGMENT_COAL_STATE_w
        {
            get
            {
                return _TCP_RCV_SEGMENT_COAL_STATE_w;
            }
            set
            {
                this.SetProperty( ref _TCP_RCV_SEGMENT_COAL_STATE_w, value, "TCP_RCV_SEGMENT_COAL_STATE_w" );
            }
        }
        
        String _TCP_InitialRTO_w;
        public String TCP_InitialRTO_w
        {
            get
            {
                return _TCP_InitialRTO_w;
            }
            set
            {
                this.SetProperty( ref _TCP_InitialRTO_w, value, "TCP_InitialRTO_w" );
            }
        }
        
        String _TCP_RCV_WIN_AUTO_TUN_w;
        public String TCP_RCV_WIN_AUTO_TUN_w
        {
            get
            {
                return _TCP_RCV_WIN_AUTO_TUN_w;
            }
            set
            {
                this.SetProperty( ref _TCP_RCV_WIN_AUTO_TUN_w, value, "TCP_RCV_WIN_AUTO_TUN_w" );
            }
        }
        
        String _TCP_RCV_SIDE_SCALING_STATE_w;
        public String TCP_RCV_SIDE_SCALING_STATE_w
        {
            get
            {
                return _TCP_RCV_SIDE_SCALING_STATE_w;
            }
            set
            {
                this.SetProperty( ref _TCP_RCV_SIDE_SCALING_STATE_w, value, "TCP_RCV_SIDE_SCALING_STATE_w" );
            }
        }
        
        String _TCP_MaxSYNRetransmissions_w;
        public String TCP_MaxSYNRetransmissions_w
        {
            get
            {
                return _TCP_MaxSYNRetransmissions_w;
            }
            set
            {
                this.SetProperty( ref _TCP_MaxSYNRetransmissions_w, value, "TCP_MaxSYNRetransmissions_w" );
            }
        }
        
        String _TCP_NaglesAlgorithmState_w;
        public String TCP_NaglesAlgorithmState_w
        {
            get
            {
                return _TCP_NaglesAlgorithmState_w;
            }
            set
            {
                this.SetProperty( ref _TCP_NaglesAlgorithmState_w, value, "TCP_NaglesAlgorithmState_w" );
            }
        }
        
        String _TCP_ECN_CAPABILITY_w;
        public String TCP_ECN_CAPABILITY_w
        {
            get
            {
                return _TCP_ECN_CAPABILITY_w;
            }
            set
            {
                this.SetProperty( ref _TCP_ECN_CAPABILITY_w, value, "TCP_ECN_CAPABILITY_w" );
            }
        }

        String _TCP_RFC_1323_TIMESTAMPS_w;
        public String TCP_RFC_1323_TIMESTAMPS_w
        {
            get
            {
                return _TCP_RFC_1323_TIMESTAMPS_w;
            }
            set
            {
                this.SetProperty( ref _TCP_RFC_1323_TIMESTAMPS_w, value, "TCP_RFC_1323_TIMESTAMPS_w" );
            }
        }
        
        String _DNS;
        public String DNS
        {
            get
            {
                return _DNS;
            }
            set
            {
                this.SetProperty( ref _DNS, value, "DNS" );
            }
        }
        
        /// <summary>
        /// Filled in the deferred block of UpdateView from the original DNS server.
        /// </summary>
        String _DNS_o;
        public String DNS_o
        {
            get
            {
                return _DNS_o;
            }
            set
            {
                this.SetProperty( ref _DNS_o, value, "DNS_o" );
            }
        }
        
        /// <summary>
        /// The index equals the model code and is copied to prop unchanged by Apply, so combo items
        /// must follow TcpValues order.
        /// </summary>
        int _TCP_ADD_ON_CONGESTION_PRV_idx;
        public int TCP_ADD_ON_CONGESTION_PRV_idx
        {
            get
            {
                return _TCP_ADD_ON_CONGESTION_PRV_idx;
            }
            set
            {
                if (_TCP_ADD_ON_CONGESTION_PRV_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_ADD_ON_CONGESTION_PRV_idx, value, "TCP_ADD_ON_CONGESTION_PRV_idx");
                }
            }
        }
        
        int _TCP_CHIMMEY_OFFLOAD_STATE_idx;
        public int TCP_CHIMMEY_OFFLOAD_STATE_idx
        {
            get
            {
                return _TCP_CHIMMEY_OFFLOAD_STATE_idx;
            }
            set
            {
                if (_TCP_CHIMMEY_OFFLOAD_STATE_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_CHIMMEY_OFFLOAD_STATE_idx, value, "TCP_CHIMMEY_OFFLOAD_STATE_idx");
                }
            }
        }
        
        /// <summary>
        /// Same pattern: the index equals the model code and is copied to prop unchanged.
        /// </summary>
        int _TCP_Non_Sack_RTT_Resiliency_idx;
        public int TCP_Non_Sack_RTT_Resiliency_idx
        {
            get
            {
                return _TCP_Non_Sack_RTT_Resiliency_idx;
            }
            set
            {
                if (_TCP_Non_Sack_RTT_Resiliency_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_Non_Sack_RTT_Resiliency_idx, value, "TCP_Non_Sack_RTT_Resiliency_idx");
                }
            }
        }
        
        /// <summary>
        /// Set only on Windows 10 by UpdateView, but always copied to prop by Apply.
        /// </summary>
        int _TCP_RCV_SEGMENT_COAL_STATE_idx;
        public int TCP_RCV_SEGMENT_COAL_STATE_idx
        {
            get
            {
                return _TCP_RCV_SEGMENT_COAL_STATE_idx;
            }
            set
            {
                if (_TCP_RCV_SEGMENT_COAL_STATE_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_RCV_SEGMENT_COAL_STATE_idx, value, "TCP_RCV_SEGMENT_COAL_STATE_idx");
                }
            }
        }
        
        int _TCP_NET_DMA_STATE_idx;
        public int TCP_NET_DMA_STATE_idx
        {
            get
            {
                return _TCP_NET_DMA_STATE_idx;
            }
            set
            {
                if (_TCP_NET_DMA_STATE_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_NET_DMA_STATE_idx, value, "TCP_NET_DMA_STATE_idx");
                }
            }
        }
        
        /// <summary>
        /// Index equals the model code and is copied to prop unchanged.
        /// </summary>
        int _TCP_RCV_WIN_AUTO_TUN_idx;
        public int TCP_RCV_WIN_AUTO_TUN_idx
        {
            get
            {
                return _TCP_RCV_WIN_AUTO_TUN_idx;
            }
            set
            {
                if (_TCP_RCV_WIN_AUTO_TUN_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_RCV_WIN_AUTO_TUN_idx, value, "TCP_RCV_WIN_AUTO_TUN_idx");
                }
            }
        }
        
        /// <summary>
        /// Index equals the model code and is copied to prop unchanged.
        /// </summary>
        int _TCP_RCV_SIDE_SCALING_STATE_idx;
        public int TCP_RCV_SIDE_SCALING_STATE_idx
        {
            get
            {
                return _TCP_RCV_SIDE_SCALING_STATE_idx;
            }
            set
            {
                if (_TCP_RCV_SIDE_SCALING_STATE_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_RCV_SIDE_SCALING_STATE_idx, value, "TCP_RCV_SIDE_SCALING_STATE_idx");
                }
            }
        }
        
        /// <summary>
        /// Index equals the model code and is copied to prop unchanged.
        /// </summary>
        int _TCP_NaglesAlgorithmState_idx;
        public int TCP_NaglesAlgorithmState_idx
        {
            get
            {
                return _TCP_NaglesAlgorithmState_idx;
            }
            set
            {
                if (_TCP_NaglesAlgorithmState_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_NaglesAlgorithmState_idx, value, "TCP_NaglesAlgorithmState_idx");
                }
            }
        }
        
        /// <summary>
        /// Index equals the model code and is copied to prop unchanged.
        /// </summary>
        int _TCP_ECN_CAPABILITY_idx;
        public int TCP_ECN_CAPABILITY_idx
        {
            get
            {
                return _TCP_ECN_CAPABILITY_idx;
            }
            set
            {
                if (_TCP_ECN_CAPABILITY_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_ECN_CAPABILITY_idx, value, "TCP_ECN_CAPABILITY_idx");
                }
            }
        }
        
        int _TCP_DIRECT_DCA_idx;
        public int TCP_DIRECT_DCA_idx
        {
            get
            {
                return _TCP_DIRECT_DCA_idx;
            }
            set
            {
                if (_TCP_DIRECT_DCA_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_DIRECT_DCA_idx, value, "TCP_DIRECT_DCA_idx");
                }
            }
        }
        
        /// <summary>
        /// Index equals the model code and is copied to prop unchanged.
        /// </summary>
        int _TCP_RFC_1323_TIMESTAMPS_idx;
        public int TCP_RFC_1323_TIMESTAMPS_idx
        {
            get
            {
                return _TCP_RFC_1323_TIMESTAMPS_idx;
            }
            set
            {
                if (_TCP_RFC_1323_TIMESTAMPS_idx != value) {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _TCP_RFC_1323_TIMESTAMPS_idx, value, "TCP_RFC_1323_TIMESTAMPS_idx");
                }
            }
        }
        
        /// <summary>
        /// Index 0 is the recommended-server entry. Apply checks it together with DNSComboEnabled.
        /// </summary>
        int _DNS_idx;
        public int DNS_idx
        {
            get
            {
                return _DNS_idx;
            }
            set
            {
                if (_DNS_idx != value)
                {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _DNS_idx, value, "DNS_idx");
                }
            }
        }

        /// <summary>
        /// Unlike the other labels, this text setter enables OK on a change. The deferred block
        /// resets OK after setting it.
        /// </summary>
        String _DNS_Use_Optimal;
        public String DNS_Use_Optimal
        {
            get
            {
                return _DNS_Use_Optimal;
            }

            set
            {
                if (_DNS_Use_Optimal != value)
                {
                    OKButtonCommandEnabled = true;
                    this.SetProperty(ref _DNS_Use_Optimal, value, "DNS_Use_Optimal");
                }
            }
        }

        /// <summary>
        /// Also enables OK on a change, for the same reason; the deferred block resets OK
        /// afterwards.
        /// </summary>
        String _DNS_Use_Default;
        public String DNS_Use_Default
        {
            get
            {
                return _DNS_Use_Default;
            }

            set
            {
                if (_DNS_Use_Default != value)
                {
                    OKButtonCommandEnabled = true;
                    this.SetProperty( ref _DNS_Use_Default, value, "DNS_Use_Default" );
                }
            }
        }

        /// <summary>
        /// Set true by Apply, OK and the restore buttons, and false by either answer of the
        /// confirmation.
        /// </summary>
        bool _NetBoosterConfirm;
        public bool NetBoosterConfirm
        {
            get { return _NetBoosterConfirm; }
            set
            {
                this.SetProperty(ref _NetBoosterConfirm, value, "NetBoosterConfirm");
            }
        }

        /// <summary>
        /// Replaced only in the constructor. Its PropertyChanged handler is attached there, so
        /// assigning a new object would drop that handler.
        /// </summary>
        VideoAutoPlay _VAP_FireFox;
        public VideoAutoPlay VAP_FireFox
        {
            get { return _VAP_FireFox; }
            set
            {
                this.SetProperty(ref _VAP_FireFox, value, "VAP_FireFox");
            }
        }

        VideoAutoPlay _VAP_Chrome;
        public VideoAutoPlay VAP_Chrome
        {
            get { return _VAP_Chrome; }
            set
            {
                this.SetProperty(ref _VAP_Chrome, value, "VAP_Chrome");
            }
        }

        VideoAutoPlay _VAP_Edge;
        public VideoAutoPlay VAP_Edge
        {
            get { return _VAP_Edge; }
            set
            {
                this.SetProperty(ref _VAP_Edge, value, "VAP_Edge");
            }
        }

         #region AttentionDialog
            /// <summary>
            /// Only hides the warning; the Firefox choice that raised it stays as the user set it.
            /// </summary>
            private void CloseAttentionDialog()
            {
                IsAttentionDialogVisible = false;
            }
            
             private Boolean _IsAttentionDialogVisible;
            public Boolean IsAttentionDialogVisible
            {
                get { return _IsAttentionDialogVisible; }
                set
                {
                    this.SetProperty(ref  _IsAttentionDialogVisible , value, "IsAttentionDialogVisible");
                }
            }

            /// <summary>
            /// The setter is private, so only the Firefox change handler in this class sets the
            /// text.
            /// </summary>
            private String _AttentionDialogMessage;
            public String AttentionDialogMessage
            {
                get 
                { 
                    return _AttentionDialogMessage; 
                }

                private set
                {
                    this.SetProperty(ref _AttentionDialogMessage, value, "AttentionDialogMessage");
                }
            }

            #endregion 
         #region VAP
        /// <summary>
        /// Attached to the Chrome and Edge objects; Firefox uses the handler below.
        /// </summary>
        private void OnVAP_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of Enabled (its SelectedIndex) counts as a user edit. Installed and Supported changes made
            // by UpdateView do not enable OK.
            if (e.PropertyName.Equals("SelectedIndex"))
                OKButtonCommandEnabled = true;
        }

        /// <summary>
        /// Reacts only to SelectedIndex changes. It shows a warning when the browser is running,
        /// and it enables OK either way, so the warning informs the user but does not block the
        /// edit.
        /// </summary>
        private void OnVAP_FireFox_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("SelectedIndex"))
            {

                // The message is built by formatting the resource text with the browser's name
                // before the dialog is shown.
                if (CommonUtil.IsBrowserRunning(talnenia.Common.WebBrowsers.FireFox))
                {
                    AttentionDialogMessage = String.Format(Resources.close_before_change_setting, "Firefox");
                    IsAttentionDialogVisible = true;
                }

                OKButtonCommandEnabled = true;
            }
        }
        #endregion
        #endregion // UI Settings
    }
}
