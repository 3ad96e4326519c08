// Stand-in for the engine SDK's AcceleWrite tool (talnenia.SDKModels.AcceleWriteTool), the managed side of the
// AcceleWrite file-system filter driver, which is not available here. Its status knows nothing (no counters, no
// drives, driver state unknown), and enabling or disabling it changes nothing.
using System.Collections.Generic;

namespace talnenia.SDKModels
{
    public class AcceleWriteItem
    {
        public bool? IsSystemDrive { get; set; }

        public bool? Enabled { get; set; }
    }

    public class AcceleWriteToolResult
    {
        public long? FragmentsPreventedSinceReset { get; set; }

        public long? FragmentsPreventedSinceInstall { get; set; }

        public bool? IsDriverInstalled { get; set; }

        public List<AcceleWriteItem> Items { get; } = new List<AcceleWriteItem>();
    }

    public class AcceleWriteTool
    {
        public AcceleWriteTool(string actionKey)
        {
        }

        public AcceleWriteToolResult GetStatus()
        {
            return new AcceleWriteToolResult();
        }

        public void Enable()
        {
        }

        public void Disable()
        {
        }
    }
}
