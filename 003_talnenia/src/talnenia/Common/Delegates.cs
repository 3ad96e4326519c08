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
        Full = 50,
        // The shell's and menu's names for the same states; Corrupted and Activated have no other
        // name, and no entitlement here produces Activated.
        Corrupted = 5,
        Disabled = NotActivated,
        Installed = Free,
        Activated = 55,
        // The dashboard's names: a registered (owned) component, one with no serial number yet,
        // and two states no entitlement here produces.
        Registered = Full,
        NoSerialNumberRegisteredComponent = NotActivated,
        OEM = 30,
        ExpirationNotificationPeriod = 45,
        // ByePass's name for the state a component has while no entitlement gives it one.
        Unknown = Hidden
    }
}
