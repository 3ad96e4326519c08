using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using SM.Tools.Wizards.ViewModels;
using SystemMechanic;
using talnenia.Infrastructure;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using Xunit;
using Settings = talnenia.Common.Settings;

namespace tests.SM
{
    /// <summary>
    /// Issue 11: the toolbox's wizards as MEF composes them (the catalog holds the view models;
    /// their views are WPF types that do not load under Mono).
    /// </summary>
    [Collection("Talnenia")]
    public class Screens11Tests
    {
        static bool Wait(Func<bool> condition)
        {
            return SpinWait.SpinUntil(condition, 10000);
        }

        static CompositionContainer Compose(EventAggregator events, Type viewModel)
        {
            var container = new CompositionContainer(new TypeCatalog(viewModel, typeof(WizardParentViewModel)));
            container.ComposeExportedValue<IEventAggregator>(events);
            container.ComposeExportedValue<ILoggerFacade>(new LoggerAdapter());
            container.ComposeExportedValue<CompositionContainer>(container);
            return container;
        }

        /// <summary>Privacy Shield: Restore puts SmartScreen back to the mode found on the first run.</summary>
        [Fact]
        public void PrivacyShieldRestoreBringsSmartScreenBack()
        {
            string savedSettings = Settings.ToolData.PrivacyShieldSettings;
            int savedStatus = Settings.ToolData.PrivacyShieldStatus;
            var machine = new PrivacyShieldTool("test");
            try
            {
                Settings.ToolData.PrivacyShieldSettings = "";
                Settings.ToolData.PrivacyShieldStatus = (int)PrivacyShieldTool.Status.FullProtection;
                machine.PerformPrivacyShieldAction(ActionEnum.Deep_Scan, null, "allow", null, null, null, null, null, null, null, null, null, null, null, null, null, false);
                // The worker writes through the shared store; this one only reads the file.
                var stored = new talnenia.Common.ToolData();
                var events = new EventAggregator();
                var shield = Compose(events, typeof(PrivacyShieldViewModel)).GetExportedValue<PrivacyShieldViewModel>();
                events.GetEvent<PrivacyShieldSelectedEvent>().Publish(1);
                Assert.True(Wait(() => stored.PrivacyShieldStatus == (int)PrivacyShieldTool.Status.NeedsReview));
                Assert.Equal(1, shield.SmartScreenIdx);

                shield.TurnOffAllCommand.Execute(null);
                Assert.True(Wait(() => stored.PrivacyShieldStatus == (int)PrivacyShieldTool.Status.FullProtection));
                shield.RestoreSettingsCommand.Execute(null);
                Assert.True(Wait(() => stored.PrivacyShieldStatus != (int)PrivacyShieldTool.Status.FullProtection));
                Assert.Equal(1, shield.SmartScreenIdx);
                Assert.Equal(1, ((PrivacyShieldToolResult)machine.Analyze(false)).smartscreen_status);
            }
            finally
            {
                machine.PerformPrivacyShieldAction(ActionEnum.Deep_Scan, null, "optout", null, null, null, null, null, null, null, null, null, null, null, null, null, false);
                Settings.ToolData.PrivacyShieldSettings = savedSettings;
                Settings.ToolData.PrivacyShieldStatus = savedStatus;
            }
        }

        /// <summary>NetBooster: Restore Original puts back the settings found before Optimize, not the Windows defaults.</summary>
        [Fact]
        public void NetBoosterRestoreOriginalPutsBackTheSettingsBeforeOptimize()
        {
            var machine = new NetBoosterTool("test");
            int savedMtu = machine.ReadSettings().CurrentTCP.MTU_Value;
            try
            {
                machine.WriteSettings(new Dictionary<string, object> { { "TCP_MTU_Value", 1400 } }, false);
                var events = new EventAggregator();
                var booster = Compose(events, typeof(NetBoosterOptimizeViewModel)).GetExportedValue<NetBoosterOptimizeViewModel>();
                events.GetEvent<NetBoosterOptimizeSelectedEvent>().Publish(0);

                booster.OptimizeButtonCommand.Execute(null);
                Assert.True(booster.NetBoosterConfirm);
                booster.OptimizeOKButtonCommand.Execute(null);
                Assert.True(Wait(() => booster.OptimizeResultsState));
                booster.RestoreDefaultButtonCommand.Execute(null);
                Assert.True(Wait(() => booster.RestoreResultsWindowsState));
                Assert.Equal(0, machine.ReadSettings().CurrentTCP.MTU_Value);

                booster.RestoreOriginalButtonCommand.Execute(null);
                Assert.True(Wait(() => booster.RestoreResultsState));
                Assert.Equal(1400, machine.ReadSettings().CurrentTCP.MTU_Value);
            }
            finally
            {
                machine.WriteSettings(new Dictionary<string, object> { { "TCP_MTU_Value", savedMtu } }, false);
            }
        }
    }
}
