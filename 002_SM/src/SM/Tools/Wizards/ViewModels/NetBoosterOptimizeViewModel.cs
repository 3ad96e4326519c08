/*
 * Runs a network-tuning wizard screen with three actions: optimize, restore original settings and
 * restore Windows defaults. The screen's phase is shown through seven boolean flags, and each Set*
 * method leaves exactly one of them true. When the selection event arrives, the view model builds
 * a new tool model, hooks its begin and end events and resets to the initial phase. Each button
 * records its action in m_OptMode before calling StartToolActionThread, and the tool's begin and
 * end callbacks read that mode to pick the in-progress and then the result phase. Optimize goes
 * through a confirm step first, while both restore buttons start at once.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using talnenia.Common;
using talnenia.Infrastructure;
using talnenia.SDKModels;

namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// With the NonShared policy, MEF builds a separate instance for each import, so every importer
    /// gets its own flags and subscription.
    /// </summary>
    [Export(typeof(NetBoosterOptimizeViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NetBoosterOptimizeViewModel : NetBoosterViewModelBase
    {
        /// <summary>
        /// Phase flags bound by the view: after any Set* method exactly one of these seven is true.
        /// </summary>
        private bool m_OptimizeResultsState;
        private bool m_RestoreResultsState;
        private bool m_RestoreResultsWindowsState;
        private bool m_OptimizingState;
        private bool m_RestoringState;
        private bool m_RestoringWindowsState;
        private bool m_InitialState;
        /// <summary>
        /// Kept apart from the phase flags: it is true only between an Optimize click and the
        /// following OK or Cancel, and loading the view clears it.
        /// </summary>
        private bool m_NetBoosterConfirm;

        /// <summary>
        /// Initializes a new instance of the NetBoosterOptimizeViewModel class.
        /// </summary>
        [ImportingConstructor]
		public NetBoosterOptimizeViewModel(WizardParentViewModel wizardParentViewModel, IEventAggregator eventAggregator)
		{
			// Any exception thrown while subscribing or creating commands is logged, not rethrown,
			// so construction still returns and commands after the failing step stay null.
			try {
				m_EventAggregator = eventAggregator;
				// Each time this event is published, OnViewLoadedEvent runs again and starts the
				// screen over with a new tool model.
				m_EventAggregator.GetEvent<NetBoosterOptimizeSelectedEvent>().Subscribe(OnViewLoadedEvent);

				ExitButtonCommand = new DelegateCommand(ExitButtonClicked);
				OptimizeButtonCommand = new DelegateCommand(OptimizeButtonClicked);
				OptimizeOKButtonCommand = new DelegateCommand(OptimizeOKButtonClicked);
				OptimizeCancelButtonCommand = new DelegateCommand(OptimizeCancelButtonClicked);
				RestoreOriginalButtonCommand = new DelegateCommand(RestoreOriginalButtonClicked);
				RestoreDefaultButtonCommand = new DelegateCommand(RestoreDefaultButtonClicked);
			} catch (Exception e) {
				Logging.Log(CommonUtil.GetCurrentMethodName(), e, Category.Exception, Priority.Low, true);
			}
		}

        #region "Properties"

        #region "commands"

        public ICommand ExitButtonCommand { get; set; }
        public ICommand OptimizeButtonCommand { get; set; }
        public ICommand OptimizeOKButtonCommand { get; set; }
        public ICommand OptimizeCancelButtonCommand { get; set; }
        public ICommand RestoreOriginalButtonCommand { get; set; }
        public ICommand RestoreDefaultButtonCommand { get; set; }

        #endregion

        public bool OptimizeResultsState { get { return m_OptimizeResultsState; } set { SetProperty(ref m_OptimizeResultsState, value, "OptimizeResultsState"); } }
        public bool RestoreResultsState { get { return m_RestoreResultsState; } set { SetProperty(ref m_RestoreResultsState, value, "RestoreResultsState"); } }
        public bool RestoreResultsWindowsState { get { return m_RestoreResultsWindowsState; } set { SetProperty(ref m_RestoreResultsWindowsState, value, "RestoreResultsWindowsState"); } }
        public bool OptimizingState { get { return m_OptimizingState; } set { SetProperty(ref m_OptimizingState, value, "OptimizingState"); } }
        public bool RestoringState { get { return m_RestoringState; } set { SetProperty(ref m_RestoringState, value, "RestoringState"); } }
		public bool RestoringWindowsState { get { return m_RestoringWindowsState; } set { SetProperty(ref m_RestoringWindowsState, value, "RestoringWindowsState"); } }
		public bool InitialState { get { return m_InitialState; } set { SetProperty(ref m_InitialState, value, "InitialState"); } }
		public bool NetBoosterConfirm { get { return m_NetBoosterConfirm; } set { SetProperty(ref m_NetBoosterConfirm, value, "NetBoosterConfirm"); } }

        #endregion

        #region "Handlers"
        private void ExitButtonClicked()
		{
			talnenia.Infrastructure.AppContext.DisplayPreviousView();
        }

        private void OnViewLoadedEvent(object toolId)
        {
			// ReadCurrentSettings has no case in either switch below, so a begin or end raised in
			// this mode changes no phase flag; an end still publishes the home-page event.
			m_OptMode = OptimizationMode.ReadCurrentSettings;
			// A new model replaces the previous one, and the handlers are attached to this new
			// instance.
			ToolModel = new NetBoosterTool(StringUtil.GetString(1384));
			ToolModel.OnActionBegin += ToolModel_ActionBegin;
			ToolModel.OnActionEnd += ToolModel_ActionEnd;
			NetBoosterConfirm = false;
            SetInitialState();
        }

        private void OptimizeButtonClicked()
		{
			// Only shows the confirmation; the optimization starts from OptimizeOKButtonClicked.
			NetBoosterConfirm = true;
        }

        private void OptimizeOKButtonClicked()
		{
			NetBoosterConfirm = false;
            // The mode must be set before the action starts, because ToolModel_ActionBegin and
            // ToolModel_ActionEnd decide the phase from m_OptMode at the time they run.
            m_OptMode = OptimizationMode.Optimize;
            StartToolActionThread();
        }

		private void OptimizeCancelButtonClicked()
		{
			NetBoosterConfirm = false;
        }

        private void RestoreOriginalButtonClicked()
		{
			// Unlike Optimize, this starts without a confirmation step.
			m_OptMode = OptimizationMode.RestoreOriginal;
            StartToolActionThread();
        }

        private void RestoreDefaultButtonClicked()
		{
			m_OptMode = OptimizationMode.RestoreWindowsDefault;
            StartToolActionThread();
        }

        /// <summary>
        /// Maps the current mode to its result phase; for example, after
        /// RestoreOriginalButtonClicked only RestoreResultsState ends up true.
        /// </summary>
        void ToolModel_ActionEnd(object sender, ActionEventArgs e)
        {
			switch (m_OptMode)
            {
                case OptimizationMode.Optimize:
                    SetOptimizeResultsState();
                    break;
                case OptimizationMode.RestoreOriginal:
                    SetRestoreResultsState();
                    break;
                case OptimizationMode.RestoreWindowsDefault:
                    SetRestoreResultsWindowsState();
                    break;
            }

            // Published after every action end whatever the mode, including ReadCurrentSettings,
            // which has no case above.
            m_EventAggregator.GetEvent<HomePageToolRepairedEvent>().Publish(400);
        }

        /// <summary>
        /// Maps the current mode to its in-progress phase, so the view shows a busy state until
        /// ToolModel_ActionEnd switches it to a result phase.
        /// </summary>
        void ToolModel_ActionBegin(object sender, ActionEventArgs e)
		{
			switch (m_OptMode)
            {
                case OptimizationMode.Optimize:
                    SetOptimizingState();
                    break;
                case OptimizationMode.RestoreOriginal:
                    SetRestoringState();
                    break;
                case OptimizationMode.RestoreWindowsDefault:
                    SetRestoringWindowsState();
                    break;
            }
        }

        /// <summary>
        /// Clears every other phase flag while setting InitialState, so a reload after a finished
        /// action drops any result view that was showing.
        /// </summary>
        private void SetInitialState()
		{
			OptimizeResultsState = false;
            RestoreResultsState = false;
            OptimizingState = false;
            RestoringState = false;
            RestoringWindowsState = false;
            InitialState = true;
            RestoreResultsWindowsState = false;
        }

        /// <summary>
        /// Each Set* method assigns all seven flags, so the phase left before it cannot stay
        /// visible.
        /// </summary>
        private void SetOptimizeResultsState()
		{
			OptimizeResultsState = true;
            RestoreResultsState = false;
            RestoreResultsWindowsState = false;
            OptimizingState = false;
            RestoringState = false;
            RestoringWindowsState = false;
            InitialState = false;
        }

        /// <summary>
        /// Result phase for restoring the saved original settings.
        /// </summary>
        private void SetRestoreResultsState()
		{
			OptimizeResultsState = false;
            RestoreResultsState = true;
            RestoreResultsWindowsState = false;
            OptimizingState = false;
            RestoringState = false;
            RestoringWindowsState = false;
            InitialState = false;
        }

        /// <summary>
        /// Result phase for restoring Windows defaults; it is kept apart from RestoreResultsState
        /// so the view can show each restore path's own result.
        /// </summary>
        private void SetRestoreResultsWindowsState()
		{
			OptimizeResultsState = false;
            RestoreResultsState = false;
            RestoreResultsWindowsState = true;
            OptimizingState = false;
            RestoringState = false;
            RestoringWindowsState = false;
            InitialState = false;
        }

        /// <summary>
        /// In-progress phase for Optimize, reached only through the confirm step.
        /// </summary>
        private void SetOptimizingState()
		{
			OptimizeResultsState = false;
            RestoreResultsState = false;
            RestoreResultsWindowsState = false;
            OptimizingState = true;
            RestoringState = false;
            RestoringWindowsState = false;
            InitialState = false;
        }

        /// <summary>
        /// In-progress phase for restoring original settings.
        /// </summary>
        private void SetRestoringState()
		{
			OptimizeResultsState = false;
            RestoreResultsState = false;
            RestoreResultsWindowsState = false;
            OptimizingState = false;
            RestoringState = true;
            RestoringWindowsState = false;
            InitialState = false;
        }

        /// <summary>
        /// In-progress phase for restoring Windows defaults, set from ToolModel_ActionBegin when
        /// the mode is RestoreWindowsDefault.
        /// </summary>
        private void SetRestoringWindowsState()
        {
			OptimizeResultsState = false;
            RestoreResultsState = false;
            RestoreResultsWindowsState = false;
            OptimizingState = false;
            RestoringState = false;
            RestoringWindowsState = true;
            InitialState = false;
        }

        #endregion

    }
}
