using Microsoft.Practices.Prism.Events;

namespace talnenia.Infrastructure
{
    public interface IWindowFactory
    {
        void ShowActiveCareWindow(IEventAggregator eventAggregator);
    }
}
