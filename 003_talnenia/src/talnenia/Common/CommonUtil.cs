using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;

namespace talnenia.Common
{
    public static class CommonUtil
    {
        /// <summary>
        /// Writes one line to the Prism logger; an empty category or source is left out.
        /// </summary>
        public static void Log(string message, string category, string source)
        {
            Logging.Log(Format(message, category, source), Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.None);
        }

        public static void Log(string message, Exception ex, string category, string source)
        {
            Logging.Log(Format(message, category, source), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low);
        }

        /// <summary>
        /// Writes one diagnostic line to the Prism logger.
        /// </summary>
        public static void DiagLog(string message)
        {
            if (!IsDiagnosing)
                return;
            Logging.Log(message, Microsoft.Practices.Prism.Logging.Category.Debug, Microsoft.Practices.Prism.Logging.Priority.None);
        }

        static string Format(string message, string category, string source)
        {
            string prefix = string.Join(" ", new[] { source, category }).Trim();
            return prefix.Length > 0 ? prefix + ": " + message : message;
        }

        /// <summary>
        /// The name of the caller of this method, as Type.Method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethodName()
        {
            var method = new StackTrace().GetFrame(1)?.GetMethod();
            return method == null ? string.Empty : method.DeclaringType?.Name + "." + method.Name;
        }

        public static void DeleteFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.SetAttributes(fileName, FileAttributes.Normal);
                    File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                Log(GetCurrentMethodName() + " " + fileName, ex, "", "");
            }
        }

        public static bool IsInternetAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Starts exe with args without a window. With wait set it waits for the exit, at most
        /// timeoutSec seconds when that is above 0. A failed start is logged.
        /// </summary>
        public static void ExecuteProcess(string exe, string args, bool wait, int timeoutSec = 0)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(exe, args) { UseShellExecute = false, CreateNoWindow = true };
                using (Process process = Process.Start(startInfo))
                {
                    if (wait && process != null)
                    {
                        if (timeoutSec > 0)
                            process.WaitForExit(timeoutSec * 1000);
                        else
                            process.WaitForExit();
                    }
                }
            }
            catch (Exception ex)
            {
                Log(GetCurrentMethodName() + " " + exe, ex, "", "");
            }
        }

        public static int GetWindowsBuildNumber()
        {
            return Environment.OSVersion.Version.Build;
        }

        public static bool IsWindows10()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 10;
        }

        public static bool IsWindows7()
        {
            Version version = Environment.OSVersion.Version;
            return Environment.OSVersion.Platform == PlatformID.Win32NT && version.Major == 6 && version.Minor == 1;
        }

        public static bool IsGreaterThanWindows7()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version > new Version(6, 1, int.MaxValue);
        }

        /// <summary>
        /// The browsers registered under StartMenuInternet (machine and user), each listed once.
        /// </summary>
        public static List<WebBrowsers> GetInstalledBrowsers()
        {
            List<WebBrowsers> browsers = new List<WebBrowsers>();
            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                try
                {
                    using (RegistryKey clients = root.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet"))
                    {
                        if (clients == null)
                            continue;
                        foreach (string name in clients.GetSubKeyNames())
                        {
                            WebBrowsers browser = BrowserFromName(name);
                            if (browser != WebBrowsers.Unknown && !browsers.Contains(browser))
                                browsers.Add(browser);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(GetCurrentMethodName(), ex, "", "");
                }
            }
            return browsers;
        }

        static WebBrowsers BrowserFromName(string name)
        {
            string lower = name.ToLowerInvariant();
            if (lower.Contains("firefox")) return WebBrowsers.FireFox;
            if (lower.Contains("chrome")) return WebBrowsers.Chrome;
            if (lower.Contains("edge")) return WebBrowsers.MicrosoftEdge;
            if (lower.Contains("opera")) return WebBrowsers.Opera;
            if (lower.Contains("safari")) return WebBrowsers.Safari;
            if (lower.Contains("iexplore")) return WebBrowsers.IExplore;
            return WebBrowsers.Unknown;
        }

        public static class BrowsersConstants
        {
            public const string ByePassChromeLandingPage = "https://byepass.example/chrome";
            public const string ByePassFFLandingPage = "https://byepass.example/firefox";
        }

        /// <summary>
        /// Opens the url in the browser; Default, or a browser with no program of its own here, opens
        /// it with the system's default browser. A failure to start is logged.
        /// </summary>
        public static void StartBrowserProcess(string url, WebBrowsers browser = WebBrowsers.Default)
        {
            string exe;
            switch (browser)
            {
                case WebBrowsers.FireFox: exe = "firefox.exe"; break;
                case WebBrowsers.Chrome: exe = "chrome.exe"; break;
                case WebBrowsers.Safari: exe = "safari.exe"; break;
                case WebBrowsers.Opera: exe = "opera.exe"; break;
                case WebBrowsers.MicrosoftEdge: exe = "msedge.exe"; break;
                case WebBrowsers.IExplore: exe = "iexplore.exe"; break;
                default: exe = null; break;
            }
            try
            {
                Process.Start(exe == null ? new ProcessStartInfo(url) { UseShellExecute = true } : new ProcessStartInfo(exe, url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Log(GetCurrentMethodName(), ex, "", "");
            }
        }

        /// <summary>True when the ByePass add-on is registered for the browser.</summary>
        public static bool IsByePassInstalled(WebBrowsers browser)
        {
            return IsAddOnInstalled("ByePass", browser);
        }

        /// <summary>True when the OneSearch add-on is registered for the browser.</summary>
        public static bool IsOneSearchInstalled(WebBrowsers browser)
        {
            return IsAddOnInstalled("OneSearch", browser);
        }

        // An add-on registers itself per browser as a value named after the browser under the
        // application's key.
        static bool IsAddOnInstalled(string addOn, WebBrowsers browser)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ApplicationConstants.AppRegistryRootPath + "\\" + addOn))
                return key?.GetValue(browser.ToString()) != null;
        }

        /// <summary>
        /// The installed browsers that are running now.
        /// </summary>
        public static List<WebBrowsers> GetOpenBrowserList()
        {
            return GetInstalledBrowsers().FindAll(IsBrowserRunning);
        }

        /// <summary>
        /// True when a process of the browser runs in any session.
        /// </summary>
        public static bool IsBrowserRunning(WebBrowsers browser)
        {
            string[] processNames;
            switch (browser)
            {
                case WebBrowsers.FireFox: processNames = new[] { "firefox" }; break;
                case WebBrowsers.Chrome: processNames = new[] { "chrome" }; break;
                case WebBrowsers.Safari: processNames = new[] { "Safari" }; break;
                case WebBrowsers.Opera: processNames = new[] { "opera" }; break;
                case WebBrowsers.MicrosoftEdge: processNames = new[] { "msedge", "MicrosoftEdge" }; break;
                case WebBrowsers.IExplore: processNames = new[] { "iexplore" }; break;
                default: return false;
            }
            foreach (string processName in processNames)
            {
                Process[] processes = Process.GetProcessesByName(processName);
                bool running = processes.Length > 0;
                foreach (Process process in processes)
                    process.Dispose();
                if (running)
                    return true;
            }
            return false;
        }
        /// <summary>Set at start when SMDiag.ini is present; DiagLog writes only then.</summary>
        public static bool IsDiagnosing { get; set; }

        /// <summary>First use of the application, kept in the application data.</summary>
        public static bool IsFirstTimeUse
        {
            get { return Settings.AppData.FirstTimeUse; }
            set { Settings.AppData.FirstTimeUse = value; }
        }

        public static bool IsFirstRun()
        {
            return Settings.AppData.FirstTimeUse;
        }

        static System.Threading.Mutex appMutex;
        static System.Threading.Mutex acAppMutex;

        /// <summary>Another instance of the application holds the session's application mutex.</summary>
        public static bool IsAppRunning()
        {
            return IsInstanceRunning(ref appMutex, CommonConstants.ApplicationName);
        }

        /// <summary>Another Active Care run holds the session's Active Care mutex.</summary>
        public static bool IsACAppRunning()
        {
            return IsInstanceRunning(ref acAppMutex, CommonConstants.ApplicationName + "_ActiveCare");
        }

        /// <summary>Takes the named mutex for this process; true when another process already has it.</summary>
        static bool IsInstanceRunning(ref System.Threading.Mutex mutex, string name)
        {
            if (mutex != null)
                return false;
            bool createdNew;
            System.Threading.Mutex created = new System.Threading.Mutex(false, "Local\\" + name, out createdNew);
            if (!createdNew)
            {
                created.Dispose();
                return true;
            }
            mutex = created;
            return false;
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref bool pvParam, uint fWinIni);

        /// <summary>The screen saver is running (SPI_GETSCREENSAVERRUNNING); false where that cannot be asked.</summary>
        public static bool IsScreenSaverRunning()
        {
            bool running = false;
            try
            {
                SystemParametersInfo(0x0072, 0, ref running, 0);
            }
            catch (Exception)
            {
                return false;
            }
            return running;
        }

        /// <summary>Windows Update waits for a restart (its RebootRequired key exists).</summary>
        public static bool IsWindowsUpdating()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired"))
                    return key != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Restarts the computer now, with the reason as the shutdown comment.</summary>
        public static void StartShutDown(string reason)
        {
            ExecuteProcess("shutdown.exe", "/r /t 0 /c \"" + reason + "\"", false);
        }

        public static void KillProcess(string processName)
        {
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                try
                {
                    process.Kill();
                }
                catch (Exception ex)
                {
                    Log(GetCurrentMethodName() + " " + processName, ex, "", "");
                }
            }
        }

        /// <summary>Starts path after the given number of seconds, from a separate command process.</summary>
        public static void ExecuteDelayed(string path, int seconds)
        {
            ExecuteProcess("cmd.exe", "/c timeout /t " + seconds + " /nobreak > nul & start \"\" \"" + path + "\"", false);
        }
    }
}
