/*
 * Code-behind for a WPF user control whose constructor runs ModuleInitializer.Run before
 * InitializeComponent loads its XAML.
 */
using System.Runtime.CompilerServices;

namespace SystemMechanic
{
	public partial class TrialUnknownStatusControl : System.Windows.Controls.UserControl
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TrialUnknownStatusControl()
		{
			ModuleInitializer.Run();
			InitializeComponent();
		}
	}
}
