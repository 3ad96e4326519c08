namespace talnenia.Infrastructure
{
    /// <summary>Names of the modules a screen opens by name.</summary>
    public static class ModuleName
    {
        public const string OPTIONS_MODULE_NAME = AppContext.ViewIds.OPTIONS;
    }
}
