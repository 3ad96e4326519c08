// Stand-in for the LiveBoost native governor (SM.LiveBoost.SafeNativeMethods: the product's P/Invoke layer over
// its governor DLL, which does not exist here). The switches and the engaged profile are kept in this process;
// the governor's counters, metrics and profile lists are not available, so those calls leave what they are
// given as it is. GlobalMemoryStatusEx is the real Windows kernel32 call.
using System;
using System.Runtime.InteropServices;

namespace SM.LiveBoost
{
    public static class SafeNativeMethods
    {
        private static readonly object sync = new object();
        private static bool proBalanceEnabled;
        private static bool memMechanicEnabled;
        private static bool energyBoosterEnabled;
        private static string energyBoosterProfile = "";

        public static bool IsProBalanceEnabled() { lock (sync) return proBalanceEnabled; }

        public static bool IsMemMechanicEnabled() { lock (sync) return memMechanicEnabled; }

        public static bool IsEnergyBoosterEnabled() { lock (sync) return energyBoosterEnabled; }

        public static void SetProBalanceEnabled(bool enabled) { lock (sync) proBalanceEnabled = enabled; }

        public static void SetMemMechanicEnabled(bool enabled) { lock (sync) memMechanicEnabled = enabled; }

        public static bool SetEnergyBoosterEnabled(bool enabled)
        {
            lock (sync)
                energyBoosterEnabled = enabled;
            return true;
        }

        /// <summary>The energy saver is the governor's, which is not here, and nothing reads it back: nothing is kept.</summary>
        public static void SetEnergySaverEnabled(bool enabled) { }

        public static void SetEnergySaverIdleTimeoutMS(int timeout) { }

        public static void EngageEnergyBoosterProfile(string profile) { lock (sync) energyBoosterProfile = profile ?? ""; }

        public static void DisengageEnergyBoosterProfile() { lock (sync) energyBoosterProfile = ""; }

        /// <summary>Writes the engaged profile into the caller's buffer, as the native call does.</summary>
        public static void GetCurrentEnergyBoosterProfile(string buffer, int length)
        {
            string profile;
            lock (sync)
                profile = energyBoosterProfile;
            WriteToBuffer(buffer, length, profile);
        }

        /// <summary>The system power scheme comes from the governor, which is not here: the buffer is left as given.</summary>
        public static void GetCurrentPowerProfileName(string buffer, int length)
        {
        }

        /// <summary>The idle profile comes from the governor, which is not here: the buffer is left as given.</summary>
        public static void GetEnergySaverIdlePowerProfile(string buffer, int length)
        {
        }

        /// <summary>The governor's profile list is not here: no profile information, length 0.</summary>
        public static int GetEnergyBoosterProfileInfo(bool includeProcesses, string buffer, int length)
        {
            return 0;
        }

        /// <summary>CPU counters come from the governor, which is not here: the values are left as given.</summary>
        public static void RetrieveCPUCountersEx(uint processorGroup, uint processorIndex, ref uint maxMHz, ref uint currentMHz, ref uint usage, ref bool isParked)
        {
        }

        public static void get_GvrCounters_MemMech_TotalMegabytesToday(ref ulong megabytes)
        {
        }

        public static void get_GvrCounters_ProBalance_TotalRestraints(ref ulong restraints)
        {
        }

        public static void GetLastSystemMetrics(ref int responsiveness, ref int memoryLoad, ref int other, ref System.Runtime.InteropServices.ComTypes.FILETIME time)
        {
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;

            public MEMORYSTATUSEX()
            {
                dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GlobalMemoryStatusEx([In, Out] MEMORYSTATUSEX lpBuffer);

        /// <summary>Copies the text into the caller's '\0' filled string, at most length - 1 characters.</summary>
        private static void WriteToBuffer(string buffer, int length, string text)
        {
            if (buffer == null)
                return;
            int count = Math.Min(text.Length, Math.Min(length, buffer.Length) - 1);
            if (count <= 0)
                return;
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                Marshal.Copy(text.ToCharArray(0, count), 0, handle.AddrOfPinnedObject(), count);
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
