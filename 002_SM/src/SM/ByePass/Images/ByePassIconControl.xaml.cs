/*
 * Icon control with no logic of its own: the constructor calls a shared helper and then
 * InitializeComponent builds the visuals declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SM.ByePass.Images
{
    /// <summary>
    /// Interaction logic for ByePassIconControl.xaml
    /// </summary>
    public partial class ByePassIconControl : UserControl
    {
        public ByePassIconControl() {
            Helpers.ObfuscationHelper.ObfuscationMethod();

            InitializeComponent();
        }
    }
}
