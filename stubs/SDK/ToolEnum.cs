// Stand-in for the product's native engine SDK interop enums (talnenia.SDK.Interop): the engine is
// not rebuilt here. Names are the ones the files use; the numbers are the ids the files name
// (HideHomePageTools, HideTool, the hide dialogs, ToolEnumExtension). Where two names stand for one
// id in the files (the dashboard card and the reader of its hide entry), they share the number.
namespace talnenia.SDK.Interop
{
    public enum ToolEnum
    {
        None = 0,

        // Hide id 1 (OverviewViewModel.Commands ActiveCareView, .ToolFlags ActiveCareSelectedIndex).
        ActiveCare = 1,

        // Ids from OverviewViewModel.HiddenTools HideHomePageTools and the card setters of
        // .ToolCardMenus/.ToolFlags.
        InternetCleaner = 30,
        INTERNET_JUNK = 30,
        PCCleanupInternet = 30,
        WindowsCleaner = 40,
        PCCleanupWindows = 40,
        RegistryCleanup = 60,
        RegistryCleaner = 60,
        REGISTRY_CLEANER = 60,
        PCCleanupRegistry = 60,
        StartupOptimizer = 90,
        ActiveReviveDeceptorRemover = 110,
        SecurityOptimizer = 130,
        MemoryDefrag = 140,
        DiskDefrag = 190,
        OptimizeSystemDrive = 190,
        ByePass = 295,
        ByePassCommunity = 296,
        NetworkBooster = 400,
        NETBOOSTER_OPTIMIZER = 400,
        RepairBrokenInternet = 410,
        OptiCore = 470,
        RAMJet = 480,

        // talnenia.Common.ToolEnumExtension: AVMissingToolId, AVDefsToolId, AVUninstallToolId. The
        // defs and uninstall hide dialogs (.Products) store LiveUpdate/UninstallAV; DisplayResult reads
        // SystemShieldStatus/IsMultipleAVDetected.
        MissingAV = 541,
        LiveUpdate = 542,
        SystemShieldStatus = 542,
        UninstallAV = 543,
        IsMultipleAVDetected = 543,

        // HideTool(570)/HideTool(580) (.Commands); the MK hide dialogs (.Products) store MemoryKeeper(Free),
        // DisplayResult reads MalwareKiller(Community); the PG free dialog stores
        // PrivacyGuardianFree, DisplayResult reads PrivacyGuardianCommunity.
        PrivacyGuardian = 570,
        PrivacyGuardianFree = 571,
        PrivacyGuardianCommunity = 571,
        MalwareKiller = 580,
        MemoryKeeper = 580,
        MalwareKillerCommunity = 581,
        MemoryKeeperFree = 581,

        // The Privacy Shield screen asks the dashboard to reanalyse it with id 290 (PrivacyShieldViewModel).
        PrivacyShield = 290,

        // The delayed-startup recommendation (UseSavedToolResult(8050), HideHomePageTools 8050).
        InternetOptimizerPlus = 8050,

        // No id in the files: numbered here only so that each name is distinct. The home page
        // tool is BlindSide; "repair all" passes RepairTool to PerformToolRepair, whose progress
        // step syncs the whole selection only for OSFixer and whose repair keeps the whole
        // selection only for BlindSide, so the three are one id.
        BlindSide = 10000,
        RepairTool = 10000,
        OSFixer = 10000,
        LiveBoost = 10001,
        SystemShield = 10002,
        NonCompatibility = 10004,
        InternetSecurityRepair = 10005,
        OptimizerDefragmentor = 10006,
        TwoClickTune = 10007,
        CredentialsCleanup = 10009,
        DataManager = 10010,
        RegistryCleanUp = 10011,
        RegistryCheckUp = 10012,
        LocalItemsFinder = 10013,
        AppDataCleaner = 10014,
        EnergyBooster = 10015,
        SYSTEM_CLENUP = 10016,
    }

    /// <summary>What a result offers to do next; a repaired result has nothing more available.</summary>
    public enum ActionEnum
    {
        NoneAvailable = 0,
        Analyze,
        Uninstall,
        Deep_Scan,
    }

    public enum TUDCategory
    {
        Program,
        AutoLaunch,
        DelayAutoLaunch,
    }
}
