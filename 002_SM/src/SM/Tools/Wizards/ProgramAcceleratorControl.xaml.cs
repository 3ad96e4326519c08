/*
 * A WPF user control exported to MEF under its own contract name, with a new instance created for
 * each request. MEF injects a ProgramAcceleratorViewModel, which is stored as the DataContext that
 * the control's XAML binds against, so each instance gets its own view model.
 */
#pragma warning disable CS1591

namespace SM.Tools.Wizards
{
        
        /// <summary>
        /// ProgramAcceleratorControl
        /// </summary>
        [global::System.ComponentModel.Composition.ExportAttribute("ProgramAcceleratorView")]
        [global::System.ComponentModel.Composition.PartCreationPolicy(global::System.ComponentModel.Composition.CreationPolicy.NonShared)]
        public partial class ProgramAcceleratorControl : global::System.Windows.Controls.UserControl {

            [global::System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ProgramAcceleratorControl() {
                this.InitializeComponent();
            }

            /// <summary>
            /// Filled by MEF after construction, so DataContext is unset until composition
            /// completes.
            /// </summary>
            [global::System.ComponentModel.Composition.ImportAttribute()]
            private global::SM.Tools.Wizards.ViewModels.ProgramAcceleratorViewModel ViewModel {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    // The as cast yields null, not an exception, if DataContext is not this view
                    // model.
                    return this.DataContext as global::SM.Tools.Wizards.ViewModels.ProgramAcceleratorViewModel;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Replacing the value rebinds every XAML binding that reads from DataContext.
                    this.DataContext = value;
                }
            }
        }
}

#pragma warning restore CS1591
