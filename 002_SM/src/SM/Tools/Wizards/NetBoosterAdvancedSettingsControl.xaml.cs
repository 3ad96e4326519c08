using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SM.Tools.Wizards
{
    /// <summary>
    /// Interaction logic for NetBoosterAdvancedSettingsControl.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared), Export("NetTunerView")]
    public partial class NetBoosterAdvancedSettingsControl : UserControl
    {
        public NetBoosterAdvancedSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the DataContext for the NetTunerView object.
        /// </summary>
        [Import]
        private ViewModels.NetTunerViewModel ViewModel
        {
            // Returns null whenever the DataContext holds anything other than a NetTunerViewModel.
            get { return this.DataContext as ViewModels.NetTunerViewModel; }
            // MEF fills this import after construction, so the XAML bindings only resolve once it
            // sets the view model as the DataContext.
            set { this.DataContext = value; }
        }
    }
}
