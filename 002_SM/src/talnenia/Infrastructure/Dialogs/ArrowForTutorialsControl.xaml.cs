using System.Windows.Controls;

namespace talnenia.Infrastructure.Dialogs
{
    /// <summary>The arrow that points the tutorial at a setting.</summary>
    public partial class ArrowForTutorialsControl : UserControl
    {
        public ArrowForTutorialsControl()
        {
            InitializeComponent();
        }
    }
}
