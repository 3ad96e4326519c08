using System.Windows.Controls;

namespace SM.SystemMechanic
{
	/// <summary>
	/// Interaction logic for GearWatermarkIconControl.xaml
	/// </summary>
	public partial class GearWatermarkIconControl : UserControl
	{
		/// <summary>
		/// Empty watermark control; it only loads its XAML layout.
		/// </summary>
		public GearWatermarkIconControl()
		{
			this.InitializeComponent();
		}
	}
}
