/*
 * Runs a restore page of a wizard. When a NetBoosterRestoreSelectedEvent arrives, it builds a
 * fresh NetBoosterTool, hooks that tool's begin and end notifications, and shows the initial
 * panel. The Restore button opens a confirmation. OK picks a restore mode from the radio choice
 * and calls StartToolActionThread, while Cancel only hides the confirmation. The tool callbacks
 * read m_OptMode, which the click handlers share, and turn on exactly one of five state flags that
 * the view can bind to.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using System.Windows.Input;
using talnenia.Infrastructure;
using talnenia.SDKModels;
using talnenia.Common;

namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// NonShared makes MEF create a new instance for each import, so each instance carries its own
    /// subscription and tool.
    /// </summary>
    [Export(typeof(NetBoosterRestoreViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NetBoosterRestoreViewModel : NetBoosterViewModelBase
    {
        #region コンストラクタ

        [ImportingConstructor]
        public NetBoosterRestoreViewModel(WizardParentViewModel wizardParentViewModel, IEventAggregator eventAggregator)
        {
            try
            {
                m_EventAggregator = eventAggregator;
                // The page is reset whenever this event is published, not when the view is
                // constructed.
                m_EventAggregator.GetEvent<NetBoosterRestoreSelectedEvent>().Subscribe(OnViewLoadedEvent);
                ExitButtonCommand = new DelegateCommand(ExitButtonClicked);
                RestoreButtonCommand = new DelegateCommand(RestoreButtonClicked);
                OptimizeOKButtonCommand = new DelegateCommand(RestoreOKButtonClicked);
                OptimizeCancelButtonCommand = new DelegateCommand(RestoreCancelButtonClicked);
                // Keeps the confirmation hidden until Restore is clicked.
                NetBoosterConfirm = false;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so any command assigned after the failing
                // step stays null.
                talnenia.Common.Logging.Log(talnenia.Common.CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }
        #endregion

        public ICommand ExitButtonCommand { get; set; }
        public ICommand RestoreButtonCommand { get; set; }
        public ICommand OptimizeOKButtonCommand { get; set; }
        public ICommand OptimizeCancelButtonCommand { get; set; }

        private void OnViewLoadedEvent(object toolId)
        {
            // ReadCurrentSettings matches neither case in the begin or end handler, so tool
            // notifications before the user confirms leave the visible panel unchanged.
            m_OptMode = OptimizationMode.ReadCurrentSettings;
            // The previous tool's handlers are not detached here, and the new tool replaces the
            // old one in ToolModel.
            ToolModel = null;
            ToolModel = new NetBoosterTool("NetBooster");
            ToolModel.OnActionBegin += ToolModel_ActionBegin;
            ToolModel.OnActionEnd += ToolModel_ActionEnd;

            SetInitialState();
        }

        private void RestoreOKButtonClicked()
        {
            NetBoosterConfirm = false;
            // Defaults to the Windows restore and overrides it only when the original option is
            // selected. For example, RadioRestoreOriginal false gives RestoreWindowsDefault.
            // RadioRestoreWindows itself is never read.
            m_OptMode = OptimizationMode.RestoreWindowsDefault;
            if (RadioRestoreOriginal)
            {
                m_OptMode = OptimizationMode.RestoreOriginal;
            }
            // The mode is assigned before the action starts because the begin and end callbacks
            // decide which panel to show from m_OptMode.
            StartToolActionThread();
        }
        private void RestoreCancelButtonClicked()
        {
            NetBoosterConfirm = false;
        }

        private void RestoreButtonClicked()
        {
            NetBoosterConfirm = true;
        }

        private void ExitButtonClicked()
        {
            talnenia.Infrastructure.AppContext.DisplayPreviousView();
        }

        private void ToolModel_ActionEnd(object sender, ActionEventArgs e)
        {
            // Maps the finished action to its result panel: RestoreOriginal shows
            // RestoreResultsState, and RestoreWindowsDefault shows RestoreResultsWindowsState.
            switch (m_OptMode)
            {
                case OptimizationMode.RestoreOriginal:
                    SetRestoreResultsState();
                    break;
                case OptimizationMode.RestoreWindowsDefault:
                    SetRestoreResultsWindowsState();
                    break;
                default:
                    break;
            }
        }

        private void ToolModel_ActionBegin(object sender, ActionEventArgs e)
        {
            // The original restore reuses the OptimizingState progress panel, and the Windows
            // restore has its own RestoringWindowsState panel.
            switch (m_OptMode)
            {
                case OptimizationMode.RestoreOriginal:
                    SetOptimizingState();
                    break;
                case OptimizationMode.RestoreWindowsDefault:
                    SetRestoringWindowsState();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every Set...State method assigns all five state flags so that only one panel is true at
        /// a time. A new flag must be added to each of them.
        /// </summary>
        private void SetInitialState()
        {
            // Preselects the original-settings option each time the page resets.
            RadioRestoreOriginal = true;
            InitialState = true;
            OptimizingState = false;
            RestoringWindowsState = false;
            RestoreResultsState = false;
            RestoreResultsWindowsState = false;
        }

        private void SetRestoreResultsState()
        {
            InitialState = false;
            OptimizingState = false;
            RestoreResultsState = true;
            RestoringWindowsState = false;
            RestoreResultsWindowsState = false;
        }

        private void SetOptimizingState()
        {
            InitialState = false;
            OptimizingState = true;
            RestoreResultsState = false;
            RestoringWindowsState = false;
            RestoreResultsWindowsState = false;
        }

        private void SetRestoringWindowsState()
        {
            InitialState = false;
            OptimizingState = false;
            RestoreResultsState = false;
            RestoringWindowsState = true;
            RestoreResultsWindowsState = false;
        }
        private void SetRestoreResultsWindowsState()
        {
            InitialState = false;
            OptimizingState = false;
            RestoreResultsState = false;
            RestoringWindowsState = false;
            RestoreResultsWindowsState = true;
        }

        /// <summary>
        /// The backing fields are written only through SetProperty, so the view receives change
        /// notifications.
        /// </summary>
        private bool m_RadioRestoreWindows;
        private bool m_RadioRestoreOriginal;
        private bool m_InitialState;
        private bool m_RestoreResultsState;
        private bool m_RestoreResultsWindowsState;
        private bool m_RestoringWindowsState;
        private bool m_OptimizingState;
        private bool m_NetBoosterConfirm;
        /// <summary>
        /// Each setter passes its own property name as a literal, so renaming a property requires
        /// updating its string as well.
        /// </summary>
        public bool RadioRestoreWindows { get => m_RadioRestoreWindows; set => SetProperty(ref m_RadioRestoreWindows, value, "RadioRestoreWindows"); }
        public bool RadioRestoreOriginal { get => m_RadioRestoreOriginal; set => SetProperty(ref m_RadioRestoreOriginal, value, "RadioRestoreOriginal"); }
        public bool InitialState { get => m_InitialState; set => SetProperty(ref m_InitialState, value, "InitialState"); }
        public bool RestoreResultsState { get => m_RestoreResultsState; set => SetProperty(ref m_RestoreResultsState, value, "RestoreResultsState"); }
        public bool RestoreResultsWindowsState { get => m_RestoreResultsWindowsState; set => SetProperty(ref m_RestoreResultsWindowsState, value, "RestoreResultsWindowsState"); }
        public bool RestoringWindowsState { get => m_RestoringWindowsState; set => SetProperty(ref m_RestoringWindowsState, value, "RestoringWindowsState"); }
        public bool OptimizingState { get => m_OptimizingState; set => SetProperty(ref m_OptimizingState, value, "OptimizingState"); }
        public bool NetBoosterConfirm { get => m_NetBoosterConfirm; set => SetProperty(ref m_NetBoosterConfirm, value, "NetBoosterConfirm"); }
    }
}
