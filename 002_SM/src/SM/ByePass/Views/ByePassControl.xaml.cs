/*
 * Code-behind for the view that MEF exports as "ByePassView", creating a new instance for each
 * import, and that ViewExport places in "MainRegion"; its injected ByePassViewModel becomes the
 * DataContext for XAML bindings.
 */
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using talnenia.Infrastructure;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.ServiceProcess;
using Microsoft.Win32;
using netscan;
using SystemMechanic.ByePass.ViewModels;

namespace SM.ByePass.Views
{
    [Export("ByePassView"), PartCreationPolicy(CreationPolicy.NonShared)]
    [ViewExport(RegionName = "MainRegion")]
    public partial class ByePassControl : UserControl
    {
        /// <summary>
        /// The view model lives only in DataContext, and MEF fills it after construction, so during
        /// InitializeComponent the bindings still see no view model.
        /// </summary>
        [Import]
        private ByePassViewModel ViewModel { get { return DataContext as ByePassViewModel; } set { DataContext = value; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ByePassControl() {
            Helpers.ObfuscationHelper.ObfuscationMethod();

            InitializeComponent();
        }
    }
}
