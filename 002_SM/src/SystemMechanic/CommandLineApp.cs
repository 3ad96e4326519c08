/*
 * Runs the home page tool from a console without the WPF shell. The constructor does all the work:
 * it opens a console and creates the tool. It then picks the output file, either the command-line
 * OutputFile or _analyze.result in the app data folder, and runs Analyze or Repair according to
 * App.Commands. Each mode writes the result's ToString to that file, and errors are printed to the
 * console instead of being thrown.
 */
using System;
using talnenia.Common;
using System.Runtime.CompilerServices;

using SMCommon;
using System.IO;
namespace SystemMechanic
{
    public class CommandLineApp
    {
        /// <summary>
        /// Stays null until the constructor creates it; PerformAnalyze and PerformRepair return
        /// null while it is null.
        /// </summary>
        private talnenia.SDKModels.HomePageTool homePageTool;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CommandLineApp()
        {
            #region Initialize the state
            homePageTool = null;
            // Gives the process a console so the Console writes below have somewhere to appear.
            Win32.AllocConsole();
            Console.WriteLine(talnenia.Resources.Resources.Resources.MSG_ANALYZING);
            homePageTool = new talnenia.SDKModels.HomePageTool("NUP");
            string outputFileName = App.Commands.OutputFile;
            if(string.IsNullOrEmpty(outputFileName))
                outputFileName = Path.Combine(TalneniaFolderPaths.AppDataFolder,"_analyze.result");
            #endregion

            // Analyze wins if both flags are set, and nothing runs if neither is.
            if (App.Commands.IsAnalyze)
                Analyze(outputFileName);
            else
            if (App.Commands.IsRepair)
                Repair(outputFileName);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Analyze(string outputFileName)
        {
            try
            {
                var analyzeResult = PerformAnalyze();
                // Nothing is written when the tool returned no result.
                if (!string.IsNullOrEmpty(outputFileName) && analyzeResult!=null)
                {
                    File.WriteAllText(outputFileName, analyzeResult.ToString());
                    Console.WriteLine(talnenia.Resources.Resources.Resources.MSG_DONE + outputFileName);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Repair(string outputFileName)
        {
            // As Analyze: the analysis is repaired and the repair result written; failures are
            // printed to the console.
            try
            {
                // Repair always starts from a fresh analysis; a null analysis yields a null repair
                // result and no file.
                var repairResult = PerformRepair(PerformAnalyze());
                if (!string.IsNullOrEmpty(outputFileName) && repairResult != null)
                {
                    File.WriteAllText(outputFileName, repairResult.ToString());
                    Console.WriteLine(talnenia.Resources.Resources.Resources.MSG_DONE + outputFileName);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private talnenia.SDKModels.HomePageToolResult PerformAnalyze()
        {
            if (homePageTool == null)
                return null;
            // The result is cast to HomePageToolResult; a different type throws
            // InvalidCastException, which the caller's catch prints.
            return (talnenia.SDKModels.HomePageToolResult)homePageTool.Analyze(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private talnenia.SDKModels.HomePageToolResult PerformRepair(talnenia.SDKModels.HomePageToolResult analyzeResult)
        {
            if (homePageTool == null|| analyzeResult==null)
                return null;
            return (talnenia.SDKModels.HomePageToolResult)homePageTool.Repair(analyzeResult, true, "", "");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProgressCallback(talnenia.SDKModels.ToolModelBase tool, talnenia.SDKModels.ProgressEventArgs e)
        {
            // Prints one dot per progress report.
            Console.Write(".", e.Completed);
        }
    }
}
