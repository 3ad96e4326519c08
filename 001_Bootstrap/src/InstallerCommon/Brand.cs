using System;

namespace InstallerCommon
{
    /// <summary>
    /// The brand the bootstrap installs: product and e-commerce ids written to the entinf registry
    /// key, and the short name used in the log.
    /// </summary>
    public class Brand
    {
        public String ProductID { get; set; }
        public String EcommID { get; set; }
        public String ShortName { get; set; }
    }
}
