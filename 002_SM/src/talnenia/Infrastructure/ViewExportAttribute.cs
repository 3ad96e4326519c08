using System;
using System.ComponentModel.Composition;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// Exports a view for a region; the bootstrapper puts every view exported this way into the
    /// region named here.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ViewExportAttribute : ExportAttribute
    {
        public const string ContractName = "ViewExport";

        public ViewExportAttribute() : base(ContractName, typeof(object))
        {
        }

        public string RegionName { get; set; }
    }
}
