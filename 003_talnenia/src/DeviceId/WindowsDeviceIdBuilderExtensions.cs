// The Windows components of the DeviceId library (its DeviceId.Windows packages, which no registry
// serves here), written small: WMI and registry values added to a DeviceIdBuilder.
using System.Linq;
using System.Management;
using Microsoft.Win32;

namespace DeviceId
{
    public static class WindowsDeviceIdBuilderExtensions
    {
        public static DeviceIdBuilder AddProcessorId(this DeviceIdBuilder builder)
        {
            return builder.AddComponent("ProcessorId", new WmiComponent("Win32_Processor", "ProcessorId"));
        }

        public static DeviceIdBuilder AddMotherboardSerialNumber(this DeviceIdBuilder builder)
        {
            return builder.AddComponent("MotherboardSerialNumber", new WmiComponent("Win32_BaseBoard", "SerialNumber"));
        }

        public static DeviceIdBuilder AddSystemDriveSerialNumber(this DeviceIdBuilder builder)
        {
            return builder.AddComponent("SystemDriveSerialNumber", new WmiComponent("Win32_LogicalDisk WHERE DeviceID = '" + System.Environment.GetEnvironmentVariable("SystemDrive") + "'", "VolumeSerialNumber"));
        }

        public static DeviceIdBuilder AddSystemUUID(this DeviceIdBuilder builder)
        {
            return builder.AddComponent("SystemUUID", new WmiComponent("Win32_ComputerSystemProduct", "UUID"));
        }

        /// <summary>
        /// The value valueName of the registry key keyName (a full path starting with the hive name).
        /// </summary>
        public static DeviceIdBuilder AddRegistryValue(this DeviceIdBuilder builder, string name, string keyName, string valueName)
        {
            return builder.AddComponent(name, new RegistryValueComponent(keyName, valueName));
        }

        class WmiComponent : IDeviceIdComponent
        {
            readonly string wmiClass;
            readonly string property;

            public WmiComponent(string wmiClass, string property)
            {
                this.wmiClass = wmiClass;
                this.property = property;
            }

            public string GetValue()
            {
                using (var searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
                {
                    return string.Join(",", searcher.Get().Cast<ManagementBaseObject>().Select(o => o[property]?.ToString()).Where(v => !string.IsNullOrEmpty(v)));
                }
            }
        }

        class RegistryValueComponent : IDeviceIdComponent
        {
            readonly string keyName;
            readonly string valueName;

            public RegistryValueComponent(string keyName, string valueName)
            {
                this.keyName = keyName;
                this.valueName = valueName;
            }

            public string GetValue()
            {
                return Registry.GetValue(keyName, valueName, null)?.ToString();
            }
        }
    }
}
