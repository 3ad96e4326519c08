/*
 * Holds the dashboard overview's command properties and the handlers behind them. Most handlers
 * open another screen by giving AppContext.DisplayView a ViewContext that carries a header, a view
 * name and an aggregator event, and some then call Controller.Utils.HideTool. Other handlers start
 * a repair, publish a wizard event, start analysis or change a visibility flag. The handlers use
 * the _eventAggregator field and state members of the class such as IsProgressVisible,
 * IsHintsVisible and TotalProgress.
 */
using System;
using System.Windows.Input;
using SMCommon;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using SystemMechanic.Common;
using AppContext = talnenia.Infrastructure.AppContext;
using Controller = talnenia.Controller;

namespace SystemMechanic.Dashboard
{
    public partial class OverviewViewModel : BindableBase
    {
        #region Commands
        /// <summary>
        /// Each command property has a public setter, so a command object can be assigned or
        /// replaced from outside the class.
        /// </summary>
        public ICommand ReactivateNowCommand { get; set; }
        public ICommand AddTimeCommand { get; set; }
        public ICommand HideOKCommand { get; set; }
        public ICommand HideCancelCommand { get; set; }
        public ICommand RepairToolCommand { get; set; }
        public ICommand DontRepairToolCommand { get; set; }
        public ICommand SummaryCloseCommand { get; set; }
        public ICommand RepairSelectedToolCommand { get; set; }
        public ICommand StartWizardCommand { get; set; }
        public ICommand StartupOptimizerWizardCommand { get; set; }
        public ICommand DeceptorRemoverCommand { get; set; }
        public ICommand ActiveCareViewCommand { get; set; }
        public ICommand LiveBoostViewCommand { get; set; }
        public ICommand InternetJunkCannotCleanOverlayOKButtonCommand { get; set; }
        public ICommand HistoryCommand { get; set; }
        public ICommand PrivacyShieldWizardCommand { get; set; }
        public ICommand PCStatusCommand { get; set; }
        public ICommand InstallSystemShieldCommand { get; set; }
        public ICommand LearnAboutAVCommand { get; set; }
        public ICommand DisableRTPMoreInfoCommand { get; set; }
        public ICommand UpdateAVDefsCommand { get; set; }
        public ICommand NavToAVScreenCommand { get; set; }
        public ICommand LicenseAbusedOKCommand { get; set; }
        public ICommand QuickScanCommand { get; set; }
        public ICommand DeepScanCommand { get; set; }
        public ICommand StartTrialButtonCommand { get; set; }
        public ICommand OpenPrivacyGuardianViewCommand { get; set; }
        public ICommand OpenByPasssViewCommand { get; set; }
        public ICommand OpenMKViewCommand { get; set; }
        public ICommand PurchaseSMUDCommand { get; set; }
        public ICommand OpenProductComparisonPageCommand { get; set; }
        public ICommand UpgradeTimeCommand { get; set; }
        #endregion

        #region Command Methods
        #region PrivacyShieldWizardCommand
        private void PrivacyShieldWizardCommandClick()
        {
            // The event is handed to the view context, so the privacy shield selection fires
            // through the view context rather than directly here.
            AppContext.DisplayView(new ViewContext(
                    UIConstant.PrivacyShieldTabHeader, string.Empty,
                    _eventAggregator.GetEvent<PrivacyShieldSelectedEvent>(), 1), true);
        }
        #endregion

        #region OpenPrivacyGuardianViewClick
        private void OpenPrivacyGuardianViewClick()
        {
            // Opens the Privacy Guardian dashboard with a fourth ViewContext argument of 0, then
            // calls HideTool; the second HideTool argument is 168 in every call in this file.
            AppContext.DisplayView(new ViewContext(
                    UIConstant.PrivacyGuardianTabHeader, UIConstant.PrivacyGuardianDashboardView,
                    _eventAggregator.GetEvent<PrivacyGuardianDashboardSelectedEvent>(), 0), true);
            Controller.Utils.HideTool(570, 168, false);
        } 
        #endregion
    
        #region OpenByPasssViewClick
        private void OpenByPasssViewClick()
        {
            AppContext.DisplayView(new ViewContext(
                    UIConstant.BackupAndRestoreHeader, UIConstant.ByePassHome,
                    _eventAggregator.GetEvent<ByePassSelectedEvent>(), 0), true);
            Controller.Utils.HideTool(295, 168, false);
        }

        #endregion

        #region OpenMKViewClick
        private void OpenMKViewClick()
        {
            // Both branches use the same header and dashboard view; the only difference is which
            // event goes into the ViewContext, and that choice depends on whether IsMKScanStarted
            // is already set.
            if (!AppContext.SharedContext.IsMKScanStarted)
            AppContext.DisplayView(new ViewContext(UIConstant.MKTooltipHeader, UIConstant.MKDashboardView, _eventAggregator.GetEvent<MalwareKillerSelectedEvent>(), 0), true);
            else
            AppContext.DisplayView(new ViewContext(UIConstant.MKTooltipHeader, UIConstant.MKDashboardView, _eventAggregator.GetEvent<MalwareKillerScanSelectedEvent>(), 0), true);
            Controller.Utils.HideTool(580, 168, false);
        }

        #endregion

        #region PurchaseSMUDClick
        private void PurchaseSMUDClick()
        {
        } 
        #endregion

        #region OpenProductComparisonPageClick
        private void OpenProductComparisonPageClick()
        {
            // Gets the product page from EntitlementController and passes it to
            // ServiceExpiryInfo.AddTime; this click does nothing else.
            ServiceExpiryInfo.AddTime(EntitlementController.GetProductPage());
        } 
        #endregion

        #region RepairClick
        private void RepairClick()
        {
            // This entry point always repairs ToolEnum.RepairTool, whereas RepairSelectedTool
            // takes the tool from its command parameter.
            StartRepair(ToolEnum.RepairTool);
        }
        #endregion

        #region RepairSelectedTool
        private void RepairSelectedTool(ToolEnum? toolId)
        {
            // The parameter must not be null, because reading Value on a null ToolEnum? throws
            // InvalidOperationException before StartRepair runs.
            StartRepair(toolId.Value);
        }
        #endregion

        #region StartToolWizard
        private void StartToolWizard(ToolEnum? toolId)
        {
            // The tool is published as its int value, and the same int becomes HideTool's first
            // argument, where the other handlers pass fixed numbers; a null toolId throws at this
            // cast.
            _eventAggregator.GetEvent<WizardSelectedEvent>().Publish((int)toolId);
            Controller.Utils.HideTool((int)toolId, 168, false);
        }
        #endregion

        #region AnalyzeSelectedTool
        private void AnalyzeSelectedTool(int toolId)
        {
            ToolEnum tool = (ToolEnum)toolId;

            ToolEnum[] tools = new ToolEnum[] { tool };

            // The progress flag is cleared before StartAnalyzeThread is called, so it is already
            // false when analysis begins.
            IsProgressVisible = false;

            StartAnalyzeThread();
        }
        #endregion
        #region OnAppClosing
        private void OnAppClosing(int obj)
        {
            // Any closing notice only hides the hints, and the int payload is ignored.
            IsHintsVisible = false;
        } 
        #endregion

        #region OnHomePageToolProgress
        void OnHomePageToolProgress(object sender, ProgressEventArgs e)
        {
            // Neither the sender nor the event data is read; the handler only raises a change
            // notification so that bindings re-read TotalProgress.
            OnPropertyChanged(() => this.TotalProgress);
        } 
        #endregion

        #region StartupOptimizerWizard
        private void StartupOptimizerWizard(int? id)
        {
            // The wizard id becomes the fourth ViewContext argument, which the other handlers fill
            // with fixed values of 0, 1 or 4; a null id throws InvalidOperationException on the
            // cast.
            AppContext.DisplayView(new ViewContext(
                    UIConstant.StartupOptimizerHeader, string.Empty,
                    (_eventAggregator.GetEvent<StartupOptimizerSelectedEvent>())
                    , (int)id), true);
        } 
        #endregion

        #region DeceptorRemoverWizard
        private void DeceptorRemoverWizard(int? id)
        {
            // Follows the same pattern as StartupOptimizerWizard, with the Deceptor Remover header
            // and event; every DisplayView call in this file passes true as its second argument.
            AppContext.DisplayView(new ViewContext(
                    UIConstant.DeceptorRemoverHeader, string.Empty,
                    (_eventAggregator.GetEvent<DeceptorRemoverSelectedEvent>())
                    , (int)id), true);
        } 
        #endregion
        #endregion


        #region ActiveCareViewCommand
        private void ActiveCareView()
        {
            // Opens Active Care with a fourth argument of 4 and then calls HideTool with 1 as its
            // first argument.
            AppContext.DisplayView(new ViewContext(
                    UIConstant.ActiveCareTabHeader, string.Empty,
                    _eventAggregator.GetEvent<ActiveCareSelectedEvent>(),4), true);
            Controller.Utils.HideTool(1, 168, false);

        } 
        #endregion
        #region InternetJunkCannotCleanOverlayOKButtonCommand

        private void InternetJunkCannotCleanOverlayOKButtonClick()
        {
            // Clearing this flag is the button's whole effect; nothing else is reset.
            InternetJunkCannotCleanOverlayVisibility = false;
        }

        #endregion
    }
}
