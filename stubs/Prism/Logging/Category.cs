// Stand-in for Prism 4 (Microsoft.Practices.Prism.Logging.Category), with Prism's numbering.
namespace Microsoft.Practices.Prism.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }
}
