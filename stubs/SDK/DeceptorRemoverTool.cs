// Stand-in for the engine SDK's deceptor remover (talnenia.SDKModels.DeceptorRemoverTool), whose
// native part and its definitions of deceptive programs are not available here. With no
// definitions it finds no deceptor on the machine and uninstalls nothing.
using talnenia.SDK.Interop;

namespace talnenia.SDKModels
{
    public class DeceptorRemoverTool
    {
        public DeceptorRemoverTool(string productId)
        {
        }

        public object Analyze(bool showProgress)
        {
            return new DeceptorRemoverToolResult { ToolID = ToolEnum.ActiveReviveDeceptorRemover, Action = ActionEnum.Analyze };
        }

        /// <summary>Uninstalls a deceptor: without its definition nothing is uninstalled.</summary>
        public bool Repair(DeceptorItem item, bool showProgress, string source)
        {
            return false;
        }

        public void CancelAction(int timeoutMs)
        {
        }

        /// <summary>The engine keeps its exclusion list with its definitions; the stand-in has none to keep it in.</summary>
        public static void AddExcludedItem(DeceptorItem item)
        {
        }
    }

    public class DeceptorRemoverToolResult : ToolResultModelBase
    {
    }

    public class DeceptorItem : BaseProblemItem
    {
        public string Id { get; set; }
    }

    public static class GuidDefinitions
    {
        /// <summary>The product id the deceptor remover is opened with.</summary>
        public const string ProductDeceptorRemover = "ProductDeceptorRemover";
    }
}
