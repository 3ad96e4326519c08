using System.Diagnostics.CodeAnalysis;

namespace talnenia.Common
{
    
    public enum ToasterType
    {
        InProduct,
        Popup
    }

    public enum AutomatedTarget
    {
        Method, Command
    }

    public enum ToolEnumExtension
    {
        AVMissingToolId = 541,
        AVDefsToolId = 542,
        AVUninstallToolId = 543
    }

    /// <summary>
    /// talnenia.Controller also has an InstallType, so a file importing both namespaces must qualify
    /// the name.
    /// </summary>
    public enum InstallType
    {
        InstallSilently = 1,
        InstallWithUI = 2
    }

    public enum ParamTypes
    {
        s,
        i
    }
    
    /// <summary>
    /// Numbers are explicit; keep them unchanged, since a stored or passed value maps back only by
    /// number.
    /// </summary>
    public enum ProfileEnum
    {
        unknown = 0,
        recommended = 1,
        recommended_tcp = 2,
        original_tcp = 3,
        default_tcp = 4,
        recommended_dns = 5,
        premium_account = 6,
        all_drives = 7,
        system_drive = 8,
        deep = 9,
        wizard = 10,
        datadefrag = 11,
        diskdefrag = 12,
        activecare = 13
    }

    public enum SortDirection
    {
        Ascending,
        Descending
    }
    
    public enum WebBrowsers
    {
        Unknown,
        FireFox,
        Chrome,
        Safari,
        Opera,
        MicrosoftEdge,
        IExplore,
        AllBrowsers,
        // The browser the system opens links with.
        Default,
        ConfiguredDefaultBrowser = Default
    }
}

namespace talnenia.Controller
{
    public enum ActivationResult
    {
        Success = 0,
        Cancelled = 1,
        Failed = 2,
        NotActivated = 3,
    }

    public enum ActivationType
    {
        Trial = 1,
        Service = 2,
        Freemium = 3,
        ActivationScreen = 4
    }

    public enum ControllerToolEnum
    {
        InternetCleanerToolID = 30,
        RegCleanerToolID = 60,        
    }

    public enum EntitlementState
    {
        Unlicensed, Free, Paid
    }

    public enum InstallResult
    {
        Success = 0,
        AlreadyInstalled = 1,
        Cancelled = 2,
        Failure = 3,
    }

    public enum InstallType
    {
        Install = 1,
        Update = 2,
        Uninstall = 3,
    }

    public enum LogCategory
    {
        Debug = 0,
        Exception = 1,
        Info = 2,
        Warn = 3
    }
    /// <summary>
    /// A smaller nonzero number means higher priority; None is 0, the default of an unset field.
    /// </summary>
    public enum LogPriority
    {
        None = 0,
        High = 1,
        Medium = 2,
        Low = 3
    }

    public enum LicenseState
    {
        Active = 1,
        Expired = 2,
        NoKey = 3,
        Trial = 4,
        ExpiredTrial = 5,
        Freemium = 6,
        // Names the menu reads the same states under.
        Trialing = Trial,
        Suspended = 7,
        // Names the dashboard reads the same states under; GRACE has no other name.
        EVALUATION = Trial,
        EXPIRED = Expired,
        GRACE = 8,
    }

    /// <summary>
    /// Values are implicit, 0 to 3 in listed order, so reordering changes their numbers.
    /// </summary>
    public enum TrialReminderState
    {
        Off, Orange, Red, Expired,
        // The shell's names: Warning shows the orange overlay, MessageOnly the red one.
        Warning = Orange,
        MessageOnly = Red
    }
    /// <summary>
	/// Operating system flavor (1 = Win7, 2 = Win8, 3 = Win10)
	/// </summary>	
	public enum OSName
    {
        Win7 = 1,
        Win8 = 2,
        Win10 = 3
    }

    /// <summary>
    /// Operating system architecture 
    /// </summary>	
    public enum OSType
    {
        x86 = 1,
        x64 = 2
    }
}
