namespace SystemMechanic
{
    /// <summary>
    /// Accessor of the application's hidden strings. Nothing is decoded here: each call returns
    /// its key as given (the number as text), so a writer and a reader of the same key agree.
    /// </summary>
    public static class EncodedStrings
    {
        public static string Get(int key)
        {
            return key.ToString();
        }
    }

    /// <summary>Hidden string lookup under an obfuscated name; like EncodedStrings, it returns its key as text.</summary>
    public static class MethodHelper
    {
        public static string TrimTrailingZeros(int key)
        {
            return key.ToString();
        }
    }
}
