/*
 * Reports view for the main region. MEF creates a new instance for each import and binds it to the
 * dashboard view model, and on newer Windows the tutorial grid is moved down.
 */
using SM.PrivacyGuardian.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace SM.PrivacyGuardian.Views
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [talnenia.Infrastructure.ViewExport(RegionName = "MainRegion"), Export("PrivacyGuardianReportsView")]
    public partial class PGReportsControl :UserControl
    {
        public PGReportsControl()
        {
            this.InitializeComponent();
            // On Windows versions after 7, the grid gets a top margin of 50. Otherwise the margin
            // set in the XAML stays.
            if (talnenia.Common.CommonUtil.IsGreaterThanWindows7())
                this.PGTutorialGrid11.Margin = new System.Windows.Thickness(0, 50, 0, 0);
        }

        [Import]
        private PGDashboardViewModel ViewModel
        {
            get { return this.DataContext as PGDashboardViewModel; }
            set { this.DataContext = value; }
        }
    }
}
