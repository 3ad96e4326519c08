// Stand-in for Prism 4 (Microsoft.Practices.Prism.Logging.Priority), with Prism's numbering.
namespace Microsoft.Practices.Prism.Logging
{
    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }
}
