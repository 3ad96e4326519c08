namespace SMCommon
{
    /// <summary>
    /// Accessor of the hidden string table, which is not in the repository. It decodes nothing: each
    /// key is returned as given, so writers and readers through it still agree.
    /// </summary>
    public static class StringDecoder
    {
        public static string Decode(string key)
        {
            return key;
        }
    }
}
