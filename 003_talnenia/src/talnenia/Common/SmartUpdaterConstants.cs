/*
 * Holds the file names, identifiers, short keys and a wait time that the updater code shares. They
 * are public static fields rather than constants, so any code can reassign them at run time.
 */
using talnenia.Defines;
using System.Windows;

namespace talnenia.Common
{
    public static class SmartUpdaterConstants
    {
        /// <summary>
        /// The @ is only a verbatim-identifier prefix. These fields copy the DefaultValues members
        /// once, when this class is first initialized, so later changes to DefaultValues are not
        /// seen here.
        /// </summary>
        public static string talneniaUpdaterFile = @DefaultValues.talneniaUpdaterExeFileName;
        public static string MKUninstallGUID = @DefaultValues.MKUninstallGUID;
        public static string SMUninstallGUID = @DefaultValues.SMUninstallGUID;
        public static string NUUninstallGUID = @DefaultValues.NUUninstallGUID;
        public static string SMUDUninstallGUID = @DefaultValues.SMUDUninstallGUID;
        public static string InstallUpdateBatchScript = @DefaultValues.InstallUpdateBatchScript;
        public static string ForceInstallUpdateBatchScript = @DefaultValues.ForceInstallUpdateBatchScript;
        /// <summary>
        /// These are literal strings, so two constants that hold the same text cannot be told apart
        /// by value.
        /// </summary>
        public static string SchedulerCheckForUpdate = "sch";
        public static string AppCheckForUpdate = "chk";
        public static string ManualCheckForUpdate = "mchk";
        public static string TUDs = "TUDs.txt";
        public static string PostUrlRequest = "url";
        public static string Uninstall = "uninst";
        public static string InstallPG = "install_pg";
        public static string InstallMK = "install_mk";
        public static string InstallSM = "install_sm";
        public static string InstallBP = "install_bp";
        public static string InstallP360 = "install_p360";
        public static string PGInstalled = "PGInstalled";
        public static string MKInstalled = "MKInstalled";
        public static string SMInstalled = "SMInstalled";
        /// <summary>
        /// GUIDs kept as plain strings without braces; callers that need a Guid must parse them.
        /// </summary>
        public static string SMAppGuid = "31E2D386-8EB6-4DDA-9071-B58513A1E310";
        public static string SmartUpdaterGuid = "4647BC11-8286-4161-9D9E-D09DDB743127";
        /// <summary>
        /// 10 * 1000 * 60 is computed in integers as 600,000 and then stored as a double.
        /// </summary>
        public static double UpdateWaitTime = 10 * 1000 * 60;
    }
}
