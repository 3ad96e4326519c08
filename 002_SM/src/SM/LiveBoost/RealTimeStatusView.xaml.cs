using System.ComponentModel.Composition;
using System.Windows.Controls;
using talnenia.Infrastructure;

namespace SM.LiveBoost
{
    /// <summary>
    /// The LiveBoost Real-Time Status screen the menu opens (Constants.LB_RESULT_VIEW); its view model
    /// is the DataContext.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(Constants.LB_RESULT_VIEW)]
    [ViewExport(RegionName = "MainRegion")]
    public partial class RealTimeStatusView : UserControl
    {
        public RealTimeStatusView()
        {
            InitializeComponent();
        }

        [Import]
        RealTimeStatusViewModel Model
        {
            get { return DataContext as RealTimeStatusViewModel; }
            set { DataContext = value; }
        }
    }
}
