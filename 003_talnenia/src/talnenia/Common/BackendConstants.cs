namespace talnenia.Common
{
    /// <summary>
    /// Server endpoints. No host is configured, so these relative paths reach no server and every
    /// request fails, as the licence paths do.
    /// </summary>
    public static class BackendConstants
    {
        public static string Telemetry_URL = "/telemetry/v1/event";
        public static int TelemetryProtocolVersion = 1;
        // {0} is the commerce id.
        public static string GDPR_URL = "/gdpr/v1/{0}";
        // The DriveScrubber boot image the bootable USB drive is made from.
        public static string DS_LinuxISO_URL = "/drivescrubber/v1/linux.iso";
    }
}
