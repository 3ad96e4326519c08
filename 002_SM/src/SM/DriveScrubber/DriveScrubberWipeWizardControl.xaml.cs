/*
 * A single shared MEF export of the wipe wizard view, bound to its imported view model.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace SM.DriveScrubber
{
    [Export("DriveScrubberWipeWizardControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DriveScrubberWipeWizardControl : UserControl
    {
        public DriveScrubberWipeWizardControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// MEF sets this after the constructor and stores the view model as DataContext; reading it
        /// returns null if DataContext holds another type.
        /// </summary>
        [Import]
        private ViewModels.DriveScrubberWipeWizardViewModel ViewModel
        {
            get => this.DataContext as ViewModels.DriveScrubberWipeWizardViewModel;
            set => this.DataContext = value;
        }
    }
}
