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
            string first = Utils.GetMACAddress();
            Assert.False(string.IsNullOrEmpty(first));
            Assert.Equal(first, Utils.GetMACAddress());

            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = hklm.OpenSubKey(ApplicationConstants.AppRegistryRootPath))
            {
                Assert.Equal(first, key?.GetValue(ResourceUtil.RegKey_MID));
            }
        }
    }
}
