namespace talnenia.Infrastructure
{
    /// <summary>Requests for the activation and about screens, sent with ABControllerActionEvent.</summary>
    public enum ABControllerAction
    {
        Activate,
        ActivateWithSerialNumber,
        EnterSerialNumber,
        Refresh,
        ShowAbout,
        ShowActivationForFree,
        ShowActivationForBuyOption,
        ShowActivationForAlways,
        ForceNotification,
        DisableTool,
        RequestEntitlement
    }
}
