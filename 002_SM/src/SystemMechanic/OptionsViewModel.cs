using System.ComponentModel.Composition;
using SMCommon;

namespace SystemMechanic
{
    /// <summary>View model of the options screen (SMOptionsControl), imported as its DataContext.</summary>
    [Export(typeof(OptionsViewModel)), PartCreationPolicy(CreationPolicy.Shared)]
    public class OptionsViewModel : BindableBase
    {
    }
}
