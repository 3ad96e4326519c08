/*
 * A WPF user control that MEF exports to the main region as a new instance for each import, with
 * its view model as the data context.
 */
using System.ComponentModel.Composition;
using talnenia.Infrastructure;
using SystemMechanic.EnergyBooster.ViewModels;
using System.Windows.Controls;


namespace SM.EnergyBooster.Views
{
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export("EnergyBoosterView")]
	[ViewExport(RegionName = "MainRegion")]
	public partial class EnergyBoosterControl : UserControl
	{
		/// <summary>
		/// MEF sets this property after the constructor runs, so the view model becomes the
		/// DataContext; the getter yields null for any other type.
		/// </summary>
		[Import]
		EnergyBoosterViewModel Model
		{
			get { return DataContext as EnergyBoosterViewModel; }
			set { DataContext = value; }
		}

		public EnergyBoosterControl()
		{
			InitializeComponent();
		}
	}
}
