/*
 * Browsers view for the main region. MEF creates a new instance for each import and injects the
 * view model, which becomes the data context for the XAML bindings.
 */
namespace SM.PrivacyGuardian.Views
{
    using talnenia.Infrastructure;
    using SM.PrivacyGuardian.ViewModels;
    using System.ComponentModel.Composition;
    using System.Windows.Controls;

    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ViewExport(RegionName = "MainRegion"), Export("PrivacyGuardianBrowsersView")]
    public partial class PGBrowsersControl
    {
        public PGBrowsersControl()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// MEF can set this import even though the property is private.
        /// </summary>
        [Import]
        private PGBrowsersViewModel ViewModel
        {
            get { return this.DataContext as PGBrowsersViewModel; }
            set { this.DataContext = value; }
        }
    }
}
