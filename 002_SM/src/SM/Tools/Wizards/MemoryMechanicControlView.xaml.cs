/*
 * Code-behind for a WPF user control that MEF exports under the contract name
 * "MemoryMechanicView", creating a new instance for each import. MEF sets the imported view-model
 * property after the constructor has run. Its setter makes that view model the control's
 * DataContext, so the XAML bindings resolve against it.
 */
using SM.Tools.Wizards.ViewModels;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SM.Tools.Wizards
{
    /// <summary>
    /// Interaction logic for MemoryMechanicControl.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("MemoryMechanicView")]
    public partial class MemoryMechanicControl : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MemoryMechanicControl()
        {
            InitializeComponent();
        }

        [Import]
        MemoryMechanicViewModel viewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return DataContext as MemoryMechanicViewModel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { DataContext = value; }
        }
    }
}
