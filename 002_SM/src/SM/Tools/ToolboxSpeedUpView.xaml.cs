/*
 * A WPF view exported through MEF under the contract name "ToolboxSpeedUpView", with a new
 * instance for each import, whose imported ToolsViewModel becomes its DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SM.Tools
{
    /// <summary>
    /// Interaction logic for ToolboxSpeedUpView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("ToolboxSpeedUpView")]
    public partial class ToolboxSpeedUpView : UserControl
    {
        public ToolboxSpeedUpView()
        {
            InitializeComponent();
            return;

        }

        /// <summary>
        /// MEF sets this private property after the constructor runs, so bindings resolve only
        /// then. The getter yields null if the DataContext holds another type.
        /// </summary>
        [Import]
        private ToolsViewModel MainViewModel
        {
            get { return DataContext as ToolsViewModel; }
            set { DataContext = value; }
        }
    }
}
