namespace talnenia.Common
{
    /// <summary>
    /// Accessor of the hidden string table, which is not in the repository. It decodes nothing: each
    /// key is returned as given (the number as text).
    /// </summary>
    public static class StringUtil
    {
        public static string GetString(int key)
        {
            return key.ToString();
        }
    }
}
