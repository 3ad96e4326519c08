using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using SM.DriveScrubber.ViewModels;
using SM.Models.TalneniaPopularWebsites;
using SM.PrivacyGuardian;
using SM.PrivacyGuardian.ViewModels;
using SystemMechanic.EnergyBooster.ViewModels;
using talnenia.Common;
using talnenia.Controller;
using talnenia.EntitlementDefinitions.Entitlements;
using talnenia.Infrastructure;
using talnenia.SDKModels;
using Xunit;

namespace tests.SM
{
    /// <summary>
    /// Privacy Guardian, Energy Booster and the bootable USB wizard. The engines are the stand-ins of
    /// stubs/; the PG engine is one per process, so every test that uses it runs in one collection.
    /// </summary>
    [Collection("Talnenia")]
    public class PrivacyGuardianBoosterUsbTests
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        static bool Wait(Func<bool> condition)
        {
            // Polls for up to 10 s; a timeout returns false, and the Assert.True around it fails.
            return SpinWait.SpinUntil(condition, 10000);
        }

        static Component NewComponent(ApplicationConstants.ComponentType type, JArray entitlements = null)
        {
            var component = (Component)FormatterServices.GetUninitializedObject(typeof(Component));
            component.Type = type;
            component.State = ComponentState.Full;
            // Here the licence state is set at the top level, and the entitlements are null unless
            // given, as in the trial case.
            component.Product = new Product(new JObject { ["LicenseState"] = (int)LicenseState.Active, ["Entitlements"] = entitlements });
            return component;
        }

        /// <summary>The whitelist of the tracks screen, opened on its whitelist tab.</summary>
        [Fact]
        public void TracksWhitelistLocksPopularSitesStripsSchemeAndUnlocksOnRemove()
        {
            EntitlementController.PrivacyGuardian = NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian);
            EntitlementController.ActiveComponent = NewComponent(ApplicationConstants.ComponentType.SystemMechanic);
            // Emptied so that the popular sites found below come from opening the tab.
            PGEngine.Instance.ClearWhiteList();
            var ea = new EventAggregator();
            var vm = new PGTracksViewModel(ea);

            ea.GetEvent<PrivacyGuardianTracksSelectedEvent>().Publish((int)PGSelectedTab.Whitelist);

            Assert.True(vm.IsWhiteListDialogVisible);
            // The popular sites are added away from the test thread, so the whitelist is polled.
            Assert.True(Wait(() => Array.IndexOf(PGEngine.Instance.GetWhitelist(), "google.com") >= 0));
            Assert.True(vm.CanAdd);
            WebsiteItem google = vm.PopularWebsites.FindWebsite("google.com");
            Assert.True(google.Selected);
            // A popular site that is whitelisted shows as selected but locked.
            Assert.False(google.IsEnabled);

            vm.CustomWebsiteName = "https://example.org";
            vm.AddToWhitelistCommand.Execute(null);
            Assert.Equal("", vm.CustomWebsiteName);
            Assert.True(vm.Websites.ContainsWebsite("example.org"));
            Assert.Contains("example.org", PGEngine.Instance.GetWhitelist());

            vm.RemoveFromWhitelistCommand.Execute("google.com");
            Assert.False(google.Selected);
            // Removing a popular site unlocks and unselects it, taking it out of both lists.
            Assert.True(google.IsEnabled);
            Assert.False(vm.Websites.ContainsWebsite("google.com"));
            Assert.DoesNotContain("google.com", PGEngine.Instance.GetWhitelist());
        }

        /// <summary>
        /// A scheduled browser is cleared automatically, not by hand, and the auto-clear setting
        /// stays on while any browser keeps its schedule.
        /// </summary>
        [Fact]
        public void TracksScheduledClearingReplacesManualCleaningAndKeepsAutoClearWhileAnyIsScheduled()
        {
            EntitlementController.PrivacyGuardian = NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian);
            EntitlementController.ActiveComponent = NewComponent(ApplicationConstants.ComponentType.SystemMechanic);
            var vm = new PGTracksViewModel(new EventAggregator());
            try
            {
                vm.EnableAllCommand.Execute(null);
                Assert.Equal(ScheduleStatus.Enabled, PGEngine.Instance.GetClearingScheduleStatus());
                Assert.False(vm.ManualCleanChrome);

                // With one browser unscheduled, the status becomes NeedsAttention and Opera goes
                // back to manual cleaning, yet auto-clear stays on.
                vm.ScheduleCleanOpera = false;
                Assert.Equal(ScheduleStatus.NeedsAttention, PGEngine.Instance.GetClearingScheduleStatus());
                Assert.True(vm.ManualCleanOpera);
                Assert.True(talnenia.Common.Settings.UserData.IsPrivacyGuardianAC);
            }
            finally
            {
                // Always run, so no schedule stays enabled for the tests that follow.
                vm.DisableAllCommand.Execute(null);
            }
            Assert.Equal(ScheduleStatus.Disabled, PGEngine.Instance.GetClearingScheduleStatus());
            Assert.False(talnenia.Common.Settings.UserData.IsPrivacyGuardianAC);
        }

        /// <summary>
        /// The dashboard's score bands. The dashboard's constructor and its load path dispatch to
        /// WPF, so its band rule (GetPGStatus) is called on an instance made without them.
        /// </summary>
        [Fact]
        public void DashboardStatusBandsFollowTheScoreAndTrialComesFirst()
        {
            // Made without a constructor; only GetPGStatus is called on it.
            var vm = (PGDashboardViewModel)FormatterServices.GetUninitializedObject(typeof(PGDashboardViewModel));
            MethodInfo getStatus = typeof(PGDashboardViewModel).GetMethod("GetPGStatus", Private);
            Func<object> status = () => getStatus.Invoke(vm, null);
            EntitlementController.ActiveComponent = NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian);
            PGEngine engine = PGEngine.Instance;
            engine.ClearWhiteList();
            engine.TotalPrivacyItems = 0;
            engine.IsTrackingDetectionOn = true;
            const string clients = @"SOFTWARE\Clients";
            // Remembers whether SOFTWARE\Clients existed, so the cleanup deletes only what this
            // test added.
            bool clientsExisted;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(clients))
                clientsExisted = key != null;
            try
            {
                // Bands as used here: 100 is Good, 70 Fair, 49 Low (70 - 21) and 20 Critical (49 -
                // 29).
                Assert.Equal(PGStatus.Good, status());          // 100

                engine.IsTrackingDetectionOn = false;
                Assert.Equal(PGStatus.Fair, status());          // 100 - 30

                foreach (string site in PGPopularWebsites.WebsiteNames)
                    engine.AddToWhitelist(site);
                Assert.Equal(PGStatus.Low, status());           // - 21 for a fully whitelisted list

                Registry.CurrentUser.CreateSubKey(clients + @"\StartMenuInternet\featuresa-test-chrome.exe").Dispose();
                Assert.Equal(PGStatus.Critical, status());      // - 29 for a browser with no clearing schedule

                var trial = new JArray(new JObject { ["Feature"] = (int)EntitlementFeatureType.LicenseState, ["Value"] = ((int)LicenseState.Trial).ToString() });
                EntitlementController.ActiveComponent = NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian, trial);
                // A trial licence gives Trial whatever the score, even at 20.
                Assert.Equal(PGStatus.Trial, status());
            }
            finally
            {
                if (clientsExisted)
                    Registry.CurrentUser.DeleteSubKeyTree(clients + @"\StartMenuInternet\featuresa-test-chrome.exe", false);
                else
                    Registry.CurrentUser.DeleteSubKeyTree(clients, false);
                engine.ClearWhiteList();
            }
        }

        /// <summary>One browser's detection switch sends all five switches, in the engine's order.</summary>
        [Fact]
        public void BrowsersDetectionSwitchesReachTheEngineInItsOrder()
        {
            var vm = new PGBrowsersViewModel(new EventAggregator());
            bool chrome = false, ie = false, opera = false, firefox = false, edge = false;
            // Read inside each poll, so the five locals are refreshed from the engine every time.
            Func<bool> read = () =>
            {
                PGEngine.Instance.GetDetectionForBrowsers(ref chrome, ref ie, ref opera, ref firefox, ref edge);
                return true;
            };

            vm.EnableAllCommand.Execute(null);
            // Also waits for the view model's own switches and for IsProcessing to clear.
            Assert.True(Wait(() => read() && chrome && ie && opera && firefox && edge && vm.FireFoxEnabled && vm.EdgeEnabled && !vm.IsProcessing));

            vm.OperaEnabled = false;
            Assert.True(Wait(() => read() && !opera && !vm.IsProcessing));
            // Turning Opera off sends the other four switches unchanged.
            Assert.True(chrome && ie && firefox && edge);
        }

        /// <summary>Energy Booster boosts on and off, and changes profile only once the change is confirmed.</summary>
        [Fact]
        public void EnergyBoosterTogglesBoostAndSwitchesProfileOnlyAfterConfirming()
        {
            var ea = new EventAggregator();
            var locks = new List<bool>();
            // Every lock and unlock is recorded in order.
            ea.GetEvent<MenuLockUnlockEvent>().Subscribe(locks.Add);
            var vm = new EnergyBoosterViewModel(ea);
            Action load = () => ea.GetEvent<EnergyBoosterSelectedEvent>().Publish(0);

            vm.BasicProfileCommand.Execute(null);
            load();
            Assert.True(vm.BasicProfile);
            Assert.NotNull(vm.ToolResultModel);
            // Two lock-then-unlock pairs, in order, by the end of the first load.
            Assert.Equal(new[] { true, false, true, false }, locks);
            Assert.True(vm.IsRefreshButtonEnabled);

            vm.BoostEnergyCommand.Execute(null);
            Assert.True(vm.IsEnergyBoosted);
            vm.BoostEnergyCommand.Execute(null);
            Assert.False(vm.IsEnergyBoosted);

            vm.AdvancedProfileCommand.Execute(null);
            // Choosing Advanced only opens the dialog; until OK the profile stays Basic.
            Assert.True(vm.ShowAdjustDialog);
            load();
            Assert.True(vm.BasicProfile);

            vm.AdjustOkCommand.Execute(null);
            Assert.False(vm.ShowAdjustDialog);
            load();
            Assert.True(vm.AdvancedProfile);

            // Cancelling afterwards goes back to the Basic profile.
            vm.AdjustCancelCommand.Execute(null);
            load();
            Assert.True(vm.BasicProfile);
        }

        /// <summary>
        /// The bootable USB wizard's states as the DriveScrubber tool reports progress. The view's
        /// load starts a WMI watcher first (not implemented under Mono), so the tool's handlers are
        /// called as the tool would call them.
        /// </summary>
        [Fact]
        public void BootableUsbWizardFollowsFormattingInstallingCompletedAndCancelled()
        {
            var vm = new DriveScrubberBootableUSBWizardViewModel(new EventAggregator());
            // The tool's handlers are called with a null sender.
            Action<string, EventArgs> raise = (handler, e) => typeof(DriveScrubberBootableUSBWizardViewModel).GetMethod(handler, Private).Invoke(vm, new object[] { null, e });
            // Only the end of this action changes the wizard's state; the end of Analyze leaves it
            // as it was.
            const int repair = DriveScrubberActionType.Analyze + 1;
            Assert.True(vm.InitialState);

            raise("ToolModel_ActionBegin", new ActionEventArgs(repair));
            raise("ToolModel_ActionProgress", new ProgressEventArgs(30, "formatting"));
            Assert.True(vm.FormattingState && !vm.InitialState);
            Assert.Equal(30, vm.FormattingProgress);

            // With this message at 60, the wizard moves from formatting to installing and tracks
            // installing progress separately.
            raise("ToolModel_ActionProgress", new ProgressEventArgs(60, LibProxy.JaF3pdf1Vb(49562)));
            Assert.True(vm.InstallingState && !vm.FormattingState);
            Assert.Equal(60, vm.InstallingProgress);

            raise("ToolModel_ActionEnd", new ActionEventArgs(DriveScrubberActionType.Analyze));
            Assert.True(vm.InstallingState);

            raise("ToolModel_ActionEnd", new ActionEventArgs(repair));
            Assert.True(vm.CompletedState && !vm.InstallingState);

            // A cancel before the end of the action makes that end read as cancelled, not
            // completed.
            vm.CancelButtonCommand.Execute(null);
            raise("ToolModel_ActionEnd", new ActionEventArgs(repair));
            Assert.True(vm.CanceledState && !vm.CompletedState);
        }
    }
}
