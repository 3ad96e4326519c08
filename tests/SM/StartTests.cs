using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using SystemMechanic;
using talnenia.Common;
using talnenia.Controller;
using talnenia.EntitlementDefinitions.Entitlements;
using talnenia.Infrastructure;
using Xunit;
using AppContext = talnenia.Infrastructure.AppContext;
using Constants = talnenia.Infrastructure.Constants;
using MainUserControlViewModel = SM.SystemMechanic.MainUserControlViewModel;

namespace tests.SM
{
    // Shares the Talnenia collection: both parts change the same static controller and settings.
    [Collection("Talnenia")]
    public class StartTests
    {
        [Fact]
        public void CommandWordsGiveTheStartItsDecisions()
        {
            var activate = new AppCommandLine();
            // The command word comes first and its argument follows; ACTIVATE's key is read back
            // through GetParameter.
            Assert.True(activate.Validate(new[] { "ACTIVATE", "AAAA-BBBB" }));
            Assert.True(activate.IsActivate);
            Assert.Equal("AAAA-BBBB", activate.GetParameter(CommandConstants.Activate).Value);

            // ACTIVECARE relaunches with CommandConstants.ActiveCare2; the relaunched start must read it as ActiveCare2.
            var activeCare = new AppCommandLine();
            Assert.True(activeCare.Validate(new[] { "ACTIVECARE" }));
            Assert.True(activeCare.IsActiveCare);
            var relaunched = new AppCommandLine();
            Assert.True(relaunched.Validate(new[] { CommandConstants.ActiveCare2 }));
            Assert.True(relaunched.IsActiveCare2);
            Assert.False(relaunched.IsActiveCare);

            var debug = new AppCommandLine();
            Assert.True(debug.Validate(new[] { "DEBUGLOG" }));
            Assert.True(debug.IsDebugLog);
            var machine = new AppCommandLine();
            // The word after MACHINEID becomes MachineID.
            Assert.True(machine.Validate(new[] { "MACHINEID", "M-1" }));
            Assert.Equal("M-1", machine.MachineID);
        }

        [Fact]
        public void RebootFlagInTheRegistryStopsTheStart()
        {
            // Private static method reached by reflection; it takes no arguments and returns
            // whether a reboot is pending.
            MethodInfo check = typeof(AppUtils).GetMethod("MessageIfRebootRequired", BindingFlags.NonPublic | BindingFlags.Static);
            string path = ApplicationConstants.AppRegistryRootPath + EncodedStrings.Get(1060);
            // Precondition: this machine holds no reboot flag yet, otherwise every later assertion
            // is meaningless.
            Assert.False((bool)check.Invoke(null, null));
            using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            {
                // Records whether the product's registry root was already there, so cleanup
                // removes only what this test created.
                bool rootExisted;
                using (RegistryKey root = hklm.OpenSubKey(@"SOFTWARE\talnenia"))
                    rootExisted = root != null;
                try
                {
                    // Writing under HKLM needs administrator rights.
                    using (RegistryKey key = hklm.CreateSubKey(path))
                        key.SetValue(EncodedStrings.Get(1104), "1");
                    Assert.True((bool)check.Invoke(null, null));
                    // A value that does not parse as a number counts as no reboot required.
                    using (RegistryKey key = hklm.CreateSubKey(path))
                        key.SetValue(EncodedStrings.Get(1104), "not a number");
                    Assert.False((bool)check.Invoke(null, null));
                }
                finally
                {
                    // Removes the whole root if the test created it, otherwise only the flag's
                    // key; passing false means a write that never happened does not make cleanup
                    // throw.
                    hklm.DeleteSubKeyTree(rootExisted ? path : @"SOFTWARE\talnenia", false);
                }
            }
        }

        [Fact]
        public void CrashIsWrittenToTheLogFile()
        {
            var logger = new LoggerAdapter();
            // The logger is static; it is reset to null afterwards so other tests in the
            // collection do not write to this file.
            Logging.Logger = logger;
            try
            {
                // Both the context text and the exception message must reach the file.
                AppUtils.HandleException(new InvalidOperationException("engine gone"), "while starting", "App");
                string log = File.ReadAllText(logger.LogFile);
                Assert.Contains("while starting", log);
                Assert.Contains("engine gone", log);
            }
            finally
            {
                Logging.Logger = null;
            }
        }

        [Fact]
        public void DisplayViewShowsTheExportedViewAndGoesBack()
        {
            var container = new CompositionContainer();
            var aggregator = new EventAggregator();
            container.ComposeExportedValue<IEventAggregator>(aggregator);
            // Views are resolved through the ServiceLocator, so the container backing it must also
            // export the aggregator and itself.
            container.ComposeExportedValue<CompositionContainer>(container);
            object overview = new object();
            object options = new object();
            container.ComposeExportedValue<object>("Overview", overview);
            // Contract names differ from view names: "OptionsView" is shown by the export named
            // "SMOptionsControl".
            container.ComposeExportedValue<object>("SMOptionsControl", options);
            var locator = new MefServiceLocatorAdapter(container);
            ServiceLocator.SetLocatorProvider(() => locator);
            object overviewParameter = null;
            ViewContext changed = null;
            aggregator.GetEvent<OverviewSelectedEvent>().Subscribe(p => overviewParameter = p);
            aggregator.GetEvent<ViewChangedEvent>().Subscribe(c => changed = c);
            // RegionManager.Regions is static, so the region outlives this test.
            Region main = RegionManager.Regions[AppContext.MainRegion];

            // Showing a view also publishes the context's event with its parameter, 1 here.
            AppContext.DisplayView(new ViewContext(Constants.OVERVIEW_VIEW, "", aggregator.GetEvent<OverviewSelectedEvent>(), 1), true);
            Assert.Same(overview, main.ActiveView);
            Assert.Equal(1, overviewParameter);

            // The shell's options command names the view "OptionsView".
            AppContext.DisplayView(new ViewContext("OptionsView", "", aggregator.GetEvent<OptionsSelectedEvent>(), 0), true);
            Assert.Same(options, main.ActiveView);
            Assert.Equal("OptionsView", changed.ViewName);

            // Cleared so the next assertion proves that going back publishes the event again with
            // the saved parameter 1.
            overviewParameter = null;
            AppContext.DisplayPreviousView();
            Assert.Same(overview, main.ActiveView);
            Assert.Equal(1, overviewParameter);
        }

        [Fact]
        public void MenuFollowsEntitlementsAndLocksAndSendsATrialToTheFirewall()
        {
            var container = new CompositionContainer();
            var aggregator = new EventAggregator();
            container.ComposeExportedValue<IEventAggregator>(aggregator);
            container.ComposeExportedValue<CompositionContainer>(container);
            var locator = new MefServiceLocatorAdapter(container);
            ServiceLocator.SetLocatorProvider(() => locator);
            ViewContext shown = null;
            aggregator.GetEvent<ViewChangedEvent>().Subscribe(c => shown = c);
            // Both static components are put back in the finally block.
            Component previousActive = EntitlementController.ActiveComponent, previousSM = EntitlementController.SystemMechanic;
            // GetUninitializedObject skips Component's constructor; only the members set below are
            // filled.
            var component = (Component)FormatterServices.GetUninitializedObject(typeof(Component));
            component.Type = ApplicationConstants.ComponentType.SystemMechanic;
            component.State = ComponentState.Trial;
            // Each entitlement is a feature number with a string value. Dashboard is granted and
            // no tool entitlement is listed, so the tools item is absent.
            component.Product = new Product(new JObject { ["Entitlements"] = new JArray(
                new JObject { ["Feature"] = (int)EntitlementFeatureType.Dashboard, ["Value"] = "true" },
                new JObject { ["Feature"] = (int)EntitlementFeatureType.LicenseState, ["Value"] = ((int)LicenseState.Trial).ToString() }) });
            try
            {
                EntitlementController.ActiveComponent = EntitlementController.SystemMechanic = component;
                var menu = new MenuControlViewModel(aggregator);
                Assert.True(menu.IsDashboardExist && menu.IsDashboardEnabled);
                Assert.False(menu.IsToolsExist);

                // Locking keeps an item visible but disabled; unlocking enables it again.
                aggregator.GetEvent<MenuLockUnlockEvent>().Publish(true);
                Assert.True(menu.IsDashboardExist);
                Assert.False(menu.IsDashboardEnabled);
                aggregator.GetEvent<MenuLockUnlockEvent>().Publish(false);
                Assert.True(menu.IsDashboardEnabled);

                // With the trial license state, this command leads to the firewall view.
                menu.InternetSecurityAntiMalwareCommand.Execute(null);
                Assert.Equal(Constants.FIREWALL_VIEW, shown.ViewName);
            }
            finally
            {
                EntitlementController.ActiveComponent = previousActive;
                EntitlementController.SystemMechanic = previousSM;
            }
        }

        [Fact]
        public void ChosenLanguageIsStoredForTheNextStartOrPutBack()
        {
            // Culture and stored language are global, so both are put back afterwards.
            var previous = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string saved = talnenia.Common.Settings.AppData.Language;
            try
            {
                talnenia.Common.Settings.AppData.Language = "fr";
                var languages = new talnenia.Infrastructure.Utils.LanguageManager();
                // Init applies the stored language to the UI culture.
                languages.Init();
                Assert.Equal("fr", talnenia.Resources.CultureManager.UICulture.Name);

                // Setting Locale stores the new language at once, before any restart.
                languages.Locale = "de";
                Assert.Equal("de", talnenia.Common.Settings.AppData.Language);
                // Declining the restart keeps the language in effect.
                languages.Reset();
                Assert.Equal("fr", talnenia.Common.Settings.AppData.Language);
            }
            finally
            {
                talnenia.Common.Settings.AppData.Language = saved;
                talnenia.Resources.CultureManager.UICulture = previous;
            }
        }

        [Fact]
        public void MainScreenPromptsFollowTheirEvents()
        {
            var aggregator = new EventAggregator();
            var main = new MainUserControlViewModel(aggregator, null);
            bool? hintsHidden = null;
            aggregator.GetEvent<HideHintsEvent>().Subscribe(h => hintsHidden = h);

            // The installing flag is set by the install event and cleared by the installed event.
            aggregator.GetEvent<InstallSystemShieldEvent>().Publish(0);
            Assert.True(main.InstallingAVEngine);
            aggregator.GetEvent<SystemShieldInstalledEvent>().Publish(0);
            Assert.False(main.InstallingAVEngine);

            // The prompt's view model is created when the prompt opens; the close command hides
            // the prompt again.
            aggregator.GetEvent<InstallOnAnotherComputerSelectedEvent>().Publish(0);
            Assert.True(main.InstallOnAnotherComputer);
            Assert.NotNull(main.InstallOnAnotherComputerVM);
            main.CloseButtonCommand.Execute(null);
            Assert.False(main.InstallOnAnotherComputer);

            // This prompt also switches off the stored user setting for the install dialog, so the
            // test changes shared user data.
            aggregator.GetEvent<FistTimeSystemShieldInstallEvent>().Publish(0);
            Assert.True(main.IsFirstProRunPrompt);
            Assert.False(talnenia.Common.Settings.UserData.ShowInstallSystemShieldDialog);

            // Requiring a restart publishes HideHintsEvent with true.
            main.RestartRequired = true;
            Assert.True(hintsHidden);
        }
    }
}
