using System.Runtime.InteropServices;

namespace SMCommon
{
    /// <summary>kernel32 calls of the command-line runs.</summary>
    public static class Win32
    {
        /// <summary>Gives the process a console window for its output.</summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool AllocConsole();
    }
}
