/*
 * A WPF view exported to MEF under a contract name, with a new instance for each request; MEF
 * imports its view model through a private property that stores it as the DataContext, so the XAML
 * bindings resolve against it.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Media.Animation;


using SMCommon;

using SM.Tools.Wizards.ViewModels;


namespace SM.Tools.Wizards
{
    /// <summary>
    /// Interaction logic for NetBoosterControl.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("NetBoosterOptimizeView")]

    public partial class NetBoosterControl : UserControl
    {
        public NetBoosterControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF fills this import only after the constructor has run, so the DataContext is set
        /// after InitializeComponent.
        /// </summary>
        [Import]
        NetBoosterOptimizeViewModel ViewModel
        {
            get
            {
                // Yields null when the DataContext holds any other type.
                return DataContext as NetBoosterOptimizeViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
