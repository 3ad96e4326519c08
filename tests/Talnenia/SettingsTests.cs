using System;
using System.IO;
using talnenia.Common;
using talnenia.Controller;
using Xunit;
using Settings = talnenia.Common.Settings;

namespace tests.Talnenia
{
    /// <summary>
    /// A value saved through the Settings façade is in the store's file: a fresh store reads it back.
    /// </summary>
    [Collection("Talnenia")]
    public class SettingsTests
    {
        [Fact]
        public void EachStoreSavesToItsFile()
        {
            // Each façade setter saves its store's file, so a fresh instance reads the value back.
            Settings.UserData.WakeACCheckbox = true;
            Assert.True(new talnenia.Common.UserData().WakeACCheckbox);

            Settings.AppData.Language = "de";
            Assert.Equal("de", new talnenia.Common.AppData().Language);

            Settings.ToolData.SOSnapshot = "snapshot-1";
            Assert.Equal("snapshot-1", new talnenia.Common.ToolData().SOSnapshot);

            // Nothing reaches MKData through the façade; a store written before any read saves too.
            new talnenia.Common.MKData().QuarantinedFiles = "a.exe";
            Assert.Equal("a.exe", new talnenia.Common.MKData().QuarantinedFiles);

            // Keys are tick counts as strings; Remove returns true only when the key was present.
            Settings.UndoData.Add("635000000000000000", "undo-1");
            Assert.True(new talnenia.Common.UndoData().Contains("635000000000000000"));
            Assert.True(Settings.UndoData.Remove("635000000000000000"));
            Assert.False(new talnenia.Common.UndoData().Contains("635000000000000000"));
        }

        [Fact]
        public void LegacyUserDataIsMigratedOnce()
        {
            // The legacy user database in the product folder is the migration source.
            string legacy = Path.Combine(TalneniaFolderPaths.AppDataProductFolder, ControllerConstants.UserDatabaseName);
            Directory.CreateDirectory(Path.GetDirectoryName(legacy));
            Utils.SaveJSONToFile(legacy, "{\"UserSettingsTable\":[{\"Name\":\"SSFirstActionComboBoxIdx\",\"Value\":\"-1\"},{\"Name\":\"LastPortScanAnalyzeRunTime\",\"Value\":\"637000000000000000\"},{\"Name\":\"DontRunEndIdx\",\"Value\":\"6\"},{\"Name\":\"Unknown\",\"Value\":\"x\"}]}");

            // Constructing the store migrates the legacy file and deletes it, so the migration
            // runs only once.
            new talnenia.Common.UserData();
            Assert.False(File.Exists(legacy));

            // A second instance reads the migrated values from the new store: ticks become a
            // DateTime, numeric strings become ints.
            var fresh = new talnenia.Common.UserData();
            Assert.Equal(new DateTime(637000000000000000), fresh.LastPortScanAnalyzeRunTime);
            Assert.Equal(6, fresh.DontRunEndIdx);
            // A negative index such as -1 survives the conversion.
            Assert.Equal(-1, fresh.SSFirstActionComboBoxIdx);
        }

        [Fact]
        public void UnreadableFileOnReloadKeepsTheLoadedSettings()
        {
            var store = new talnenia.Common.UndoData();
            store.Add("636000000000000000", "undo-2");
            // Corrupt the file on disk behind the already loaded store.
            File.WriteAllText(Path.Combine(TalneniaFolderPaths.AppDataProductFolder, ControllerConstants.UndoFileName), "not deflate");

            // A reload that cannot read the file keeps what is in memory instead of clearing it.
            store.ReloadData();
            Assert.True(store.Contains("636000000000000000"));
            // Removing the entry also rewrites the file, leaving a readable one for later tests.
            Assert.True(store.Remove("636000000000000000"));
        }
    }
}
