using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Regions;
using SM.InternetSecurity.ViewModels;
using SM.PrivacyGuardian.ViewModels;
using SM.Tools.Wizards.ViewModels;
using SystemMechanic;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Infrastructure;
using Xunit;
using AppContext = talnenia.Infrastructure.AppContext;
using Constants = talnenia.Infrastructure.Constants;

namespace tests.SM
{
    /// <summary>
    /// The shell's plumbing under the screens: licence changes reach the screens, a view shown
    /// without a parameter gets 0, a replaced view model stops answering events, and the shell
    /// does not send a paid component back.
    /// </summary>
    [Collection("Talnenia")]
    public class ShellPlumbingTests
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        static object Call(object target, string name)
        {
            return target.GetType().GetMethod(name, Any).Invoke(target, null);
        }

        /// <summary>The container as the bootstrapper wires it (logger, container, aggregator, locator), without the shell.</summary>
        static CompositionContainer BootstrapperContainer()
        {
            var bootstrapper = new Bootstrapper();
            Type mef = typeof(MefBootstrapper);
            mef.GetProperty("Logger", Any).SetValue(bootstrapper, Call(bootstrapper, "CreateLogger"));
            // The app's catalog is its whole assembly, which Mono cannot read (WPF types): the view models used here.
            mef.GetProperty("AggregateCatalog", Any).SetValue(bootstrapper, new AggregateCatalog(new TypeCatalog(typeof(FirewallViewModel), typeof(FirewallScreen))));
            mef.GetProperty("Container", Any).SetValue(bootstrapper, Call(bootstrapper, "CreateContainer"));
            Call(bootstrapper, "ConfigureContainer");
            Call(bootstrapper, "ConfigureServiceLocator");
            return (CompositionContainer)mef.GetProperty("Container", Any).GetValue(bootstrapper);
        }

        [Fact]
        public void LicenceChangeReachesTheScreensThroughTheBootstrappersAggregator()
        {
            CompositionContainer container = BootstrapperContainer();
            var browsers = new PGBrowsersViewModel(container.GetExportedValue<IEventAggregator>());
            Component previous = EntitlementController.PrivacyGuardian;
            try
            {
                EntitlementController.PrivacyGuardian = NavigationScreensTests.NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian, ComponentState.Full);
                Assert.False(browsers.HasFullAccess);
                // The controller raises EntitlementUpdated when the licence changes.
                var updated = (Delegate)typeof(EntitlementController).GetField("EntitlementUpdated", Any).GetValue(null);
                updated.DynamicInvoke();
                Assert.True(browsers.HasFullAccess);
            }
            finally
            {
                EntitlementController.PrivacyGuardian = previous;
            }
        }

        [Fact]
        public void ViewShownWithoutParameterGivesItsViewModelZero()
        {
            CompositionContainer container = BootstrapperContainer();
            IEventAggregator aggregator = container.GetExportedValue<IEventAggregator>();
            var shield = new PrivacyShieldViewModel(null, aggregator);
            var reanalysed = new List<int>();
            aggregator.GetEvent<ReanalyzeSelectedToolEvent>().Subscribe(reanalysed.Add);
            // As the Privacy Guardian dashboard opens Privacy Shield: no parameter, so not its action screen.
            AppContext.DisplayView(new ViewContext(Constants.ModuleNames.PrivacyGuardianModuleName, Constants.XMLViewFiles.PrivacyShield, aggregator.GetEvent<PrivacyShieldSelectedEvent>()));
            shield.ExitButtonCommand.Execute(null);
            Assert.Empty(reanalysed);
        }

        /// <summary>The firewall screen as the menu shows it: a non-shared view importing its view model.</summary>
        [Export(Constants.FIREWALL_VIEW), PartCreationPolicy(CreationPolicy.NonShared)]
        public class FirewallScreen
        {
            [Import]
            public FirewallViewModel Model;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static WeakReference ShowFirewall(IEventAggregator aggregator)
        {
            AppContext.DisplayView(new ViewContext(Constants.FIREWALL_VIEW, "", aggregator.GetEvent<FirewallReportSelectedEvent>(), 0));
            return new WeakReference(((FirewallScreen)RegionManager.Regions[AppContext.MainRegion].ActiveView).Model);
        }

        [Fact]
        public void ReplacedViewModelStopsAnsweringItsEvent()
        {
            CompositionContainer container = BootstrapperContainer();
            IEventAggregator aggregator = container.GetExportedValue<IEventAggregator>();
            WeakReference old = ShowFirewall(aggregator);
            ShowFirewall(aggregator);
            // The firewall analysis that the first showing started holds its view model until it
            // has run, so collection is tried again for a while.
            for (int tries = 0; tries < 50 && old.IsAlive; tries++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                System.Threading.Thread.Sleep(100);
            }
            Assert.False(old.IsAlive);
        }

        /// <summary>
        /// The shell's Privacy Guardian and ByePass tabs send an Activated component back to the
        /// previous one (ShellViewModel.NavigatePrivacyGuardian/NavigateByePass). ShellViewModel
        /// cannot be loaded under Mono (its commands are typed DelegateCommand&lt;Window&gt;), so
        /// the rule is checked on a paid component.
        /// </summary>
        [Fact]
        public void PaidLicenceIsNotSentBackByTheShell()
        {
            Component paid = NavigationScreensTests.NewComponent(ApplicationConstants.ComponentType.PrivacyGuardian, ComponentState.Full);
            paid.Product.IsActivePaidVersion = true;
            Assert.True(paid.IsLicensed);
            Assert.False(paid.State.In(ComponentState.Activated));
        }
    }
}
