/*
 * Defines a WPF window exported through MEF as one shared instance, bound to a view model that
 * composition injects.
 */
using System.ComponentModel.Composition;
using System.Windows;


namespace SM.SystemMechanic
{
	/// <summary>
	/// Interaction logic for ActiveCareToaster.xaml
	/// </summary>
	[Export("ActiveCareToaster")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class ActiveCareToaster : Window
	{
		[Import]
		private ActiveCareToasterViewModel ViewModel
		{
			// Returns null if DataContext holds another type.
			get { return DataContext as ActiveCareToasterViewModel; }
			set { DataContext = value; }
		}
		public ActiveCareToaster()
		{
			this.InitializeComponent();
		}
	}
}
