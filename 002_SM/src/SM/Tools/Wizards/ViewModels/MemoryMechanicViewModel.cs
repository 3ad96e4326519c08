using System.ComponentModel.Composition;
using SMCommon;

namespace SM.Tools.Wizards.ViewModels
{
    [Export(typeof(MemoryMechanicViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MemoryMechanicViewModel : BindableBase
    {
    }
}
