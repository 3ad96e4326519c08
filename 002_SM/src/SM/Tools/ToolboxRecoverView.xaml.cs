using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SM.Tools
{
    /// <summary>
    /// Interaction logic for ToolboxRecoverView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("UndeleteView")]
    public partial class ToolboxRecoverView : UserControl
    {
        public ToolboxRecoverView()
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
