/*
 * Builds JSON telemetry messages for install, activation and session events and hands them to
 * Utils.PostToURL with the backend telemetry URL. Each event object lives in a static Lazy field
 * and is created only when its public property is first read. The send methods check
 * IsValueCreated, so an event no caller has touched is left out of the message, or for install
 * nothing is sent at all. Every message starts with the Utils.GetMACAddress value under
 * MachineGuid and the protocol version, then gets a snapshot of the event and is passed through
 * LockBoxFactoryV3.EncodeString before posting. Callers fill an event's properties through its
 * property and then call the matching send method; nothing here resets the events, so the same
 * instances are reused by later sends.
 */
using talnenia.Common;
using System;
using System.Management;
using System.Runtime.CompilerServices;
using System.Security.Principal;

namespace talnenia.Controller
{
    public static class TelemetryController
    {
        /// <summary>
        /// An explicit static constructor, even an empty one, makes the three Lazy fields
        /// initialize just before the class is first used; it creates no event object itself.
        /// </summary>
        static TelemetryController()
        {
        }

        /// <summary>
        /// Holds the install event, built with its default constructor on the first read of
        /// installEvent; that first read is what SendTelemetryData checks for. The default Lazy
        /// mode makes creation thread-safe, so concurrent first reads share one instance.
        /// </summary>
        static Lazy<InstallEvent> _installEvent = new Lazy<InstallEvent>();

        /// <summary>
        /// Created on the first read of activationEvent; until then SendActivationTelemetryData
        /// posts no ActivationEvent key.
        /// </summary>
        static Lazy<ActivationEvent> _activationEvent = new Lazy<ActivationEvent>();

        /// <summary>
        /// Created on the first read of sessionEvent; until then SendSessionTelemetryData posts no
        /// SessionEvent key.
        /// </summary>
        static Lazy<SessionEvent> _sessionEvent = new Lazy<SessionEvent>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendSessionTelemetryData()
        {
            // Any failure in building, encoding or posting is logged as a low-priority warning and
            // swallowed, so callers never see an exception from this method.
            try
            {
                dynamic eventRoot = new Newtonsoft.Json.Linq.JObject();
                eventRoot.MachineGuid = Utils.GetMACAddress();
                eventRoot.Protocol = BackendConstants.TelemetryProtocolVersion;

                // When sessionEvent was never read, the message still goes out, carrying only
                // MachineGuid and Protocol.
                if (_sessionEvent.IsValueCreated)
                {
                    // FromObject copies the current property values, so changes made to
                    // sessionEvent after this line do not reach this message.
                    eventRoot.SessionEvent = Newtonsoft.Json.Linq.JObject.FromObject(sessionEvent);
                }
                var jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(eventRoot);
                var encodedJson = talnenia.EntitlementDefinitions.LockBoxFactoryV3.EncodeString(jsonString);

                Utils.PostToURL(talnenia.Common.BackendConstants.Telemetry_URL, encodedJson, "application/json");
            }
            catch (Exception e)
            {
                talnenia.Common.Logging.Log("failed to post telemetry", e, Microsoft.Practices.Prism.Logging.Category.Warn, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendActivationTelemetryData()
        {
            try
            {
                dynamic eventRoot = new Newtonsoft.Json.Linq.JObject();
                eventRoot.MachineGuid = Utils.GetMACAddress();
                eventRoot.Protocol = BackendConstants.TelemetryProtocolVersion;

                // As with sessions, a message without ActivationEvent is still posted when the
                // event was never created.
                if (_activationEvent.IsValueCreated)
                {
                    // OS fields are filled right before the snapshot so that FromObject picks them
                    // up; any values a caller set for them are overwritten.
                    activationEvent.OSName = GetOSName();
                    activationEvent.OSType = Environment.Is64BitOperatingSystem ? OSType.x64 : OSType.x86;
                    eventRoot.ActivationEvent = Newtonsoft.Json.Linq.JObject.FromObject(activationEvent);
                }

                var jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(eventRoot);
                var encodedJson = talnenia.EntitlementDefinitions.LockBoxFactoryV3.EncodeString(jsonString);
                Utils.PostToURL(talnenia.Common.BackendConstants.Telemetry_URL, encodedJson, "application/json");
            }
            catch (Exception e)
            {
                Logging.Log("failed to post telemetry", e, Microsoft.Practices.Prism.Logging.Category.Warn, Microsoft.Practices.Prism.Logging.Priority.Low, true);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendTelemetryData()
        {
            // Without an install event there is nothing to report, so the method returns without
            // building or posting anything.
            if (!_installEvent.IsValueCreated)
            {
                return;
            }

            SendTelemetryDataInt();
        }
        /// <summary>
        /// There is no try/catch around encoding or posting here, so failures from those steps
        /// propagate to the caller of SendTelemetryData, unlike the other two senders.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SendTelemetryDataInt()
        {
            dynamic eventRoot = new Newtonsoft.Json.Linq.JObject();
            eventRoot.MachineGuid = Utils.GetMACAddress();
            eventRoot.Protocol = BackendConstants.TelemetryProtocolVersion;

            // Always true when reached through SendTelemetryData; because the post sits inside
            // this block, a message is only sent when an install event exists.
            if (_installEvent.IsValueCreated)
            {
                installEvent.OSName = GetOSName();
                installEvent.OSType = Environment.Is64BitOperatingSystem ? OSType.x64 : OSType.x86;
                eventRoot.InstallEvent = Newtonsoft.Json.Linq.JObject.FromObject(installEvent);

                // Machine diagnostics are gathered for every install type except Uninstall.
                if (installEvent.InstallType != InstallType.Uninstall)
                {
                    // If any one of the six lookups throws, the empty catch drops the whole
                    // DiagnosticData block, and the install event is still posted without it.
                    try
                    {
                        // Each Get*Info result is turned into a compact JSON string, so
                        // DiagnosticData carries six string values holding JSON text rather than
                        // nested objects.
                        var diagnosticData = new
                        {
                            OSInfo = Utils.SystemInfo.GetOSInfo().ToString(Newtonsoft.Json.Formatting.None),
                            VideoInfo = Utils.SystemInfo.GetVideoInfo().ToString(Newtonsoft.Json.Formatting.None),
                            DiskInfo = Utils.SystemInfo.GetDiskInfo().ToString(Newtonsoft.Json.Formatting.None),
                            WEIInfo = Utils.SystemInfo.GetWEIInfo().ToString(Newtonsoft.Json.Formatting.None),
                            BIOSInfo = Utils.SystemInfo.GetBIOSInfo().ToString(Newtonsoft.Json.Formatting.None),
                            CPUInfo = Utils.SystemInfo.GetCPUInfo().ToString(Newtonsoft.Json.Formatting.None)
                        };

                        eventRoot.DiagnosticData = Newtonsoft.Json.Linq.JObject.FromObject(diagnosticData);
                    }
                    catch (Exception)
                    { }
                }
                var jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(eventRoot);
                var encodedJson = talnenia.EntitlementDefinitions.LockBoxFactoryV3.EncodeString(jsonString);

                Utils.PostToURL(talnenia.Common.BackendConstants.Telemetry_URL, encodedJson, "application/json");
            }
        }

        /// <summary>
        /// Maps Environment.OSVersion onto OSName: 6.1 gives Win7, 6.2 or 6.3 gives Win8, and every
        /// other version falls through to Win10, including 10.0 and also older ones such as 6.0 or
        /// 5.1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static OSName GetOSName()
        {
            var OSVerMajor = Environment.OSVersion.Version.Major;
            var OSVerMinor = Environment.OSVersion.Version.Minor;

            if (OSVerMajor == 6 && OSVerMinor == 1)
                return OSName.Win7;

            if (OSVerMajor == 6 && (OSVerMinor == 2 || OSVerMinor == 3))
                return OSName.Win8;

            return OSName.Win10;
        }

        /// <summary>
        /// Reading this property creates the install event on first use, which is what lets
        /// SendTelemetryData send; callers set the event's fields through it before sending.
        /// </summary>
        public static InstallEvent installEvent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _installEvent.Value; }
        }
        /// <summary>
        /// First read creates the activation event and makes SendActivationTelemetryData include
        /// it.
        /// </summary>
        public static ActivationEvent activationEvent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _activationEvent.Value; }
        }
        /// <summary>
        /// First read creates the session event and makes SendSessionTelemetryData include it.
        /// </summary>
        public static SessionEvent sessionEvent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _sessionEvent.Value; }
        }

        /// <summary>
        /// Mutable data holder for one install report; JObject.FromObject turns each public
        /// property into a JSON key of the same name. OSName and OSType are overwritten by
        /// SendTelemetryDataInt before each snapshot.
        /// </summary>
        public class InstallEvent
        {
            string _InstallLocation;
            InstallType _InstallType;
            InstallResult _InstallResult;
            /// <summary>
            /// Nullable, so an unset cancel point is written as null in the JSON.
            /// </summary>
            int? _CancelPoint;
            string _Version;
            string _VersionFrom;
            string _InstallLang;
            string _Message;
            Guid _ProductID;
            string _SerialNumber;
            OSName _OSName;
            OSType _OSType;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public InstallEvent()
            {
            }

            public string InstallLocation { [MethodImpl(MethodImplOptions.NoInlining)] get { return _InstallLocation; } [MethodImpl(MethodImplOptions.NoInlining)] set { _InstallLocation = value; } }
            public InstallType InstallType { [MethodImpl(MethodImplOptions.NoInlining)] get { return _InstallType; } [MethodImpl(MethodImplOptions.NoInlining)] set { _InstallType = value; } }
            public InstallResult InstallResult { [MethodImpl(MethodImplOptions.NoInlining)] get { return _InstallResult; } [MethodImpl(MethodImplOptions.NoInlining)] set { _InstallResult = value; } }
            public int? CancelPoint { [MethodImpl(MethodImplOptions.NoInlining)] get { return _CancelPoint; } [MethodImpl(MethodImplOptions.NoInlining)] set { _CancelPoint = value; } }
            public string Version { [MethodImpl(MethodImplOptions.NoInlining)] get { return _Version; } [MethodImpl(MethodImplOptions.NoInlining)] set { _Version = value; } }
            public string VersionFrom { [MethodImpl(MethodImplOptions.NoInlining)] get { return _VersionFrom; } [MethodImpl(MethodImplOptions.NoInlining)] set { _VersionFrom = value; } }
            public string InstallLang { [MethodImpl(MethodImplOptions.NoInlining)] get { return _InstallLang; } [MethodImpl(MethodImplOptions.NoInlining)] set { _InstallLang = value; } }
            public string Message { [MethodImpl(MethodImplOptions.NoInlining)] get { return _Message; } [MethodImpl(MethodImplOptions.NoInlining)] set { _Message = value; } }
            public Guid ProductID { [MethodImpl(MethodImplOptions.NoInlining)] get { return _ProductID; } [MethodImpl(MethodImplOptions.NoInlining)] set { _ProductID = value; } }
            public string SerialNumber { [MethodImpl(MethodImplOptions.NoInlining)] get { return _SerialNumber; } [MethodImpl(MethodImplOptions.NoInlining)] set { _SerialNumber = value; } }
            public OSName OSName { [MethodImpl(MethodImplOptions.NoInlining)] get { return _OSName; } [MethodImpl(MethodImplOptions.NoInlining)] set { _OSName = value; } }
            public OSType OSType { [MethodImpl(MethodImplOptions.NoInlining)] get { return _OSType; } [MethodImpl(MethodImplOptions.NoInlining)] set { _OSType = value; } }
        }

        /// <summary>
        /// Mutable data holder for one activation report, serialized by property name through
        /// JObject.FromObject; OSName and OSType are overwritten by SendActivationTelemetryData
        /// before each snapshot.
        /// </summary>
        public class ActivationEvent
        {
            Guid _EcommID;
            Guid _ProductID;
            /// <summary>
            /// Nullable, like ErrorCode and CancelPoint, so an unset value serializes as null
            /// rather than the enum's default.
            /// </summary>
            ActivationType? _ActivationType;
            ActivationResult _ActivationResult;
            talnenia.EntitlementDefinitions.Entitlements.EntitlementErrorCode? _ErrorCode;
            int? _CancelPoint;
            string _Version;
            string _SerialNumber;
            string _Email;
            bool _GDPRInternal;
            bool _GDPRExternal;
            OSName _OSName;
            OSType _OSType;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ActivationEvent()
            {
            }

            public Guid EcommID { [MethodImpl(MethodImplOptions.NoInlining)] get { return _EcommID; } [MethodImpl(MethodImplOptions.NoInlining)] set { _EcommID = value; } }
            public Guid ProductID { [MethodImpl(MethodImplOptions.NoInlining)] get { return _ProductID; } [MethodImpl(MethodImplOptions.NoInlining)] set { _ProductID = value; } }
            public ActivationType? ActivationType { [MethodImpl(MethodImplOptions.NoInlining)] get { return _ActivationType; } [MethodImpl(MethodImplOptions.NoInlining)] set { _ActivationType = value; } }
            public ActivationResult ActivationResult { [MethodImpl(MethodImplOptions.NoInlining)] get { return _ActivationResult; } [MethodImpl(MethodImplOptions.NoInlining)] set { _ActivationResult = value; } }
            public talnenia.EntitlementDefinitions.Entitlements.EntitlementErrorCode? ErrorCode { [MethodImpl(MethodImplOptions.NoInlining)] get { return _ErrorCode; } [MethodImpl(MethodImplOptions.NoInlining)] set { _ErrorCode = value; } }
            public int? CancelPoint { [MethodImpl(MethodImplOptions.NoInlining)] get { return _CancelPoint; } [MethodImpl(MethodImplOptions.NoInlining)] set { _CancelPoint = value; } }
            public string Version { [MethodImpl(MethodImplOptions.NoInlining)] get { return _Version; } [MethodImpl(MethodImplOptions.NoInlining)] set { _Version = value; } }
            public string SerialNumber { [MethodImpl(MethodImplOptions.NoInlining)] get { return _SerialNumber; } [MethodImpl(MethodImplOptions.NoInlining)] set { _SerialNumber = value; } }
            public string Email { [MethodImpl(MethodImplOptions.NoInlining)] get { return _Email; } [MethodImpl(MethodImplOptions.NoInlining)] set { _Email = value; } }
            public bool GDPRInternal { [MethodImpl(MethodImplOptions.NoInlining)] get { return _GDPRInternal; } [MethodImpl(MethodImplOptions.NoInlining)] set { _GDPRInternal = value; } }
            public bool GDPRExternal { [MethodImpl(MethodImplOptions.NoInlining)] get { return _GDPRExternal; } [MethodImpl(MethodImplOptions.NoInlining)] set { _GDPRExternal = value; } }
            public OSName OSName { [MethodImpl(MethodImplOptions.NoInlining)] get { return _OSName; } [MethodImpl(MethodImplOptions.NoInlining)] set { _OSName = value; } }
            public OSType OSType { [MethodImpl(MethodImplOptions.NoInlining)] get { return _OSType; } [MethodImpl(MethodImplOptions.NoInlining)] set { _OSType = value; } }
        }

        /// <summary>
        /// Mutable data holder for a session report; the sender adds no fields of its own, so
        /// TimeStamp and IsActiveCare carry whatever the caller last set, or their defaults.
        /// </summary>
        public class SessionEvent
        {
            DateTime _TimeStamp;
            bool _IsActiveCare;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public SessionEvent()
            {
            }

            public DateTime TimeStamp { [MethodImpl(MethodImplOptions.NoInlining)] get { return _TimeStamp; } [MethodImpl(MethodImplOptions.NoInlining)] set { _TimeStamp = value; } }
            public bool IsActiveCare { [MethodImpl(MethodImplOptions.NoInlining)] get { return _IsActiveCare; } [MethodImpl(MethodImplOptions.NoInlining)] set { _IsActiveCare = value; } }
        }

    }
}
