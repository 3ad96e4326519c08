using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace InstallerCommon
{
    public class InstallTools
    {
        /// <summary>
        /// Files that could not be deleted while the product was running; the bootstrap deletes
        /// them after it exits (Command.PostInstallCleanup).
        /// </summary>
        public static List<String> DeleteFilesList = new List<String>();

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool NativeSetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Returns the full path of an absolute target folder, or null when the path is relative
        /// or not a valid path.
        /// </summary>
        public static String ValidateInstallTargetPath(String path)
        {
            try
            {
                if (!Path.IsPathRooted(path))
                {
                    return null;
                }

                return Path.GetFullPath(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Process ExecuteProcess(String fileName, String arguments, Boolean waitForExit, int waitSeconds, Boolean useShellExecute, ProcessWindowStyle windowStyle)
        {
            Process proc = Process.Start(new ProcessStartInfo
            {
                FileName = fileName,
                Arguments = arguments,
                WorkingDirectory = Path.GetDirectoryName(fileName),
                UseShellExecute = useShellExecute,
                WindowStyle = windowStyle
            });

            if (waitForExit && proc != null)
            {
                proc.WaitForExit(waitSeconds * 1000);
            }

            return proc;
        }

        public void SetForegroundWindow(Process proc)
        {
            if (proc != null)
            {
                NativeSetForegroundWindow(proc.MainWindowHandle);
            }
        }
    }
}
