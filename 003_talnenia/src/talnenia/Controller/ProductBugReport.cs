using System;
using System.IO;
using talnenia.Common;

namespace talnenia.Controller
{
    /// <summary>
    /// Appends a bug report (message, source and exception) to BugReport.txt in the logs folder.
    /// </summary>
    public static class ProductBugReport
    {
        public static void CreateBugReport(Exception ex, string message, string source, bool isSilent)
        {
            try
            {
                Directory.CreateDirectory(TalneniaFolderPaths.LogsFolder);
                File.AppendAllText(Path.Combine(TalneniaFolderPaths.LogsFolder, "BugReport.txt"),
                    string.Format("{0:u} {1} [{2}]{3}{4}{3}", DateTime.Now, message, source, Environment.NewLine, ex));
            }
            catch
            {
            }
        }
    }
}
