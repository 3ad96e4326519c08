using System.Globalization;
using System.Threading;

namespace talnenia.Resources
{
    /// <summary>The culture the resource strings are read in.</summary>
    public static class CultureManager
    {
        public static CultureInfo UICulture
        {
            get { return talnenia.Resources.Resources.Resources.Culture ?? Thread.CurrentThread.CurrentUICulture; }
            set
            {
                talnenia.Resources.Resources.Resources.Culture = value;
                Thread.CurrentThread.CurrentUICulture = value;
            }
        }
    }
}
