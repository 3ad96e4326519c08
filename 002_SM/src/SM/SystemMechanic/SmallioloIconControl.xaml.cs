/*
 * Code-behind that only loads this control's XAML layout and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace SM.SystemMechanic
{
    /// <summary>
    /// Interaction logic for SmallioloIconControl.xaml
    /// </summary>
    public partial class SmallioloIconControl : UserControl
    {
        public SmallioloIconControl()
        {
            InitializeComponent();
        }
    }
}
