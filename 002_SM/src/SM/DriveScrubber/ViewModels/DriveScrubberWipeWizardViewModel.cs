using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.ViewModel;

namespace SM.DriveScrubber.ViewModels
{
    /// <summary>
    /// View model of the drive wipe wizard. Its view imports it as DataContext and binds none of its
    /// members yet.
    /// </summary>
    [Export(typeof(DriveScrubberWipeWizardViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DriveScrubberWipeWizardViewModel : NotificationObject
    {
    }
}
