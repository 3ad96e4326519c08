/*
 * Tracks view that uses the same injected view model pattern as the other views. It pushes a
 * tutorial grid down 50 units when CommonUtil.IsGreaterThanWindows7 returns true, and it clears a
 * combo box's selection right after each pick.
 */
using System.ComponentModel.Composition;
using System.Windows;
using SM.PrivacyGuardian.ViewModels;
using Microsoft.Practices.Prism.Commands;
using talnenia.Common;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Dialogs;
using Microsoft.Practices.Prism.Regions;
using System.Windows.Controls;

namespace SM.PrivacyGuardian.Views {
    /// <summary>
    /// Interaction logic for PGTracksControl.xaml
    /// </summary>
    [Export("PrivacyGuardianTracksView")]
    [ViewExport(RegionName = "MainRegion")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PGTracksControl : UserControl {
        [Import]
        PGTracksViewModel DataContexts {
            get { return this.DataContext as PGTracksViewModel; }
            set { this.DataContext = value; }
        }

        public PGTracksControl() {
            InitializeComponent();

            // This replaces the grid's whole margin, so any margin set in XAML is lost.
            if (CommonUtil.IsGreaterThanWindows7())
                PGTutorialGrid04.Margin = new Thickness(0, 50, 0, 0);
        }

        /// <summary>
        /// Resets any real selection to -1, so the box never stays on a picked item. Setting
        /// SelectedIndex raises SelectionChanged again, and that second call sees -1 and stops.
        /// </summary>
        private void OnWhitlistSelectionChanged(object sender, SelectionChangedEventArgs e) {
            // When the sender is not a ComboBox, the cast yields null and nothing happens.
            var item = sender as ComboBox;
            if ((item != null) && (item.SelectedIndex != -1))
                item.SelectedIndex = -1;
        }
    }
}
