/*
 * Code-behind for a WPF user control whose constructor only loads the content defined in its XAML.
 */
using talnenia.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace SM.PrivacyGuardian
{
    public partial class PGFairStatusControl : UserControl
    {
        public PGFairStatusControl()
        {
            InitializeComponent();            
        }

    }
}
