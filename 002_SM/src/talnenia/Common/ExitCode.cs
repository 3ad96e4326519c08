namespace talnenia.Common
{
    /// <summary>Process exit codes the application quits with.</summary>
    public static class ExitCode
    {
        public const int Normal = 0;
        public const int LicenseFailure = 1;
        public const int OfflineTrialExpired = 2;
    }
}
