// Stand-in for the engine SDK's per-tool result types (talnenia.SDKModels) that the dashboard and
// Active Care read. The native engine is not rebuilt: each holds only what a run or a caller put in it.
using System.Collections.Generic;
using talnenia.SDK.Interop;

namespace talnenia.SDKModels
{
    /// <summary>Empty results by tool id, of the result type each tool reports.</summary>
    internal static class ToolResults
    {
        internal static ToolResultModelBase New(ToolEnum toolId)
        {
            switch (toolId)
            {
                case ToolEnum.BlindSide: return new HomePageToolResult();
                case ToolEnum.InternetCleaner: return new InternetCleanerToolResult();
                case ToolEnum.StartupOptimizer: return new StartupOptimizerToolResult();
                case ToolEnum.SecurityOptimizer: return new SecurityOptimizerToolResult();
                case ToolEnum.CredentialsCleanup: return new StoredPasswordsToolResult();
                case ToolEnum.MemoryDefrag: return new MemoryDefragToolResult();
                case ToolEnum.DiskDefrag: return new DiskDefragToolResult();
                case ToolEnum.RepairBrokenInternet: return new ConnectionRepairToolResult();
                case ToolEnum.EnergyBooster: return new EnergyBoosterResult();
                default: return new ToolResultModelBase();
            }
        }
    }

    public class InternetCleanerToolResult : ToolResultModelBase
    {
        public bool IsChromeRunning { get; set; }
        public bool IsFirefoxRunning { get; set; }
        public bool IsIERunning { get; set; }
        public bool IsOperaRunning { get; set; }
    }

    public class StartupItemBase : BaseProblemItem
    {
        public bool? Enabled { get; set; }
    }

    public class TCategory
    {
        public TCategory()
        {
            Items = new List<StartupItemBase>();
        }

        public TUDCategory Category { get; set; }

        public List<StartupItemBase> Items { get; set; }
    }

    public class StartupOptimizerToolResult : ToolResultModelBase
    {
        public StartupOptimizerToolResult()
        {
            Categories = new List<TCategory>();
        }

        public List<TCategory> Categories { get; set; }
    }

    public class SecurityOptimizerToolResult : ToolResultModelBase
    {
    }

    public class StoredPasswordsToolResult : ToolResultModelBase
    {
        public int StoredPasswords { get; set; }
    }

    public class MemoryDefragToolResult : ToolResultModelBase
    {
        /// <summary>Memory in use, percent.</summary>
        public int MemoryLoad { get; set; }

        public string RecoveredMemoryFmt { get; set; }
    }

    public class DiskDefragItem : BaseProblemItem
    {
        /// <summary>Days the defragmentation is overdue; -1 or null when unknown.</summary>
        public int? Overdue { get; set; }
    }

    public class DiskDefragToolResult : ToolResultModelBase
    {
    }

    public class ConnectionRepairToolResult : ToolResultModelBase
    {
        /// <summary>No connection problem is reported unless one is given.</summary>
        public ConnectionRepairToolResult()
        {
            ConnectionAvailable = true;
        }

        public bool ConnectionAvailable { get; set; }
    }

    /// <summary>The startup optimizer on its own (the dashboard's startup snapshot).</summary>
    public class StartupOptimizerTool : ToolModelBase
    {
        public StartupOptimizerTool(string profileName)
            : base(ToolEnum.StartupOptimizer, profileName)
        {
        }
    }
}
