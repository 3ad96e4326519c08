/*
 * Code-behind for a WPF user control; its constructor only loads the content declared in XAML.
 */
using talnenia.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace SM.PrivacyGuardian
{
    public partial class PGCriticalStatusControl : UserControl
    {
        public PGCriticalStatusControl()
        {
            InitializeComponent();            
        }

    }
}
