using System.ComponentModel.Composition;
using SMCommon;

namespace SM.Tools.Wizards.ViewModels
{
    [Export(typeof(ProgramAcceleratorViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ProgramAcceleratorViewModel : BindableBase
    {
    }
}
