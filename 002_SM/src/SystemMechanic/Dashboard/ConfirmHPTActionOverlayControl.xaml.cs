using System.Windows.Controls;

namespace SystemMechanic.Dashboard
{
	/// <summary>
	/// Interaction logic for ConfirmHPTActionOverlayControl.xaml
	/// </summary>
	public partial class ConfirmHPTActionOverlayControl : UserControl
	{
		/// <summary>
		/// Named buttons and checkbox are reachable only after InitializeComponent loads the XAML.
		/// </summary>
		public ConfirmHPTActionOverlayControl()
		{
			InitializeComponent();
		}
	}
}
