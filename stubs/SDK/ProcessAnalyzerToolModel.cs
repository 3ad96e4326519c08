// Stand-in for the engine SDK's process and port analyzers (talnenia.SDKModels:
// ProcessAnalyzerToolModel, NetworkAnalyzerToolModel), whose native part and its definitions of
// deceptive programs are not available here. The process analysis lists the running processes
// (System.Diagnostics.Process), none flagged as deceptive since there is no reputation service, and
// ending a process ends it; the port analysis finds no port.
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
            foreach (Process process in Process.GetProcesses())
                result.ProcessList.Add(new PAProcessItem { ProcessID = process.Id });
            OnActionProgress?.Invoke(this, new ProgressEventArgs(100));
            OnActionEnd?.Invoke(this, new ActionEventArgs(0));
            return result;
        }

        /// <summary>Ends the process of the item and waits for it to go; one already gone is left as it is.</summary>
        public void Repair(PAProcessItem item)
        {
            try
            {
                using (Process process = Process.GetProcessById(item.ProcessID))
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
            }
            catch (ArgumentException)
            {
            }
            catch (InvalidOperationException)
            {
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
