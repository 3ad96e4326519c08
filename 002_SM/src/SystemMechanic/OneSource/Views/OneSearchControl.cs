/*
 * Exports the OneSearch screen as a view for MainRegion, creating a new control on each request;
 * MEF imports the shared OneSearchViewModel through ViewModel, which stores it in DataContext for
 * binding.
 */
namespace SystemMechanic.OneSource.Views
{
    using System.ComponentModel.Composition;    
    using System.Windows.Controls;    
    using talnenia.Infrastructure;
    using SystemMechanic.OneSearch.ViewModels;

    [Export("OneSearchView")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ViewExport(RegionName = "MainRegion")]
    public partial class OneSearchControl : UserControl
    {
        public OneSearchControl() 
        {
            InitializeComponent();            
        }

        [Import]
        OneSearchViewModel ViewModel
        {
            get { return this.DataContext as OneSearchViewModel; }
            set { this.DataContext = value; }
        }
    }
}
