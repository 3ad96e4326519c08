using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;
using SM.SystemMechanic;
using SystemMechanic;
using SystemMechanic.Dashboard;
using talnenia.Common;
using talnenia.Controller;
using talnenia.EntitlementDefinitions.Entitlements;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using Xunit;
using AppData = talnenia.Common.Settings.AppData;

namespace tests.SM
{
    /// <summary>
    /// The dashboard's hide and repair-count rules, the command line REPAIR and Active Care's hold
    /// rule. The view models are made without their constructors (which start WPF work) and their
    /// WPF-free rules are called as the program calls them.
    /// </summary>
    [Collection("Talnenia")]
    public class DashboardTests
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        static T New<T>()
        {
            return (T)FormatterServices.GetUninitializedObject(typeof(T));
        }

        static object Call(object target, string name, params object[] args)
        {
            var types = Array.ConvertAll(args, a => a.GetType());
            return target.GetType().GetMethod(name, Private, null, types, null).Invoke(target, args);
        }

        /// <summary>A4: a card hidden for N weeks (Utils.HideTool, as HideOKClick calls it) is read back as hidden and its card goes off; a zero period shows it again.</summary>
        [Fact]
        public void HiddenCardStaysHiddenUntilItsPeriodEnds()
        {
            var overview = New<OverviewViewModel>();
            // The Deceptor Remover card's Undo stores this id for the hide dialog.
            int cardId = (int)ToolEnum.ActiveReviveDeceptorRemover;

            Utils.HideTool(cardId, 3 * 24, false);
            Assert.True((bool)Call(overview, "UseSavedToolResult", cardId));
            overview.IsDeceptorRemover = true;
            Call(overview, "HideHomePageTools", cardId, true);
            Assert.False(overview.IsDeceptorRemover);

            // The credit entry (written after a repair) counts too; "don't show again" has no end.
            Utils.HideTool((int)ToolEnum.DiskDefrag, 2, true);
            Assert.True((bool)Call(overview, "UseSavedToolResult", (int)ToolEnum.DiskDefrag));
            Utils.HideTool((int)ToolEnum.RAMJet, 1000 * 24, false);
            Assert.True((bool)Call(overview, "UseSavedToolResult", (int)ToolEnum.RAMJet));

            Utils.HideTool(cardId, 0, false);
            Assert.False((bool)Call(overview, "UseSavedToolResult", cardId));
            Assert.False((bool)Call(overview, "UseSavedToolResult", (int)ToolEnum.WindowsCleaner));
        }

        /// <summary>A4: with a click limit in the entitlement, repair is offered until the counted clicks reach it.</summary>
        [Fact]
        public void RepairIsOfferedUntilTheClickLimitIsReached()
        {
            Component previous = EntitlementController.ActiveComponent;
            var component = New<Component>();
            component.Type = ApplicationConstants.ComponentType.SystemMechanic;
            component.State = ComponentState.Full;
            var limit = new JArray(new JObject { ["Feature"] = (int)EntitlementFeatureType.EntitlementFeatureNumRepairClicks, ["Value"] = "2" });
            component.Product = new Product(new JObject { ["LicenseState"] = (int)LicenseState.Active, ["Entitlements"] = limit });
            var overview = New<OverviewViewModel>();
            try
            {
                EntitlementController.ActiveComponent = component;
                AppData.RepairCount = 0;
                Assert.True((bool)Call(overview, "IsRepairCountAvailable"));
                Call(overview, "IncrementRepairCount");
                Assert.True((bool)Call(overview, "IsRepairCountAvailable"));
                Call(overview, "IncrementRepairCount");
                Assert.Equal(2, AppData.RepairCount);
                Assert.False((bool)Call(overview, "IsRepairCountAvailable"));
            }
            finally
            {
                EntitlementController.ActiveComponent = previous;
                AppData.RepairCount = 0;
            }
        }

        /// <summary>A2: REPAIR analyses, repairs and writes the repair result (not the analysis) to the file.</summary>
        [Fact]
        public void RepairCommandWritesTheRepairResultToTheFile()
        {
            var app = New<CommandLineApp>();
            typeof(CommandLineApp).GetField("homePageTool", Private).SetValue(app, new HomePageTool("NUP"));
            string file = Path.Combine(Path.GetTempPath(), "dashboard-tests-" + Guid.NewGuid().ToString("N") + ".result");
            try
            {
                Call(app, "Repair", file);
                string text = File.ReadAllText(file);
                Assert.Contains("Action=" + ActionEnum.NoneAvailable, text);
                Assert.DoesNotContain("Action=" + ActionEnum.Analyze, text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>A5: Active Care leaves out a tool whose credit hide (written after a repair) has not ended.</summary>
        [Fact]
        public void ActiveCareLeavesOutToolsStillOnHold()
        {
            var toaster = New<ActiveCareToasterViewModel>();

            Utils.HideTool((int)ToolEnum.PCCleanupInternet, 5, true);
            Assert.True((bool)Call(toaster, "UseSavedToolResult", ToolEnum.PCCleanupInternet));
            Assert.False((bool)Call(toaster, "UseSavedToolResult", ToolEnum.StartupOptimizer));

            Utils.HideTool((int)ToolEnum.PCCleanupInternet, 0, true);
            Assert.False((bool)Call(toaster, "UseSavedToolResult", ToolEnum.PCCleanupInternet));
        }
    }
}
