using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows.Input;
using SMCommon;
namespace SM.Reports.ViewModels
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(HistoryViewModel))]
    public class HistoryViewModel : SMCommon.BindableBase
    {
        Dictionary<string, string> _toolDescriptionList = null;
        IEventAggregator _eventAggregator;
        [ImportingConstructor]
        public HistoryViewModel(IEventAggregator eventAggregator)
        {
            _toolDescriptionList = new Dictionary<string, string>();
            _eventAggregator = null;
            _eventAggregator = eventAggregator;
            // Every HistorySelectedEvent rereads the database, so the list is refreshed each time
            // the page is shown.
            _eventAggregator.GetEvent<talnenia.Infrastructure.HistorySelectedEvent>().Subscribe(OnViewLoadedEvent);
            SafetyNetButtonCommand = new DelegateCommand<string>(SafetyNetClicked);
            // The templates must exist before the first event arrives, or every row would be
            // dropped by the key check.
            PrepareHistoryDescriptionList();

        }
        public ICommand SafetyNetButtonCommand { get; set; }
        private void SafetyNetClicked(string param)
        {
            // The clicked button's parameter is passed unchanged as the payload of the HistoryUndo
            // view.
            talnenia.Infrastructure.AppContext.DisplayView(new talnenia.Infrastructure.ViewContext("HistoryUndo", "", _eventAggregator.GetEvent<talnenia.Infrastructure.SafetyNetSelectedEvent>(), param), true);
        }
        List<HistoryToolResult> _historyItems;
        private void PopulateHistoryItems()
        {
            try
            {
                //Get the history table items
                talnenia.Controller.SQLite.UserDBController.Instance.PrepareHistory();
                // Data is read only after PrepareHistory has filled the table.
                talnenia.Controller.HistoryColumns[] history = talnenia.Controller.SQLite.UserDBController.Instance.HistoryTable.Data;
                // On an empty or null table, HistoryItems is not reassigned and keeps whatever
                // list it already held.
                if (history == null || history.Length == 0)
                    return;

                List<HistoryToolResult> historyItems = new List<HistoryToolResult>();
                foreach (talnenia.Controller.HistoryColumns hc in history)
                {
                    // Rows with an empty ToolID, or one with no template, are skipped silently and
                    // never shown.
                    if (!string.IsNullOrEmpty(hc.ToolID) && _toolDescriptionList.ContainsKey(hc.ToolID))
                    {
                        // ItemsCount fills any {0} placeholder. For example, the template "{0}
                        // items removed" with a count of "12" gives "12 items removed".
                        string actionDescri = string.Format(_toolDescriptionList[hc.ToolID], hc.ItemsCount);
                        historyItems.Add(new HistoryToolResult(hc.ToolID, actionDescri,
                            hc.ItemsCount, hc.Type, hc.TimeStamp, hc.ActionDescr));
                    }
                }

                // History should be reversed.
                historyItems.Reverse();
                // A new list instance is assigned so that SetProperty sees a different value and
                // raises the change notification.
                HistoryItems = historyItems;
            }
            catch (Exception ex)
            {
                // Any failure is only logged, and the previously shown list stays in place.
                talnenia.Common.Logging.Log(talnenia.Common.CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }

        /// <summary>
        /// The tool id carried by the event is ignored, and the full history is always loaded.
        /// </summary>
        private void OnViewLoadedEvent(int toolId)
        {
            PopulateHistoryItems();
        }

        private void PrepareHistoryDescriptionList()
        {
            // Dictionary.Add throws on a duplicate key, so each constant id below must differ from
            // the numeric ids and from one another.
            _toolDescriptionList = new Dictionary<string, string>();
            _toolDescriptionList.Add(110.ToString(), talnenia.Resources.Resources.Resources.History_Template_Deceptive_Removed);
            _toolDescriptionList.Add(30.ToString(), talnenia.Resources.Resources.Resources.History_Template_Internet_Removed);
            _toolDescriptionList.Add(40.ToString(), talnenia.Resources.Resources.Resources.History_Template_Windows_Removed);
            _toolDescriptionList.Add(60.ToString(), talnenia.Resources.Resources.Resources.History_Template_Registry_repair);
            _toolDescriptionList.Add(140.ToString(), talnenia.Resources.Resources.Resources.History_Template_Memory_Mechanic);
            _toolDescriptionList.Add(190.ToString(), talnenia.Resources.Resources.Resources.History_Template_Disk_Defragmentor);
            _toolDescriptionList.Add(130.ToString(), talnenia.Resources.Resources.Resources.History_Template_Security_Opt_repair);
            _toolDescriptionList.Add(410.ToString(), talnenia.Resources.Resources.Resources.History_Template_Broken_Internet_Connection);
            _toolDescriptionList.Add(400.ToString(), talnenia.Resources.Resources.Resources.History_Template_NetBooster_optimized);
            _toolDescriptionList.Add(90.ToString(), talnenia.Resources.Resources.Resources.History_Template_Startup_Opt_Unnecessary_off);
            _toolDescriptionList.Add(570.ToString(), talnenia.Resources.Resources.Resources.History_Template_Privacy_items);
            _toolDescriptionList.Add(610.ToString(), talnenia.Resources.Resources.Resources.History_Template_Process_Terminated);
            // These ids come from ControllerConstants rather than literals, and each must be a
            // distinct string.
            _toolDescriptionList.Add(talnenia.Controller.ControllerConstants.EntitlementToolId, talnenia.Resources.Resources.Resources.History_Template_Entitlement_Updated);
            _toolDescriptionList.Add(talnenia.Controller.ControllerConstants.AppUpdateToolId, talnenia.Resources.Resources.Resources.History_Template_App_updated);
            _toolDescriptionList.Add(talnenia.Controller.ControllerConstants.AVDefsToolId, talnenia.Resources.Resources.Resources.History_Template_AVDefs_updated);
            _toolDescriptionList.Add(talnenia.Controller.ControllerConstants.TUDsDefsToolId, talnenia.Resources.Resources.Resources.History_Template_TUDs_updated);
        }

        public List<HistoryToolResult> HistoryItems { get { return _historyItems; } set { SetProperty(ref _historyItems, value, "HistoryItems"); } }
    }

    public class HistoryToolResult
    {
        string _itemsCount;
        string _type;
        string _timeStamp;
        string _actionDescr;
        string _displayName;
        string _toolId;
        string _undoKey;
        public HistoryToolResult(string toolID, string toolName, string itemsCount, string type, string timeStamp, string actionDescr)
        {
            _toolId = toolID;
            _displayName = toolName;
            _itemsCount = itemsCount;
            _type = type;
            // TimeStamp shows the formatted form; IsEnabled looks up the stored form, the way
            // UndoData keys are kept.
            _timeStamp = talnenia.Controller.Utils.GetDateAndTimeString(timeStamp);
            _undoKey = timeStamp;
            _actionDescr = actionDescr;

        }
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }
        public string ActionDescription
        {
            get
            {
                return _actionDescr;
            }
        }
        public string ItemsCount
        {
            get
            {
                return _itemsCount;
            }
        }
        public string Type
        {
            get
            {
                return _type;
            }
        }

        public string ToolID
        {
            get
            {
                return _toolId;
            }
        }
        public string TimeStamp
        {
            get
            {
                return _timeStamp;
            }

        }
        public bool IsEnabled
        {
            get
            {
                // This is checked on every read against the stored timestamp, and no change
                // notification is raised when UndoData changes.
                return talnenia.Common.Settings.UndoData.Contains(_undoKey);
            }
        }
    }
}
