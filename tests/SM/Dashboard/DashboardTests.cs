using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using SM.SystemMechanic;
using SystemMechanic;
using talnenia.Controller;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using Xunit;

namespace tests.SM
{
    /// <summary>
    /// The command line REPAIR and Active Care's hold rule. The objects are made without their
    /// constructors (which start WPF work) and their WPF-free rules are called as the program calls
    /// them. (OverviewViewModel holds a WPF control field, so Mono cannot load it.)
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

        /// <summary>REPAIR analyses, repairs and writes the repair result (not the analysis) to the file.</summary>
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

        /// <summary>Active Care leaves out a tool whose credit hide (written after a repair) has not ended.</summary>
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
