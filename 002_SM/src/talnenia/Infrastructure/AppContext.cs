using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using talnenia.Common;
using talnenia.Controller;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// Navigation of the main window: shows an exported view in the main region, tells it through
    /// the context's event that it was shown, and keeps the views shown before it for
    /// DisplayPreviousView.
    /// </summary>
    [Export(typeof(AppContext)), PartCreationPolicy(CreationPolicy.Shared)]
    public class AppContext
    {
        public const string MainRegion = "MainRegion";

        /// <summary>The main user control's task pane: the section menu of Privacy Guardian or ByePass.</summary>
        public const string TaskPaneRegion = "TaskPaneRegion";

        /// <summary>Ids of the tool views: each is the name the view is exported under.</summary>
        public static class ViewIds
        {
            public const string PUP_REMOVER = "PUPRemoverControl";
            public const string WIPE_DRIVE = "DriveScrubberWipeWizardControl";
            public const string BOOTABLE_USB = "DSCreateBootableUSBWizardControl";
            public const string SEARCH_RECOVERY = "SearchAndRecoverWizardControl";
            public const string SAFETYNET = "SafetyNetControl";
            public const string STARTUP_OPTIMZIER = "StartupOptimizerView";
            public const string PRIVACY_SHIELD = "PrivacyShieldView";
            public const string QUICK_SCAN = "SSWizardScanView";
            public const string OPTIONS = "SMOptionsControl";
            public const string QUARANTINE = "SSQuarantineView";
            public const string HISTORY = "SSHistoryView";
            public const string NET_TUNER = "NetTunerView";
            public const string NET_BOOSTER_RESTORE = "NetBoosterRestoreView";
            public const string MEMORY_MECHANIC = "MemoryMechanicView";
            public const string NET_BOOSTER_OPTIMIZER = "NetBoosterOptimizeView";
            public const string WIZARD_PARENT = "WizardParentView";
            public const string PROCESS_SCANNER = "ProcessScannerView";
            public const string NETWORK_SCANNER = "NetworkScannerView";
            public const string PROGRAM_ACCELERATOR = "ProgramAcceleratorView";
            public const string ADVANCED_UNINSTALLER = "AdvancedUninstallerView";
        }

        /// <summary>State shared by the screens while a scan runs.</summary>
        public static class SharedContext
        {
            public static bool IsMKScanStarted { get; set; }

            public static bool IsSSScanStarted { get; set; }
        }

        /// <summary>View names the screens use that differ from the name the view is exported under.</summary>
        static readonly Dictionary<string, string> viewNames = new Dictionary<string, string>
        {
            { "loSMHome", "Overview" },
            { "loPGDashboard", "PrivacyGuardianDashboardView" },
            { "OptionsView", ViewIds.OPTIONS },
            { "HistoryUndo", ViewIds.SAFETYNET },
            { "PrivacyGuardian-2", ViewIds.OPTIONS },
        };

        static readonly Stack<ViewContext> previousViews = new Stack<ViewContext>();

        static ViewContext currentView;

        public static bool IsPGShown { get; set; }

        public static void DisplayView(ViewContext context, bool isDashboardView = false)
        {
            if (currentView != null)
                previousViews.Push(currentView);
            Show(context);
        }

        /// <summary>Shows the view shown before the current one again; nothing when there is none.</summary>
        public static void DisplayPreviousView()
        {
            if (previousViews.Count == 0)
                return;
            Show(previousViews.Pop());
        }

        /// <summary>Makes the component active and shows its home view.</summary>
        public static void NavigateComponent(ApplicationConstants.ComponentType componentType)
        {
            EntitlementController.SetActiveComponent(componentType);
            IEventAggregator eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            switch (componentType)
            {
                case ApplicationConstants.ComponentType.PrivacyGuardian:
                    DisplayView(new ViewContext(Constants.ModuleNames.PrivacyGuardianModuleName, Constants.XMLViewFiles.PrivacyGuardianDashboard, eventAggregator.GetEvent<PrivacyGuardianDashboardSelectedEvent>(), 0), true);
                    break;
                case ApplicationConstants.ComponentType.ByePass:
                    DisplayView(new ViewContext(ApplicationConstants.ViewNames.ByePassDashboardView, "", eventAggregator.GetEvent<ByePassSelectedEvent>(), 0), true);
                    break;
                case ApplicationConstants.ComponentType.MalwareKiller:
                    DisplayView(new ViewContext("loMalwareKillerHome", "", eventAggregator.GetEvent<MalwareKillerSelectedEvent>(), 0), true);
                    break;
                case ApplicationConstants.ComponentType.SystemShield:
                    DisplayView(new ViewContext(Constants.SystemShield_VIEW, "", eventAggregator.GetEvent<AntiMalwareProSelectedEvent>(), 0), true);
                    break;
                case ApplicationConstants.ComponentType.SearchAndRecover:
                    DisplayView(new ViewContext(ViewIds.SEARCH_RECOVERY, "", eventAggregator.GetEvent<SearchRecoverySelectedEvent>(), 0), true);
                    break;
                case ApplicationConstants.ComponentType.DriveScrubber:
                    DisplayView(new ViewContext(Constants.DriveScrubber_VIEW, "", eventAggregator.GetEvent<DriveScrubberSelectedEvent>(), 0), true);
                    break;
                default:
                    DisplayView(new ViewContext(Constants.OVERVIEW_VIEW, "", eventAggregator.GetEvent<OverviewSelectedEvent>(), 0), true);
                    break;
            }
        }

        /// <summary>
        /// Puts the exported view into the main region (the control path names it, or else the
        /// view name), then publishes the context's event with its parameter and the view change.
        /// A name that no view is exported under only publishes.
        /// </summary>
        static void Show(ViewContext context)
        {
            currentView = context;
            bool isPGView = context.ViewName == Constants.ModuleNames.PrivacyGuardianModuleName || context.ViewName == "loPGDashboard";
            // Once a Privacy Guardian screen has been shown, the dashboard stops recommending it.
            if (isPGView)
                IsPGShown = true;
            object view = FindView(context.ViewControlPath) ?? FindView(context.ViewName);
            if (view != null)
            {
                // The main region holds the shown view alone: a non-shared view that is replaced goes,
                // and its view model with its subscriptions.
                Region main = RegionManager.Regions[MainRegion];
                foreach (object other in main.Views.Where(other => other != view).ToList())
                    main.Remove(other);
                main.Activate(view);
            }
            // While a Privacy Guardian or ByePass view is shown, the task pane shows that section's menu.
            object menu = FindView(isPGView ? "PGMenuControl" : (context.ViewName == ApplicationConstants.ViewNames.ByePassDashboardView || context.ViewControlPath == ApplicationConstants.ViewNames.ByePassDashboardView) ? "BPMenuControl" : null);
            Region taskPane = RegionManager.Regions[TaskPaneRegion];
            if (menu != null)
                taskPane.Activate(menu);
            else
                taskPane.Deactivate(taskPane.ActiveView);
            if (context.ActivateEvent != null)
                context.ActivateEvent.Publish(context.Parameter);
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<ViewChangedEvent>().Publish(context);
        }

        static object FindView(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            string contractName;
            if (viewNames.TryGetValue(name, out contractName))
                name = contractName;
            CompositionContainer container = ServiceLocator.Current.GetInstance<CompositionContainer>();
            Lazy<object, object> export = container.GetExports(typeof(object), null, name).FirstOrDefault();
            return export == null ? null : export.Value;
        }
    }
}
