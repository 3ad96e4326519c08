// Events published and subscribed through the Prism event aggregator; each payload is the type its callers use.
using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    /// <summary>Base of the events that announce a view was shown; the payload is the ViewContext parameter.</summary>
    public class ActivateViewEvent : CompositePresentationEvent<object> { }

    public class OverviewSelectedEvent : ActivateViewEvent { }
    public class AntiMalwareProSelectedEvent : ActivateViewEvent { }
    public class AntiMalwareReportSelectedEvent : ActivateViewEvent { }
    public class SearchRecoverySelectedEvent : ActivateViewEvent { }
    public class DriveScrubberSelectedEvent : ActivateViewEvent { }
    public class DriveScrubberBootableUSBWizardSelectedEvent : ActivateViewEvent { }
    public class DriveScrubberWipeWizardSelectedEvent : ActivateViewEvent { }
    public class ByePassSelectedEvent : ActivateViewEvent { }
    public class MalwareKillerSelectedEvent : ActivateViewEvent { }
    public class MalwareKillerScanSelectedEvent : ActivateViewEvent { }
    public class EnergyBoosterSelectedEvent : ActivateViewEvent { }
    public class LBRealTimeSelectedEvent : ActivateViewEvent { }
    public class FirewallReportSelectedEvent : ActivateViewEvent { }
    public class PrivacyGuardianDashboardSelectedEvent : ActivateViewEvent { }
    public class PrivacyGuardianBrowsersSelectedEvent : ActivateViewEvent { }
    public class PrivacyGuardianTracksSelectedEvent : ActivateViewEvent { }
    public class PrivacyGuardianPrivateSearchSelectedEvent : ActivateViewEvent { }
    public class PrivacyGuardianReportsSelectedEvent : ActivateViewEvent { }
    public class PrivacyShieldSelectedEvent : ActivateViewEvent { }
    public class OptionsSelectedEvent : ActivateViewEvent { }
    public class SafetyNetSelectedEvent : ActivateViewEvent { }
    public class DeceptorRemoverSelectedEvent : ActivateViewEvent { }
    public class ProcessScannerSelectedEvent : ActivateViewEvent { }
    public class StartupOptimizerSelectedEvent : ActivateViewEvent { }
    public class MemoryMechanicSelectedEvent : ActivateViewEvent { }
    public class ProgramAcceleratorSelectedEvent : ActivateViewEvent { }
    public class ActiveCareSelectedEvent : ActivateViewEvent { }
    public class BrowserSelectedEvent : ActivateViewEvent { }
    public class BrowserURLEvent : ActivateViewEvent { }
    public class WizardSelectedEvent : ActivateViewEvent { }
    public class NetBoosterOptimizeSelectedEvent : ActivateViewEvent { }
    public class NetBoosterRestoreSelectedEvent : ActivateViewEvent { }
    public class NetTunerSelectedEvent : ActivateViewEvent { }
    public class NetworkScannerSelectedEvent : ActivateViewEvent { }
    public class SSHistorySelectedEvent : ActivateViewEvent { }
    public class SSQuarantineSelectedEvent : ActivateViewEvent { }
    public class SSWizardScanSelectedEvent : ActivateViewEvent { }
    public class SystemShieldUpdateEvent : ActivateViewEvent { }

    public class ActiveCareShowEvent : CompositePresentationEvent<int> { }
    public class ActiveCareHideEvent : CompositePresentationEvent<int> { }
    public class ActiveCareToasterEvent : CompositePresentationEvent<int> { }
    public class ActiveCareSchedulerEvent : CompositePresentationEvent<int> { }
    public class InstallOnAnotherComputerSelectedEvent : CompositePresentationEvent<int> { }
    public class InstallSystemShieldEvent : CompositePresentationEvent<int> { }
    public class SystemShieldInstalledEvent : CompositePresentationEvent<int> { }
    public class FistTimeSystemShieldInstallEvent : CompositePresentationEvent<int> { }
    public class SystemShieldAVConflictEvent : CompositePresentationEvent<int> { }
    public class EntitlementUpdatedEvent : CompositePresentationEvent<int> { }
    public class HistorySelectedEvent : CompositePresentationEvent<int> { }
    public class IntelliStatusSelectedEvent : CompositePresentationEvent<int> { }
    public class AppClosingEvent : CompositePresentationEvent<int> { }
    public class HideClearedEvent : CompositePresentationEvent<int> { }
    public class HomePageToolRepairedEvent : CompositePresentationEvent<int> { }
    public class ReanalyzeSelectedToolEvent : CompositePresentationEvent<int> { }
    public class SSDefsUpdatedEvent : CompositePresentationEvent<int> { }
    public class SystemShieldEnableEvent : CompositePresentationEvent<int> { }
    public class UICultureChangeEvent : CompositePresentationEvent<int> { }
    public class OptionsClosedEvent : CompositePresentationEvent<int> { }

    public class HideHintsEvent : CompositePresentationEvent<bool> { }
    public class MenuLockUnlockEvent : CompositePresentationEvent<bool> { }
    public class RepairSelectedEvent : CompositePresentationEvent<bool> { }

    public class AppCloseEvent : CompositePresentationEvent<string> { }
    public class ViewChangedEvent : CompositePresentationEvent<ViewContext> { }
    public class ABControllerActionEvent : CompositePresentationEvent<ABControllerAction> { }
}
