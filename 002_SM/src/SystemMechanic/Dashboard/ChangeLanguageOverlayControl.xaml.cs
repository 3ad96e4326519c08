using System.Windows.Controls;

namespace SystemMechanic.Dashboard
{
	/// <summary>
	/// Interaction logic for ChangeLanguageOverlayControl.xaml
	/// </summary>
	public partial class ChangeLanguageOverlayControl : UserControl
	{
		/// <summary>
		/// Names in the XAML exist as fields only after InitializeComponent has run.
		/// </summary>
		public ChangeLanguageOverlayControl()
		{
			InitializeComponent();
		}
	}
}
