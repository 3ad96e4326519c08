// Stand-in for the engine SDK's managed event arguments and delegates (talnenia.SDKModels). The
// native engine is not rebuilt; these carry what the stand-in tools report.
namespace talnenia.SDKModels
{
    public class ProgressEventArgs : System.EventArgs
    {
        public ProgressEventArgs(int completed, string msg = null)
        {
            Completed = completed;
            Msg = msg;
        }

        /// <summary>Percent done, 0..100.</summary>
        public int Completed { get; }

        public string Msg { get; }
    }

    public class ActionEventArgs : System.EventArgs
    {
        public ActionEventArgs(int action)
        {
            Action = action;
        }

        /// <summary>The action the tool began or ended (each tool's own action numbers).</summary>
        public int Action { get; }
    }

    public class ToolCancelEventArg : System.EventArgs
    {
    }

    public delegate void ToolActionEventHandler(object sender, ActionEventArgs e);

    public delegate void ToolProgressEventHandler(object sender, ProgressEventArgs e);

    public delegate void ToolResetCancelEventHandler(object sender, ToolCancelEventArg e);
}

namespace talnenia.SDKModels.EventHandlers
{
    /// <summary>Raised by a result when the selection of one of its items changes.</summary>
    public delegate void ToolResultSelectionHandler(BaseProblemItem item, bool isSelected);
}

namespace talnenia.SDK
{
    /// <summary>Action (profile) names of the home page tool.</summary>
    public static class ToolActionName
    {
        public const string Scan = "Scan";
        public const string NetworkSafety = "NetworkSafety";
    }
}
