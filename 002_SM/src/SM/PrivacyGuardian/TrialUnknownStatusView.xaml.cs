/*
 * Code-behind for the trial unknown-status view, which only loads its XAML.
 */
namespace SM.PrivacyGuardian
{
    public partial class PGTrialUnknownStatusControl
    {
        public PGTrialUnknownStatusControl()
        {
            this.InitializeComponent();
        }
    }
}
