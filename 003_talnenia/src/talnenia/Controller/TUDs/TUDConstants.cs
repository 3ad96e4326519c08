/*
 * Holds the cache, request and archive file names, the environment-variable path tokens, and the
 * TUDs folder path. The static constructor fills the non-constant fields the first time the class
 * is touched.
 */
using talnenia.Common;
using System.IO;

namespace talnenia.Controller.TUDs
{
  public class TUDConstants
  {
    public const string _TUDCACHFILE = "TDSSMX.dat";
    public static string _TUDINI;
    public static string _TUDCAB;
    public static string _TUDSIZip;
    public const string _TUDBAKCACHEFILE = "TDSSMX.dat.bak";
    public const string _TUDREQUESTFILE = "TDSREQSMX.dat";
    public const string _INFO_KEY = "INFO_KEY_PLACEHOLDER";
    public const string _NO_REPONSE_ERROR = "Invalid response from server";

    /// <summary>
    /// Written in the %name% form of Windows environment variables, with separate 32-bit and 64-bit
    /// entries.
    /// </summary>
    public const string _PROGRAMFILES_32 = "%programfiles(x86)%";
    public const string _COMMON_PROGRAMFILES_32 = "%commonprogramfiles(x86)%";

    public const string _PROGRAMFILES_64 = "%programfiles%";
    public const string _PROGRAMFILES_64_CORRECTIVE = "%programw6432%";
    public const string _COMMON_PROGRAMFILES_64 = "%commonprogramfiles%";
    public const string _COMMON_PROGRAMFILES_64_CORRECTIVE = "%commonprogramw6432%";

    public static string TUDsFolderPath;
    
    /// <summary>
    /// The folder path depends on TalneniaFolderPaths.SDKFolderPath, so it is resolved when the class
    /// is first used, not at compile time.
    /// </summary>
    static TUDConstants()
    {
      _TUDINI = "sss.ini";
      _TUDCAB = "sss.cab";
      _TUDSIZip = "sss.zip";
      // This is computed once per application domain. A later change to SDKFolderPath does not
      // update TUDsFolderPath.
      TUDsFolderPath = Path.Combine(TalneniaFolderPaths.SDKFolderPath, "TUDs");
    }
  }
}
