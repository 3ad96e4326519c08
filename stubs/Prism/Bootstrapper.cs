// Stand-in for Prism 4 (Microsoft.Practices.Prism.Bootstrapper, not served by any registry):
// the start sequence base: logger, then shell creation and initialisation.
using System.Windows;
using Microsoft.Practices.Prism.Logging;

namespace Microsoft.Practices.Prism
{
    public abstract class Bootstrapper
    {
        protected ILoggerFacade Logger { get; set; }

        protected DependencyObject Shell { get; set; }

        protected abstract ILoggerFacade CreateLogger();

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        public void Run()
        {
            Run(true);
        }

        public abstract void Run(bool runWithDefaultConfiguration);
    }
}
