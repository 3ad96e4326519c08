using System.Collections.Generic;

namespace talnenia.Controller
{
    /// <summary>
    /// The older user database file (ControllerConstants.UserDatabaseName): its user settings table
    /// as name/value rows.
    /// </summary>
    public class LegacyUserData
    {
        public List<NameValueColumns> UserSettingsTable { get; set; } = new List<NameValueColumns>();
    }

    public class NameValueColumns
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
