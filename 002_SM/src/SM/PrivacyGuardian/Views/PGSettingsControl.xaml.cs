/*
 * Settings view that ties the tutorial to the hide-tutorial option on screen. When MEF injects the
 * view model, the setter stores it as the DataContext and subscribes to three tutorial manager
 * events. Hiding or finishing the tutorial checks the option, and reaching step 10 scrolls a
 * tutorial grid into view. Each scroll is queued on the dispatcher at Background priority, so it
 * runs after pending layout and render work.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Dialogs;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Win32;
using SM.PrivacyGuardian.ViewModels;

namespace SM.PrivacyGuardian.Views {
    /// <summary>
    /// Interaction logic for PGSettingsControl.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ViewExport(RegionName = "PG_Settings")]
    [Export("PrivacyGuardianSettingsView")]
    public partial class PGSettingsControl : UserControl {
        [Import]
        PGSettingsViewModel DataContexts {
            get { return this.DataContext as PGSettingsViewModel; }
            set {
                this.DataContext = value;
                // If the view model or its tutorial manager is null, only the DataContext is set
                // and no tutorial events are wired.
                if ((value != null) && (value.TutorialManager != null)) {
                    value.TutorialManager.HideTutorial += OnHideTutorial;
                    value.TutorialManager.Finished += OnFinishedTutorial;
                    value.TutorialManager.StepChanged += OnTutorialStepChanged;
                    // Events raised before this subscription are missed, so a manager already
                    // hiding and not started gets the hide handling applied once here.
                    if (!value.TutorialManager.IsStarted && value.TutorialManager.IsHiding)
                        OnHideTutorial();
                }
            }
        }

        /// <summary>
        /// The back flag is ignored, so reaching step 10 forward or backward scrolls the same way.
        /// </summary>
        void OnTutorialStepChanged(int step, bool back) {
            if (step == 10) this.Dispatcher.InvokeAsync(offscroll, System.Windows.Threading.DispatcherPriority.Background);
        }
        private void offscroll() => PGTutorilGrid08.BringIntoView();

        /// <summary>
        /// Finishing checks the same option as hiding, but it neither focuses nor scrolls.
        /// </summary>
        void OnFinishedTutorial() {
            OptionHideTutorial.IsChecked = true;
        }

        void OnHideTutorial() {
            OptionHideTutorial.Focus();
            OptionHideTutorial.IsChecked = true;
            // Deferred so BringIntoView measures the option after the check state has been laid
            // out.
            this.Dispatcher.InvokeAsync(setLowFocus, System.Windows.Threading.DispatcherPriority.Background);
        }

        private void setLowFocus() => OptionHideTutorial.BringIntoView();

        public PGSettingsControl() {
            InitializeComponent();
        }
    }
}
