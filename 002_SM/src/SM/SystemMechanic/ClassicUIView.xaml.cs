/*
 * Defines one shared MEF-exported view for the ClassicRegion region, bound to the imported
 * MainUserControlViewModel.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using talnenia.Infrastructure;

namespace SM.SystemMechanic
{
	/// <summary>
	/// Interaction logic for ClassicUIView.xaml
	/// </summary>

	[ViewExport(RegionName = "ClassicRegion")]
	[Export("ClassicUIView")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class ClassicUIView : UserControl
	{
		/// <summary>
		/// MEF fills this after the constructor runs, so bindings start without a DataContext.
		/// </summary>
		[Import]
		private MainUserControlViewModel ViewModel
		{
			get { return DataContext as MainUserControlViewModel; }
			set { DataContext = value; }
		}

		public ClassicUIView()
		{
			InitializeComponent();
		}
	}
}
