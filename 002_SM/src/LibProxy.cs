/// <summary>
/// The obfuscator's string table accessor. The table is hidden and is not decoded here: each string
/// is returned as its key, the number as text, so a writer and a reader of the same key agree.
/// </summary>
public static class LibProxy
{
    public static string JaF3pdf1Vb(int key)
    {
        return key.ToString();
    }
}
