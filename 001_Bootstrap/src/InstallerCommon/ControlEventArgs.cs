using System;

namespace InstallerCommon
{
    /// <summary>
    /// A progress or log message from the installer engine. DebugLevel decides whether the
    /// bootstrap log takes it (6 and up); Complete marks the last message of an operation.
    /// </summary>
    public class ControlEventArgs : EventArgs
    {
        public String Text { get; private set; }
        public int Progress { get; private set; }
        public int DebugLevel { get; private set; }
        public Boolean Complete { get; private set; }

        public ControlEventArgs(String text, int progress, int debugLevel, Boolean complete)
        {
            Text = text;
            Progress = progress;
            DebugLevel = debugLevel;
            Complete = complete;
        }
    }
}
