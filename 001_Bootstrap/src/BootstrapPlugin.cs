using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Bootstrap
{
    /// <summary>
    /// One of the bootstrap's parts ("Cleanup", "Branding", "Locale"). The parts are compiled
    /// into this program, so each invoke_ method calls its code directly and Unload has nothing
    /// to release.
    /// </summary>
    class BootstrapPlugin
    {
        public BootstrapPlugin(String name)
        {
        }

        public List<Cleanup.Product> invoke_Cleanup_auditSystem(Boolean allProducts)
        {
            return Cleanup.CleanupControl.AuditSystem(allProducts);
        }

        public InstallerCommon.Brand invoke_Branding_Initialize()
        {
            return Branding.BrandingControl.Initialize();
        }

        /// <summary>
        /// Loads the language given as "de_de" or "de-de", or the current culture's when none is
        /// given. A language the bootstrap has no Locale_ resource for gives en_us.
        /// </summary>
        public InstallerCommon.Locale invoke_Locale_Initialize(String code = null)
        {
            if (code == null)
            {
                code = CultureInfo.CurrentUICulture.Name;
            }

            code = code.Replace('-', '_').ToLowerInvariant();
            if (typeof(Properties.Resources).GetProperty("Locale_" + code, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public) == null)
            {
                code = "en_us";
            }

            return new InstallerCommon.Locale(code);
        }

        public void Unload()
        {
        }
    }
}
