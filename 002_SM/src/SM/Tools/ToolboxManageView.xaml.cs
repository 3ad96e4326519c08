using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SM.Tools
{
    /// <summary>
    /// Interaction logic for ToolboxManageView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("JunkCleanerView")]
    public partial class ToolboxManageView : UserControl
    {
        public ToolboxManageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this private property after the constructor; the shared ToolsViewModel becomes
        /// the DataContext.
        /// </summary>
        [Import]
        private ToolsViewModel MainViewModel
        {
            get { return DataContext as ToolsViewModel; }
            set { DataContext = value; }
        }
    }
}
