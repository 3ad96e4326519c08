// Stand-in for the engine SDK's NetBooster tool (talnenia.SDKModels.NetBoosterTool): the native
// engine that reads and writes the Windows TCP/IP, delivery optimization, DNS and browser autoplay
// settings is not rebuilt. The stand-in touches nothing on the machine: it keeps the settings of
// this run in memory. They start unknown (all 0, the "default" code), change only by what a caller
// writes, restore copies the original or default set back, and optimize keeps the settings it finds
// as the original and changes nothing else, as the stand-in knows no recommended values.
using System.Collections.Generic;
using talnenia.SDK.Interop;

namespace talnenia.SDKModels
{
    public class TCPSettings
    {
        public int MTU_Value;
        public int ADD_ON_CONGESTION_PRV;
        public int Non_Sack_RTT_Resiliency;
        public int RCV_SEGMENT_COAL_STATE;
        public int InitialRTO;
        public int RCV_WIN_AUTO_TUN;
        public int RCV_SIDE_SCALING_STATE;
        public int MaxSYNRetransmissions;
        public int NaglesAlgorithmState;
        public int ECN_CAPABILITY;
        public int RFC_1323_TIMESTAMPS;
        public int FastOpen;
        public int FastOpenFallback;
        public int HyStart;
        public string PacingProfile;

        public TCPSettings Copy()
        {
            return (TCPSettings)MemberwiseClone();
        }
    }

    public class NetBoosterToolResult : ToolResultModelBase
    {
        public NetBoosterToolResult()
        {
            CurrentTCP = new TCPSettings();
            DefaultTCP = new TCPSettings();
            OriginalTCP = new TCPSettings();
        }

        public TCPSettings CurrentTCP { get; set; }
        public TCPSettings DefaultTCP { get; set; }
        public TCPSettings OriginalTCP { get; set; }
        public int WindowsUpdatesDeliveryOptimizationMode { get; set; }
        public int OriginalWindowsUpdatesDeliveryOptimizationMode { get; set; }
        public bool? NetworkRvrBandwidthLimited { get; set; }
        public bool? OriginalNetworkRvrBandwidthLimited { get; set; }
        /// <summary>The optional network services still enabled; empty when none is.</summary>
        public string OptionalNetworkServicesList { get; set; }
        public bool? OriginalOptionalNetworkServicesEnabled { get; set; }
        public string FasterDNSServerFound { get; set; }
        public string CurrentDNSServer { get; set; }
        public string OriginalDNSServer { get; set; }
        public bool? AutoPlayFirefox { get; set; }
        public bool? AutoPlayFirefoxOriginal { get; set; }
        public bool? AutoPlayChrome { get; set; }
        public bool? AutoPlayChromeOriginal { get; set; }
        public bool? AutoPlayEdge { get; set; }
        public bool? AutoPlayEdgeOriginal { get; set; }

        internal NetBoosterToolResult Copy()
        {
            NetBoosterToolResult copy = (NetBoosterToolResult)MemberwiseClone();
            copy.CurrentTCP = CurrentTCP.Copy();
            copy.DefaultTCP = DefaultTCP.Copy();
            copy.OriginalTCP = OriginalTCP.Copy();
            return copy;
        }
    }

    public class NetBoosterTool : ToolModelBase
    {
        /// <summary>The settings of this run, shared by every NetBoosterTool.</summary>
        private static readonly NetBoosterToolResult State = new NetBoosterToolResult { ToolID = ToolEnum.NetworkBooster };

        public NetBoosterTool(string profileName)
            : base(ToolEnum.NetworkBooster, profileName)
        {
        }

        public NetBoosterToolResult ReadSettings()
        {
            return Run(() => { });
        }

        /// <summary>Keeps the settings found as the original; the stand-in knows no recommended values, so nothing changes.</summary>
        public NetBoosterToolResult Optimize()
        {
            return Run(() =>
            {
                State.OriginalTCP = State.CurrentTCP.Copy();
                State.OriginalWindowsUpdatesDeliveryOptimizationMode = State.WindowsUpdatesDeliveryOptimizationMode;
                State.OriginalNetworkRvrBandwidthLimited = State.NetworkRvrBandwidthLimited;
                State.OriginalDNSServer = State.CurrentDNSServer;
            });
        }

        public NetBoosterToolResult RestoreOriginal()
        {
            return Run(() =>
            {
                State.CurrentTCP = State.OriginalTCP.Copy();
                State.WindowsUpdatesDeliveryOptimizationMode = State.OriginalWindowsUpdatesDeliveryOptimizationMode;
                State.NetworkRvrBandwidthLimited = State.OriginalNetworkRvrBandwidthLimited;
                State.CurrentDNSServer = State.OriginalDNSServer;
            });
        }

        public NetBoosterToolResult RestoreWindowsDefault()
        {
            return Run(() => State.CurrentTCP = State.DefaultTCP.Copy());
        }

        /// <summary>
        /// Writes the TCP_* and other named values of settings (an ExpandoObject or any string-keyed
        /// dictionary); useFasterDns also switches to the faster DNS server, when one was found.
        /// </summary>
        public NetBoosterToolResult WriteSettings(object settings, bool useFasterDns)
        {
            return Run(() =>
            {
                IDictionary<string, object> values = (IDictionary<string, object>)settings;
                TCPSettings tcp = State.CurrentTCP;
                object value;
                if (values.TryGetValue("TCP_MTU_Value", out value)) tcp.MTU_Value = (int)value;
                if (values.TryGetValue("TCP_ADD_ON_CONGESTION_PRV", out value)) tcp.ADD_ON_CONGESTION_PRV = (int)value;
                if (values.TryGetValue("TCP_Non_Sack_RTT_Resiliency", out value)) tcp.Non_Sack_RTT_Resiliency = (int)value;
                if (values.TryGetValue("TCP_RCV_SEGMENT_COAL_STATE", out value)) tcp.RCV_SEGMENT_COAL_STATE = (int)value;
                if (values.TryGetValue("TCP_InitialRTO", out value)) tcp.InitialRTO = (int)value;
                if (values.TryGetValue("TCP_RCV_WIN_AUTO_TUN", out value)) tcp.RCV_WIN_AUTO_TUN = (int)value;
                if (values.TryGetValue("TCP_RCV_SIDE_SCALING_STATE", out value)) tcp.RCV_SIDE_SCALING_STATE = (int)value;
                if (values.TryGetValue("TCP_MaxSYNRetransmissions", out value)) tcp.MaxSYNRetransmissions = (int)value;
                if (values.TryGetValue("TCP_NaglesAlgorithmState", out value)) tcp.NaglesAlgorithmState = (int)value;
                if (values.TryGetValue("TCP_ECN_CAPABILITY", out value)) tcp.ECN_CAPABILITY = (int)value;
                if (values.TryGetValue("TCP_RFC_1323_TIMESTAMPS", out value)) tcp.RFC_1323_TIMESTAMPS = (int)value;
                if (values.TryGetValue("TCP_HYSTART", out value)) tcp.HyStart = (int)value;
                if (values.TryGetValue("TCP_FAST_OPEN", out value)) tcp.FastOpen = (int)value;
                if (values.TryGetValue("TCP_FAST_OPEN_FALLBACK", out value)) tcp.FastOpenFallback = (int)value;
                if (values.TryGetValue("TCP_PACING_PROFILE", out value)) tcp.PacingProfile = (string)value;
                if (values.TryGetValue("WINDOWS_UPDATE_DELIVERY_OPTMIZATION", out value)) State.WindowsUpdatesDeliveryOptimizationMode = (int)value;
                if (values.TryGetValue("NETWORK_RESERVABLE_BANDWIDTH_LIMIT", out value)) State.NetworkRvrBandwidthLimited = (bool)value;
                if (useFasterDns && State.FasterDNSServerFound != null)
                    State.CurrentDNSServer = State.FasterDNSServerFound;
            });
        }

        /// <summary>Turns video autoplay on or off in each browser.</summary>
        public void PerformNetTunerAutoPlayAction(bool edge, bool chrome, bool firefox, bool showProgress)
        {
            lock (State)
            {
                State.AutoPlayEdge = edge;
                State.AutoPlayChrome = chrome;
                State.AutoPlayFirefox = firefox;
            }
        }

        private NetBoosterToolResult Run(System.Action change)
        {
            RaiseBegin((int)ActionEnum.Analyze);
            NetBoosterToolResult result;
            lock (State)
            {
                change();
                result = State.Copy();
            }
            result.ProfileName = ProfileName;
            Finish((int)ActionEnum.Analyze);
            return result;
        }
    }
}
