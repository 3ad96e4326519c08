using System.Globalization;
using System.Threading;
using talnenia.Common;

namespace talnenia.Infrastructure.Utils
{
    /// <summary>
    /// The UI language: Init applies the saved one at start; a newly chosen Locale is saved and
    /// takes effect on the next start; Reset puts back the one in effect.
    /// </summary>
    public class LanguageManager
    {
        private string appliedLocale;

        public void Init()
        {
            appliedLocale = Common.Settings.AppData.Language;
            if (string.IsNullOrEmpty(appliedLocale))
                appliedLocale = ApplicationConstants.DefaultLanguage;
            try
            {
                CultureInfo culture = new CultureInfo(appliedLocale);
                Thread.CurrentThread.CurrentUICulture = culture;
                talnenia.Resources.CultureManager.UICulture = culture;
            }
            catch (CultureNotFoundException)
            {
            }
        }

        public string Locale
        {
            get { return Common.Settings.AppData.Language; }
            set { Common.Settings.AppData.Language = value; }
        }

        public void Reset()
        {
            Common.Settings.AppData.Language = appliedLocale;
        }
    }
}
