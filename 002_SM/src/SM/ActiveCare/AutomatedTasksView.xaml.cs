/*
 * Code-behind for a user control that MEF exports as "AutomatedTasksView", creating a new instance
 * for each import; the imported ActiveCareViewModel is kept as the DataContext that the XAML
 * bindings resolve against.
 */
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using talnenia.Infrastructure;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using SMCommon;
using System.Windows.Input.StylusPlugIns;

namespace SM.ActiveCare
{
    /// <summary>
    /// Interaction logic for AutomatedTasksView.xaml
    /// </summary>
    [Export("AutomatedTasksView"), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AutomatedTasksView : UserControl
    {

        /// <summary>
        /// MEF sets this after the constructor returns, so bindings have no view model during
        /// InitializeComponent; the getter returns null if DataContext holds another type.
        /// </summary>
        [Import]
        private ActiveCareViewModel ViewModel { get { return DataContext as ActiveCareViewModel; } set { DataContext = value; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AutomatedTasksView() {
            Helpers.ObfuscationHelper.ObfuscationMethod();

            InitializeComponent();
        }
    }
}
