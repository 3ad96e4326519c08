/*
 * Code-behind for a WPF user control; everything it shows comes from the XAML that
 * InitializeComponent loads.
 */
using talnenia.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace SM.PrivacyGuardian
{
    public partial class PGGoodStatusControl : UserControl
    {
        public PGGoodStatusControl()
        {
            InitializeComponent();            
        }

    }
}
