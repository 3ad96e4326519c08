using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using SM.Tools.Wizards.ViewModels;

namespace SM.Tools.Wizards
{
    /// <summary>
    /// Interaction logic for WizardParentView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("WizardParentView")]
    public partial class WizardParentView : UserControl
    {
        public WizardParentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this import after construction; the shared WizardParentViewModel, which the
        /// toolbox initialises for the chosen tool, becomes the DataContext of the view and of the
        /// header it hosts.
        /// </summary>
        [Import]
        private WizardParentViewModel ViewModel
        {
            get { return DataContext as WizardParentViewModel; }
            set { DataContext = value; }
        }
    }
}
