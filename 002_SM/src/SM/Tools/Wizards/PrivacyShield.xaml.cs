/*
 * WPF control exported to MEF under a contract name, with a new instance for each import; the
 * imported view model becomes its DataContext for XAML bindings.
 */
#pragma warning disable

using System.Windows.Controls;
using System.ComponentModel.Composition;
using SM.Tools.Wizards.ViewModels;

namespace SM.Tools.Wizards
{
    [Export("PrivacyShieldView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PrivacyShieldControl : UserControl
    {

        public PrivacyShieldControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF fills this import after the constructor runs, and the getter yields null when
        /// DataContext holds another type.
        /// </summary>
        [Import]
        private PrivacyShieldViewModel ViewModel
        {
            get { return this.DataContext as PrivacyShieldViewModel; }
            set { DataContext = value; }
        }
    }
}
