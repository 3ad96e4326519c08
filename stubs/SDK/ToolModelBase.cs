// Stand-in for the engine SDK's tool models (talnenia.SDKModels): the managed side of the
// product's native engine, which is not rebuilt. The stand-in reads and changes nothing on the
// machine: an analysis finds nothing it is not given (its result holds one empty result per
// sub-tool of the tool), a repair or rollback touches nothing and reports back what it was given,
// with nothing removed.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using talnenia.SDK.Interop;

namespace talnenia.SDKModels
{
    public class ToolList : ObservableCollection<ToolModelBase>
    {
        /// <summary>The sub-tool with this id, or null.</summary>
        public ToolModelBase this[ToolEnum toolId]
        {
            get { return this.FirstOrDefault(t => t != null && t.ToolID == toolId); }
        }

        /// <summary>Shows or hides the progress of every tool in the list.</summary>
        public bool ShowProgress
        {
            set
            {
                foreach (var tool in this)
                {
                    if (tool != null)
                        tool.ShowProgress = value;
                }
            }
        }
    }

    public class ToolModelBase
    {
        public event ToolActionEventHandler OnActionBegin;
        public event ToolActionEventHandler OnActionEnd;
        public event ToolProgressEventHandler OnActionProgress;
        public event ToolResetCancelEventHandler OnResetCancel;

        private volatile bool _cancelRequested;

        /// <summary>
        /// toolId and profileName name the tool and its engine profile; the two optional values
        /// are passed through by callers that have none (null).
        /// </summary>
        public ToolModelBase(ToolEnum toolId, string profileName, object param1 = null, object param2 = null)
        {
            ToolID = toolId;
            ProfileName = profileName;
            Tools = new ToolList();
        }

        public ToolEnum ToolID { get; set; }

        public string ProfileName { get; set; }

        public ToolList Tools { get; set; }

        public bool? IsSelected { get; set; }

        public bool ShowProgress { get; set; }

        public string ProgressText { get; set; }

        public int CurrentProgress { get; set; }

        /// <summary>True when this tool or any tool below it is selected (null counts as selected).</summary>
        public bool IsAnySelected
        {
            get
            {
                if (Tools.Count == 0)
                    return IsSelected ?? true;
                return Tools.Any(t => t != null && t.IsAnySelected);
            }
        }

        /// <summary>This tool and every tool below it, by id.</summary>
        public Dictionary<ToolEnum, ToolModelBase> FlatToolList
        {
            get
            {
                var flat = new Dictionary<ToolEnum, ToolModelBase>();
                AddFlat(this, flat);
                return flat;
            }
        }

        private static void AddFlat(ToolModelBase tool, Dictionary<ToolEnum, ToolModelBase> flat)
        {
            flat[tool.ToolID] = tool;
            foreach (var sub in tool.Tools)
            {
                if (sub != null)
                    AddFlat(sub, flat);
            }
        }

        /// <summary>
        /// Builds the result of this tool: nothing is looked at on the machine, so every result
        /// found nothing. A home page result is kept as the last scan.
        /// </summary>
        public object Analyze(bool showProgress = false)
        {
            _cancelRequested = false;
            RaiseBegin((int)ActionEnum.Analyze);
            ToolResultModelBase result = NewResult();
            Fill(this, result);
            result.Action = ActionEnum.Analyze;
            Finish((int)ActionEnum.Analyze);
            if (result is HomePageToolResult)
                SDKModel.ToolManager.SetLastScanResult(result);
            return result;
        }

        /// <summary>
        /// Repairs the selected results of a tool: nothing on the machine is touched, so the
        /// result lists the selected results with what they found and nothing removed.
        /// source and json (the caller's label and options) change nothing here.
        /// </summary>
        public object Repair(ToolResultModelBase toolResult, bool showProgress = true, string source = "", string json = "")
        {
            if (toolResult == null)
                return null;
            _cancelRequested = false;
            RaiseBegin((int)ActionEnum.NoneAvailable);
            ToolResultModelBase result = NewResult();
            result.ToolID = toolResult.ToolID;
            result.ProfileName = toolResult.ProfileName;
            foreach (var selected in toolResult.Tools.Where(t => t != null && (t.IsSelected ?? true)))
            {
                if (_cancelRequested)
                    break;
                result.Tools.Add(Done(selected));
            }
            result.ItemsFound = toolResult.ItemsFound;
            Finish((int)ActionEnum.NoneAvailable);
            return result;
        }

        /// <summary>Undoes a repair: nothing was changed, so the given result comes back as it is.</summary>
        public object Rollback(ToolResultModelBase toolResult)
        {
            return toolResult;
        }

        /// <summary>The result last kept for this action and profile in this run, or null.</summary>
        public object ReadToolResult(ActionEnum action, string profileName)
        {
            var result = SDKModel.ToolManager.GetLastScanResult(true) as ToolResultModelBase;
            if (result != null && result.Action == action && result.ProfileName == profileName)
                return result;
            return null;
        }

        /// <summary>Asks a running action to stop; timeoutMs is how long the caller allows.</summary>
        public void CancelAction(int timeoutMs = 0)
        {
            _cancelRequested = true;
            OnResetCancel?.Invoke(this, new ToolCancelEventArg());
        }

        /// <summary>
        /// An empty result of the tool's own result type (by id); a tool class with a result type
        /// of its own overrides this.
        /// </summary>
        protected virtual ToolResultModelBase NewResult()
        {
            return ToolResults.New(ToolID);
        }

        private static void Fill(ToolModelBase tool, ToolResultModelBase result)
        {
            result.ToolID = tool.ToolID;
            result.ProfileName = tool.ProfileName;
            result.IsSelected = tool.IsSelected;
            foreach (var sub in tool.Tools)
            {
                if (sub == null)
                    continue;
                ToolResultModelBase subResult = sub.NewResult();
                Fill(sub, subResult);
                subResult.Action = ActionEnum.Analyze;
                result.Tools.Add(subResult);
            }
        }

        private static ToolResultModelBase Done(ToolResultModelBase selected)
        {
            var done = new ToolResultModelBase
            {
                ToolID = selected.ToolID,
                ProfileName = selected.ProfileName,
                ItemsFound = selected.ItemsFound,
                SpaceOccupied = selected.SpaceOccupied,
                Action = ActionEnum.NoneAvailable,
            };
            return done;
        }

        protected void RaiseBegin(int action)
        {
            CurrentProgress = 0;
            OnActionBegin?.Invoke(this, new ActionEventArgs(action));
        }

        protected void Finish(int action)
        {
            CurrentProgress = 100;
            OnActionProgress?.Invoke(this, new ProgressEventArgs(100));
            OnActionEnd?.Invoke(this, new ActionEventArgs(action));
        }
    }

    /// <summary>The home page tool: BlindSide, the tool that analyses and repairs the home page tools together.</summary>
    public class HomePageTool : ToolModelBase
    {
        public HomePageTool(string actionName)
            : base(ToolEnum.BlindSide, actionName)
        {
        }

        protected override ToolResultModelBase NewResult()
        {
            return new HomePageToolResult();
        }
    }
}
