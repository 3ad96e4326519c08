// Stand-in for the engine SDK's Privacy Shield tool (talnenia.SDKModels.PrivacyShieldTool): its protection
// status, as the Privacy Guardian screens read it from ToolData.PrivacyShieldStatus. The tool's other members
// stand in another piece of this partial class.
namespace talnenia.SDKModels
{
    public partial class PrivacyShieldTool
    {
        public enum Status
        {
            NeedsReview,
            PartialProtection,
            FullProtection
        }
    }
}
