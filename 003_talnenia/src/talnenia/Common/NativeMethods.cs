using System;
using System.Runtime.InteropServices;
using System.Text;

namespace talnenia.Common
{
    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder buf, int size, string path);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        internal static extern int GetPrivateProfileString(IntPtr section, string key, string def, byte[] buf, int size, string path);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        internal static extern int GetPrivateProfileString(string section, IntPtr key, string def, byte[] buf, int size, string path);
    }
}
