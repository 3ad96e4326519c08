/*
 * Menu control for ByePass whose data context is the shared ByePassViewModel that MEF imports, and
 * which checks its dashboard radio button whenever ByePassSelectedEvent fires.
 */
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using SystemMechanic.ByePass.ViewModels;
using talnenia.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace SystemMechanic.ByePass.Views
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("BPMenuControl")]
    public partial class BPMenuControl : UserControl
    {

        public BPMenuControl()
        {
            this.InitializeComponent();
            this.SubscribeMenuEvents();
        }

        [Import]
        public ByePassViewModel Model
        {
            // Returns null if DataContext holds anything other than a ByePassViewModel.
            get { return DataContext as ByePassViewModel; }
            set { DataContext = value; }
        }

      
        /// <summary>
        /// Resolves the aggregator through the service locator because this runs from the
        /// constructor, before MEF sets imported properties.
        /// </summary>
        private void SubscribeMenuEvents()
        {
            ((IEventAggregator)ServiceLocator.Current.GetInstance(typeof(IEventAggregator)))?
            .GetEvent<ByePassSelectedEvent>().Subscribe(OnBPDashboardSelected);
        }
        
        private void OnBPDashboardSelected(object id)
        {
            this.BPDashboardRadioButton.IsChecked = true;
        }
    }
}
