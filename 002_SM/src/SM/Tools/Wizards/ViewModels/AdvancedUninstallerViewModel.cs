using System.ComponentModel.Composition;
using talnenia.SDK.Interop;
using SMCommon;

namespace SM.Tools.Wizards.ViewModels
{
    /// <summary>
    /// Shared, so the tool set by Init from the toolbox is the one the imported view shows.
    /// </summary>
    [Export(typeof(AdvancedUninstallerViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AdvancedUninstallerViewModel : BindableBase
    {
        private ToolEnum _toolId;

        public ToolEnum ToolId
        {
            get { return _toolId; }
            set { SetProperty(ref _toolId, value); }
        }

        public void Init(ToolEnum toolId)
        {
            ToolId = toolId;
        }
    }
}
