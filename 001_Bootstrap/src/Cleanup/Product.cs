using System;

namespace Cleanup
{
    /// <summary>
    /// A product found by the audit. Name is its uninstall entry's key name, DisplayName and the
    /// other fields come from that entry's values, RegistryXML holds the whole entry.
    /// </summary>
    public class Product
    {
        public String Name { get; set; }
        public String DisplayName { get; set; }
        public ProductVersion Version { get; set; }
        public String InstallLocation { get; set; }
        public String InstallLanguage { get; set; }
        public String RegistryXML { get; set; }
    }
}
