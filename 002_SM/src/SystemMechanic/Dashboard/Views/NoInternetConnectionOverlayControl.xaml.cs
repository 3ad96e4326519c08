using System.Windows.Controls;

namespace SystemMechanic.Dashboard.Views
{
    public partial class NoInternetConnectionOverlayControl : UserControl
    {
        public NoInternetConnectionOverlayControl()
        {
            InitializeComponent();
        }
    }
}
