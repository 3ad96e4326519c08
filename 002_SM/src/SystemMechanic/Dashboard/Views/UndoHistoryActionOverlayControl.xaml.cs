/*
 * User control for an undo-history action overlay; its code-behind only loads the XAML.
 */
using System.Windows.Controls;

namespace SystemMechanic.Dashboard.Views
{
    public partial class UndoHistoryActionOverlayControl : UserControl
    {
        public UndoHistoryActionOverlayControl()
        {
            InitializeComponent();
        }
    }
}
