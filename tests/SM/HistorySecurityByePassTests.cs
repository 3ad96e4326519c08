using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using SM.InternetSecurity.ViewModels;
using SM.Reports.ViewModels;
using SystemMechanic.ByePass.ViewModels;
using SystemMechanic.DeceptorRemover.ViewModels;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.Infrastructure;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using talnenia.SDKModels.EventHandlers;
using Xunit;
using Resources = talnenia.Resources.Resources.Resources;
using Settings = talnenia.Common.Settings;
using AppContext = talnenia.Infrastructure.AppContext;

namespace tests.SM
{
    // The settings stores are per-process singletons; the registry and PATH are shared too, so
    // these run with the other tests that change them.
    [Collection("Talnenia")]
    public class HistorySecurityByePassTests
    {

        // The shortest part of the path that is not there yet: deleting it takes away all a test adds.
        static string Missing(RegistryKey root, string path)
        {
            // Prefixes grow one part at a time, so for "A\B\C" where only "A" exists this returns
            // "A\B", and deleting that tree removes "C" as well.
            string[] parts = path.Split('\\');
            for (int i = 1; i <= parts.Length; i++)
            {
                using (var key = root.OpenSubKey(string.Join("\\", parts, 0, i)))
                    if (key == null)
                        return string.Join("\\", parts, 0, i);
            }
            // Null means the whole path already exists, and the caller then deletes nothing.
            return null;
        }

        static object Call(object target, string method, params object[] args)
        {
            // Only non-public instance methods are found; any other name makes GetMethod return
            // null, and the Invoke then throws NullReferenceException.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        [Fact]
        public void History_ShowsKnownToolRowsAsTheirTemplateNewestFirst()
        {
            string file = Path.Combine(TalneniaFolderPaths.AppDataProductFolder, ControllerConstants.HistoryFileName);
            try
            {
                // Tool 999 has no template and is left out, and the rest come newest first: tool
                // 30 (3 January) before tool 110 (1 January).
                UserDBController.Instance.HistoryTable.Data = new[]
                {
                    new HistoryColumns { ToolID = "110", ItemsCount = "3", TimeStamp = new DateTime(2024, 1, 1).Ticks.ToString() },
                    new HistoryColumns { ToolID = "999", ItemsCount = "1", TimeStamp = new DateTime(2024, 1, 2).Ticks.ToString() },
                    new HistoryColumns { ToolID = "30", ItemsCount = "5", TimeStamp = new DateTime(2024, 1, 3).Ticks.ToString() },
                };
                // The rows are written to the history file, which the finally block deletes so
                // later tests start with no history.
                UserDBController.Instance.SaveHistory();

                var events = new EventAggregator();
                var history = new HistoryViewModel(events);
                // Selecting the history screen is what fills HistoryItems here, so the event is
                // published after the view model exists.
                events.GetEvent<HistorySelectedEvent>().Publish(0);

                Assert.Equal(new[] { string.Format(Resources.History_Template_Internet_Removed, "5"), string.Format(Resources.History_Template_Deceptive_Removed, "3") },
                    history.HistoryItems.Select(h => h.DisplayName));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SafetyNet_OpensFromHistoryOnTheRowsEntryThenDeletesAndUnhides()
        {
            // Undo entries are keyed by a time in ticks; the history row passes the same time as
            // display text, which has to lead back to this entry.
            string key = new DateTime(2024, 3, 4, 5, 6, 7).Ticks.ToString();
            string hideKey = Settings.UserData.CreditHideToolExpiryDate + "_110";
            // Kept so the finally block can put back the hide expiry that this test changes.
            string savedHide = Settings.UserData.GetProperty(hideKey, "");
            Settings.UndoData.Add(key, "{\"action\":\"Repair\",\"toolName\":\"Deceptor\",\"toolID\":110}");
            try
            {
                var events = new EventAggregator();
                var container = new CompositionContainer();
                // Navigation resolves the view through the service locator, so this container must
                // hold the aggregator, itself and the view.
                container.ComposeExportedValue<IEventAggregator>(events);
                container.ComposeExportedValue<CompositionContainer>(container);
                object safetyNetView = new object();
                // Assert.Same below checks that this exact instance was made active.
                container.ComposeExportedValue<object>(AppContext.ViewIds.SAFETYNET, safetyNetView);
                var locator = new MefServiceLocatorAdapter(container);
                ServiceLocator.SetLocatorProvider(() => locator);
                // Made before the command runs, so it is already subscribed to events when the
                // history screen opens it.
                var safetyNet = new SafetyNetViewModel(events);

                // A history row's undo button passes the row's time as it shows it.
                new HistoryViewModel(events).SafetyNetButtonCommand.Execute(Utils.GetDateAndTimeString(key));
                Assert.Same(safetyNetView, RegionManager.Regions[AppContext.MainRegion].ActiveView);
                Assert.Equal(110, safetyNet.SelectedResultModel.ToolID);

                // Delete and the end of an undo dispatch RemoveSelectedItem through WPF; called here.
                Call(safetyNet, "RemoveSelectedItem");
                Assert.False(Settings.UndoData.Contains(key));
                Assert.DoesNotContain(safetyNet.SafetyNetItems, item => item.Key == key);

                // An undone tool that Utils.HideTool hid shows again.
                Utils.HideTool(110, 5, true);
                Call(safetyNet, "UnHideToolResult", (ToolEnum)110);
                // Unhiding moves the expiry to now or earlier.
                Assert.True(Utils.ConvertToDate(Settings.UserData.GetProperty(hideKey, "")) <= Utils.DateTimeNow);
            }
            finally
            {
                // Both settings stores are shared by the whole process and are put back even when
                // an assertion fails.
                Settings.UndoData.Remove(key);
                Settings.UserData.SetProperty(savedHide, hideKey);
            }
        }

        [Fact]
        public void Firewall_AnalysisMapsToStatus()
        {
            var events = new EventAggregator();
            var firewall = new FirewallViewModel(events);
            try
            {
                // The control button acts on the status shown: Disabled turns the firewall on, Safe turns it off.
                events.GetEvent<FirewallReportSelectedEvent>().Publish(0);
                // The status is set away from the test thread, so each change is polled for up to
                // 10 s.
                Assert.True(SpinWait.SpinUntil(() => firewall.Txt_DetectedFw_Text == Resources.Txt_DetectedFw_Text_Disabled, 10000));
                firewall.Btn_FW_Control_Command.Execute(null);
                Assert.True(SpinWait.SpinUntil(() => firewall.Txt_DetectedFw_Text == Resources.Txt_DetectedFw_Text_Enabled, 10000));
                firewall.Btn_FW_Control_Command.Execute(null);
                Assert.True(SpinWait.SpinUntil(() => firewall.Txt_DetectedFw_Text == Resources.Txt_DetectedFw_Text_Disabled, 10000));

                // Turning monitoring off clears the setting and shows the not-monitored text
                // instead of a status.
                firewall.Btn_FW_Monitoring_Command.Execute(null);
                Assert.False(Settings.UserData.SMFirewallMonitor);
                Assert.Equal(Resources.Txt_DetectedFwDescription_Text_NotMonitored, firewall.Txt_DetectedFw_Text);
            }
            finally
            {
                // Monitoring is switched back on for the tests that run after this one.
                Settings.UserData.SMFirewallMonitor = true;
            }
        }

        [Fact]
        public void ByePass_DetectsInstalledBrowsersAndRunOpensTheLandingPageInThatBrowser()
        {
            // A fresh folder put first on PATH makes "chrome.exe" resolve to a shell script that
            // writes its arguments to opened.txt.
            string bin = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string opened = Path.Combine(bin, "opened.txt");
            string path = Environment.GetEnvironmentVariable("PATH");
            // Worked out before the key is created, so the cleanup removes only what this test
            // adds.
            string added = Missing(Registry.CurrentUser, @"SOFTWARE\Clients\StartMenuInternet\Google Chrome");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "chrome.exe"), "#!/bin/sh\necho \"$@\" > " + opened + "\n");
            // The script runs only if it is executable.
            Process.Start("chmod", "+x " + Path.Combine(bin, "chrome.exe")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            // This client key under HKCU is what marks Chrome as installed; Opera has none, so it
            // reads as not installed.
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Clients\StartMenuInternet\Google Chrome").Dispose();
            try
            {
                var byePass = new ByePassViewModel(new EventAggregator());
                Assert.True(byePass.IsCromeInstalled);
                Assert.False(byePass.IsOperaInstalled);

                byePass.RunOnChrome();
                // The browser runs as its own process; the file is polled for up to 100 × 50 ms =
                // 5 s.
                for (int i = 0; i < 100 && !File.Exists(opened); i++)
                    System.Threading.Thread.Sleep(50);
                Assert.Equal(CommonUtil.BrowsersConstants.ByePassChromeLandingPage, File.ReadAllText(opened).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                // When the key already existed, added is null and it is left in place.
                if (added != null) Registry.CurrentUser.DeleteSubKeyTree(added, false);
                Directory.Delete(bin, true);
            }
        }

        [Fact]
        public void DeceptorRemover_ExcludeTakesTheSelectedItemOutOfTheResult()
        {
            var deceptors = new DeceptorRemoverViewModel(new EventAggregator());
            var result = new DeceptorRemoverToolResult();
            // Both items name the same result as parent; the excluded one has to leave that
            // result's Items.
            var kept = new DeceptorItem { Id = "a", Parent = result };
            var excluded = new DeceptorItem { Id = "b", Parent = result };
            result.Items.Add(kept);
            result.Items.Add(excluded);
            deceptors.ToolResultModel = result;
            // The analysis joins a result's selections to the view model like this (PerformAction names WPF).
            result.OnItemSelection += (ToolResultSelectionHandler)Delegate.CreateDelegate(typeof(ToolResultSelectionHandler), deceptors, "OnItemSelected");

            // Selecting an item raises OnItemSelection, which reaches the view model through the
            // handler attached above.
            excluded.IsSelected = true;
            Assert.True(deceptors.IsAnyItemSelected);
            // Setting ActionIndex to 1 acts on the selection at once; no command is executed.
            deceptors.ActionIndex = 1;

            Assert.Equal(new BaseProblemItem[] { kept }, result.Items);
            Assert.False(deceptors.IsAnyItemSelected);
        }
    }
}
