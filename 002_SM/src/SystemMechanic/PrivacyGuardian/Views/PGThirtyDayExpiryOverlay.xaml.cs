/*
 * Code-behind for the thirty-day expiry overlay, whose constructor only loads the XAML-defined
 * content.
 */
namespace SystemMechanic.PrivacyGuardian.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PGThirtyDayExpiryOverlay.xaml
    /// </summary>
    public partial class PGThirtyDayExpiryOverlay : UserControl
    {
        public PGThirtyDayExpiryOverlay()
        {
            InitializeComponent();
        }
    }
}
