namespace SystemMechanic
{
    public static class AppInfoConstants
    {
        /// <summary>Registry value (under ApplicationConstants.AppRegistryRootPath, HKLM) holding a licence waiting to be activated at start.</summary>
        public const string AppLicenseFile = "AppLicenseFile";
    }
}
