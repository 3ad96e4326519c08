/*
 * Exclamation icon control: its constructor calls a shared helper first, then InitializeComponent
 * loads the content declared in the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SM.ByePass.Images
{
    /// <summary>
    /// Interaction logic for RoundRedExclamationIconControl.xaml
    /// </summary>
    public partial class RoundRedExclamationIconControl : UserControl
    {
        public RoundRedExclamationIconControl() {
            Helpers.ObfuscationHelper.ObfuscationMethod();

            InitializeComponent();
        }
    }
}
