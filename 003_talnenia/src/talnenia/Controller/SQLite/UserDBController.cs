using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using talnenia.Common;

namespace talnenia.Controller.SQLite
{
    /// <summary>
    /// Process-wide singleton over the user database, which like AppDBController is compressed JSON
    /// (Utils.Save/ReadJSONFromFile), not SQLite. The database file (ControllerConstants.UserDatabaseName)
    /// holds each table as name/value rows under "&lt;table&gt;Table", as LegacyUserData reads it; the
    /// history table lives in its own file (ControllerConstants.HistoryFileName).
    /// </summary>
    public class UserDBController
    {
        static readonly Lazy<UserDBController> mLazy = new Lazy<UserDBController>(() => new UserDBController());

        public static UserDBController Instance
        {
            get { return mLazy.Value; }
        }

        public HistoryTable HistoryTable { get; private set; } = new HistoryTable();

        /// <summary>
        /// The value of the row named key in the table, or null when the file, table or row is
        /// missing.
        /// </summary>
        public string SelectValue(string table, string key)
        {
            string json = Utils.ReadJSONFromFile(Path.Combine(TalneniaFolderPaths.AppDataProductFolder, ControllerConstants.UserDatabaseName));
            if (json == null)
                return null;

            var rows = JObject.Parse(json)[table + "Table"] as JArray;
            return (string)rows?.FirstOrDefault(r => (string)r["Name"] == key)?["Value"];
        }

        /// <summary>
        /// Loads the history rows from the history file; a missing file gives an empty table.
        /// </summary>
        public void PrepareHistory()
        {
            string json = Utils.ReadJSONFromFile(HistoryFile);
            HistoryTable.Data = json == null ? new HistoryColumns[0] : JsonConvert.DeserializeObject<HistoryColumns[]>(json);
        }

        public void SaveHistory()
        {
            Utils.SaveJSONToFile(HistoryFile, HistoryTable.Data);
        }

        static string HistoryFile
        {
            get { return Path.Combine(TalneniaFolderPaths.AppDataProductFolder, ControllerConstants.HistoryFileName); }
        }
    }
}
