using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using talnenia.Common;
using talnenia.Controller;
using talnenia.Controller.SQLite;
using Xunit;

namespace tests.Talnenia
{
    [Collection("Talnenia")]
    public class StoreTests
    {
        [Fact]
        public void AppDBControllerRoundTrip()
        {
            // On a fresh machine the data folder is not there yet: the save creates it.
            Assert.False(Directory.Exists(Path.GetDirectoryName(Path.Combine(TalneniaFolderPaths.AppDataFolder, ControllerConstants.AppDatabaseName))));
            // An anonymous object is stored; it reads back as a JObject, not a typed object.
            AppDBController.Instance.SaveEntitlementData(new { Serial = "S-1", Features = new[] { 1, 2 } });

            var read = (JObject)AppDBController.Instance.GetEntitlementData();
            Assert.Equal("S-1", (string)read["Serial"]);
            // Array elements come back as JSON tokens; Values<int> converts them.
            Assert.Equal(new[] { 1, 2 }, read["Features"].Values<int>());
        }

        [Fact]
        public void UserDBControllerHistoryRoundTrip()
        {
            UserDBController.Instance.HistoryTable.Data = new[] { new HistoryColumns { ToolID = "RegistryCleaner", TimeStamp = "637000000000000000", ItemsCount = "12" } };
            UserDBController.Instance.SaveHistory();
            // Cleared so the assertions can pass only if PrepareHistory reloads from storage.
            UserDBController.Instance.HistoryTable.Data = null;

            UserDBController.Instance.PrepareHistory();
            // Exactly one row comes back, with its fields still strings.
            var row = Assert.Single(UserDBController.Instance.HistoryTable.Data);
            Assert.Equal("RegistryCleaner", row.ToolID);
            Assert.Equal("12", row.ItemsCount);
        }

        [Fact]
        public void ValidateFileChecksSizeAndHash()
        {
            string file = Path.Combine(TalneniaEnvironment.Root, "updater.bin");
            byte[] content = { 1, 2, 3, 4, 5 };
            File.WriteAllBytes(file, content);
            // Upper-case hex SHA-256 of the content, the form ValidateFile accepts.
            string hash = string.Concat(SHA256.Create().ComputeHash(content).Select(b => b.ToString("X2")));

            Assert.True(UpdaterUtil.ValidateFile(file, content.Length, hash));
            // The hash comparison is case-sensitive: the lower-case hex of the same digest fails.
            Assert.False(UpdaterUtil.ValidateFile(file, content.Length, hash.ToLower()));
            // A file that fails is deleted, so it is fetched again.
            Assert.False(File.Exists(file));
        }
    }
}
