using System.Windows;
using System.Windows.Controls;

namespace SM.Tools
{
    /// <summary>
    /// Interaction logic for WizardHeaderControl.xaml
    /// </summary>
    public partial class WizardHeaderControl : UserControl
    {
        /// <summary>
        /// The header has no code-behind logic; the XAML stacks all four state panels in one grid.
        /// </summary>
        public WizardHeaderControl()
        {
            InitializeComponent();
        }
    }
}
