/*
 * A WPF user control exported to MEF under a contract name as a single shared instance. MEF sets
 * the imported view model, which simply becomes the control's DataContext for XAML bindings. A
 * selection-changed handler clears the selection in the repair-connection combo box.
 */
#pragma warning disable CS1591

namespace SM.Tools.Wizards
{
        
        /// <summary>
        /// PUPRemoverControl
        /// </summary>
        [global::System.ComponentModel.Composition.ExportAttribute("PUPRemoverControl")]
        [global::System.ComponentModel.Composition.PartCreationPolicy(global::System.ComponentModel.Composition.CreationPolicy.Shared)]
        public partial class PUPRemoverControl : global::System.Windows.Controls.UserControl {

            [global::System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public PUPRemoverControl() {
                // Loads the XAML first, so RepairConnectionComboBox is populated before any
                // handler can run.
                this.InitializeComponent();
            }

            /// <summary>
            /// MEF assigns this during composition; the value is stored only as DataContext.
            /// </summary>
            [global::System.ComponentModel.Composition.ImportAttribute()]
            private global::SystemMechanic.DeceptorRemover.ViewModels.DeceptorRemoverViewModel ViewModel {
                [global::System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    // Returns null when DataContext is unset or holds a different type.
                    return this.DataContext as global::SystemMechanic.DeceptorRemover.ViewModels.DeceptorRemoverViewModel;
                }
                [global::System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    this.DataContext = value;
                }
            }

            [global::System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void OnActionSelectionChanged(object sender, global::System.Windows.Controls.SelectionChangedEventArgs e) {
                // Resets to -1, meaning no item selected; for example, index 2 becomes -1, while
                // an index already at -1 is left untouched.
                if (RepairConnectionComboBox.SelectedIndex != -1)
                    RepairConnectionComboBox.SelectedIndex = -1;
            }
        }
}

#pragma warning restore CS1591
