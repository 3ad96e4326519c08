// Stand-in for the engine SDK's DriveScrubber tool (talnenia.SDKModels.DriveScrubberTool and its result), the
// managed side of the native engine that wipes drives and writes the bootable DriveScrubber USB drive, which is
// not available here. It looks at no drive and writes nothing to any drive: an analysis finds no USB drive and
// no boot image, and a repair reports only that it began and ended.
using System.Collections.Generic;

namespace talnenia.SDKModels
{
    /// <summary>Action numbers the tool reports in ActionEventArgs.Action.</summary>
    public static class DriveScrubberActionType
    {
        public const int Analyze = 0;
        internal const int Repair = 1;
    }

    public enum TWipeMethods
    {
    }

    public class USBDriveItem
    {
        public string Drive { get; set; }
    }

    public class DriveScrubberToolResult
    {
        public string BootImageSize { get; set; } = "";

        public bool LinuxBootImageAvailable { get; set; }

        public List<USBDriveItem> USBDrivesList { get; } = new List<USBDriveItem>();
    }

    public class DriveScrubberTool
    {
        public DriveScrubberTool(string actionKey)
        {
        }

        public event ToolResetCancelEventHandler OnResetCancel;
        public event ToolActionEventHandler OnActionBegin;
        public event ToolActionEventHandler OnActionEnd;
        public event ToolProgressEventHandler OnActionProgress;

        /// <summary>Finds no USB drive and no boot image.</summary>
        public object Analyze(bool showProgress)
        {
            OnActionBegin?.Invoke(this, new ActionEventArgs(DriveScrubberActionType.Analyze));
            var result = new DriveScrubberToolResult();
            OnActionEnd?.Invoke(this, new ActionEventArgs(DriveScrubberActionType.Analyze));
            return result;
        }

        /// <summary>Writes nothing to the drive: reports the repair's begin and end, with no progress made.</summary>
        public DriveScrubberToolResult PerformDriveScrubberRepair(string drive, bool wipeDrive, bool createBootableDrive, TWipeMethods wipeMethod, string imagePath, int passes, bool format)
        {
            OnActionBegin?.Invoke(this, new ActionEventArgs(DriveScrubberActionType.Repair));
            OnActionEnd?.Invoke(this, new ActionEventArgs(DriveScrubberActionType.Repair));
            return new DriveScrubberToolResult();
        }

        public void CancelAction(int timeoutMs)
        {
            OnResetCancel?.Invoke(this, new ToolCancelEventArg());
        }
    }
}
