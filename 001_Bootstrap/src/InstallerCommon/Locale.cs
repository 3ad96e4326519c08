using System;
using System.Globalization;

namespace InstallerCommon
{
    /// <summary>
    /// One installer language. Code is the resource form ("de_de"), RegistryCode the form stored
    /// in the product's uninstall entry ("de-de").
    /// </summary>
    public class Locale
    {
        public String Code { get; private set; }

        public String RegistryCode
        {
            get { return Code.Replace('_', '-'); }
        }

        public Locale(String code)
        {
            Code = code;
        }

        public String GetString(String key)
        {
            return Bootstrap.Properties.Resources.ResourceManager.GetString(key, new CultureInfo(RegistryCode)) ?? key;
        }
    }
}
