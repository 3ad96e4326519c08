using System.Windows.Controls;

namespace talnenia.Infrastructure.Dialogs
{
    /// <summary>Step 8 of the Privacy Guardian tutorial, shown beside the Privacy Guardian settings.</summary>
    public partial class PGTutorialControl08 : UserControl
    {
        public PGTutorialControl08()
        {
            InitializeComponent();
        }
    }
}
