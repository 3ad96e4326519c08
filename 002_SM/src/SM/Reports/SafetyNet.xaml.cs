/*
 * Shows the safety-net report view as a single shared MEF export. MEF fills the imported ViewModel
 * property with the shared SafetyNetViewModel, which the setter stores as the control's
 * DataContext so the XAML bindings read from it.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SM.Reports
{
    /// <summary>
    /// SafetyNetControl.xaml 的交互逻辑
    /// </summary>
    [Export("SafetyNetControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SafetyNetControl : UserControl
    {
        public SafetyNetControl()
        {
          
            InitializeComponent();
        }

        [Import]
        ViewModels.SafetyNetViewModel ViewModel
        {
            get
            {
                // Returns null whenever the DataContext holds anything other than a
                // SafetyNetViewModel.
                return this.DataContext as ViewModels.SafetyNetViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
