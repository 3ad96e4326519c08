using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Logging;
using Newtonsoft.Json.Linq;
using talnenia.Controller;
using talnenia.EntitlementDefinitions;
using Xunit;
using Logging = talnenia.Common.Logging;

namespace tests.Talnenia
{
    [Collection("Talnenia")]
    public class TelemetryTests
    {
        /// <summary>
        /// Collects logged messages; the lock guards the list against logging from other threads.
        /// </summary>
        class ListLogger : ILoggerFacade
        {
            public readonly List<string> Lines = new List<string>();

            public void Log(string message, Category category, Priority priority)
            {
                lock (Lines) Lines.Add(message);
            }
        }

        [Fact]
        public void InstallEventIsEncodedAndTheSendFailsWithoutServer()
        {
            var logger = new ListLogger();
            // Global logger; set back to null in finally so later tests do not log into this list.
            Logging.Logger = logger;
            try
            {
                TelemetryController.installEvent.InstallLocation = @"C:\Program Files\App";
                TelemetryController.installEvent.Version = "1.2.3";
                TelemetryController.installEvent.InstallType = InstallType.Install;

                // No server answers, so the post fails and the failure is logged together with its
                // data.
                TelemetryController.SendTelemetryData();
            }
            finally
            {
                Logging.Logger = null;
            }

            // The failed post logs what it tried to send: the encoded payload.
            string line = logger.Lines.First(l => l.StartsWith("Exception from " + talnenia.Common.BackendConstants.Telemetry_URL));
            // The payload is everything after ", data: " in the log line.
            string data = line.Substring(line.IndexOf(", data: ") + ", data: ".Length);
            // The payload is encoded, so it must not start as raw JSON.
            Assert.False(data.TrimStart().StartsWith("{"));

            // Decoding recovers the JSON with the install event fields set above.
            JObject payload = JObject.Parse(LockBoxFactoryV3.DecodeString(data));
            // The MachineGuid field carries the MAC address value.
            Assert.Equal(Utils.GetMACAddress(), (string)payload["MachineGuid"]);
            Assert.Equal(@"C:\Program Files\App", (string)payload["InstallEvent"]["InstallLocation"]);
            Assert.Equal("1.2.3", (string)payload["InstallEvent"]["Version"]);
            Assert.Equal((int)InstallType.Install, (int)payload["InstallEvent"]["InstallType"]);
        }
    }
}
