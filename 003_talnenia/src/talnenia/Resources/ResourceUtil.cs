namespace talnenia.Resources
{
    /// <summary>
    /// WMI queries and property names, registry names and log texts used by Utils.
    /// </summary>
    public static class ResourceUtil
    {
        // Labels of Utils.ByteFormat, index for index: PB, TB, GB, MB, KB, plural bytes, one byte.
        public static string[] ByteStringFormats = { "PB", "TB", "GB", "MB", "KB", "Bytes", "Byte" };

        /// <summary>
        /// These are public static fields, not const or readonly, so any code can reassign them for
        /// the whole process.
        /// </summary>
        public static string RegKey_Root = "HKEY_LOCAL_MACHINE";
        public static string RegKey_MID = "MID";
        public static string RegValue_RegkeyDeviceID = "RegistryDeviceID";
        // Placeholder password (redacted, like the other placeholders in the code).
        public static string Hints_Password = "HINTS_PASSWORD_PLACEHOLDER";
        public static string FetchDeviceID = "Failed to fetch the device ID";
        public static string ExecInfo = "Network adapters: ";

        /// <summary>
        /// Each WMI query selects every property; the names after it are the properties read from
        /// its results.
        /// </summary>
        public static string WmI_PersonalComputerProcessor = "SELECT * FROM Win32_Processor";
        public static string CPU_Name = "Name";
        public static string CPU_Manufacturer = "Manufacturer";
        /// <summary>
        /// MaxClockSpeed is reported in MHz, and the L2 and L3 cache sizes in kilobytes.
        /// </summary>
        public static string CPU_ClockSpeed = "MaxClockSpeed";
        public static string CPU_NumberOfLogicalProcessors = "NumberOfLogicalProcessors";
        public static string CPU_NumberOfCores = "NumberOfCores";
        public static string CPU_DataWidth = "DataWidth";
        public static string CPU_L2CacheSize = "L2CacheSize";
        public static string CPU_L3CacheSize = "L3CacheSize";
        public static string CPU_L2CacheSpeed = "L2CacheSpeed";

        public static string WmI_GPU = "SELECT * FROM Win32_VideoController";
        public static string GPU_Mfr = "AdapterCompatibility";
        public static string GPU_Name = "Name";
        /// <summary>
        /// Holds the refresh-rate property name, not a clock value.
        /// </summary>
        public static string GPU_ClockSpeed = "CurrentRefreshRate";
        public static string GPU_Resolution = "VideoModeDescription";

        public static string WmI_Disk = "SELECT * FROM Win32_DiskDrive";
        public static string Disk_Mfr = "Manufacturer";
        public static string Disk_Name = "Model";
        /// <summary>
        /// Size of Win32_DiskDrive is in bytes.
        /// </summary>
        public static string Disk_Capacity = "Size";

        public static string WmI_WEI = "SELECT * FROM Win32_WinSAT";
        public static string WEI_SystemScore = "WinSPRLevel";
        public static string WEI_CPUScore = "CPUScore";
        public static string WEI_MemoryScore = "MemoryScore";
        /// <summary>
        /// Display reads GraphicsScore, and Graphics reads D3DScore.
        /// </summary>
        public static string WEI_DisplayScore = "GraphicsScore";
        public static string WEI_GraphicsScore = "D3DScore";
        public static string WEI_HardDriveScore = "HardDriveScore";

        public static string WmI_PCDevice = "SELECT * FROM Win32_BIOS";
        public static string BIOS_Mfr = "Manufacturer";
        public static string BIOS_Name = "Name";
        public static string BIOS_Version = "Version";
        public static string BIOS_SerialNumber = "SerialNumber";

        public static string WmI_OperatingSystem = "SELECT * FROM Win32_OperatingSystem";
        public static string OS_Mfr = "OSManufacturer";
        public static string OS_MfrValue = "Manufacturer";
        public static string OS_Version = "Version";
        public static string OS_ServicePack = "CSDVersion";
        public static string OS_Name = "Caption";
        /// <summary>
        /// Win32_OperatingSystem reports these memory sizes in kilobytes; for example, 16 GB shows
        /// as 16,777,216.
        /// </summary>
        public static string OS_RAM = "TotalVisibleMemorySize";
        public static string OS_AvailableMemory = "AvailableMemory";
        public static string Memory_FreeSpaceInKB = "FreePhysicalMemory";
        public static string OS_TotalVirtualMemory = "TotalVirtualMemorySize";
        public static string OS_AvailableVirtualMemory = "FreeVirtualMemory";
        public static string OS_TotalPageFileSpace = "SizeStoredInPagingFiles";
        public static string OS_AvailablePageFileSpace = "FreeSpaceInPagingFiles";
        public static string OS_Architecture = "OSArchitecture";
    }
}
