namespace SystemMechanic
{
    /// <summary>
    /// Accessor of the dashboard's hidden strings. Nothing is decoded here: each call returns its
    /// key as given (the number as text).
    /// </summary>
    public static class EncryptedStrings
    {
        public static string Get(int key)
        {
            return key.ToString();
        }
    }
}
