using talnenia.Controller;
using talnenia.EntitlementDefinitions.Entitlements;
using Xunit;

namespace tests.Talnenia
{
    /// <summary>
    /// With no stored products, no bundled entitlements and no licence server, nothing licenses the
    /// application: Initialize fails and activation stores no product.
    /// </summary>
    [Collection("Talnenia")]
    public class LicenceTests
    {
        [Fact]
        public void NoProductsAndNoServerKeepTheGateClosed()
        {
            Assert.False(EntitlementController.Initialize(true));
            Assert.Empty(EntitlementController.Products);
            Assert.Null(EntitlementController.ActiveProduct);
            Assert.False(EntitlementController.SystemMechanic.IsAvailable);
            Assert.False(EntitlementController.Repair);

            // With no product the call does not return: its telemetry step ends in an exception
            // (the default product id is a hidden string, not a GUID). The licence call has failed
            // before that, and the activation record says so.
            Record.Exception(() => EntitlementController.ActivateLicense("AAAA-BBBB-CCCC-DDDD"));
            Assert.Equal(ActivationResult.Failed, TelemetryController.activationEvent.ActivationResult);
            Assert.NotEqual(EntitlementErrorCode.NoError, TelemetryController.activationEvent.ErrorCode);
            Assert.Empty(EntitlementController.Products);
            Assert.Null(EntitlementController.ActiveProduct);
            // Nothing was stored for the next start either.
            Assert.False(EntitlementController.Initialize2());
        }
    }
}
