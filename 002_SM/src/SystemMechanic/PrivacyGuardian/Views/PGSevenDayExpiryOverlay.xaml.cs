/*
 * Code-behind for the seven-day expiry overlay, whose constructor only loads the XAML-defined
 * content.
 */
namespace SystemMechanic.PrivacyGuardian.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PGSevenDayExpiryOverlay.xaml
    /// </summary>
    public partial class PGSevenDayExpiryOverlay : UserControl
    {
        public PGSevenDayExpiryOverlay()
        {
            InitializeComponent();
        }
    }
}
