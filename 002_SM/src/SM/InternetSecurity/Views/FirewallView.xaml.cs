using System.ComponentModel.Composition;
using System.Windows.Controls;
using SM.InternetSecurity.ViewModels;
using talnenia.Infrastructure;

namespace SM.InternetSecurity.Views
{
    /// <summary>
    /// The firewall screen the menu opens (Constants.FIREWALL_VIEW); its view model is the DataContext.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(Constants.FIREWALL_VIEW)]
    [ViewExport(RegionName = "MainRegion")]
    public partial class FirewallView : UserControl
    {
        public FirewallView()
        {
            InitializeComponent();
        }

        [Import]
        FirewallViewModel Model
        {
            get { return DataContext as FirewallViewModel; }
            set { DataContext = value; }
        }
    }
}
