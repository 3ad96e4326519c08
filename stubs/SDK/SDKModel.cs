// Stand-in for the engine SDK's entry point (talnenia.SDKModels.SDKModel). The product's native
// engine is not rebuilt: the stand-in loads nothing, and keeps the last scan result of this run in
// memory only.
using talnenia.SDK.Interop;

namespace talnenia.SDKModels
{
    public static class SDKModel
    {
        private static readonly ToolManager _toolManager = new ToolManager();

        /// <summary>The commerce id handed to the engine at start.</summary>
        public static string ECommID { get; set; }

        public static ToolManager ToolManager
        {
            get { return _toolManager; }
        }

        /// <summary>Releases the engine; the stand-in holds nothing but the last scan.</summary>
        public static void ReleaseInstance()
        {
            _toolManager.SetLastScanResult(null);
        }

        /// <summary>Stops the engine; the stand-in runs no engine threads.</summary>
        public static void Shutdown()
        {
        }

        /// <summary>The tool model of a tool and profile: a tool with no sub-tools known to the stand-in.</summary>
        public static ToolModelBase GetToolModel(ToolEnum toolId, string profileName)
        {
            return new ToolModelBase(toolId, profileName);
        }

        /// <summary>
        /// Turns saved result data back into a result of the tool. The stand-in keeps no data
        /// format of the engine, so only the tool is carried over; empty data gives no result.
        /// </summary>
        public static ToolResultModelBase ConvertToToolResult(ToolEnum toolId, string data)
        {
            if (string.IsNullOrEmpty(data))
                return null;
            return new ToolResultModelBase { ToolID = toolId };
        }
    }

    public class ToolManager
    {
        private readonly object _lock = new object();
        private object _lastScanResult;

        /// <summary>The last analysis result kept in this run (or the one a home page result was updated to), or null.</summary>
        public object GetLastScanResult(bool fullResult)
        {
            lock (_lock)
                return _lastScanResult;
        }

        internal void SetLastScanResult(object result)
        {
            lock (_lock)
                _lastScanResult = result;
        }
    }
}
