// Stand-in for the engine SDK's process and port analyzers (talnenia.SDKModels:
// ProcessAnalyzerToolModel, NetworkAnalyzerToolModel), whose native part and its definitions of
// deceptive programs are not available here. The process analyzer lists the running processes and
// ends the one it is asked to; with no definitions it flags none as deceptive. The network
// analyzer lists the TCP ports this machine listens on.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;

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
            foreach (var process in Process.GetProcesses())
                result.ProcessList.Add(new PAProcessItem { ProcessID = process.Id });
            OnActionProgress?.Invoke(this, new ProgressEventArgs(100));
            OnActionEnd?.Invoke(this, new ActionEventArgs(0));
            return result;
        }

        /// <summary>Ends the process of the item.</summary>
        public void Repair(PAProcessItem item)
        {
            try
            {
                using (var process = Process.GetProcessById(item.ProcessID))
                {
                    process.Kill();
                    process.WaitForExit(2000);
                }
            }
            catch
            {
                // Already gone, or not ours to end.
            }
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
            foreach (var listener in IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners())
                result.PortStatList.Add(new PortStat { Port = listener.Port });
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
        public int Port { get; set; }
    }
}
