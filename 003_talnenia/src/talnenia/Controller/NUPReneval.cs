using System;
using System.Text;

namespace talnenia.Controller
{
    /// <summary>
    /// Credentials of the NU+ renewal request: the product's PSN and serial number, sent as a Basic
    /// authorization value.
    /// </summary>
    public class NUPReneval
    {
        readonly string psn;
        readonly string serial;

        public NUPReneval(string psn, string serial)
        {
            this.psn = psn;
            this.serial = serial;
        }

        public string GenerateAuthorizationString()
        {
            return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(psn + ":" + serial));
        }
    }

    /// <summary>
    /// Body of the NU+ renewal request, serialized with Json.NET.
    /// </summary>
    public class NUPRenevalRequest
    {
        public NUPRenevalRequest(string psn)
        {
            PSN = psn;
        }

        public string PSN { get; set; }
    }
}
