using System;

namespace Cleanup
{
    /// <summary>
    /// A product found by the audit, from its uninstall entry's values (Name and DisplayName are
    /// its DisplayName; key names are not used because the registry need not keep their case).
    /// RegistryXML holds the whole entry.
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
