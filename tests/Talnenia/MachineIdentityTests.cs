using Microsoft.Win32;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Resources;
using Xunit;

namespace tests.Talnenia
{
    [Collection("Talnenia")]
    public class MachineIdentityTests
    {
        [Fact]
        public void MacAddressIsStableAndCached()
        {
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                // Another run may have cached it already: start from an empty cache.
                using (var key = hklm.CreateSubKey(ApplicationConstants.AppRegistryRootPath))
                    key.DeleteValue(ResourceUtil.RegKey_MID, false);

                // The first call works out the address and caches it under RegKey_MID.
                string first = Utils.GetMACAddress();
                Assert.False(string.IsNullOrEmpty(first));
                using (var key = hklm.OpenSubKey(ApplicationConstants.AppRegistryRootPath))
                    Assert.Equal(first, key?.GetValue(ResourceUtil.RegKey_MID));
                // A second call must return the same value as the cached one.
                Assert.Equal(first, Utils.GetMACAddress());
            }
        }
    }
}
