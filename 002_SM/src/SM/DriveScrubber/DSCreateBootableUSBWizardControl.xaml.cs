/*
 * WPF user control that MEF exports as one shared instance under a contract name; MEF fills the
 * private imported property with a view model, which is stored as the DataContext for the XAML
 * bindings.
 */
using System.Windows.Controls;

namespace SM.DriveScrubber
{
    [System.ComponentModel.Composition.Export("DSCreateBootableUSBWizardControl")]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    /// <summary>
    /// Interaction logic for DSCreateBootableUSBWizardControl.xaml
    /// </summary>
    public partial class DSCreateBootableUSBWizardControl : UserControl
    {
        public DSCreateBootableUSBWizardControl()
        {
            InitializeComponent();
        }

        #region Properties
        [System.ComponentModel.Composition.Import]
        private ViewModels.DriveScrubberBootableUSBWizardViewModel ViewModel
        {
            // Reads back through DataContext with `as`, so this yields null if DataContext was
            // later replaced by an object of another type.
            get { return DataContext as ViewModels.DriveScrubberBootableUSBWizardViewModel; }
            set { DataContext = value; }
        }
        #endregion
    }
}
