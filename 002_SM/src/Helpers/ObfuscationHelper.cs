namespace Helpers
{
    /// <summary>
    /// The obfuscator's marker call in protected constructors. There is no protection layer here,
    /// so there is nothing to do.
    /// </summary>
    public static class ObfuscationHelper
    {
        public static void ObfuscationMethod()
        {
        }
    }
}
