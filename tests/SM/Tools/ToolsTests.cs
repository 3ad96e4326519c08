using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using Newtonsoft.Json.Linq;
using SM.Tools;
using SM.Tools.Wizards.ViewModels;
using talnenia.Common;
using talnenia.Controller;
using talnenia.EntitlementDefinitions.Entitlements;
using talnenia.Infrastructure;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using Xunit;
using Resources = talnenia.Resources.Resources.Resources;
using Settings = talnenia.Common.Settings;

namespace tests.SM
{
    [Collection("Talnenia")]
    public class ToolsTests
    {
        static bool Wait(Func<bool> condition)
        {
            return SpinWait.SpinUntil(condition, 10000);
        }

        /// <summary>
        /// A full, active component built without its constructor; it grants NetBooster and
        /// Registry Cleanup, and nuPlus sets the product's NU Plus flag.
        /// </summary>
        static Component NewComponent(ApplicationConstants.ComponentType type, bool nuPlus)
        {
            var entitlements = new JArray
            {
                new JObject { ["Feature"] = (int)EntitlementFeatureType.IsNetBooster, ["Value"] = "true" },
                new JObject { ["Feature"] = (int)EntitlementFeatureType.IsRegistryCleanup, ["Value"] = "true" },
            };
            var component = (Component)FormatterServices.GetUninitializedObject(typeof(Component));
            component.Type = type;
            component.State = ComponentState.Full;
            component.Product = new Product(new JObject { ["LicenseState"] = (int)LicenseState.Active, ["IsNUPlus"] = nuPlus, ["Entitlements"] = entitlements });
            return component;
        }

        /// <summary>
        /// The toolbox offers a tool by its entitlement, some only with NU Plus as well; an
        /// entitlement update re-reads them and a repair selection switches SafetyNet.
        /// </summary>
        [Fact]
        public void ToolboxOffersToolsByEntitlementAndNUPlus()
        {
            // All four static components are put back in the finally block.
            Component active = EntitlementController.ActiveComponent, ss = EntitlementController.SystemShield,
                sr = EntitlementController.SearchAndRecover, ds = EntitlementController.DriveScrubber;
            try
            {
                EntitlementController.SystemShield = NewComponent(ApplicationConstants.ComponentType.SystemShield, false);
                EntitlementController.SearchAndRecover = NewComponent(ApplicationConstants.ComponentType.SearchAndRecover, false);
                EntitlementController.DriveScrubber = NewComponent(ApplicationConstants.ComponentType.DriveScrubber, false);
                EntitlementController.ActiveComponent = NewComponent(ApplicationConstants.ComponentType.SystemMechanic, false);
                var ea = new EventAggregator();
                var tools = new ToolsViewModel(ea, null, null, null);
                // Without NU Plus the entitled tools are not offered.
                Assert.False(tools.IsNetBoosterToolExist || tools.IsRegistryCleanupToolExist || tools.IsPrivacyShieldToolExist);
                // These read true while the SystemShield, SearchAndRecover and DriveScrubber
                // components set above are in place.
                Assert.True(tools.SafetyNetEnabled && tools.SSActivated && tools.Btn_InstallIncineratorVisibility);

                // Swapping the component changes nothing by itself; the view model re-reads when
                // EntitlementUpdatedEvent is published.
                EntitlementController.ActiveComponent = NewComponent(ApplicationConstants.ComponentType.SystemMechanic, true);
                ea.GetEvent<EntitlementUpdatedEvent>().Publish(0);
                // Privacy Shield has no entitlement here yet is offered with NU Plus.
                Assert.True(tools.IsNetBoosterToolExist && tools.IsRegistryCleanupToolExist && tools.IsPrivacyShieldToolExist);
                // Tools with no entitlement stay hidden even with NU Plus.
                Assert.False(tools.IsAdvanceduninstallerToolExist || tools.IsSecurityOptimizerToolExist);
                ea.GetEvent<RepairSelectedEvent>().Publish(false);
                Assert.False(tools.SafetyNetEnabled);
            }
            finally
            {
                EntitlementController.ActiveComponent = active;
                EntitlementController.SystemShield = ss;
                EntitlementController.SearchAndRecover = sr;
                EntitlementController.DriveScrubber = ds;
            }
        }

        /// <summary>The wizard analyses with the tool of the chosen id, shows its result and repairs it.</summary>
        [Fact]
        public void WizardAnalysesThenRepairsTheChosenTool()
        {
            var ea = new EventAggregator();
            var locks = new List<bool>();
            var repaired = new List<int>();
            ea.GetEvent<MenuLockUnlockEvent>().Subscribe(locks.Add);
            ea.GetEvent<HomePageToolRepairedEvent>().Subscribe(repaired.Add);
            var wizard = new WizardParentViewModel(ea, null);
            // No saved home page analysis: the wizard builds the tool and analyses it itself.
            SDKModel.ReleaseInstance();

            // Init only opens the analyse state; nothing runs until AnalyzeCommand.
            wizard.Init(ToolEnum.INTERNET_JUNK, false);
            Assert.True(wizard.IsAnalyzeState);
            wizard.AnalyzeCommand.Execute(null);
            Assert.True(Wait(() => wizard.IsResultState));
            // With nothing found, the result shows the PC cleanup text for 0 items.
            Assert.Equal(string.Format(Resources.ResultsOutputText_PCCleanup, 0, string.Empty), wizard.ResultsOutputText);
            Assert.Equal(ToolEnum.INTERNET_JUNK, wizard.ResultTabList[0].ToolID);
            // The menu is locked for the analysis and unlocked afterwards: one true, then one
            // false.
            Assert.Equal(new[] { true, false }, locks);

            wizard.CleanSelectedCommand.Execute(null);
            Assert.True(Wait(() => wizard.IsCleanCompleted));
            // The repair reports the tool's id as an int.
            Assert.Equal(new[] { (int)ToolEnum.INTERNET_JUNK }, repaired);
        }

        /// <summary>NetTuner takes an autoplay edit and turns the edited indexes back into the values the tool writes.</summary>
        [Fact]
        public void NetTunerWritesEditedIndexesBackAsValues()
        {
            var ea = new EventAggregator();
            var tuner = new NetTunerViewModel(null, ea);
            ea.GetEvent<NetTunerSelectedEvent>().Publish(0);
            // Selecting NetTuner analyses first, and the edits below are made only after that
            // analysis ends.
            Assert.True(Wait(() => !tuner.Grid_AnalysisInProgressVisibility));
            // An autoplay choice counts as an edit, so it enables OK.
            Assert.False(tuner.OKButtonCommandEnabled);
            tuner.VAP_Chrome.Enabled = false;
            Assert.True(tuner.OKButtonCommandEnabled);

            // The MTU is a value, the rest are indexes. Worked mapping checked below: HyStart
            // index 0 writes 2, FastOpen 1 writes 1, pacing 2 writes "slowstart", delivery
            // optimisation 2 writes mode 3, bandwidth limit 1 writes not limited.
            tuner.TCP_MTU_Value = 1400;
            tuner.TCP_HYSTART_idx = 0;
            tuner.TCP_FAST_OPEN_idx = 1;
            tuner.TCP_PACING_PROFILE_idx = 2;
            tuner.WINDOWS_UPDATE_DELIVERY_OPTIMIZATION_idx = 2;
            tuner.NETWORK_RESERVABLE_BANDWIDTH_LIMIT_idx = 1;
            tuner.ApplyButtonCommand.Execute(null);
            // Apply only asks for confirmation; OK writes.
            Assert.True(tuner.NetBoosterConfirm);
            tuner.OptimizeOKButtonCommand.Execute(null);
            Assert.True(Wait(() => !tuner.Grid_AnalysisInProgressVisibility));

            // A separate tool instance reads back what was written, not the view model's state.
            NetBoosterToolResult written = new NetBoosterTool("test").ReadSettings();
            Assert.Equal(1400, written.CurrentTCP.MTU_Value);
            Assert.Equal(2, written.CurrentTCP.HyStart);
            Assert.Equal(1, written.CurrentTCP.FastOpen);
            Assert.Equal("slowstart", written.CurrentTCP.PacingProfile);
            Assert.Equal(3, written.WindowsUpdatesDeliveryOptimizationMode);
            Assert.False(written.NetworkRvrBandwidthLimited);
        }

        /// <summary>A restore shows its working state, then its result state, and reports tool 400.</summary>
        [Fact]
        public void NetBoosterRestoreDefaultEndsInItsResultState()
        {
            var ea = new EventAggregator();
            var repaired = new List<int>();
            ea.GetEvent<HomePageToolRepairedEvent>().Subscribe(repaired.Add);
            var booster = new NetBoosterOptimizeViewModel(null, ea);
            ea.GetEvent<NetBoosterOptimizeSelectedEvent>().Publish(0);
            Assert.True(booster.InitialState);

            booster.RestoreDefaultButtonCommand.Execute(null);
            Assert.True(Wait(() => booster.RestoreResultsWindowsState));
            // The states exclude each other: once the restore is done, the working state and the
            // other result states are off.
            Assert.False(booster.InitialState || booster.RestoringWindowsState || booster.OptimizeResultsState);
            Assert.Equal(new[] { 400 }, repaired);
        }

        /// <summary>
        /// The first analysis saves the originals, a toggle applies one feature, restore puts the
        /// originals back, and each step writes the status its readers use.
        /// </summary>
        [Fact]
        public void PrivacyShieldSavesTogglesAndRestores()
        {
            // Empty settings mean no originals yet, so the first analysis stores them; starting at
            // FullProtection lets the wait observe a real change to NeedsReview.
            Settings.ToolData.PrivacyShieldSettings = "";
            Settings.ToolData.PrivacyShieldStatus = (int)PrivacyShieldTool.Status.FullProtection;
            // The worker writes through the shared store; this one only reads the file.
            var stored = new talnenia.Common.ToolData();
            var ea = new EventAggregator();
            var shield = new PrivacyShieldViewModel(null, ea);
            ea.GetEvent<PrivacyShieldSelectedEvent>().Publish(1);
            Assert.True(Wait(() => stored.PrivacyShieldStatus == (int)PrivacyShieldTool.Status.NeedsReview));
            // The originals captured by the first analysis; restore must write back this same
            // string.
            string originals = stored.PrivacyShieldSettings;
            Assert.False((bool)JObject.Parse(originals)["DataCollection"]);

            // Setting an index applies that one feature at once and moves the status to
            // PartialProtection.
            shield.TelemetryIdx = 1;
            Assert.True(Wait(() => stored.PrivacyShieldStatus == (int)PrivacyShieldTool.Status.PartialProtection));
            var applied = (PrivacyShieldToolResult)new PrivacyShieldTool("test").Analyze(false);
            Assert.False(applied.telemetry_enabled);
            // The telemetry toggle leaves location alone; != false also accepts null.
            Assert.True(applied.location_enabled != false);

            shield.RestoreSettingsCommand.Execute(null);
            Assert.True(Wait(() => stored.PrivacyShieldStatus == (int)PrivacyShieldTool.Status.NeedsReview));
            // Restore sets the index back to 0 and turns telemetry on again.
            Assert.Equal(0, shield.TelemetryIdx);
            Assert.True(((PrivacyShieldToolResult)new PrivacyShieldTool("test").Analyze(false)).telemetry_enabled);
            Assert.Equal(originals, stored.PrivacyShieldSettings);
        }

        /// <summary>The Incinerator is only switched on once its shell extension is installed.</summary>
        [Fact]
        public void IncineratorStaysOffWhileNotInstalled()
        {
            // Precondition: the shell extension is not installed here; the request to enable must
            // not take effect while it is missing.
            ToolIncinerator.SetIncinEnabled(true);
            Assert.False(ToolIncinerator.IsIncinInstalled());
            Assert.False(ToolIncinerator.IsIncinEnabled());
        }
    }
}
