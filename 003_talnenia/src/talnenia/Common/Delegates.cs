namespace talnenia.Common
{
    public delegate void StatusEventHandler(string status, int progress);
}

namespace talnenia.Controller
{
    public delegate void ActiveProductChangedDelegate();
    public delegate void EntitlementUpdatedDelegate();
    /// <summary>
    /// Values rise from Hidden to Full, so ordered comparisons follow access level; the gaps leave
    /// room for new states.
    /// </summary>
    public enum ComponentState
    {
        Hidden = 0,
        NotActivated = 10,
        Free = 20,
        Trial = 40,
        Full = 50
    }
}
