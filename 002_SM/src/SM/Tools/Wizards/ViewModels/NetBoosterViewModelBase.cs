using System;
using System.Dynamic;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using talnenia.Common;
using talnenia.Resources.Resources;
using talnenia.SDKModels;
using SMCommon;

namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// What the next tool action does.
    /// </summary>
    public enum OptimizationMode
    {
        ReadCurrentSettings,
        Optimize,
        RestoreOriginal,
        RestoreWindowsDefault,
        UpdateDNS,
        WriteCurrentSettings
    }

    /// <summary>
    /// Shared part of the NetBooster screens: runs the tool for m_OptMode on a worker thread,
    /// keeps its result in resultModel and raises ModelChanged when the result is in.
    /// </summary>
    public class NetBoosterViewModelBase : BindableBase
    {
        /// <summary>Windows 10 build 1809; HyStart exists from this build on.</summary>
        public const int WIN10_OCTOBER2018 = 17763;

        /// <summary>Delivery optimization download modes, in the order of WDOValues.</summary>
        private static readonly int[] WdoModes = { 0, 1, 3 };

        /// <summary>TCP pacing profiles, in the order of TcpPacingProfileValues.</summary>
        private static readonly string[] PacingProfiles = { "off", "initialwindow", "slowstart", "always" };

        protected IEventAggregator m_EventAggregator;
        protected OptimizationMode m_OptMode;
        protected NetBoosterTool ToolModel;
        protected NetBoosterToolResult resultModel;

        /// <summary>Edited settings (TCP_* members) that WriteCurrentSettings and UpdateDNS write.</summary>
        protected object prop = new ExpandoObject();

        public event EventHandler ModelChanged;

        protected string[] TcpValues;
        protected string[] WDOValues;
        protected string[] TcpFastValues;
        protected string[] TcpPacingProfileValues;

        public NetBoosterViewModelBase()
        {
            WDOValues = new string[] { Resources.NB_Disabled, Resources.LAN, Resources.NB_Internet };
            TcpFastValues = new string[] { Resources.NB_Default, Resources.NB_Enabled, Resources.NB_Disabled };
            TcpPacingProfileValues = new string[] { Resources.Off_Default, Resources.NB_InitialWindow, Resources.NB_SlowStart, Resources.NB_Always };
        }

        public NetBoosterViewModelBase(WizardParentViewModel wizardParentViewModel, IEventAggregator eventAggregator)
            : this()
        {
            m_EventAggregator = eventAggregator;
        }

        /// <summary>Position of a delivery optimization mode in WDOValues; an unknown mode gives 0.</summary>
        protected int WdoValueIdx(int mode)
        {
            int idx = Array.IndexOf(WdoModes, mode);
            return idx < 0 ? 0 : idx;
        }

        protected int WdoValueFromIdx(int idx)
        {
            return WdoModes[idx];
        }

        /// <summary>Position of a pacing profile in TcpPacingProfileValues; an unknown one gives 0 (off).</summary>
        protected int PacingProfileValueIdx(string profile)
        {
            int idx = Array.IndexOf(PacingProfiles, profile);
            return idx < 0 ? 0 : idx;
        }

        protected string PacingProfileValueFromIdx(int idx)
        {
            return PacingProfiles[idx];
        }

        /// <summary>
        /// Runs the tool for the current m_OptMode on a background thread. The tool raises its own
        /// OnActionBegin and OnActionEnd; ModelChanged follows once resultModel holds the result.
        /// </summary>
        protected void StartToolActionThread()
        {
            OptimizationMode mode = m_OptMode;
            NetBoosterTool tool = ToolModel;
            Thread thread = new Thread(() => PerformToolAction(tool, mode));
            thread.IsBackground = true;
            thread.Start();
        }

        private void PerformToolAction(NetBoosterTool tool, OptimizationMode mode)
        {
            try
            {
                switch (mode)
                {
                    case OptimizationMode.ReadCurrentSettings:
                        resultModel = tool.ReadSettings();
                        break;
                    case OptimizationMode.Optimize:
                        resultModel = tool.Optimize();
                        break;
                    case OptimizationMode.RestoreOriginal:
                        resultModel = tool.RestoreOriginal();
                        break;
                    case OptimizationMode.RestoreWindowsDefault:
                        resultModel = tool.RestoreWindowsDefault();
                        break;
                    case OptimizationMode.UpdateDNS:
                        resultModel = tool.WriteSettings(prop, true);
                        break;
                    case OptimizationMode.WriteCurrentSettings:
                        resultModel = tool.WriteSettings(prop, false);
                        break;
                }
                ModelChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
            }
        }
    }
}
