namespace MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP
{
    /// <summary>
    /// Accessor of the obfuscated string table, which is not in the repository. It decodes nothing:
    /// each key is returned as given (the number as text).
    /// </summary>
    public static class PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB
    {
        public static string jaF3pdf1Vb(int key)
        {
            return key.ToString();
        }
    }
}
