/*
 * A WPF control exported through MEF as "AdvancedUninstallerView", created fresh for each import.
 * The AdvancedUninstallerViewModel that MEF injects is stored as its DataContext, which its
 * bindings read.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using SM.Tools.Wizards.ViewModels;

namespace SM.Tools.Wizards
{
    /// <summary>
    /// Interaction logic for AdvancedUninstallerControl.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("AdvancedUninstallerView")]
    public partial class AdvancedUninstallerControl : UserControl
    {
        public AdvancedUninstallerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Injection goes through the setter straight into DataContext, so no separate field holds
        /// the model. Reading back returns null whenever DataContext is not an
        /// AdvancedUninstallerViewModel.
        /// </summary>
        [Import]
        private AdvancedUninstallerViewModel MainViewModel
        {
            get { return this.DataContext as AdvancedUninstallerViewModel; }
            set { this.DataContext = value; }
        }
    }
}
