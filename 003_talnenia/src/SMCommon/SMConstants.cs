using System;
using System.IO;
using System.Reflection;

namespace SMCommon
{
    /// <summary>
    /// Static fields are initialized in declaration order, so AppLocation and appendProgramFiles
    /// must stay above every field that concatenates them.
    /// </summary>
    public class SMConstants
    {
        /// <summary>
        /// Folder of the assembly holding this class, which may differ from the host process
        /// folder.
        /// </summary>
        public static string AppLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Chosen once per process from the operating system bitness, not from the bitness of the
        /// running process.
        /// </summary>
        private static string appendProgramFiles = Environment.Is64BitOperatingSystem ? StringDecoder.Decode("RwwVbtt}{W~ssft") : StringDecoder.Decode("RxgVbtt}{M~ssft");

        // File Paths
        public static string CommandExe = StringDecoder.Decode("DdwqlmjwhZIrqtuohjcd\\Yr`");
        public static string SystemShieldDefsExecutableName = StringDecoder.Decode("TsyzlC}~mV}}{mC~nz`s}");

        /// <summary>
        /// Inf and sys paths are joined by plain concatenation, so the appended segment has to
        /// carry its own leading separator.
        /// </summary>
        public static string PDFsFilterInfPath = AppLocation + appendProgramFiles + StringDecoder.Decode("VSmoiVmedc\\Yr`\\aOl`gmZAUSOmPvEdcgsmbrz{`V");
        public static string PDFsFilterSysPath = AppLocation + appendProgramFiles + StringDecoder.Decode("VSmoiVmedc\\Yr`\\aL}x{mVWjqvmkBajA~cpzPvE~l`tm");
        public static string PDFsFilterInf = StringDecoder.Decode("@yvkld|lZIrqtuohjcd\\\\>") + PDFsFilterInfPath;
        public static string NetStartPDFsFilter = StringDecoder.Decode("@yvkld|lZSkkssn|oZbuZKOKS\\`s`PkcqaqfmhgP`z~jhWrq`jrlrU`r|p]kvxNaxugN]f");
        public static string RUNDLL32Exe = StringDecoder.Decode("F}vmikcislZveqwmlb]\\z`");
        /// <summary>
        /// Repeats the same suffix as PDFsFilterInfPath instead of reusing that field, so the two
        /// have to be edited together.
        /// </summary>
        public static string UninstallPDFsFilterInf = StringDecoder.Decode("@yvkld|lZIrqtuohjcd\\Yr`_c|~lpjV@sts`ommiCkf}p\\AL}a[c`YOGGS") + AppLocation + appendProgramFiles + StringDecoder.Decode("VSmoiVmedc\\Yr`\\aOl`gmZAUSOmPvEdcgsmbrz{`V");
        public static string UninstallNetStopPDFsFilter = StringDecoder.Decode("@yvkld|lZSkkssn|oZbuZKOPW1k~k\\~ffJ~~lX}ql{bg~vm");

        public static string StopAVQrtsService = StringDecoder.Decode("Skkssn|oZtseoG`nlaPvE{rmmG`nlaMq`a");
        public static string StopAVAmpsService = StringDecoder.Decode("Skkssn|oZtseoH~qtaPvE{rmmH~qtaMq`a");
        public static string StopAVDspsService = StringDecoder.Decode("Skkssn|oZtseoConlaPvE{rmmConlaMq`a");
        public static string StopAVAmpseDriver = StringDecoder.Decode("Rkkssn|oZtseoH~qtbPvE{rmmH~qtaMlptaM|r");
        public static string StopAVAmpDriver = StringDecoder.Decode("Skkssn|oZtseoH~qtaPvE{rmmH~qtaMlptaM|r");
        /// <summary>
        /// The first five entries match the five Stop... fields above in the same order; a change
        /// to one should be mirrored in the other.
        /// </summary>
        public static string[] UninstallAVServices = new string[] {
            StringDecoder.Decode("Skkssn|oZtseoG`nlaPvE{rmmG`nlaMq`a"),
            StringDecoder.Decode("Skkssn|oZtseoH~qtaPvE{rmmH~qtaMq`a"),
            StringDecoder.Decode("Skkssn|oZtseoConlaPvE{rmmConlaMq`a"),
            StringDecoder.Decode("Rkkssn|oZtseoH~qtbPvE{rmmH~qtaMlptaM|r"),
            StringDecoder.Decode("Skkssn|oZtseoH~qtaPvE{rmmH~qtaMlptaM|r"),
            StringDecoder.Decode("KkssbFmlM"),
            StringDecoder.Decode("Kkssn|oWhL[\\M"),
            StringDecoder.Decode("Kkssn|oWiL[[M"),
            StringDecoder.Decode("MlUj`M"),
            StringDecoder.Decode("MlUi`M"),
            StringDecoder.Decode("MlUk`M"),
        };
        public static string[] AVFolders = new string[] {
            StringDecoder.Decode("BmddXdgm}i~YkkssMMhmkskmb}N`cpU@mddB|nkYHc`rkExxu}l"),
            StringDecoder.Decode("BmddXdgm}i~YkkssMMkssy`wrMBld~gm{bPaN@AkkssI@c`rkEloz"),
            StringDecoder.Decode("Hl~~rvlbHqptabKdaV\\^e\\^WUM@AkkssI@c`rkEloz"),
            StringDecoder.Decode("G|arjHpzu{ml~~rvlb")
        };

        public static string RegSvr32Exe = StringDecoder.Decode("Lpag}xJjlKz}v~sm");
        /// <summary>
        /// AppLocation has no trailing separator, so the appended name supplies it.
        /// </summary>
        public static string TalneniaToolServiceExe = AppLocation + StringDecoder.Decode("VPpqvEIoP`r");
        public static string TalneniaToolServiceArgs = StringDecoder.Decode("P`r^XPpqvtvlO}");
        /// <summary>
        /// Register and unregister commands share a prefix and differ only in the trailing path.
        /// </summary>
        public static string RegisterIncinerator = StringDecoder.Decode("Q}~jt^`rsq,ze,\\f^r,F}k}{ww,@`mm`~N\\~ss,ieUqt{wNPjh}WpkNCnq}tZ]__^] ") + AppLocation + appendProgramFiles + StringDecoder.Decode("VSmoiVmedc\\Yr`\\aIcU");
        public static string UnRegisterIncinerator = StringDecoder.Decode("Q}~jt^`rsq,ze,\\f^r,F}k}{ww,@`mm`~N\\~ss,ieUqt{wNPjh}WpkNCnq}tZ]__^] ") + AppLocation + appendProgramFiles + StringDecoder.Decode("VSmoiVmedc\\Yr`\\MUM4");
        /// <summary>
        /// Omits the platform folder segment and points straight at AppLocation.
        /// </summary>
        public static string UnRegisterLegacyIncinerator = StringDecoder.Decode("Q}~jt^`rsq,ze,\\f^r,F}k}{ww,@`mm`~N\\~ss,ieUqt{wNPjh}WpkNCnq}tZ]__^] ") + AppLocation + StringDecoder.Decode("VSmoiVmedc\\Yr`\\MUM4");
        public static string InstallAVEngine = StringDecoder.Decode("Afort|H_{iq~LW%DV@[h`q");
        public static string UnInstallAVEngine = StringDecoder.Decode("\\{mjn}~iLP{qx&CO=XabwrR|{h~");
        public static string InstallPG = StringDecoder.Decode("Ii`v{~^tqxlk");
        public static string InstallMK = StringDecoder.Decode("Ys{vP~cy}");

        public static string AVDefsMessage = StringDecoder.Decode("\\uqvOpcp}x|yCkllmS}~sWhl^h}aKh}g~nlbZvuu{uuA~mdH`ku<LO");
        public static string AVDefsFailedMessage = StringDecoder.Decode("MbmpNmyjXc|q~~vwHgriv~~mpKe{}}.>C:<L7 LJ$,%K#,D33Y,7DDE^,Q>DA%8Ns{ryndsRuZvwqrudkC~x|pplyziniqCbjhZ|u~oqt{qxm}q{mHUkNu@Yyuq}TdzwybwvovM");

        public static string AVDisplaySS = StringDecoder.Decode("\\uqvOpcp}x|yCkllmCqtdyz}[w}^~dmF`ku.<");
        public static string AVDisplayPG = StringDecoder.Decode("\\uqvOpcp}x|yCkllmH~iucxz[w}^~dmF`ku.<");
        public static string AVDisplayMK = StringDecoder.Decode("\\uqvOpcp}x|yCkllmH~c}[w}^~dmF`ku.<");
        public static string AVDisplaySM = StringDecoder.Decode("\\uqvOpcp}x|yCkllmJyprfzI[xmlKh}m.<");
        public static string AVDisplaySSScan = StringDecoder.Decode("DuqcmCGuP~xspq:ZumkbwzBge xwpzO`k.DKA&&qpJvuqUqv[.<");
        public static string AVDisplaySSSettings = StringDecoder.Decode("YuqP^alHnxuwCS~~sm}[w}^~dmF`ku.YuYvwz`vuT{sm}`|FDelp{rOmqvdpo{w2+|puJkrw&!0 +([yqujR`vRysp>XH6");

        public static string AVInstalled = StringDecoder.Decode("PabB]LMBQ`~nPmjNouhC~p~b%ZE%/3X]$_U\\!5!2 ([U%,Rqf`pyu{ZVao1,9voSl}*57XW9%z]l{t{pBp|mnlx{g~SkNhO$1s,|3{3||r}rRplHYZiztoz~l@mkwchY3qEA?=^VK9|6)8,(K.,RNmkBwPjsv}mkMp[qeCojq|{EcPCZmpcnNBZEE6=6-G1)% SsyucBFdRadGn~lK`fehDpzmcnRve0ouv~<C9#MpOnryQ}~{zTlluCcWrsvzlpyOKHnbsapLUx--CMTQEGOm?9T9TV]SM@2j+Q~@0/5**74SHB3NK48Y^r{v|tlwi\\ytNO2579DH!");
        public static string AVInstallFailed = StringDecoder.Decode("MbxrA]snNjoqAw!Z.(ER .2-<-)=4F%JB@<=:");
        public static string PGInstalled = StringDecoder.Decode("PabA`~{Czx{pr%Y.EQ.kNpgZ/<,.V?6';_>B<T3?,!$)3");
        public static string MKInstalled = StringDecoder.Decode("QeyB]LMCME7: Y+EYA@%G2;6.l.BAb.@1ZfRCy.<p_ 3)");

        public static string EnableRTP = StringDecoder.Decode("IU.:/8:INfLN|UlRU!3>.:O/$ N0<)!.V");
        public static string DisableRTP = StringDecoder.Decode("CUoIUN_DR}}{yrIj{o|xtp|>h{rlzmgmr^p{lzu).!)/.LFGGA.U .G.\\");

        public static string SSTrayAppProcessName = StringDecoder.Decode("PuYwxuCoCobzooror");
        public static string GovernorProcessName = StringDecoder.Decode("NtxqvqH`hmeyzqM");
        public static string GovernorFilesName = StringDecoder.Decode("NtxqvqC`xgok");
        public static string ToolKitProcessName = StringDecoder.Decode("Q~vVnmufrRpmm~wzu~lM");
    }
}
