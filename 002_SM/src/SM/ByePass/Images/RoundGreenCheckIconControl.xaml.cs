/*
 * Check-mark icon control: its constructor calls a shared helper first, then InitializeComponent
 * loads the content declared in the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SM.ByePass.Images
{
    /// <summary>
    /// Interaction logic for RoundGreenCheckIconControl.xaml
    /// </summary>
    public partial class RoundGreenCheckIconControl : UserControl
    {
        public RoundGreenCheckIconControl() {
            Helpers.ObfuscationHelper.ObfuscationMethod();

            InitializeComponent();
        }
    }
}
