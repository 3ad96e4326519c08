using SystemMechanic;
using Xunit;

namespace tests.Talnenia
{
    /// <summary>
    /// Same collection as the other Talnenia tests, so xUnit runs them one at a time around shared
    /// state.
    /// </summary>
    [Collection("Talnenia")]
    public class CommandLineTests
    {
        [Fact]
        public void AnalyzeWordTakesTheOutputFile()
        {
            // ANALYZE switches to analyze mode and takes the next argument as the output file.
            var cmd = new AppCommandLine();
            Assert.True(cmd.Validate(new[] { "ANALYZE", "out.txt" }));
            Assert.True(cmd.IsAnalyze);
            Assert.False(cmd.IsRepair);
            Assert.Equal("out.txt", cmd.OutputFile);
        }

        [Fact]
        public void WordWithOptionsFailsWithoutAValue()
        {
            var missing = new AppCommandLine();
            missing.AddParameter("MODE", "fast|safe", "", "");
            // A word with options needs a value after it; the word alone fails validation.
            Assert.False(missing.Validate(new[] { "MODE" }));

            var given = new AppCommandLine();
            given.AddParameter("MODE", "fast|safe", "", "");
            Assert.True(given.Validate(new[] { "MODE", "safe" }));
        }
    }
}
