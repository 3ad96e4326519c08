// Stand-in for the engine SDK's security information tool (talnenia.SDKModels.SecurityInfoTool),
// whose native part is not rebuilt. It looks at nothing on the machine and switches nothing: it
// keeps the Windows Firewall state it is told (Enable/Disable) for this process and reports that
// back. No other firewall and no domain policy is known to it.
using System.Collections.Generic;

namespace talnenia.SDKModels
{
    public class SecurityInfoTool
    {
        static bool windowsFwEnabled;

        public SecurityInfoTool(string actionName)
        {
        }

        public object Analyze(bool showProgress)
        {
            return new SecurityInfoToolResult { WindowsFwEnabled = windowsFwEnabled };
        }

        public SecurityInfoToolResult EnableWindowsFirewall()
        {
            windowsFwEnabled = true;
            return (SecurityInfoToolResult)Analyze(false);
        }

        public SecurityInfoToolResult DisableWindowsFirewall()
        {
            windowsFwEnabled = false;
            return (SecurityInfoToolResult)Analyze(false);
        }
    }

    public class SecurityInfoToolResult
    {
        public List<FirewallInfo> FWList { get; } = new List<FirewallInfo>();

        public bool WindowsFwEnabled { get; set; }

        public bool WindowsFwUseDomainPolicy { get; set; }
    }

    public class FirewallInfo
    {
        public bool Enabled { get; set; }
    }
}
