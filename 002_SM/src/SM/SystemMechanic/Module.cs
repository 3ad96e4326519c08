namespace SM.SystemMechanic
{
    /// <summary>
    /// Hidden string accessor of this folder's obfuscated code. Nothing is decoded: each call
    /// returns its key as given (the number as text).
    /// </summary>
    public static class Module
    {
        public static string IndexRef(int key)
        {
            return key.ToString();
        }
    }
}
