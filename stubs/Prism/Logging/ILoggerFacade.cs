// Stand-in for Prism 4 (Microsoft.Practices.Prism.Logging.ILoggerFacade), which no registry serves.
namespace Microsoft.Practices.Prism.Logging
{
    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
