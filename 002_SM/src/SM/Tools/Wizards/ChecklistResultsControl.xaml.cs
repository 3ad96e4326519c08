/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace SM.Tools.Wizards
{
    public partial class ChecklistResultsControl : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ChecklistResultsControl()
        {
            InitializeComponent();
        }

    }
}
