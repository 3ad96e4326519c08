using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Telemetry
{
    /// <summary>
    /// Sends the bootstrap's typed install messages to the telemetry server, encoded like the
    /// application's own telemetry (talnenia.Controller.TelemetryController).
    /// </summary>
    public static class TelemetryControl
    {
        /// <summary>
        /// A plain delegate field, so callers can test it for null before attaching their log.
        /// </summary>
        public static Action<String> RaiseLogEvent;

        public static void RecordMessage(String type, String message, String version, String epi, String eeci, String ebi, String eak, String previousVersion, Boolean chromeOffered, Boolean chromeAccepted)
        {
            JObject eventRoot = new JObject
            {
                ["Protocol"] = talnenia.Common.BackendConstants.TelemetryProtocolVersion,
                ["BootstrapEvent"] = new JObject
                {
                    ["Type"] = type,
                    ["Message"] = message,
                    ["Version"] = version,
                    ["PreviousVersion"] = previousVersion,
                    ["epi"] = epi,
                    ["eeci"] = eeci,
                    ["ebi"] = ebi,
                    ["eak"] = eak,
                    ["ChromeOffered"] = chromeOffered,
                    ["ChromeAccepted"] = chromeAccepted
                }
            };

            RaiseLogEvent?.Invoke(String.Format("Telemetry Message: {0} {1}", type, message));

            String encodedJson = talnenia.EntitlementDefinitions.LockBoxFactoryV3.EncodeString(JsonConvert.SerializeObject(eventRoot));
            talnenia.Controller.Utils.PostToURL(talnenia.Common.BackendConstants.Telemetry_URL, encodedJson, "application/json");
        }
    }
}
