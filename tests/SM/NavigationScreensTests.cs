using System;
using System.Collections;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Text;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json.Linq;
using SM.PrivacyGuardian.ViewModels;
using SM.Reports.ViewModels;
using SystemMechanic.ByePass.ViewModels;
using SystemMechanic.EnergyBooster.ViewModels;
using SystemMechanic.Tools.ViewModels;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using talnenia.EntitlementDefinitions.Entitlements;
using talnenia.Infrastructure;
using talnenia.SDKModels;
using Xunit;
using AppContext = talnenia.Infrastructure.AppContext;
using Constants = talnenia.Infrastructure.Constants;

namespace tests.SM
{
    /// <summary>
    /// History from the menu, the Privacy Guardian and ByePass menus in the task pane, the
    /// Privacy Guardian settings in the options view, and the bodies filled on those screens. Views are
    /// plain objects exported under the views' names (WPF does not run here); navigation goes through
    /// AppContext and the view models the screens bind.
    /// </summary>
    [Collection("Talnenia")]
    public class NavigationScreensTests
    {
        /// <summary>A container like the bootstrapper's, holding the given views under their export names.</summary>
        static EventAggregator Views(params object[] namesAndViews)
        {
            // The bootstrapper's own exports are the aggregator and the container; views follow
            // under their names.
            var container = new CompositionContainer();
            var aggregator = new EventAggregator();
            container.ComposeExportedValue<IEventAggregator>(aggregator);
            container.ComposeExportedValue<CompositionContainer>(container);
            // Arguments come as name and view pairs. An odd count throws IndexOutOfRangeException,
            // and a name that is not a string throws InvalidCastException.
            for (int i = 0; i < namesAndViews.Length; i += 2)
                container.ComposeExportedValue<object>((string)namesAndViews[i], namesAndViews[i + 1]);
            var locator = new MefServiceLocatorAdapter(container);
            // The locator provider is process-wide; each call replaces the provider set by the
            // test before.
            ServiceLocator.SetLocatorProvider(() => locator);
            return aggregator;
        }

        internal static Component NewComponent(ApplicationConstants.ComponentType type, ComponentState state)
        {
            // No constructor runs, so every field not set below keeps its default value.
            var component = (Component)FormatterServices.GetUninitializedObject(typeof(Component));
            component.Type = type;
            component.State = state;
            // The product grants two entitlements: Reports is on, and the licence state is Active,
            // written as the enum's number in a string.
            component.Product = new Product(new JObject { ["Entitlements"] = new JArray(
                new JObject { ["Feature"] = (int)EntitlementFeatureType.Reports, ["Value"] = "true" },
                new JObject { ["Feature"] = (int)EntitlementFeatureType.LicenseState, ["Value"] = ((int)LicenseState.Active).ToString() }) });
            return component;
        }

        /// <summary>The compiled XAML (BAML) of a view of the app.</summary>
        static string Baml(string viewFile)
        {
            // WPF puts a project's compiled views in the "<assembly name>.g.resources" resource,
            // under keys ending in "/<view>.baml".
            var assembly = typeof(MenuControlViewModel).Assembly;
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources")))
                foreach (DictionaryEntry entry in reader)
                    if (((string)entry.Key).EndsWith("/" + viewFile + ".baml"))
                        using (var stream = (Stream)entry.Value)
                        using (var bytes = new MemoryStream())
                        {
                            stream.CopyTo(bytes);
                            // The BAML is read as UTF-8 text only so that names stored in it can
                            // be found with Contains; it is not parsed.
                            return Encoding.UTF8.GetString(bytes.ToArray());
                        }
            // Null when no view matches, and the Contains assertion then fails.
            return null;
        }

        [Fact]
        public void HistoryOpensFromTheMenuWithItsRows()
        {
            object historyView = new object();
            var aggregator = Views(Constants.HISTORY_VIEW, historyView);
            // The controller's components are static and shared by every test, so they are saved
            // here and put back in finally.
            Component previousActive = EntitlementController.ActiveComponent, previousSM = EntitlementController.SystemMechanic;
            string file = Path.Combine(TalneniaFolderPaths.AppDataProductFolder, ControllerConstants.HistoryFileName);
            try
            {
                // The same component is both the active one and System Mechanic's.
                EntitlementController.ActiveComponent = EntitlementController.SystemMechanic = NewComponent(ApplicationConstants.ComponentType.SystemMechanic, ComponentState.Full);
                UserDBController.Instance.HistoryTable.Data = new[] { new HistoryColumns { ToolID = "30", ItemsCount = "5", TimeStamp = new DateTime(2024, 1, 3).Ticks.ToString() } };
                UserDBController.Instance.SaveHistory();
                var history = new HistoryViewModel(aggregator);
                var menu = new MenuControlViewModel(aggregator);

                menu.ReportsHistoryCommand.Execute(null);

                Assert.Same(historyView, RegionManager.Regions[AppContext.MainRegion].ActiveView);
                // The single row proves the history was read from the file written above.
                Assert.Equal("30", Assert.Single(history.HistoryItems).ToolID);
            }
            finally
            {
                EntitlementController.ActiveComponent = previousActive;
                EntitlementController.SystemMechanic = previousSM;
                File.Delete(file);
            }
        }

        [Fact]
        public void TaskPaneShowsThePrivacyGuardianOrByePassMenuWhileTheirViewsAreShown()
        {
            object pgMenu = new object(), bpMenu = new object();
            // Each component's navigation resolves its dashboard, and System Mechanic resolves the
            // overview, so all of them are exported with the two menus.
            Views("PGMenuControl", pgMenu, "BPMenuControl", bpMenu,
                Constants.XMLViewFiles.PrivacyGuardianDashboard, new object(), ApplicationConstants.ViewNames.ByePassDashboardView, new object(), Constants.OVERVIEW_VIEW, new object());
            Component previousActive = EntitlementController.ActiveComponent, previousPG = EntitlementController.PrivacyGuardian,
                previousBP = EntitlementController.ByePass, previousSM = EntitlementController.SystemMechanic;
            // The same region object is read after each navigation.
            Region taskPane = RegionManager.Regions[AppContext.TaskPaneRegion];
            try
            {
                EntitlementController.PrivacyGuardian = NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian, ComponentState.Full);
                EntitlementController.ByePass = NewComponent(ApplicationConstants.ComponentType.ByePass, ComponentState.Full);
                EntitlementController.SystemMechanic = NewComponent(ApplicationConstants.ComponentType.SystemMechanic, ComponentState.Full);
                AppContext.NavigateComponent(ApplicationConstants.ComponentType.PrivacyGuardian);
                Assert.Same(pgMenu, taskPane.ActiveView);
                AppContext.NavigateComponent(ApplicationConstants.ComponentType.ByePass);
                Assert.Same(bpMenu, taskPane.ActiveView);
                AppContext.NavigateComponent(ApplicationConstants.ComponentType.SystemMechanic);
                // System Mechanic has no task pane menu, so the pane is emptied rather than
                // keeping the last menu.
                Assert.Null(taskPane.ActiveView);
                // The dashboard's ByePass entry names the view by its control path.
                AppContext.DisplayView(new ViewContext(global::SystemMechanic.Dashboard.UIConstant.BackupAndRestoreHeader, global::SystemMechanic.Dashboard.UIConstant.ByePassHome, null, 0), true);
                Assert.Same(bpMenu, taskPane.ActiveView);
            }
            finally
            {
                EntitlementController.ActiveComponent = previousActive;
                EntitlementController.PrivacyGuardian = previousPG;
                EntitlementController.ByePass = previousBP;
                EntitlementController.SystemMechanic = previousSM;
            }
            // The main user control hosts the region in its task pane column.
            Assert.Contains(AppContext.TaskPaneRegion, Baml("mainusercontrol"));
        }

        [Fact]
        public void PrivacyGuardianSettingsOpenInTheOptionsViewThatHostsTheirRegion()
        {
            object options = new object();
            var aggregator = Views(AppContext.ViewIds.OPTIONS, options);
            Component previousPG = EntitlementController.PrivacyGuardian, previousActive = EntitlementController.ActiveComponent;
            try
            {
                EntitlementController.PrivacyGuardian = NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian, ComponentState.Full);
                EntitlementController.ActiveComponent = EntitlementController.PrivacyGuardian;
                PGEngine.Instance.Analyze();
                // The engine is analysed first, so it already has a result when this view model is
                // built.
                var tracks = new PGTracksViewModel(aggregator);

                tracks.OpenPGSettingsCommand.Execute(null);

                Assert.Same(options, RegionManager.Regions[AppContext.MainRegion].ActiveView);
                // PGSettingsControl is exported into the PG_Settings region, hosted by the options view's PGRegion.
                Assert.Contains("PG_Settings", Baml("smoptionscontrol"));
            }
            finally
            {
                EntitlementController.PrivacyGuardian = previousPG;
                EntitlementController.ActiveComponent = previousActive;
            }
        }

        [Fact]
        public void PrivacyGuardianSettingsFollowTheLicence()
        {
            var aggregator = new EventAggregator();
            Component previousPG = EntitlementController.PrivacyGuardian;
            try
            {
                EntitlementController.PrivacyGuardian = NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian, ComponentState.Full);
                var settings = new PGSettingsViewModel(aggregator);
                Assert.True(settings.HasFullAccess);

                EntitlementController.PrivacyGuardian = NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian, ComponentState.Disabled);
                // The licence is read again on EntitlementUpdatedEvent, which is published after
                // the component is swapped.
                aggregator.GetEvent<EntitlementUpdatedEvent>().Publish(0);
                Assert.False(settings.HasFullAccess);
            }
            finally
            {
                EntitlementController.PrivacyGuardian = previousPG;
            }
        }

        [Fact]
        public void ClearingABrowserRemovesTheItemsTheEngineFound()
        {
            Component previousPG = EntitlementController.PrivacyGuardian, previousActive = EntitlementController.ActiveComponent;
            try
            {
                EntitlementController.PrivacyGuardian = NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian, ComponentState.Full);
                EntitlementController.ActiveComponent = EntitlementController.PrivacyGuardian;
                PGEngine.Instance.Analyze();
                // Seven Chrome items go into both the result and the total, so the clear has
                // something to remove; both must read 0 afterwards.
                PGEngine.Instance.LastResult.SetItemCount(WebBrowsers.Chrome, 7);
                PGEngine.Instance.TotalPrivacyItems = 7;
                var tracks = new PGTracksViewModel(new EventAggregator());

                tracks.ClearChromeCommand.Execute(null);

                Assert.Equal(0, PGEngine.Instance.TotalPrivacyItems);
                Assert.Equal(0L, PGEngine.Instance.LastResult.GetItemCount(WebBrowsers.Chrome));
            }
            finally
            {
                // The engine is a per-process singleton; resetting it and analysing again leaves a
                // fresh result for later tests.
                PGEngine.Instance.TotalPrivacyItems = 0;
                PGEngine.Instance.Analyze();
                EntitlementController.PrivacyGuardian = previousPG;
                EntitlementController.ActiveComponent = previousActive;
            }
        }

        [Fact]
        public void ByePassRunOnEdgeAndOperaOpensTheAddOnPageInThatBrowser()
        {
            string bin = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string path = Environment.GetEnvironmentVariable("PATH");
            Directory.CreateDirectory(bin);
            foreach (string browser in new[] { "msedge", "opera" })
            {
                // Each script writes to its own file, so the two browsers' arguments can be
                // checked apart.
                File.WriteAllText(Path.Combine(bin, browser + ".exe"), "#!/bin/sh\necho \"$@\" > " + Path.Combine(bin, browser + ".txt") + "\n");
                Process.Start("chmod", "+x " + Path.Combine(bin, browser + ".exe")).WaitForExit();
            }
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            try
            {
                var byePass = new ByePassViewModel(new EventAggregator());
                byePass.RunOnEdgeCommand.Execute(null);
                byePass.RunOnOperaCommand.Execute(null);

                foreach (string browser in new[] { "msedge", "opera" })
                {
                    string opened = Path.Combine(bin, browser + ".txt");
                    // Polled for up to 5 s each, since every browser is started as a separate
                    // process.
                    for (int i = 0; i < 100 && !File.Exists(opened); i++)
                        System.Threading.Thread.Sleep(50);
                    Assert.Equal(CommonUtil.BrowsersConstants.ByePassChromeLandingPage, File.ReadAllText(opened).Trim());
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(bin, true);
            }
        }

        [Fact]
        public void ProcessScannerListsRunningProcessesAndEndsTheOneConfirmed()
        {
            // A process that lives for 60 s stays running until the scanner ends it.
            using (Process sleeper = Process.Start("sleep", "60"))
            {
                try
                {
                    var scanner = new ProcessScannerViewModel(null, new EventAggregator());
                    // What the scan (PerformToolAction) hands over; its progress handlers name WPF.
                    scanner.PAToolResult = new ProcessAnalyzerToolModel(Paths.DataFileCachePath).Analyze();
                    Assert.NotNull(scanner.AllProcesses.FindItem(sleeper.Id));
                    Assert.Empty(scanner.MaliciousProcesses);

                    // Clicking only picks the process; the command given "ok" confirms and ends
                    // it.
                    scanner.TerminateProcessClicked(sleeper.Id);
                    scanner.TerminateProcessCommand.Execute("ok");

                    Assert.True(sleeper.HasExited);
                    Assert.Null(scanner.AllProcesses.FindItem(sleeper.Id));
                }
                finally
                {
                    // Kills the process when an assertion failed before it was ended, so it does
                    // not outlive the test.
                    if (!sleeper.HasExited)
                        sleeper.Kill();
                }
            }
        }

        [Fact]
        public void EnergyBoosterStartsOnTheBasicProfileAndExitsToTheViewItCameFrom()
        {
            object liveBoost = new object();
            // The LiveBoost result view is shown first, so it is the view that Energy Booster
            // returns to.
            var aggregator = Views(Constants.LB_RESULT_VIEW, liveBoost, Constants.LBENERGYBOOSTER_VIEW, new object());
            var energyBooster = new EnergyBoosterViewModel(aggregator);
            int liveBoostShown = 0;
            // Passing true keeps the lambda subscribed; a weak reference could be collected before
            // the count is read.
            aggregator.GetEvent<LBRealTimeSelectedEvent>().Subscribe(p => liveBoostShown++, true);

            // Payload 5 goes to the LiveBoost event as the view is shown, which counts one.
            AppContext.DisplayView(new ViewContext(Constants.LB_RESULT_VIEW, "", aggregator.GetEvent<LBRealTimeSelectedEvent>(), 5));
            AppContext.DisplayView(new ViewContext(Constants.LBENERGYBOOSTER_VIEW, "", aggregator.GetEvent<EnergyBoosterSelectedEvent>(), 0), true);
            Assert.True(energyBooster.BasicProfile);

            energyBooster.ExitButtonCommand.Execute(null);
            Assert.Same(liveBoost, RegionManager.Regions[AppContext.MainRegion].ActiveView);
            // Two counts: one when LiveBoost was first shown and one when exiting went back to it.
            Assert.Equal(2, liveBoostShown);
        }
    }
}
