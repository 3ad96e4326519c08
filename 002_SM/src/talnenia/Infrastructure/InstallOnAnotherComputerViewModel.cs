using Microsoft.Practices.Prism.Events;
using SMCommon;

namespace talnenia.Infrastructure
{
    /// <summary>Data of the "install on another computer" dialog that MainUserControlViewModel opens.</summary>
    public class InstallOnAnotherComputerViewModel : BindableBase
    {
        private readonly IEventAggregator _eventAggregator;

        public InstallOnAnotherComputerViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }
    }
}
