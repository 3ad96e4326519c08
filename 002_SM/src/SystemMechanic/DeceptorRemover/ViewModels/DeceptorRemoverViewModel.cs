/*
 * Backs a page that lists the items a DeceptorRemoverTool finds and lets the user uninstall or
 * exclude the selected one. A DeceptorRemoverSelectedEvent from the event aggregator creates the
 * tool and starts an analysis. Analysis and uninstall run on a thread-pool task through
 * StartActionThread, which keeps IsProgressState true while they run. Each analysis result is
 * stored in ToolResultModel, and its item-selection event sets _selectedDeceptorItem, which the
 * uninstall and exclude actions use. Setting ActionIndex starts one of those actions, the refresh
 * command re-runs the analysis, and the exit command cancels the tool and goes back.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using talnenia.Infrastructure;
using talnenia.SDK.Interop;
using talnenia.Resources.Resources;
using talnenia.Common;
using talnenia.SDKModels;
using SMCommon;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace SystemMechanic.DeceptorRemover.ViewModels
{
    /// <summary>
    /// The export is shared, so one instance per container holds the event subscriptions made in
    /// the constructor.
    /// </summary>
    [Export(typeof(DeceptorRemoverViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DeceptorRemoverViewModel : BindableBase
    {
        #region Private Properties
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Created on each view load; it stays null until then, and OnExit sets it back to null.
        /// </summary>
        private DeceptorRemoverTool _deceptorTool;
        /// <summary>
        /// The single item the uninstall and exclude actions apply to; null means nothing is
        /// selected.
        /// </summary>
        private DeceptorItem _selectedDeceptorItem;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Windows.Input.ICommand _exitButtonCommand;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Windows.Input.ICommand _refreshButtonCommand;

        #endregion

        #region Commands

        public ICommand ExitButtonCommand
        {
            get
            {
                return this._exitButtonCommand;
            }
            set
            {
                this._exitButtonCommand = value;
            }
        }

        public ICommand RefreshButtonCommand
        {
            get
            {
                return this._refreshButtonCommand;
            }
            set
            {
                this._refreshButtonCommand = value;
            }
        }

        #endregion

        #region Constructor

        [ImportingConstructor]
        public DeceptorRemoverViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = null;
            _deceptorTool = null;
            _selectedDeceptorItem = null;

            // With a null aggregator nothing is subscribed, so this class never creates the tool,
            // but both commands are still built.
            _eventAggregator = eventAggregator;
            if (_eventAggregator != null)
            {
                _eventAggregator.GetEvent<DeceptorRemoverSelectedEvent>().Subscribe(this.OnViewLoadedEvent);
                eventAggregator.GetEvent<AppCloseEvent>().Subscribe(this.OnAppCloseEvent);
            }

            ExitButtonCommand = new DelegateCommand(this.OnExit);
            RefreshButtonCommand = new DelegateCommand(this.OnRefreshList);
        }
        #endregion

        #region Events

        private void OnAppCloseEvent(string obj)
        {
            // Skipped when the page was never loaded and no tool exists.
            _deceptorTool?.CancelAction(2000);
        }

        /// <summary>
        /// Non-DeceptorItem selections are ignored. A new selection replaces the previous one, and
        /// any deselection clears it even if a different item was deselected.
        /// </summary>
        private void OnItemSelected(BaseProblemItem selectedItem, bool isSelected)
        {
            if (selectedItem is DeceptorItem)
            {
                // We only want to select one item at a time
                if (isSelected)
                {
                    _selectedDeceptorItem = selectedItem as DeceptorItem;
                    this.OnPropertyChanged(() => IsAnyItemSelected);
                }
                else
                {
                    _selectedDeceptorItem = null;
                    this.OnPropertyChanged(() => IsAnyItemSelected);
                }
            }
        }

        /// <summary>
        /// Each load replaces any earlier tool with a new one and starts a fresh analysis.
        /// </summary>
        private void OnViewLoadedEvent(object pageId)
        {
            // Create our DeceptorRemoverTool
            _deceptorTool = new DeceptorRemoverTool(GuidDefinitions.ProductDeceptorRemover);

            // Analyze and populate Items
            StartActionThread(ActionEnum.Analyze);
        }

        private void OnExit()
        {
            _deceptorTool?.CancelAction(2000);
            _deceptorTool = null;

            // Return to previous Analyze page
            talnenia.Infrastructure.AppContext.DisplayPreviousView();
        }

        private void OnRefreshList()
        {
            StartActionThread(ActionEnum.Analyze);
        }
        #endregion

        #region Utility Methods
        /// <summary>
        /// Does nothing without a selection; the removal runs on the action thread.
        /// </summary>
        private void UninstallItem()
        {
            if (_selectedDeceptorItem == null)
                return;

            StartActionThread(ActionEnum.Uninstall);
        }

        private void ExcludeItem()
        {
            if (_selectedDeceptorItem == null)
                return;

            // Add to exclude list first
            talnenia.SDKModels.DeceptorRemoverTool.AddExcludedItem(_selectedDeceptorItem);

            foreach (var item in ToolResultModel.Items)
            {
                if ((item as DeceptorItem).Id == _selectedDeceptorItem.Id)
                {
                    // Remove Item from Tool
                    ToolResultModel.Items.Remove(item);
                    // Stops right after the removal, so enumeration does not continue over the
                    // changed collection.
                    break;
                }
            }

            // Clears the selection and refreshes the count and empty-state bindings.
            UpdateData();
        }
        #endregion

        #region Action Thread

        /// <summary>
        /// Being async void, it must catch its own exceptions. Failures are logged, and execution
        /// reaches the final line either way, so the progress flag is always reset.
        /// </summary>
        async private void StartActionThread(ActionEnum action)
        {
            try
            {
                IsProgressState = true;

                // Runs the work off the UI thread while the awaiting method waits.
                await System.Threading.Tasks.Task.Run(() => this.PerformAction(action));
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }

            IsProgressState = false;
        }

        private void PerformAction(ActionEnum action)
        {
            switch (action)
            {
                case ActionEnum.Analyze:
                    // Clearing the model first makes ItemCount show 0 and NoItemsFound false while
                    // the analysis runs.
                    ToolResultModel = null;
                    // Update Item count and any selected state
                    UpdateData();

                    // Load data
                    ToolResultModel = _deceptorTool.Analyze(false) as DeceptorRemoverToolResult;
                    OnPropertyChanged(() => ItemCount);

                    var analyzeModel = ToolResultModel;
                    // Each new result object gets its own subscription, so selections in the fresh
                    // list reach OnItemSelected.
                    analyzeModel.OnItemSelection += this.OnItemSelected;
                    break;
                case ActionEnum.Uninstall:
                    // Remove 'known' application
                    if (_deceptorTool.Repair(_selectedDeceptorItem, true, ""))
                    {
                        // Find Item and remove it
                        foreach (var item in ToolResultModel.Items)
                        {
                            if ((item as DeceptorItem).Id == _selectedDeceptorItem.Id)
                            {
                                // PerformAction runs on a pool thread, so the removal from the
                                // bound collection is queued to the UI dispatcher.
                                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    ToolResultModel.Items.Remove(item);
                                }));
                                break;
                            }
                        }

                        UpdateData();
                    }
                    break;
            }
        }

        /// <summary>
        /// Called after every change to the list, so the selection never points at an item that was
        /// removed or reloaded.
        /// </summary>
        private void UpdateData()
        {
            _selectedDeceptorItem = null;
            OnPropertyChanged(() => ItemCount);
            OnPropertyChanged(() => IsAnyItemSelected);
            OnPropertyChanged(() => NoItemsFound);
        }
        #endregion

        #region Public Properties

        public DeceptorRemoverToolResult ToolResultModel
        {
            get { return _toolResultModel; }
            set { SetProperty(ref _toolResultModel, value); }
        }
        private DeceptorRemoverToolResult _toolResultModel = null;

        public int ActionIndex
        {
            get { return _actionIndex; }
            set
            {
                // The actions below run on every set, even when the value has not changed.
                SetProperty(ref _actionIndex, value);

                // For example, 0 uninstalls the selected item and 1 excludes it. Any other value
                // is only stored.
                if (value == 0)
                    UninstallItem();
                else if (value == 1)
                    ExcludeItem();
            }
        }
        private int _actionIndex = 0;

        public bool IsProgressState
        {
            get { return _isProgressState; }
            set { SetProperty(ref _isProgressState, value); }
        }
        private bool _isProgressState = false;

        public bool IsAnyItemSelected
        {
            get
            {
                return _selectedDeceptorItem != null;
            }
        }

        public bool NoItemsFound
        {
            get
            {
                // While ToolResultModel is null the comparison is null == 0, which is false, so
                // the empty-state message stays hidden before results arrive.
                return ToolResultModel?.Items.Count() == 0;
            }
        }

        public string ItemCount
        {
            get
            {
                // A missing model is reported as 0 items in the resource format string.
                return String.Format(talnenia.Resources.Resources.Resources.ResultsOutputText, ToolResultModel?.Items.Count() ?? 0);
            }
        }

        #endregion
    }
}
