/*
 * Loads the XAML for a large-icon control; the code-behind adds no state or behavior.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using System.Windows;
using System.Windows.Controls;

namespace SM.Reports
{
    /// <summary>
    /// SaftyNetLargeIconControl.xaml 的交互逻辑
    /// </summary>
    public partial class SaftyNetLargeIconControl : UserControl
    {
        public SaftyNetLargeIconControl()
        {
            InitializeComponent();
        }
    }
}
