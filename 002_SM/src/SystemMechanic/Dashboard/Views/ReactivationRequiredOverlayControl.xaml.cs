using System.Windows.Controls;

namespace SystemMechanic.Dashboard.Views
{
    public partial class ReactivationRequiredOverlayControl : UserControl
    {
        public ReactivationRequiredOverlayControl()
        {
            InitializeComponent();
        }
    }
}
