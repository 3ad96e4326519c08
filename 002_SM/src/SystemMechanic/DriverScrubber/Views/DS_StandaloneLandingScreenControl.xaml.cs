/*
 * Exposes a shared, MEF-exported landing control whose imported ToolsViewModel lives only in its
 * DataContext. XAML bindings therefore resolve against that view model once it is imported.
 */
using SM.Tools;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SystemMechanic.DriverScrubber.Views
{
    /// <summary>
    /// Interaction logic for DS_StandaloneLandingScreenControl.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared), Export("DS_StandaloneLandingScreenControl")]
    public partial class DS_StandaloneLandingScreenControl : UserControl
    {
        public DS_StandaloneLandingScreenControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// There is no backing field, and the getter yields null whenever DataContext holds
        /// anything other than a ToolsViewModel.
        /// </summary>
        [Import]
        private ToolsViewModel ToolsViewModel
        {
            get
            {
                return DataContext as ToolsViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
