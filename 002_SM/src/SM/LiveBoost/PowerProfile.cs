using System.Collections.Generic;
using System.Windows;

namespace SM.LiveBoost
{
    /// <summary>
    /// One PowerSense profile as listed by the governor: its names, the processes that engage it, and
    /// how the list shows it (details shown or not, bold when active, status text).
    /// </summary>
    public class PowerProfile
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public List<string> ProcessList { get; set; }

        public Visibility DetailVisibility { get; set; }

        public FontWeight IsSelected { get; set; }

        public string Status { get; set; }
    }
}
