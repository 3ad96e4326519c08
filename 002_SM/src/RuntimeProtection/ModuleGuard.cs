namespace RuntimeProtection
{
    /// <summary>
    /// The obfuscator's start-up hook for a protected module. There is no protection layer here, so
    /// there is nothing to set up.
    /// </summary>
    public static class ModuleGuard
    {
        public static void Initialize()
        {
        }
    }
}
