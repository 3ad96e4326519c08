/*
 * Dashboard view exported through MEF by contract name, with a new instance for each import; MEF
 * then injects its view model, which becomes the DataContext that the XAML bindings read.
 */
using talnenia.Infrastructure;
using SM.PrivacyGuardian.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SMCommon;

namespace SM.PrivacyGuardian
{
    [ViewExport(RegionName = "MainRegion")]
    [Export("PrivacyGuardianDashboardView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PGDashboardControl : UserControl
    {
        public PGDashboardControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Backed by DataContext rather than a field, so the getter yields null if something else
        /// was assigned there.
        /// </summary>
        [Import]
        private PGDashboardViewModel ViewModel
        {
            get
            {
                return DataContext as PGDashboardViewModel;
            }

            set
            {
                DataContext = value;
            }
        }
    }
}
