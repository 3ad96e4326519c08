using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using SM.Tools;
using SM.Tools.Wizards.ViewModels;
using SystemMechanic;
using talnenia.Infrastructure;
using talnenia.SDK.Interop;
using talnenia.SDKModels;
using Xunit;
using AppContext = talnenia.Infrastructure.AppContext;
using Constants = talnenia.Infrastructure.Constants;
using Settings = talnenia.Common.Settings;

namespace tests.SM
{
    /// <summary>
    /// The toolbox's wizards as MEF composes them (the catalog holds the view models;
    /// their views are WPF types that do not load under Mono).
    /// </summary>
    [Collection("Talnenia")]
    public class ToolboxScreensTests
    {
        /// <summary>
        /// Polls for up to ten seconds; on timeout it returns false, so the assert fails instead of
        /// hanging.
        /// </summary>
        static bool Wait(Func<bool> condition)
        {
            return SpinWait.SpinUntil(condition, 10000);
        }

        static CompositionContainer Compose(EventAggregator events, Type viewModel)
        {
            // The catalog holds only the view model under test and the wizard parent; everything
            // else they import is supplied as exported values below.
            var container = new CompositionContainer(new TypeCatalog(viewModel, typeof(WizardParentViewModel)));
            container.ComposeExportedValue<IEventAggregator>(events);
            container.ComposeExportedValue<ILoggerFacade>(new LoggerAdapter());
            container.ComposeExportedValue<CompositionContainer>(container);
            return container;
        }

        /// <summary>
        /// The view the menu (Protect, Recover, Manage) or the toolbox (the wizard) navigates to is
        /// exported under that name, non-shared, with its view model imported. The views are WPF
        /// types that Mono cannot load, so their attributes are read from the assembly's metadata.
        /// </summary>
        [Theory]
        [InlineData(Constants.TRACKINGCLEANER_VIEW, typeof(ToolsViewModel))]
        [InlineData(Constants.UNDELETE_VIEW, typeof(ToolsViewModel))]
        [InlineData(Constants.JUNKCLEANER_VIEW, typeof(ToolsViewModel))]
        [InlineData(AppContext.ViewIds.WIZARD_PARENT, typeof(WizardParentViewModel))]
        public void ViewIsExportedUnderTheNameItIsShownBy(string viewName, Type viewModel)
        {
            // The metadata is read straight from the file, so no type in it is loaded.
            using (var pe = new PEReader(File.OpenRead(typeof(ToolsViewModel).Assembly.Location)))
            {
                MetadataReader md = pe.GetMetadataReader();
                var views = md.TypeDefinitions.Select(md.GetTypeDefinition)
                    .Where(t => Attributes(md, t.GetCustomAttributes()).Contains("ExportAttribute:" + viewName)).ToList();
                // Exactly one type may carry an export under a given view name.
                Assert.Single(views);
                // 2 is CreationPolicy.NonShared, so every navigation gets a new view instance.
                Assert.Contains("PartCreationPolicyAttribute:2", Attributes(md, views[0].GetCustomAttributes()));
                // The view needs a property marked [Import] whose declared type is this view
                // model.
                Assert.Contains(views[0].GetProperties().Select(md.GetPropertyDefinition), p =>
                    Attributes(md, p.GetCustomAttributes()).Contains("ImportAttribute:") && PropertyType(md, p) == viewModel.FullName);
            }
        }

        /// <summary>The MEF attributes as "Name:first constructor argument" (a string, or the creation policy as its number).</summary>
        static List<string> Attributes(MetadataReader md, CustomAttributeHandleCollection handles)
        {
            var found = new List<string>();
            foreach (CustomAttribute attribute in handles.Select(md.GetCustomAttribute))
            {
                // MEF's attributes live in another assembly, so their constructors are member
                // references; attributes defined locally are skipped.
                if (attribute.Constructor.Kind != HandleKind.MemberReference)
                    continue;
                var type = md.GetTypeReference((TypeReferenceHandle)md.GetMemberReference((MemberReferenceHandle)attribute.Constructor).Parent);
                string name = md.GetString(type.Name);
                if (name != "ExportAttribute" && name != "ImportAttribute" && name != "PartCreationPolicyAttribute")
                    continue;
                BlobReader value = md.GetBlobReader(attribute.Value);
                // Skips the two-byte prolog every custom attribute blob starts with.
                value.ReadUInt16();
                // Two bytes left means no fixed argument, only the named-argument count.
                // [Export("Overview")] gives "ExportAttribute:Overview", a bare [Import] gives
                // "ImportAttribute:", and the creation policy enum is stored as its int32.
                string argument = value.RemainingBytes == 2 ? "" : name == "PartCreationPolicyAttribute" ? value.ReadInt32().ToString() : value.ReadSerializedString();
                found.Add(name + ":" + argument);
            }
            return found;
        }

        static string PropertyType(MetadataReader md, PropertyDefinition property)
        {
            BlobReader signature = md.GetBlobReader(property.Signature);
            // A property signature is a header, a parameter count, then the type;
            // ReadSignatureTypeCode consumes the class or value-type marker before the handle.
            signature.ReadSignatureHeader();
            signature.ReadCompressedInteger();
            signature.ReadSignatureTypeCode();
            EntityHandle handle = signature.ReadTypeHandle();
            // A type from another assembly comes back as null and never equals the view model's
            // name.
            if (handle.Kind != HandleKind.TypeDefinition)
                return null;
            TypeDefinition type = md.GetTypeDefinition((TypeDefinitionHandle)handle);
            return md.GetString(type.Namespace) + "." + md.GetString(type.Name);
        }

        /// <summary>Privacy Shield: Restore puts SmartScreen back to the mode found on the first run.</summary>
        [Fact]
        public void PrivacyShieldRestoreBringsSmartScreenBack()
        {
            // The stored settings and status are put back in the finally block.
            string savedSettings = Settings.ToolData.PrivacyShieldSettings;
            int savedStatus = Settings.ToolData.PrivacyShieldStatus;
            var machine = new PrivacyShieldTool("test");
            try
            {
                // Empty settings make the first analysis record the current ones as the originals;
                // starting at FullProtection lets the wait below see the change to NeedsReview.
                Settings.ToolData.PrivacyShieldSettings = "";
                Settings.ToolData.PrivacyShieldStatus = (int)PrivacyShieldTool.Status.FullProtection;
                // Puts SmartScreen in "allow" mode before the first analysis, so this mode is what
                // gets saved as the original, read back as 1.
                machine.PerformPrivacyShieldAction(ActionEnum.Deep_Scan, null, "allow", null, null, null, null, null, null, null, null, null, null, null, null, null, false);
                // The worker writes through the shared store; this one only reads the file.
                var stored = new talnenia.Common.ToolData();
                var events = new EventAggregator();
                var shield = Compose(events, typeof(PrivacyShieldViewModel)).GetExportedValue<PrivacyShieldViewModel>();
                events.GetEvent<PrivacyShieldSelectedEvent>().Publish(1);
                // The analysis runs on a worker, so the test waits on the stored status rather
                // than the view model.
                Assert.True(Wait(() => stored.PrivacyShieldStatus == (int)PrivacyShieldTool.Status.NeedsReview));
                Assert.Equal(1, shield.SmartScreenIdx);

                shield.TurnOffAllCommand.Execute(null);
                // Waiting here keeps the restore from racing the turn-off.
                Assert.True(Wait(() => stored.PrivacyShieldStatus == (int)PrivacyShieldTool.Status.FullProtection));
                shield.RestoreSettingsCommand.Execute(null);
                // Restore is awaited as any status other than FullProtection.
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
            // The MTU as found is put back in the finally block.
            int savedMtu = machine.ReadSettings().CurrentTCP.MTU_Value;
            try
            {
                // A known MTU before Optimize; Restore Original must bring back exactly this
                // value.
                machine.WriteSettings(new Dictionary<string, object> { { "TCP_MTU_Value", 1400 } }, false);
                var events = new EventAggregator();
                var booster = Compose(events, typeof(NetBoosterOptimizeViewModel)).GetExportedValue<NetBoosterOptimizeViewModel>();
                events.GetEvent<NetBoosterOptimizeSelectedEvent>().Publish(0);

                booster.OptimizeButtonCommand.Execute(null);
                // Optimize only asks for confirmation; OK starts it.
                Assert.True(booster.NetBoosterConfirm);
                booster.OptimizeOKButtonCommand.Execute(null);
                Assert.True(Wait(() => booster.OptimizeResultsState));
                booster.RestoreDefaultButtonCommand.Execute(null);
                Assert.True(Wait(() => booster.RestoreResultsWindowsState));
                // Restore Default leaves the MTU at 0, so the later 1400 can only come from the
                // original saved before Optimize.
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
