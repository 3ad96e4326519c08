using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SM.Tools
{
    /// <summary>
    /// Interaction logic for ToolboxProtectView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("TrackingCleanerView")]
    public partial class ToolboxProtectView : UserControl
    {
        public ToolboxProtectView()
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
