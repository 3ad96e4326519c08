using System.Windows.Controls;

namespace SM.SystemMechanic
{
	/// <summary>
	/// Interaction logic for talneniaSMTitleImageControl.xaml
	/// </summary>
	public partial class talneniaSMTitleImageControl : UserControl
	{
		/// <summary>
		/// Empty title art control; it only loads its XAML layout.
		/// </summary>
		public talneniaSMTitleImageControl()
		{
			this.InitializeComponent();
		}
	}
}
