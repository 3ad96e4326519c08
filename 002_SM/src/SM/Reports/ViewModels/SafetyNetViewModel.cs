/*
 * Lists stored undo entries and lets the user either roll one back or delete it. When
 * SafetyNetSelectedEvent is published, the view model rebuilds SafetyNetItems from
 * Settings.UndoData and selects the entry whose formatted timestamp matches the payload. Setting
 * UndoSelectedIndex to 0 opens a confirmation, and a confirming answer runs PerformUndoRepair on a
 * worker task, which rolls the tool result back, removes the entry on the UI dispatcher and checks
 * the tool's hide-expiry setting. Setting it to 1 deletes the selected entry without rollback.
 * Both actions act on SelectedResultModel, so a selection must exist first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;


using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using talnenia.Common;
using Settings = talnenia.Common.Settings;
using talnenia.Controller;
using talnenia.Infrastructure;
using talnenia.SDK.Interop;
using talnenia.SDKModels;

using talnenia.Resources.Resources;

namespace SM.Reports.ViewModels
{
    /// <summary>
    /// With the shared policy every importer receives the same instance, so the list and selection
    /// are kept between loads of the view.
    /// </summary>
    [Export(typeof(SafetyNetViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SafetyNetViewModel : NotificationObject
    {
        private IEventAggregator _eventAggregator;
        #region Commands
        #endregion


        [ImportingConstructor]
        public SafetyNetViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = null;
            _safetyNetItems = new ObservableCollection<SafetyNetItem>();

            _selectedUndoIndex = -1;

            _eventAggregator = eventAggregator;
            // The subscription is made once, here in the constructor, and each publish reloads the
            // list.
            _eventAggregator.GetEvent<SafetyNetSelectedEvent>().Subscribe(OnViewLoadedEvent);

            ExitButtonCommand = new DelegateCommand(ExitButtonClick);
            // The dialog passes its answer as the command's string parameter.
            UndoConfirmationCommand = new DelegateCommand<string>(UndoConfirmationClick);
        }

        public ICommand ExitButtonCommand { get; set; }
        public ICommand UndoConfirmationCommand { get; set; }

        /// <summary>
        /// Item1 of each UndoData tuple is the stored key and Item2 is the raw JSON for that entry.
        /// If several entries format to the payload's timestamp, the later one wins because the
        /// loop keeps overwriting the selection.
        /// </summary>
        private void OnViewLoadedEvent(object param)
        {
            try
            {
                int count = Settings.UndoData.Count;
                string timeStamp;
                // A null payload throws here, before Clear, so the previous list stays visible and
                // the exception is only logged.
                string selectedTimestamp = param.ToString();

                SafetyNetItems.Clear();
                // The selection is cleared first so that when no timestamp matches, HasSelection
                // reports false.
                SelectedResultModel = null;
                SafetyNetItem safetyNetItem = null;

                for (int i = 0; i < count; i++)
                {
                    Tuple<string, string> undoData = Settings.UndoData.GetAt(i);
                    timeStamp = Utils.GetDateAndTimeString(undoData.Item1);

                    // Key keeps the raw stored key, not the display string, because removal and
                    // rollback look entries up by it.
                    safetyNetItem = new SafetyNetItem(timeStamp, undoData.Item2) { Key = undoData.Item1 };
                    SafetyNetItems.Add(safetyNetItem);

                    if (timeStamp.Equals(selectedTimestamp, StringComparison.OrdinalIgnoreCase))
                        SelectedResultModel = safetyNetItem;
                }
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        private void ExitButtonClick()
        {
            talnenia.Infrastructure.AppContext.DisplayPreviousView();
        }

        private void UndoConfirmationClick(string confirm)
        {
            // The dialog always closes; a null or empty answer counts as yes, as does
            // Resources.YES in any letter case, and any other answer does nothing more.
            ShowUndoConfirmationDialog = false;

            if (string.IsNullOrEmpty(confirm) || confirm.Equals(Resources.YES, StringComparison.OrdinalIgnoreCase))
                StartUndoRepairThread();
        }

        #region Binding data

        private ObservableCollection<SafetyNetItem> _safetyNetItems;
        public ObservableCollection<SafetyNetItem> SafetyNetItems
        {
            get
            {
                return _safetyNetItems;
            }
            set
            {
                if (_safetyNetItems != value)
                {
                    _safetyNetItems = value;
                    RaisePropertyChanged(() => SafetyNetItems);
                }
            }
        }

        /// <summary>
        /// Has no backing field, so the SelectedResultModel setter raises its change notification.
        /// </summary>
        public bool HasSelection
        {
            get
            {
                return SelectedResultModel != null;
            }
        }

        private SafetyNetItem _selectedResultModel;
        public SafetyNetItem SelectedResultModel
        {
            get
            {
                return _selectedResultModel;
            }
            set
            {
                // There is no equality check, so assigning the same item still raises both
                // notifications.
                _selectedResultModel = value;
                RaisePropertyChanged(() => SelectedResultModel);
                RaisePropertyChanged(() => HasSelection);
            }
        }

        private int _selectedUndoIndex;
        /// <summary>
        /// Works as a one-shot action picker: 0 asks for undo confirmation, 1 deletes the selected
        /// entry, and any other value only resets.
        /// </summary>
        public int UndoSelectedIndex
        {
            get
            {
                return _selectedUndoIndex;
            }
            set
            {
                if (value == 0)
                {
                    ShowUndoConfirmationDialog = true;
                }
                else if (value == 1)
                {
                    if (SelectedResultModel != null)
                    {
                        // Deletion is queued at Background priority, so it runs later on the UI
                        // thread rather than inside this setter.
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                            new Action(() => RemoveSelectedItem()));
                    }
                }

                // Resetting to -1 and notifying on every write returns the bound selector to no
                // choice, so picking the same option again calls the setter again.
                _selectedUndoIndex = -1;
                RaisePropertyChanged(() => UndoSelectedIndex);
            }
        }

        private bool _showUndoConfirmationDialog;
        public bool ShowUndoConfirmationDialog
        {
            get
            {
                return _showUndoConfirmationDialog;
            }
            set
            {
                _showUndoConfirmationDialog = value;
                RaisePropertyChanged(() => ShowUndoConfirmationDialog);
            }
        }
        #endregion
        #region Remove selected item
        private void RemoveSelectedItem()
        {
            try
            {
                if (SelectedResultModel != null)
                {
                    // The row leaves the list only when the store reports that it removed the key;
                    // otherwise it stays.
                    if (Settings.UndoData.Remove(SelectedResultModel.Key))
                    {
                        SafetyNetItems.Remove(SelectedResultModel);
                    }

                    // After a deletion the first remaining row becomes selected; with an empty
                    // list the selection is not changed.
                    if (SafetyNetItems.Count > 0)
                    {
                        // Select the first item in the list
                        SelectedResultModel = SafetyNetItems[0];
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }
        #endregion

        #region Undo repair

        private async void StartUndoRepairThread()
        {
            try
            {
                // Task.Run moves the rollback off the UI thread, and awaiting lets an exception
                // from the task reach the catch below instead of being lost.
                await Task.Run(() => PerformUndoRepair());
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        public void PerformUndoRepair()
        {
            try
            {
                // Called from a worker task, so SelectedResultModel is read off the UI thread.
                if (SelectedResultModel != null)
                {
                    ToolEnum toolId = (ToolEnum)SelectedResultModel.ToolID;
                    // Key is the stored key into UndoData, and the same key is used when the entry
                    // is removed.
                    string undoData = Settings.UndoData.GetProperty<string>(SelectedResultModel.Key, string.Empty);

                    ToolModelBase tempTool = new ToolModelBase((ToolEnum)SelectedResultModel.ToolID,
                        "NUP:",
                        null, null);
                    ToolResultModelBase toolResult = SDKModel.ConvertToToolResult(tempTool.ToolID, undoData);

                    // The stored result is converted for the entry's tool id and handed to that
                    // tool's Rollback.
                    toolResult = (ToolResultModelBase)tempTool.Rollback(toolResult);

                    // Only a non-null rollback result removes the entry and runs UnHideToolResult;
                    // otherwise the entry stays listed.
                    if (toolResult != null)
                    {
                        // Removal goes through the dispatcher because SafetyNetItems is bound to
                        // the UI, while UnHideToolResult runs at once on this worker thread, so it
                        // can finish before the row disappears.
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                            new Action(() => RemoveSelectedItem()));
                        UnHideToolResult(toolId);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        private void UnHideToolResult(ToolEnum toolId)
        {
            try
            {
                // Each tool has its own key, made from the shared prefix plus the tool id, the
                // form Utils.HideTool writes: "<prefix>_" followed by the ToolEnum number.
                string key = Settings.UserData.CreditHideToolExpiryDate + "_" +
                ((int)toolId).ToString();
                string expiryDate = Settings.UserData.GetProperty<string>(key, string.Empty);
                if (!string.IsNullOrEmpty(expiryDate))
                {
                    var remainingCreditTime = Utils.ConvertToDate(expiryDate);
                    // Only a future expiry leads to the write: an expiry two hours ahead gives
                    // 7200 seconds, which is above zero, while an expiry already past gives a
                    // negative value and nothing happens.
                    if ((remainingCreditTime - Utils.DateTimeNow).TotalSeconds > 0)
                    {
                        // SetProperty receives the current tick count together with the tool's
                        // key.
                        Settings.UserData.SetProperty(Utils.DateTimeNow.Ticks.ToString(), key);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }

        #endregion

        /// <summary>
        /// One row of the list, built from the raw JSON of a stored undo entry.
        /// </summary>
        public class SafetyNetItem
        {
            public string Action { get; }

            public string ToolName { get; }

            public string TimeStamp { get; }

            public string Key { get; set; }

            public string Source { get; }

            public int ToolID { get; }

            /// <summary>
            /// All parsing sits in one try, and any failure is swallowed, leaving the remaining
            /// properties at their defaults, meaning null strings and ToolID 0. TimeStamp is set
            /// after the three JSON fields, so a failure there leaves it null too. Key is set by
            /// the caller's initializer after construction, so it is present even when parsing
            /// fails.
            /// </summary>
            public SafetyNetItem(string timeStamp, string rawData)
            {
                try
                {
                    dynamic json = JsonConvert.DeserializeObject(rawData);
                    Action = json.action;
                    ToolName = json.toolName;
                    // The dynamic conversion to int throws on a non-numeric value, and that is
                    // caught below.
                    ToolID = json.toolID;
                    TimeStamp = timeStamp;

                    var rawSource = json.source;
                    // A scalar source is kept as it is; a missing source, which reads as null, or
                    // an object or array falls back to the Resources.Manual label.
                    if (rawSource is JValue)
                    {
                        Source = rawSource;
                    }
                    else
                    {
                        Source = Resources.Manual;
                    }
                }
                catch
                {
                }
            }
        }

    }
}
