// Stand-in for the separate activation program (the activation/about bridge, not part of this
// repository; it raises the licensing event that EntitlementController waits on): the mode flags
// the app sets before asking it to open, and RunMode, which opens nothing here.
namespace talnenia.Infrastructure
{
    /// <summary>
    /// The mode the activation/about bridge is asked to open in. The screen it opens is not part
    /// of this repository; RunMode reads the flags set before it and opens nothing.
    /// </summary>
    public static class ABridgeMode
    {
        public static bool ShowAboutScreen { get; set; }

        public static bool ShowActivationScreen { get; set; }

        public static bool IsFree { get; set; }

        public static void RunMode()
        {
        }
    }
}
