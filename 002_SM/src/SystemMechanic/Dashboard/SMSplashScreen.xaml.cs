/*
 * Splash window that, after loading its XAML, switches the UI culture to the language stored in
 * AppData and ignores any failure to build that culture.
 */
using System.Windows;
using talnenia.Common.Settings;

namespace SystemMechanic.Dashboard
{
    public partial class SMSplashScreen : Window
    {
        public SMSplashScreen() : base()
        {

            InitializeComponent();
            try
            {
                talnenia.Resources.CultureManager.UICulture = new System.Globalization.CultureInfo(AppData.Language);
            }
            catch { }
        }
    }
}
