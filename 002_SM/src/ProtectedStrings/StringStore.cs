namespace ProtectedStrings
{
    /// <summary>
    /// The obfuscator's protected string store. The strings are hidden and are not decoded here: each
    /// is returned as its key, the number as text.
    /// </summary>
    public static class StringStore
    {
        public static string Get(int key)
        {
            return key.ToString();
        }
    }
}
