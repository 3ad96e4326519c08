/*
 * A WPF user control exported through MEF for the main region, whose view model is injected by an
 * imported property that stores it as the DataContext for the XAML bindings. On construction, it
 * pushes a tutorial grid down by 50 units when CommonUtil.IsGreaterThanWindows7 returns true.
 */
using System.ComponentModel.Composition;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Dialogs;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Win32;
using SM.PrivacyGuardian.ViewModels;
using talnenia.Common;


namespace SM.PrivacyGuardian.Views {
    /// <summary>
    /// Interaction logic for PGPrivateSearchControl.xaml
    /// </summary>
    [Export("PrivacyGuardianPrivateSearchView")]
    [ViewExport(RegionName = "MainRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PGPrivateSearchControl : UserControl {
        /// <summary>
        /// MEF sets imported properties only after the constructor has run, so the view model is
        /// not reachable inside the constructor.
        /// </summary>
        [Import]
        PGPrivateSearchViewModel DataContexts {
            // Returns null when the DataContext holds no PGPrivateSearchViewModel.
            get { return this.DataContext as PGPrivateSearchViewModel; }
            set { this.DataContext = value; }
        }

        public PGPrivateSearchControl() {
            InitializeComponent();

          
            // This replaces the grid's whole margin, so any left, right or bottom margin set in
            // XAML is lost.
            if (CommonUtil.IsGreaterThanWindows7())
                PGTutorialGrid09.Margin = new Thickness(0, 50, 0, 0);

           
        }

    }
}
