using System;
using System.IO;
using Microsoft.Practices.Prism.Logging;
using talnenia.Common;

namespace SystemMechanic
{
    /// <summary>The application's logger: one line per message, appended to the log file in the logs folder.</summary>
    public class LoggerAdapter : ILoggerFacade
    {
        private static readonly object fileLock = new object();

        public string LogFile
        {
            get { return Path.Combine(TalneniaFolderPaths.LogsFolder, CommonConstants.ApplicationName + ".log"); }
        }

        public void Log(string message, Category category, Priority priority)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2} {3}{4}", DateTime.Now, category, priority, message, Environment.NewLine);
            lock (fileLock)
            {
                Directory.CreateDirectory(TalneniaFolderPaths.LogsFolder);
                File.AppendAllText(LogFile, line);
            }
        }
    }
}
