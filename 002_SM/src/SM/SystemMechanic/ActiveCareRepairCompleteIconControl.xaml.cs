using System.Windows.Controls;

namespace SM.SystemMechanic
{
	/// <summary>
	/// Interaction logic for ActiveCareRepairCompleteIconControl.xaml
	/// </summary>
	public partial class ActiveCareRepairCompleteIconControl : UserControl
	{
		/// <summary>
		/// Empty icon control; it only loads its XAML layout.
		/// </summary>
		public ActiveCareRepairCompleteIconControl()
		{
			this.InitializeComponent();
		}
	}
}
