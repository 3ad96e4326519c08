using System;

namespace Branding
{
    /// <summary>
    /// The brand the bootstrap installs when no /EIPI or /EIECI argument replaces its ids: the
    /// application's own default product, with the same fallback ids as
    /// talnenia.Controller.EntitlementController.ProductId and ECommId.
    /// </summary>
    public static class BrandingControl
    {
        public static InstallerCommon.Brand Initialize()
        {
            return new InstallerCommon.Brand
            {
                ProductID = MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(7816),
                EcommID = talnenia.Common.ApplicationConstants.NUPECommId.ToUpper(),
                ShortName = talnenia.Common.CommonConstants.NUPProductTitle
            };
        }
    }
}
