using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Prism.Logging;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using AppContext = talnenia.Infrastructure.AppContext;

namespace SystemMechanic.Dashboard
{
    /// <summary>The entries of a dashboard card's action menu.</summary>
    public enum eOverviewOptionIndex
    {
        FixIt = 0,
        Undo = 1
    }

    /// <summary>View names the dashboard navigates to; each is the name the view is exported under.</summary>
    public static class Strings
    {
        public const string PRIVATE_DigDeeper = Constants.LB_RESULT_VIEW;
        public const string MT_AntiMalware = Constants.ANTIMALWARE_VIEW;
        public const string MT_SO = AppContext.ViewIds.STARTUP_OPTIMZIER;
        public const string MT_MM = AppContext.ViewIds.MEMORY_MECHANIC;
        public const string MT_PA = AppContext.ViewIds.PROGRAM_ACCELERATOR;
        public const string MT_PrivacyShield = AppContext.ViewIds.PRIVACY_SHIELD;
    }

    /// <summary>View names (and the view a name opens) of the dashboard cards.</summary>
    public static class UIConstant
    {
        public const string ActiveCareTabHeader = Constants.AUTOMATEDTASKS_VIEW;
        public const string PrivacyShieldTabHeader = AppContext.ViewIds.PRIVACY_SHIELD;
        public const string PrivacyGuardianTabHeader = Constants.ModuleNames.PrivacyGuardianModuleName;
        public const string PrivacyGuardianDashboardView = Constants.XMLViewFiles.PrivacyGuardianDashboard;
        public const string BackupAndRestoreHeader = "ByePass";
        public const string ByePassHome = "ByePassView";
        public const string MKTooltipHeader = "loMalwareKillerHome";
        public const string MKDashboardView = "MalwareKillerDashboardView";
        public const string StartupOptimizerHeader = AppContext.ViewIds.STARTUP_OPTIMZIER;
        public const string DeceptorRemoverHeader = AppContext.ViewIds.PUP_REMOVER;
    }

    public static class ViewKey
    {
        public const string ActiveCare = Constants.AUTOMATEDTASKS_VIEW;
        public const string OptiCore = Constants.LB_RESULT_VIEW;
    }

    /// <summary>Hands the dashboard's entitlement handler to the entitlement controller.</summary>
    public class DisplayManager
    {
        private static readonly DisplayManager current = new DisplayManager();

        public static DisplayManager Current
        {
            get { return current; }
        }

        /// <summary>The callback runs each time the entitlement controller finishes an update.</summary>
        public void SetEntitlementCallback(EventHandler callback)
        {
            EntitlementController.EntitlementUpdated += () => callback(this, EventArgs.Empty);
        }
    }

    public static class NUPTools
    {
        /// <summary>True while a home page analysis of the command line or the automation runs.</summary>
        public static bool IsAnalyzing { get; set; }
    }

    /// <summary>Usage data log: the event name and its value go to the application log.</summary>
    public static class Log
    {
        public static void DataLog(string eventName, KeyValuePair<string, string> data)
        {
            Logging.Log(eventName + ": " + data.Key + "=" + data.Value, Category.Info, Priority.Low);
        }
    }

    /// <summary>A popup handed to ShowPopup.</summary>
    public class FrameworkElementAdapters
    {
        public FrameworkElementAdapters(Popup popup)
        {
            Popup = popup;
        }

        public Popup Popup { get; private set; }
    }

    /// <summary>The dashboard's popup: the content last handed to it, shown at once or when results call for it.</summary>
    public static class ShowPopup
    {
        private static FrameworkElementAdapters content;

        public static void DisplayContentInRadWindow(FrameworkElementAdapters window, bool isModal)
        {
            content = window;
            if (window?.Popup != null)
                window.Popup.IsOpen = true;
        }

        /// <summary>Shows the popup content when there are tool results, and closes it when there are none.</summary>
        public static void ConditionalShow(int toolResultCount)
        {
            if (content?.Popup != null)
                content.Popup.IsOpen = toolResultCount > 0;
        }
    }

    /// <summary>The "close these browsers" content of the internet cleaner popup.</summary>
    public class CloseBrowser : UserControl
    {
    }

    public static class WebBrowserExtensions
    {
        /// <summary>Turns the browser's script error dialogs off (Silent) or on.</summary>
        public static void SuppressScriptErrors(WebBrowser webBrowser, bool hide)
        {
            var field = typeof(WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            object activeX = field?.GetValue(webBrowser);
            activeX?.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, activeX, new object[] { hide });
        }
    }
}
