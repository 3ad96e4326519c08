/*
 * A WPF user control exported as a shared MEF part under the contract "Overview". MEF imports its
 * view model through a private property, which becomes the DataContext and has its property
 * changes routed to a handler that does nothing. A hosted web browser has every key press
 * swallowed, and script errors are suppressed after each navigation.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Resources;

namespace SystemMechanic.Dashboard
{
    #region using Statements
    #endregion
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("Overview")]
    public partial class Overview : UserControl
    {
        #region Constructors and Destructors
        public Overview()
        {
            InitializeComponent();
        }
        #endregion

        #region Public Properties
        [Import]
        private OverviewViewModel ViewModel
        {
            get
            {
                return DataContext as OverviewViewModel;
            }

            set
            {
                DataContext = value;
                // A null value throws here, after DataContext has already been cleared.
                value.PropertyChanged += OnModelPropertyChanged;
            }
        }
        #endregion

        #region Methods
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void ProblemPageHintsAndTipsBrowser_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Handling the tunnelling preview event stops keys from reaching the page, so typing
            // and browser shortcuts are blocked.
            e.Handled = true;
        }

        private void ProblemPageHintsAndTipsBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                var webBrowser = sender as System.Windows.Controls.WebBrowser;
                if (webBrowser == null)
                {
                    return;
                }

                WebBrowserExtensions.SuppressScriptErrors(webBrowser, true);
            }
            catch
            {

            }
        }
        #endregion
    }
}
