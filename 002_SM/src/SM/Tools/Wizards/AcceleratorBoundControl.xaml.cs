/*
 * Code-behind for a WPF user control whose constructor only loads the control's XAML markup, with
 * missing-documentation warnings suppressed for the file.
 */
#pragma warning disable CS1591

namespace SM.Tools.Wizards
{
        
        /// <summary>
        /// ProgramAcceleratorBoundControl
        /// </summary>
        public partial class ProgramAcceleratorBoundControl : global::System.Windows.Controls.UserControl {

            [global::System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ProgramAcceleratorBoundControl() {
                // Builds the visual tree declared in the XAML, so named elements exist only after
                // this call.
                this.InitializeComponent();
            }
        }
}

#pragma warning restore CS1591
