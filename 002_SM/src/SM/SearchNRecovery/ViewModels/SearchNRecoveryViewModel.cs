using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.ViewModel;

namespace SM.SearchNRecovery.ViewModels
{
    /// <summary>
    /// View model of the Search &amp; Recover wizard. Its view imports it as DataContext and binds none
    /// of its members in code.
    /// </summary>
    [Export(typeof(SearchNRecoveryViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SearchNRecoveryViewModel : NotificationObject
    {
    }
}
