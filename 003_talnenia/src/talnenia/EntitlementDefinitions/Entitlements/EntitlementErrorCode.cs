namespace talnenia.EntitlementDefinitions.Entitlements
{
    /// <summary>
    /// Result codes of the licence server's replies; 0 is success (Products reads errorCode == 0).
    /// </summary>
    public enum EntitlementErrorCode
    {
        NoError = 0,
        FetchFailed,
        InternalError,
        ModuleNotFound,
        NotFound,
        UnableToConnect,
        InvalidProductKey,
        ProductKeyExpired,
        ActivationKeyNotFound,
        GeneralOperationFailed,
        InvalidEmail,
        InvalidEmailFormat,
        InvalidKeyFormat,
        LicenseAbusedActionRequired,
        LicenseGenerationFailedInternalError,
        NoInternetConnection,
        SerialNumberInUseActivateLimitExceededOrLicenseDisabled
    }
}
