using System.Windows.Controls;

namespace SystemMechanic.Dashboard
{
	/// <summary>
	/// Interaction logic for FirstTimeUseInfo.xaml
	/// </summary>
	public partial class FirstTimeUseInfo : UserControl
	{
		/// <summary>
		/// Controls declared in the XAML stay null until InitializeComponent runs.
		/// </summary>
		public FirstTimeUseInfo()
		{
			InitializeComponent();
		}
	}
}
