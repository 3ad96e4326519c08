namespace SystemMechanic
{
    /// <summary>Obfuscator start hook that the controls call; it has nothing to set up.</summary>
    public static class ModuleInitializer
    {
        public static void Run()
        {
        }
    }
}
