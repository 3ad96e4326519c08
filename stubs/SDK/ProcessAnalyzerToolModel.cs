// Stand-in for the engine SDK's process and port analyzers (talnenia.SDKModels:
// ProcessAnalyzerToolModel, NetworkAnalyzerToolModel), whose native part and its definitions of
// deceptive programs are not available here. They look at nothing on the machine: an analysis
// finds no process and no port, and ending a process ends nothing.
using System.Collections.Generic;
using System.IO;

namespace talnenia.SDKModels
{
    public static class Paths
    {
        /// <summary>The folder the engine keeps its data files in.</summary>
        public static string DataFileCachePath
        {
            get { return Path.Combine(Path.GetTempPath(), "DataFileCache"); }
        }
    }

    public class ProcessAnalyzerToolModel
    {
        public event ToolActionEventHandler OnActionEnd;
        public event ToolProgressEventHandler OnActionProgress;

        public ProcessAnalyzerToolModel(string dataPath)
        {
        }

        public ProcessAnalyzerToolResult Analyze()
        {
            var result = new ProcessAnalyzerToolResult();
            OnActionProgress?.Invoke(this, new ProgressEventArgs(100));
            OnActionEnd?.Invoke(this, new ActionEventArgs(0));
            return result;
        }

        /// <summary>Would end the process of the item: the stand-in ends nothing.</summary>
        public void Repair(PAProcessItem item)
        {
        }

        public void CancelAction(int timeoutMs)
        {
        }
    }

    public class ProcessAnalyzerToolResult
    {
        public List<PAProcessItem> ProcessList { get; } = new List<PAProcessItem>();

        /// <summary>Processes flagged as deceptive.</summary>
        public List<PAProcessItem> DeceptorsList { get; } = new List<PAProcessItem>();
    }

    public class PAProcessItem
    {
        public int ProcessID { get; set; }
    }

    public class NetworkAnalyzerToolModel
    {
        public event ToolActionEventHandler OnActionBegin;
        public event ToolProgressEventHandler OnActionProgress;

        public NetworkAnalyzerToolModel(string dataPath)
        {
        }

        public NetworkAnalyzerToolResult AnalyzeNetwork(bool showProgress)
        {
            OnActionBegin?.Invoke(this, new ActionEventArgs(0));
            var result = new NetworkAnalyzerToolResult();
            OnActionProgress?.Invoke(this, new ProgressEventArgs(100));
            return result;
        }

        public void Cancel()
        {
        }
    }

    public class NetworkAnalyzerToolResult
    {
        public List<PortStat> PortStatList { get; } = new List<PortStat>();
    }

    public class PortStat
    {
    }
}
