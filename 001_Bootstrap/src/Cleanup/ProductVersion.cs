using System;

namespace Cleanup
{
    /// <summary>
    /// A product's version as its uninstall entry states it ("DisplayVersion").
    /// </summary>
    public class ProductVersion
    {
        private readonly String version;

        public ProductVersion(String version)
        {
            this.version = version;
        }

        public override String ToString()
        {
            return version;
        }
    }
}
