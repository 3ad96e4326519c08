/*
 * Code-behind for a XAML user control whose constructor only loads its markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace SystemMechanic.Dashboard
{
	/// <summary>
	/// Interaction logic for DisplaySummaryHPTActionOverlayControl.xaml
	/// </summary>
	public partial class DisplaySummaryHPTActionOverlayControl : UserControl
	{
		public DisplaySummaryHPTActionOverlayControl()
		{
			InitializeComponent();
		}
	}
}
