using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;

namespace SM.Reports
{
    /// <summary>
    /// The history report (Constants.HISTORY_VIEW) that the menu and the dashboard open: the rows of
    /// HistoryViewModel, each with its SafetyNet (undo) button.
    /// </summary>
    [Export(Constants.HISTORY_VIEW)]
    [ViewExport(RegionName = "MainRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class HistoryView : UserControl
    {
        public HistoryView()
        {
            InitializeComponent();
        }

        [Import]
        ViewModels.HistoryViewModel ViewModel
        {
            get { return DataContext as ViewModels.HistoryViewModel; }
            set { DataContext = value; }
        }
    }
}
