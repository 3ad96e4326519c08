using System.IO;
using talnenia.Common;

namespace SMCommon {
    /// <summary>
    /// Common SystemShield Constants that reference or share values between apps
    /// </summary>
    public static class SystemShieldConstants
    {
        /// <summary>
        /// Joined into the install command line below, so this stays a bare file name.
        /// </summary>
        public static string AVLogFile = StringDecoder.Decode("Ugnbm@gncmwnHgg");

        // SystemShield Folder Paths
        public static string DefsFolder = Path.Combine(TalneniaFolderPaths.AppDataFolder, StringDecoder.Decode("TsoytjbbBgudZbuE"), StringDecoder.Decode("Sosyvlb}"));
        /// <summary>
        /// DefsFolder sits one level below this folder, so the two paths share the same first
        /// segment.
        /// </summary>
        public static string UpdaterFolder = Path.Combine(TalneniaFolderPaths.AppDataFolder, StringDecoder.Decode("TsoytjbbBgudZbuE"));
        /// <summary>
        /// Must be set before AVEngineInstallCommandLine, which reads it during static
        /// initialization in declaration order.
        /// </summary>
        public static string LogsFolder = Path.Combine(TalneniaFolderPaths.AppDataFolder, StringDecoder.Decode("NuuvlbbBgudZbuE"));
        public static string PostUrlRequest = StringDecoder.Decode("Ha][[[\\_x_mkZIkk]{tPtzw}|mxZjotrkhz{Yro{krxUmrs`kCqjmkCq`jjbP~ztrdZuuInxqWhrr~Qu~og");

        // SystemShield File Paths
        public static string SSDefsIni = StringDecoder.Decode("TsyzlC}~mXths`n");
        public static string AVDefsIni = StringDecoder.Decode("Uomnsg|Xths`n");
        public static string AVEngineIni = StringDecoder.Decode("Uomnsg|Vshqv{G}p{ilXths`n");

        // Installer Executable Paths
        public static string AVEngineMSI = StringDecoder.Decode("Uomnsg|VshqEKP");
        public static string MSIExec = StringDecoder.Decode("PKP]sn`u~ImyyrhW~rjZ]nfzwlZWDTEZ[\\Z\\Sw\\tCsrus{~jOlXzttkVkyp");
     
        // Installer Command Lines
        public static string AVEngineInstallCommandLine = StringDecoder.Decode("PKP]sn`u~ImyyrhW~rjZ]nfzwlZVZgqwlb}WrlrUslL[\\]]\\\\VTTXWUMwVllg}nlZxxloRohvXblyhslsZslg~xeRZGGGG") + LogsFolder + StringDecoder.Decode("VFsqntxgzsyqfu}Mm`~uvlxM") + AVLogFile + StringDecoder.Decode("VFritlztqrsnZ{{uMM") + UpdaterFolder + StringDecoder.Decode("VFsqntxgzsyqfu}Mm`~uvlxM") + AVEngineMSI + StringDecoder.Decode("VFritlztqrsnZ~sqlHjop{}");
        /// <summary>
        /// Built from UpdaterFolder and AVEngineMSI as they stand when this class is first touched;
        /// later changes to those public fields are not reflected here.
        /// </summary>
        public static string AVEngineUnInstallCommandLine = StringDecoder.Decode("PKP]sn`u~ImyyrhW~rjZ]nfzwlZVZgqwlb}WrlrUslL[\\]]\\\\VTTXWUMwVllg}nlZg|~FXKVRdsh~WsmvMM") + UpdaterFolder + StringDecoder.Decode("VFsqntxgzsyqfu}Mm`~uvlxM") + AVEngineMSI;
        /// <summary>
        /// Both platform variants end with the same installer file name as AVEngineMSI.
        /// </summary>
        public static string AVEnginex64MSI = StringDecoder.Decode("OyksntxgzsyqfuZXlto~{}ifo}ZuEOyZXlto~{}ifo}?_oysnDyso@HieuiH|kN]fr[") + AVEngineMSI;
        public static string AVEnginex86MSI = StringDecoder.Decode("OykungvotPcluEHifo}IoxpDyso@GZGASrrsStrs<AX@BkRoly]") + AVEngineMSI;

        // Installation Integers
        public static double UpdateWaitTime = 600000;

        /// <summary>
        /// Runs once, before the first use of any member, after all static field initializers above
        /// have run, so LogsFolder and DefsFolder already hold their paths. CreateDirectory does
        /// nothing when the folder exists.
        /// </summary>
        static SystemShieldConstants()
        {
            Directory.CreateDirectory(LogsFolder);
            Directory.CreateDirectory(DefsFolder);
        }
    }
}
