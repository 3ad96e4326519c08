// Stand-in for Prism 4 (Microsoft.Practices.Prism.MefExtensions, not served by any registry):
// the MEF bootstrapper (catalog, container, service locator over the container, shell) and the
// service locator adapter over a CompositionContainer.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.MefExtensions
{
    public abstract class MefBootstrapper : Bootstrapper, IDisposable
    {
        protected AggregateCatalog AggregateCatalog { get; set; }

        protected CompositionContainer Container { get; set; }

        /// <summary>Logger, catalog, container, service locator, then the shell.</summary>
        public override void Run(bool runWithDefaultConfiguration)
        {
            // Unlike Prism 4, this Run ignores runWithDefaultConfiguration and builds no module
            // catalog and no modules; Prism's Run also adds its default parts when the flag is
            // true.
            Logger = CreateLogger();
            AggregateCatalog = new AggregateCatalog();
            ConfigureAggregateCatalog();
            Container = CreateContainer();
            ConfigureContainer();
            ConfigureServiceLocator();
            Shell = CreateShell();
            if (Shell != null)
                InitializeShell();
        }

        protected virtual void ConfigureAggregateCatalog()
        {
        }

        protected virtual CompositionContainer CreateContainer()
        {
            return new CompositionContainer(AggregateCatalog);
        }

        /// <summary>Exports what the bootstrapper itself provides: the logger, the container and the locator.</summary>
        protected virtual void ConfigureContainer()
        {
            Container.ComposeExportedValue<CompositionContainer>(Container);
            Container.ComposeExportedValue<ILoggerFacade>(Logger);
            Container.ComposeExportedValue<IServiceLocator>(new MefServiceLocatorAdapter(Container));
        }

        protected virtual void ConfigureServiceLocator()
        {
            IServiceLocator serviceLocator = Container.GetExportedValue<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => serviceLocator);
        }

        public virtual void Dispose()
        {
            if (Container != null)
                Container.Dispose();
        }
    }

    public class MefServiceLocatorAdapter : IServiceLocator
    {
        private readonly CompositionContainer compositionContainer;

        public MefServiceLocatorAdapter(CompositionContainer compositionContainer)
        {
            this.compositionContainer = compositionContainer;
        }

        public object GetInstance(Type serviceType)
        {
            Lazy<object, object> export = compositionContainer.GetExports(serviceType, null, null).FirstOrDefault();
            if (export == null)
                throw new ActivationException("No export for " + serviceType.FullName, null);
            return export.Value;
        }

        public TService GetInstance<TService>()
        {
            return (TService)GetInstance(typeof(TService));
        }

        public object GetService(Type serviceType)
        {
            return GetInstance(serviceType);
        }
    }
}
