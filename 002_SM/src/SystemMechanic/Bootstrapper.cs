using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Regions;
using SystemMechanic.Dashboard;
using talnenia.Infrastructure;
using AppContext = talnenia.Infrastructure.AppContext;

namespace SystemMechanic
{
    /// <summary>
    /// Builds the MEF container over the application's parts, exports the event aggregator and
    /// the logger, points the service locator at the container, then creates the shell, fills its
    /// regions with the exported views, shows the home view and closes the splash screen.
    /// </summary>
    public class Bootstrapper : MefBootstrapper
    {
        protected override ILoggerFacade CreateLogger()
        {
            return new LoggerAdapter();
        }

        protected override void ConfigureAggregateCatalog()
        {
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Bootstrapper).Assembly));
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            IEventAggregator eventAggregator = new EventAggregator();
            Container.ComposeExportedValue<IEventAggregator>(eventAggregator);
            // The screens learn a licence change through the aggregator.
            talnenia.Controller.EntitlementController.EntitlementUpdated += () => eventAggregator.GetEvent<EntitlementUpdatedEvent>().Publish(0);
        }

        protected override DependencyObject CreateShell()
        {
            return Container.GetExportedValue<Shell>();
        }

        protected override void InitializeShell()
        {
            foreach (Lazy<object, IDictionary<string, object>> view in Container.GetExports<object, IDictionary<string, object>>(ViewExportAttribute.ContractName))
            {
                Lazy<object, IDictionary<string, object>> export = view;
                RegionManager.RegisterViewWithRegion((string)export.Metadata["RegionName"], () => export.Value);
            }
            IEventAggregator eventAggregator = Container.GetExportedValue<IEventAggregator>();
            // The dashboard's cards open the analyse/repair wizard through the toolbox view model's
            // WizardSelectedEvent subscription, so it is made before the dashboard is shown.
            Container.GetExportedValue<SM.Tools.ToolsViewModel>();
            AppContext.DisplayView(new ViewContext(Constants.OVERVIEW_VIEW, "", eventAggregator.GetEvent<OverviewSelectedEvent>(), 0), true);
            // An Active Care run (ACTIVATEANDSCAN): the scheduler event makes the main user control's
            // view model open the Active Care toaster, whose view model runs Active Care.
            if (talnenia.Controller.Controller.IsActiveCare)
            {
                Container.GetExportedValue<SM.SystemMechanic.MainUserControlViewModel>();
                eventAggregator.GetEvent<ActiveCareSchedulerEvent>().Publish(0);
            }

            Application.Current.MainWindow = (Window)Shell;
            Application.Current.MainWindow.Show();
            if (App.Current.SplashScreen != null)
                App.Current.SplashScreen.Close();
        }
    }
}
