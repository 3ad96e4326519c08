// Stand-in for the engine SDK's Incinerator (talnenia.SDKModels.Incinerator): the Explorer shell
// extension, registered with regsvr32, that the native engine switches on and off is not rebuilt.
// The stand-in cannot see a registration, so it reports the extension as not installed; the
// enabled state is what a caller last set in this run.
namespace talnenia.SDKModels
{
    public class IncineratorResult
    {
        public bool? IsInstalled { get; set; }
        public bool? IsEnabled { get; set; }
    }

    public class Incinerator
    {
        private static bool enabled;

        public Incinerator(string profileName)
        {
        }

        public IncineratorResult GetStatus()
        {
            return new IncineratorResult { IsInstalled = false, IsEnabled = enabled };
        }

        public void EnableIncinerator(bool value)
        {
            enabled = value;
        }
    }
}
