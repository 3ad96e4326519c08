/*
 * Keeps the menu's radio buttons in step with navigation, checking buttons when event-aggregator
 * selection events arrive and clearing every radio button inside an area when that area's header
 * is unchecked. The constructor wires both paths once, after InitializeComponent has created the
 * named elements. Because the part is shared, one instance and one set of subscriptions serve
 * every import.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using talnenia.Infrastructure;

namespace SM.SystemMechanic
{
    /// <summary>
    /// Interaction logic for SM_MenuControl.xaml
    /// </summary>
    [Export("MenuControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewExport(RegionName = "MenuRegion")]
    public partial class MenuControl : UserControl
    {
        [Import]
        public MenuControlViewModel Model
        {
            get { return DataContext as MenuControlViewModel; }
            set { DataContext = value; }
        }

        public MenuControl()
        {
            InitializeComponent();
            // This must follow InitializeComponent, since the handlers refer to named buttons that
            // it creates.
            SubscribeMenuEvents();
        }

        private void SubscribeMenuEvents()
        {
            ToolboxRadioButton1.Unchecked += OnUncheckToolbox;
            SecurityHeaderButton.Unchecked += OnUncheckSecurity;

            // Property imports are not yet set while the constructor runs, so the aggregator comes
            // from the global service locator instead.
            IEventAggregator eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            // With a null aggregator the header handlers still work, but no selection event
            // changes the menu.
            if (eventAggregator != null)
            {
                eventAggregator.GetEvent<OverviewSelectedEvent>().Subscribe(OnOverviewSelected);

                // Both anti-malware events share one handler, as do both booster events below.
                eventAggregator.GetEvent<AntiMalwareProSelectedEvent>().Subscribe(OnSystemShieldSelected);
                eventAggregator.GetEvent<AntiMalwareReportSelectedEvent>().Subscribe(OnSystemShieldSelected);
                eventAggregator.GetEvent<SearchRecoverySelectedEvent>().Subscribe(OnSearchRecoverSelected);
                eventAggregator.GetEvent<DriveScrubberSelectedEvent>().Subscribe(OnDriveScrubberSelected);
                eventAggregator.GetEvent<EnergyBoosterSelectedEvent>().Subscribe(OnLiveBoostSelected);
                eventAggregator.GetEvent<LBRealTimeSelectedEvent>().Subscribe(OnLiveBoostSelected);
                eventAggregator.GetEvent<FirewallReportSelectedEvent>().Subscribe(OnFirewallSelected);

            }
        }

        /// <summary>
        /// This walks the visual tree depth-first and unchecks each RadioButton it meets, but it
        /// does not descend below a RadioButton, so controls nested inside one are left as they
        /// are.
        /// </summary>
        private void UncheckSubLevelItems(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject item = VisualTreeHelper.GetChild(parent, i);

                if (item == null)
                    continue;

                RadioButton radioButton = item as RadioButton;

                if (radioButton != null)
                    radioButton.IsChecked = false;
                else UncheckSubLevelItems(item);
            }
        }

        /// <summary>
        /// Unchecking the toolbox header clears every radio button inside ToolboxArea, so no
        /// category stays selected under an inactive header.
        /// </summary>
        private void OnUncheckToolbox(object sender, RoutedEventArgs e)
        {
            UncheckSubLevelItems(ToolboxArea);
        }

        private void OnUncheckSecurity(object sender, RoutedEventArgs e)
        {
            
           UncheckSubLevelItems(SecurityArea);
        }

        private void OnOverviewSelected(object id)
        {
            DashboardRadioButton1.IsChecked = true;
        }

        /// <summary>
        /// The header is checked before the sub-item, so the area is active, and the sub-item check
        /// is not cleared afterwards by the header's Unchecked handler.
        /// </summary>
        private void OnSystemShieldSelected(object id)
        {
            SecurityHeaderButton.IsChecked = true;
            AntiMalware.IsChecked = true;
        }

        private void OnSearchRecoverSelected(object id)
        {
            ToolboxRadioButton1.IsChecked = true;
            ToolboxCategoryRecover.IsChecked = true;
        }

        private void OnDriveScrubberSelected(object id)
        {
            ToolboxRadioButton1.IsChecked = true;
            ToolboxCategoryProtect.IsChecked = true;
        }

        private void OnLiveBoostSelected(object id)
        {
            LiveBoostRadioButton.IsChecked = true;
        }
        private void OnFirewallSelected(object id)
        {
            Firewall.IsChecked = true;
           
        }

        public System.Windows.Media.Animation.Storyboard sb;
    }
}
