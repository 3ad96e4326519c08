using System;

namespace talnenia.Infrastructure
{
    /// <summary>The colour theme the user chose, kept in the user settings.</summary>
    public static class ThemeManager
    {
        public enum Theme
        {
            LIGHT,
            DARK
        }

        public static Theme CurrentTheme { get; private set; }

        /// <summary>Reads the saved theme; a missing or unknown value means LIGHT.</summary>
        public static void Init()
        {
            Theme theme;
            CurrentTheme = Enum.TryParse(Common.Settings.UserData.SelectedTheme, out theme) ? theme : Theme.LIGHT;
        }

        public static void SetTheme(Theme theme)
        {
            CurrentTheme = theme;
            Common.Settings.UserData.SelectedTheme = theme.ToString();
        }
    }
}
