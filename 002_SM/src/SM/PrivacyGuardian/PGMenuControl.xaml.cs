/*
 * Keeps the Privacy Guardian side menu in step with navigation raised elsewhere. On construction
 * it subscribes to six selection events on the shared Prism event aggregator. Each handler checks
 * the matching radio button and ignores the event payload. MEF exports one shared instance under a
 * contract name and injects the dashboard view model as its data context.
 */
namespace SM.PrivacyGuardian
{
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using SM.PrivacyGuardian.ViewModels;
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;
    using talnenia.Infrastructure;
    using Microsoft.Practices.ServiceLocation;
    using System.Windows.Media.Animation;

    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("PGMenuControl")]
    public partial class PGMenuControl : UserControl
    {
        public PGMenuControl()
        {
            this.InitializeComponent();
            // This must run after InitializeComponent, because the handlers set radio buttons that
            // the XAML creates.
            this.SubscribeMenuEvents();
        }
        /// <summary>
        /// MEF sets this after construction. Until then, or if the DataContext holds another type,
        /// the getter returns null.
        /// </summary>
        [Import]
        public PGDashboardViewModel Model
        {
            get { return this.DataContext as PGDashboardViewModel; }
            set { this.DataContext = value; }
        }

        private void SubscribeMenuEvents()
        {
            // The aggregator comes from the global ServiceLocator, so the locator must be
            // configured before this control is built. If it yields null, nothing is subscribed
            // and the menu won't follow outside navigation.
            IEventAggregator ea = ServiceLocator.Current.GetInstance<IEventAggregator>();
            if (ea != null)
            {
                // These subscriptions use Prism defaults, so each handler runs on the publisher's
                // thread. The events must be raised on the UI thread for the IsChecked changes to
                // work.
                ea.GetEvent<PrivacyGuardianDashboardSelectedEvent>().Subscribe(new Action<object>(this.OnPGDashboardSelected));
                ea.GetEvent<PrivacyGuardianBrowsersSelectedEvent>().Subscribe(new Action<object>(this.OnPGBrowsersSelected));
                ea.GetEvent<PrivacyGuardianTracksSelectedEvent>().Subscribe(new Action<object>(this.OnPGTracksSelected));
                ea.GetEvent<PrivacyGuardianPrivateSearchSelectedEvent>().Subscribe(new Action<object>(this.OnPGPrivateSearchSelected));
                // The reports event checks the history button, not a button named for reports.
                ea.GetEvent<PrivacyGuardianReportsSelectedEvent>().Subscribe(new Action<object>(this.OnPGHistorySelected));
                ea.GetEvent<PrivacyShieldSelectedEvent>().Subscribe(new Action<object>(this.OnPGPrivacyShieldSelected));
            }
        }

        private void OnPGDashboardSelected(object id)
        {
            this.PGDashboardRadioButton.IsChecked = true;
        }

        private void OnPGBrowsersSelected(object id)
        {
            this.PGBrowsersRadioButton.IsChecked = true;
        }
        private void OnPGTracksSelected(object id)
        {
            this.PGMyTracksRadioButton.IsChecked = true;
        }
        private void OnPGPrivateSearchSelected(object id)
        {
            this.PGPrivateSearchRadioButton1.IsChecked = true;
        }

        private void OnPGHistorySelected(object id)
        {
            this.PGHistoryRadioButton.IsChecked = true;
        }

        private void OnPGPrivacyShieldSelected(object id)
        {
            this.PGShieldRadioButton.IsChecked = true;
        }
    }
}
