using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace talnenia.Controller
{
    /// <summary>
    /// Emulation mode of the embedded Internet Explorer browser control.
    /// </summary>
    public static class BrowserHelper
    {
        const string EmulationKey = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";

        /// <summary>Whether each browser whose open files block a junk cleanup is running now.</summary>
        public static bool IsChromeRunning
        {
            get { return talnenia.Common.CommonUtil.IsBrowserRunning(talnenia.Common.WebBrowsers.Chrome); }
        }

        public static bool IsFireFoxRunning
        {
            get { return talnenia.Common.CommonUtil.IsBrowserRunning(talnenia.Common.WebBrowsers.FireFox); }
        }

        public static bool IsIERunning
        {
            get { return talnenia.Common.CommonUtil.IsBrowserRunning(talnenia.Common.WebBrowsers.IExplore); }
        }

        public static bool IsSafariRunning
        {
            get { return talnenia.Common.CommonUtil.IsBrowserRunning(talnenia.Common.WebBrowsers.Safari); }
        }

        /// <summary>
        /// The FEATURE_BROWSER_EMULATION value for the installed Internet Explorer (e.g. 11001 for
        /// IE 11), or 0 when no Internet Explorer is installed.
        /// </summary>
        public static int GetEmbVersion()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer"))
                {
                    string version = (key?.GetValue("svcVersion") ?? key?.GetValue("Version"))?.ToString();
                    if (string.IsNullOrEmpty(version))
                        return 0;

                    int major = int.Parse(version.Split('.')[0]);
                    if (major >= 11) return 11001;
                    if (major == 10) return 10001;
                    if (major == 9) return 9999;
                    if (major == 8) return 8888;
                    return 7000;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Sets this executable's browser emulation to the installed Internet Explorer version.
        /// </summary>
        public static void FixBrowserVersion()
        {
            int version = GetEmbVersion();
            if (version == 0)
                return;

            string appName = Process.GetCurrentProcess().MainModule.ModuleName;
            using (var key = Registry.CurrentUser.CreateSubKey(EmulationKey))
            {
                key?.SetValue(appName, version, RegistryValueKind.DWord);
            }
        }
    }
}
