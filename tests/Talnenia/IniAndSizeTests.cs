using System.IO;
using talnenia.Common;
using talnenia.Controller;
using Xunit;

namespace tests.Talnenia
{
    [Collection("Talnenia")]
    public class IniAndSizeTests
    {
        [Fact]
        public void IniFileReadsSectionsAndKeys()
        {
            string file = Path.Combine(TalneniaEnvironment.Root, "test.ini");
            File.WriteAllText(file, "; comment\r\n[Update]\r\nUrl=http://x/?a=b\r\nSize=42\r\n[Other]\r\nKey=Value\r\n");

            var ini = new IniFile(file);
            // Sections come back in file order; the ';' comment line is skipped.
            Assert.Equal(new[] { "Update", "Other" }, ini.GetSectionNames());
            // Section lookup ignores case, and the value is everything after the first '='.
            Assert.Equal("http://x/?a=b", ini.GetValue("update", "Url"));
            Assert.Equal(new[] { "Url", "Size" }, ini.GetKeys("Update"));
            // A missing key yields the given default.
            Assert.Equal("none", ini.GetValue("Update", "Missing", "none"));
            Assert.False(ini.ContainsSection("Nope"));
        }

        [Fact]
        public void SizesAreFormatted()
        {
            // One decimal and a one-letter unit: 1536 / 1024 = 1.5K; infinity gives "?".
            Assert.Equal("500.0B", SizeFormatter.Format(500L));
            Assert.Equal("1.5K", SizeFormatter.Format(1536L));
            Assert.Equal("?", SizeFormatter.Format(double.PositiveInfinity));

            // FormatBytes drops trailing zeros, uses the singular for 1, and returns empty for 0
            // or null.
            Assert.Equal("1.5 KB", Utils.FormatBytes(1536));
            Assert.Equal("500 Bytes", Utils.FormatBytes(500));
            Assert.Equal("1 Byte", Utils.FormatBytes(1));
            Assert.Equal("", Utils.FormatBytes(0));
            Assert.Equal("", Utils.FormatBytes(null));
        }
    }
}
