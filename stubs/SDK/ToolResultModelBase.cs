// Stand-in for the engine SDK's result model (talnenia.SDKModels): a tree of problem items and
// tool results. The native engine is not rebuilt; a result holds only what a run or a caller put
// in it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using talnenia.SDK.Interop;
using talnenia.SDKModels.EventHandlers;

namespace talnenia.SDKModels
{
    public class BaseProblemItem
    {
        private bool? _isSelected;

        public ToolEnum ToolID { get; set; }

        /// <summary>Null counts as selected wherever the callers read it.</summary>
        public bool? IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                OnSelectionChanged(this, value == true);
            }
        }

        public bool IsExcluded { get; set; }

        public BaseProblemItem Parent { get; set; }

        /// <summary>
        /// The engine keeps its exclusion list with its own data; the stand-in keeps none, so
        /// this only leaves IsExcluded as set.
        /// </summary>
        public void UpdateExclusions()
        {
        }

        /// <summary>A selection change goes up to the result that owns the item.</summary>
        protected virtual void OnSelectionChanged(BaseProblemItem item, bool isSelected)
        {
            (Parent as ToolResultModelBase)?.OnSelectionChanged(item, isSelected);
        }
    }

    public class ProblemItemList : ObservableCollection<BaseProblemItem>
    {
    }

    public class ToolResultList : ObservableCollection<ToolResultModelBase>
    {
        /// <summary>The result of one tool, or null when the list holds none for it.</summary>
        public ToolResultModelBase this[ToolEnum toolId]
        {
            get { return this.FirstOrDefault(t => t != null && t.ToolID == toolId); }
        }
    }

    public class ToolResultModelBase : BaseProblemItem
    {
        /// <summary>A public field, as callers compare it with null before subscribing.</summary>
        public ToolResultSelectionHandler OnItemSelection;

        public ToolResultModelBase()
        {
            Tools = new ToolResultList();
            Items = new ProblemItemList();
        }

        public string ProfileName { get; set; }

        public ActionEnum Action { get; set; }

        public ToolResultList Tools { get; set; }

        public ProblemItemList Items { get; set; }

        public ProblemItemList Issues { get; set; }

        public int ItemsFound { get; set; }

        public int ItemsRemoved { get; set; }

        public long SpaceOccupied { get; set; }

        public string SpaceOccupiedString { get; set; }

        public string SpaceFreedFmt { get; set; }

        public int HealthScore { get; set; }

        public int RepairCredit { get; set; }

        public string ResultsOutputText { get; set; }

        protected override void OnSelectionChanged(BaseProblemItem item, bool isSelected)
        {
            if (OnItemSelection != null)
                OnItemSelection(item, isSelected);
            else
                base.OnSelectionChanged(item, isSelected);
        }

        /// <summary>Every result in the tree below this one that is selected (null counts as selected), by tool.</summary>
        public Dictionary<ToolEnum, ToolResultModelBase> GetSelectedTools()
        {
            var selected = new Dictionary<ToolEnum, ToolResultModelBase>();
            AddSelected(this, selected);
            return selected;
        }

        private static void AddSelected(ToolResultModelBase result, Dictionary<ToolEnum, ToolResultModelBase> selected)
        {
            foreach (var tool in result.Tools)
            {
                if (tool == null)
                    continue;
                if (tool.IsSelected ?? true)
                    selected[tool.ToolID] = tool;
                AddSelected(tool, selected);
            }
        }

        /// <summary>The result as text: one line per result in the tree.</summary>
        public override string ToString()
        {
            var text = new StringBuilder();
            AppendText(text, 0);
            return text.ToString();
        }

        protected void AppendText(StringBuilder text, int depth)
        {
            text.Append(' ', depth * 2)
                .Append(ToolID).Append(": ")
                .Append("Action=").Append(Action)
                .Append(", ItemsFound=").Append(ItemsFound)
                .Append(", ItemsRemoved=").Append(ItemsRemoved)
                .Append(", SpaceOccupied=").Append(SpaceOccupied)
                .Append(", Selected=").Append(IsSelected?.ToString() ?? "")
                .AppendLine();
            foreach (var tool in Tools)
                tool?.AppendText(text, depth + 1);
        }
    }

    public class HomePageToolResult : ToolResultModelBase
    {
        public long TotalScannedItems { get; set; }

        /// <summary>Makes this the result the dashboard reads back as the last scan.</summary>
        public void UpdateHomePageResult()
        {
            SDKModel.ToolManager.SetLastScanResult(this);
        }
    }
}
