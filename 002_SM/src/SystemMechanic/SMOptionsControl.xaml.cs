/*
 * A WPF options view, exported to MEF as one shared instance under a string contract; MEF hands it
 * the imported view model as its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SystemMechanic
{
	/// <summary>
	/// Interaction logic for SMOptionsControl
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export("SMOptionsControl")]
	public partial class SMOptionsControl : UserControl
	{
		public SMOptionsControl()
		{
			// Required to initialize variables
			this.InitializeComponent();
		}

		public void ProxyPassword_GotFocus(object sender, RoutedEventArgs e)
		{
			// Clear Padlock
			TextBox proxypassword = (TextBox)sender;
			proxypassword.Text = string.Empty;
		}
        /// <summary>
        /// The setter stores the import in DataContext for bindings; the getter returns null if
        /// DataContext holds another type.
        /// </summary>
        [Import]
        OptionsViewModel ViewModel
		{
			get { return DataContext as OptionsViewModel; }
			set { DataContext = value; }
		}
	}
}
