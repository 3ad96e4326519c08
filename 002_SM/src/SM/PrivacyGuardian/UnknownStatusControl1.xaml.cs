/*
 * Code-behind for an unknown-status control that only loads its markup.
 */
namespace SM.PrivacyGuardian
{
    public partial class PGUnknownStatusControl1
    {
        public PGUnknownStatusControl1()
        {
            this.InitializeComponent();
        }
    }
}
