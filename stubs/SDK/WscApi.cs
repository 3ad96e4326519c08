// Stand-in for the engine SDK's Windows Security Center reader (WscApi). The native query is not
// rebuilt: no security product is read from the machine, so none conflicts.
namespace talnenia.Controller
{
    public static class WscApi
    {
        /// <summary>Comma-separated names of other antivirus/antispyware products; empty when none is known.</summary>
        public static string GetConflictingAVorAS()
        {
            return string.Empty;
        }
    }
}
