/*
 * A WPF user control that MEF exports under a named contract and creates anew for each import,
 * with its injected view model serving as the DataContext.
 */
using System.ComponentModel.Composition;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SM.Tools.Wizards.ViewModels;

namespace SM.Tools.Wizards
{
    /// <summary>
    ///   Interaction logic for NetBoosterRestoreControl.xaml
    /// </summary>
    [Export("NetBoosterRestoreView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NetBoosterRestoreControl : UserControl
    {
        /// <summary>
        ///   Constructor
        /// </summary>
        public NetBoosterRestoreControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this private property after construction, so the imported view model becomes
        /// the DataContext for the XAML bindings.
        /// </summary>
        [Import]
        private NetBoosterRestoreViewModel ViewModel
        {
            // Gives null when the DataContext is of another type.
            get { return DataContext as NetBoosterRestoreViewModel; }
            set { DataContext = value; }
        }
    }
}
