// Stand-in for the engine SDK's security information tool (talnenia.SDKModels.SecurityInfoTool),
// whose native part is not rebuilt. It reports what the machine holds: the Windows Firewall state
// from the registry values that Windows keeps for it, and the firewalls that Windows Security
// Center lists. Enable/Disable ask Windows (netsh) to switch its firewall, then read it again.
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using Microsoft.Win32;

namespace talnenia.SDKModels
{
    public class SecurityInfoTool
    {
        const string StandardProfileKey = @"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\StandardProfile";
        const string DomainPolicyKey = @"SOFTWARE\Policies\Microsoft\WindowsFirewall\DomainProfile";

        public SecurityInfoTool(string actionName)
        {
        }

        public object Analyze(bool showProgress)
        {
            var result = new SecurityInfoToolResult();
            result.WindowsFwEnabled = ReadEnableFirewall(StandardProfileKey);
            result.WindowsFwUseDomainPolicy = ReadEnableFirewall(DomainPolicyKey);
            try
            {
                ReadSecurityCenterFirewalls(result.FWList);
            }
            catch
            {
                // No Security Center here: no other firewall is known.
            }
            return result;
        }

        public SecurityInfoToolResult EnableWindowsFirewall()
        {
            return SetWindowsFirewall("on");
        }

        public SecurityInfoToolResult DisableWindowsFirewall()
        {
            return SetWindowsFirewall("off");
        }

        SecurityInfoToolResult SetWindowsFirewall(string state)
        {
            try
            {
                using (var netsh = Process.Start(new ProcessStartInfo("netsh", "advfirewall set allprofiles state " + state) { UseShellExecute = false, CreateNoWindow = true }))
                    netsh.WaitForExit();
            }
            catch
            {
                // No netsh here: nothing is switched.
            }
            return (SecurityInfoToolResult)Analyze(false);
        }

        static void ReadSecurityCenterFirewalls(List<FirewallInfo> list)
        {
            // productState bits 12-13 hold the on/off state (0x1000 = on).
            using (var searcher = new ManagementObjectSearcher(@"root\SecurityCenter2", "SELECT productState FROM FirewallProduct"))
            {
                foreach (ManagementObject product in searcher.Get())
                    list.Add(new FirewallInfo { Enabled = ((uint)product["productState"] & 0x3000) == 0x1000 });
            }
        }

        static bool ReadEnableFirewall(string keyPath)
        {
            using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(keyPath))
            {
                object value = key?.GetValue("EnableFirewall");
                return value is int && (int)value == 1;
            }
        }
    }

    public class SecurityInfoToolResult
    {
        public SecurityInfoToolResult()
        {
            FWList = new List<FirewallInfo>();
        }

        /// <summary>Firewalls that Windows Security Center lists.</summary>
        public List<FirewallInfo> FWList { get; set; }

        public bool WindowsFwEnabled { get; set; }

        public bool WindowsFwUseDomainPolicy { get; set; }
    }

    public class FirewallInfo
    {
        public bool Enabled { get; set; }
    }
}
