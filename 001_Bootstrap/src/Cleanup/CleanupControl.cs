using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;

namespace Cleanup
{
    /// <summary>
    /// Audits the installed products from the machine's uninstall entries.
    /// </summary>
    public static class CleanupControl
    {
        public const String UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Lists the uninstall entries published by this maker, or every entry when allProducts
        /// is set.
        /// </summary>
        public static List<Product> AuditSystem(Boolean allProducts)
        {
            List<Product> products = new List<Product>();

            using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            using (RegistryKey uninstall = localKey.OpenSubKey(UninstallKey))
            {
                if (uninstall == null)
                {
                    return products;
                }

                foreach (String name in uninstall.GetSubKeyNames())
                {
                    using (RegistryKey entry = uninstall.OpenSubKey(name))
                    {
                        String publisher = entry.GetValue("Publisher") as String ?? "";
                        if (!allProducts && !publisher.StartsWith(talnenia.Common.CommonConstants.CompanyName))
                        {
                            continue;
                        }

                        String displayName = entry.GetValue("DisplayName") as String ?? name;
                        products.Add(new Product
                        {
                            Name = displayName,
                            DisplayName = displayName,
                            Version = new ProductVersion(entry.GetValue("DisplayVersion") as String ?? ""),
                            InstallLocation = entry.GetValue("InstallLocation") as String,
                            InstallLanguage = entry.GetValue("InstallLanguage") as String,
                            RegistryXML = new XElement("Registry", new XAttribute("Key", entry.Name),
                                entry.GetValueNames().Select(v => new XElement("Value", new XAttribute("Name", v), entry.GetValue(v)))).ToString()
                        });
                    }
                }
            }

            return products;
        }
    }
}
