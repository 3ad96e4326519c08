/*
 * Runs the installer bootstrap. The constructor audits installed products through the Cleanup
 * plugin and parses '/', '-' and '--' options into static and instance state such as Mode, GUI,
 * InstallationTarget and the logging settings. Process reads that state, compares the detected
 * products and the registry brand record with this build, and then either builds the WPF installer
 * window through InitializeGUI or runs an install, upgrade or uninstall straight from the command
 * line. Most state is static, so Activate_Plugins, InitializeFirstScreen and the window callbacks
 * see the Mode and conflictingProduct chosen earlier. When the window closes, WindowClosed
 * finishes telemetry, can launch the app or schedule a batch-file self-delete, and exits the
 * process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.ComponentModel;
using System.Management;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using STDHash;
using Cleanup;
using PlayaSDK;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using talnenia.Controller;
using Product = Cleanup.Product;

namespace Bootstrap
{
    /// <summary>
    /// Holds parsing, detection, GUI and exit logic for one bootstrap run. Static fields are shared
    /// by every method, so the constructor must run before Process, and Process before the window
    /// callbacks.
    /// </summary>
    class Command
    {
        #region Properties

        #region Public Variables

        // Branding and Installation
        public static String ProductName = "Selsarex Utilities";
        /// <summary>
        /// Default install folder is Program Files joined with ProductName. The /TARGET and -T
        /// options replace it with a validated path, and Process replaces it with the
        /// InstallLocation of a detected install.
        /// </summary>
        public static String InstallationTarget = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), ProductName);

        /// <summary>
        /// Set by --KEY or -K from the argument that follows the option.
        /// </summary>
        public static String InitializationKey = null;

        // Logging
        public static String LogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Selsarex" + "\\" + talnenia.Common.CommonConstants.ProductName, "logs", "bootstrap.log");

        // OS Information
        public static OperatingSystem OS = Environment.OSVersion;
        /// <summary>
        /// Captured once when the class is first used, from Environment.OSVersion.
        /// </summary>
        public static Version OSVersion = OS.Version;

        // Language and Locale

        public static String LanguageCode = Thread.CurrentThread.CurrentCulture.ToString();
        /// <summary>
        /// Loaded on demand. InitializeLocale, OnLanguageSelected and Activate_Plugins assign it,
        /// and Process calls InitializeLocale before it reads a conflict message if it is still
        /// null.
        /// </summary>
        public static InstallerCommon.Locale Locale = null;

        // Universal Console and GUI
        public static Control MainControl;

        // Automation and Silent
        public static Boolean AutoLaunch = true;
        /// <summary>
        /// In console runs, Process clears AutoLaunch unless this override was set by --LAUNCH or
        /// -R. With the override, the app is started after a silent install or upgrade.
        /// </summary>
        public static Boolean AutoLaunchOverride = false;

        // Cleanup
        public static Perceive.Perception Perception;
        /// <summary>
        /// Supplied by the Branding plugin in InitializeBrand. Process can overwrite its ProductID
        /// and EcommID from the /EIPI= and /EIECI= options.
        /// </summary>
        public static InstallerCommon.Brand Brand;

        // Cleanup Plugin
        public static BootstrapPlugin CleanupPlugin;
        /// <summary>
        /// Result of the Cleanup plugin audit. It stays null until InitializeCleanupPlugin runs, so
        /// the static entry points that may run without the constructor call that method first when
        /// it is null.
        /// </summary>
        public static List<Product> DetectedProductsList = null;

        #region General

        /// <summary>
        /// Shared run mode. Values used here are NONE, INSTALL, UPGRADE, UNINSTALL, AUDIT,
        /// AUDITPATH, AUDITREG, REPAIR and HANDLED, and Process acts only on AUDIT, AUDITPATH,
        /// INSTALL, UNINSTALL and UPGRADE.
        /// </summary>
        public static string Mode = "NONE";

        /// <summary>
        /// Gates AppendToLog. InitializeBrand only changes it when its log argument is true.
        /// </summary>
        public static Boolean LoggingEnabled = true;
        /// <summary>
        /// When true, InitializeBrand shows a message box and ends the process with code -1.
        /// </summary>
        public static Boolean DebugMode = false;

        #endregion

        #endregion

        #region Private Variables

        // Installer Window UI
        private static InstallerUI.InstallerWindow wnd;

        // Logging
        private static int VerboseLog = 6;

        /// <summary>
        /// Set in Process from ThisBrandAlreadyInstalled. It picks the argument passed to Upgrade
        /// and can block a GUI install or upgrade.
        /// </summary>
        private static bool ThisBrandInstalled = false;
        /// <summary>
        /// Only read by InitializeFirstScreen. While it is false, the upgrade screen is given a
        /// ThisBrandInstalled of true.
        /// </summary>
        private static bool ThisVersionInstalled = false;

        /// <summary>
        /// Holds "DisplayName Version" of a detected product whose name contains SM or SCU. When it
        /// is non-null, installs are refused and the window opens on the conflict screen.
        /// </summary>
        private static string conflictingProduct = null;

        // Existing Installation

        private bool SystemMechanic17Installed = false;
        private bool ActiveCoreInstalled = false;
        private bool SystemMechanicInstalled = false;
        private bool ThisSystemMechanicInstalled = false;

        /// <summary>
        /// Set by Process when any detected product name contains "Selsarex Utilities".
        /// </summary>
        private bool NUPInstalled = false;
        /// <summary>
        /// True only when the detected Selsarex Utilities version equals this assembly's version
        /// and does not end with 9999.
        /// </summary>
        private bool ThisNUPInstalled = false;

        // SCU
        public static Boolean UninstallSCU = false;  // Temporary Holding Flag

        // This System Mechanic
        public static Cleanup.ProductVersion ThisSystemMechanicVersion = new Cleanup.ProductVersion(Assembly.GetExecutingAssembly().GetName().Version.ToString());

        /// <summary>
        /// When set, WindowClosed calls Destruct to schedule deletion of the bootstrap and its
        /// folders.
        /// </summary>
        public static Boolean SelfDestruct = false; // Temporary Holding Flag

        /// <summary>
        /// Passed as the previous version in the UPGRADE and UNINSTALL telemetry sent at exit.
        /// </summary>
        private static String installedVersion = "";

        #endregion

        #endregion

        #region Classes

        /// <summary>
        /// Adapts a handler that takes a typed EventArgs to a plain EventHandler. Handle has the
        /// (object, T) shape of EventHandler&lt;T&gt; and forwards the same sender and args to the
        /// stored handler.
        /// </summary>
        public class HandlerHelper<T> where T : EventArgs
        {
            readonly EventHandler m_HandlerToCall;

            public HandlerHelper(EventHandler handler_to_call)
            {
                m_HandlerToCall = handler_to_call;
            }

            public void Handle(object sender, T args)
            {
                m_HandlerToCall(sender, args);
            }
        }

        #endregion

        #region Win32 API

        /// <summary>
        /// Detaches the process from its console. Bootstrap_Exit calls it before shutting down.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool FreeConsole();

        #endregion

        #region Init Methods

        /// <summary>
        /// Loads the Cleanup plugin and stores its audit of installed products. Process,
        /// Activate_Plugins and RecordTelemetryEvent all read DetectedProductsList afterwards.
        /// </summary>
        public static void InitializeCleanupPlugin()
        {
            CleanupPlugin = new BootstrapPlugin("Cleanup");
            DetectedProductsList = CleanupPlugin.invoke_Cleanup_auditSystem(false);
        }

        #endregion

        /// <summary>
        /// Set by --SHUTDOWN or -S.
        /// </summary>
        private Boolean shutdownProducts = false;

        /// <summary>
        /// Set by --NOREBOOT or -N.
        /// </summary>
        public Boolean noReboot = false;

        /// <summary>
        /// Builds the shared Control used for help output and routes its events into
        /// ControlEventCallback, so they are logged only above the verbosity threshold.
        /// </summary>
        public static void InitializeControl()
        {
            MainControl = new Control();
            MainControl.ControlEvent += new EventHandler<InstallerCommon.ControlEventArgs>(
                                (object sender, InstallerCommon.ControlEventArgs e) =>
                                {
                                    ControlEventCallback(sender, e);
                                });
        }

        // Constructor
        public Command(String[] ArgList)
        {
            // Kept so that PrintHelp can echo the arguments it was given.
            originalArgs = ArgList;
            bool usage = false;

            ///////////////////////////////
            // INITIALIZE AND BOOT PHASE //
            ///////////////////////////////
            InitializeCleanupPlugin();
            // The product audit and MainControl are set up before parsing, because the usage path
            // below prints help through MainControl.
            InitializeControl();

            // 1. Parse Arguments
            for (var argI = 0; argI < ArgList.Length; argI++)
            {
                // A slash option sets GUI and DMInstall. The Substring offsets count the leading
                // slash, so "/EIPI=abc" gives Substring(6) = "abc", upper-cased to "ABC". Any
                // other slash option selects GUI UPGRADE.
                if (ArgList[argI].Length > 0 && ArgList[argI][0] == '/')
                {
                    string upperArg = ArgList[argI].Substring(1).ToUpper();
                    if (upperArg.StartsWith("EIPI_P360="))
                    {
                        EIPI_P360 = ArgList[argI].Substring(11).ToUpper();
                        GUI = true;
                        DMInstall = true;
                        Mode = "INSTALL";
                    }
                    else if (upperArg.StartsWith("EIECI="))
                    {
                        EIECI = ArgList[argI].Substring(7).ToUpper();
                        GUI = true;
                        DMInstall = true;
                        Mode = "INSTALL";
                    }
                    else if (upperArg.StartsWith("EIPI="))
                    {
                        EIPI = ArgList[argI].Substring(6).ToUpper();
                        GUI = true;
                        DMInstall = true;
                        Mode = "INSTALL";
                    }
                    else
                    {
                        GUI = true;
                        DMInstall = true;
                        Mode = "UPGRADE";
                    }
                }

                // - and -- == Standard CLI Params
                if (ArgList[argI].Length > 0 && ArgList[argI][0] == '-')
                {
                    // Two Hyphens
                    if (ArgList[argI].Length > 2 && ArgList[argI][1] == '-')
                    {
                        // Long options are matched after upper-casing, so --install and --INSTALL
                        // match the same case. A bare "--" fails the length test, and unknown
                        // names fall through with no effect.
                        switch (ArgList[argI].Substring(2).ToUpper())
                        {
                            case "NOREBOOT":
                                noReboot = true;
                                break;

                            // Times hashing of every file directly in the given folder (GetFiles
                            // does not recurse) with SHA1, SHA256 and MD5, and reports each time
                            // through ControlEventCallback.
                            case "TESTHASHING":
                                Stopwatch swStart = Stopwatch.StartNew();

                                String folderPath = null;
                                if (ArgList.Length > argI + 1)
                                {
                                     // Options that take a value consume the next argument by
                                     // advancing argI, so "--TESTHASHING C:\x" skips "C:\x" as an
                                     // option.
                                     folderPath = ArgList[++argI];
                                }
                                else
                                {
                                    usage = true;
                                }

                                // A missing folder leaves folderPath null. The usage flag set
                                // above makes the help check below print help and stop parsing.
                                if (folderPath == null)
                                {
                                    break;
                                }

                                InstallerCommon.ControlEventArgs ce = null;
                                DirectoryInfo dir = new DirectoryInfo(folderPath);
                                FileInfo[] fileInfos = dir.GetFiles();

                                object[] hashTypes = { "SHA1", "SHA256", "MD5" };
                                for (int i = 0; i < hashTypes.Length; i++)
                                {
                                    string hashType = (string)hashTypes[i];

                                    Stopwatch sw = Stopwatch.StartNew();
                                    ce = new InstallerCommon.ControlEventArgs(string.Format("Preparing {0} Hash Test Of Folder {1}, {2} Files", hashType, folderPath, fileInfos.Length), 0, 10, false);
                                    ControlEventCallback(null, ce);

                                    foreach (var file in fileInfos)
                                    {
                                        STDHashingControl.HashOfFile(file.FullName, hashType);
                                    }

                                    sw.Stop();
                                    ce = new InstallerCommon.ControlEventArgs(string.Format("Execution Time: {0}ms", sw.ElapsedMilliseconds), 0, 10, false);
                                    ControlEventCallback(null, ce);
                                }
                                
                                swStart.Stop();
                                ce = new InstallerCommon.ControlEventArgs(string.Format("Total Execution Time: {0}ms", swStart.ElapsedMilliseconds), 0, 10, false);
                                ControlEventCallback(null, ce);

                                // HANDLED matches no case in Process, so the run ends after the
                                // timing test.
                                Mode = "HANDLED";
                                break;

                            case "LANGUAGE":
                                if (ArgList.Length > argI + 1)
                                    languageCode = ArgList[++argI];
                                else
                                    usage = true;
                                break;

                            case "KEY":
                                if (ArgList.Length > argI + 1)
                                    InitializationKey = ArgList[++argI];
                                else
                                    usage = true;
                                break;

                            case "LAUNCH":
                                AutoLaunch = true;
                                AutoLaunchOverride = true;
                                break;

                            case "TARGET":
                                if (ArgList.Length > argI + 1)
                                {
                                    // The supplied path goes through ValidateInstallTargetPath,
                                    // and only a non-empty result is used.
                                    String target = InstallerCommon.InstallTools.ValidateInstallTargetPath(ArgList[++argI]);
                                    // When validation returns null or empty, Mode and
                                    // InstallationTarget are not changed.
                                    if (String.IsNullOrEmpty(target))
                                    {
                                        break;
                                    }

                                    InstallationTarget = target;
                                    Mode = "INSTALL";
                                }
                                else
                                {
                                    usage = true;
                                }
                                break;

                            case "SHUTDOWN":
                                shutdownProducts = true;
                                break;

                            case "DEBUG":
                                DebugMode = true;
                                break;

                            // Turns on the instance Log flag, which InitializeGUI later passes to
                            // InitializeBrand, and takes the next argument as the log path.
                            case "LOG":
                                Log = true;
                                if (ArgList.Length > argI + 1)
                                {
                                    LogFile = ArgList[++argI];
                                }
                                else
                                    usage = true;
                                break;

                            case "GUI":
                                GUI = true;
                                break;

                            case "UNINSTALLP360":
                                UNINSTALLP360 = true;
                                break;

                            case "AUDIT":
                            case "INSTALL":
                            case "UPGRADE":
                            case "REPAIR":
                            case "UNINSTALL":
                                // The mode name is the option itself, upper-cased.
                                Mode = ArgList[argI].Substring(2).ToUpper();
                                break;

                            case "AUDITPATH":
                            case "AUDITREG":
                                // AUDITPATH and AUDITREG also take the next argument as an
                                // upper-cased Arg. Process passes Arg to Audit only for AUDITPATH.
                                Mode = ArgList[argI].Substring(2).ToUpper();
                                if (ArgList.Length > argI + 1)
                                    Arg = ArgList[++argI].ToUpper();
                                else
                                    usage = true;
                                break;
                        }
                    }

                    // Single Hyphen
                    else if (ArgList[argI].Length == 2)
                    {
                        // Short options need exactly two characters, so "-gui" is ignored, not
                        // read as -G.
                        switch (ArgList[argI].Substring(1).ToUpper())
                        {
                            case "G":
                                GUI = true;
                                break;

                            case "A":
                                Mode = "AUDIT";
                                break;

                            case "I":
                                Mode = "INSTALL";
                                break;

                            case "U":
                                Mode = "UPGRADE";
                                break;

                            case "X":
                                Mode = "UNINSTALL";
                                break;

                            case "D":
                                DebugMode = true;
                                break;

                            case "N":
                                noReboot = true;
                                break;

                            case "K":
                                if (ArgList.Length > argI + 1)
                                    InitializationKey = ArgList[++argI];
                                else
                                    usage = true;
                                break;

                            case "L":
                                if (ArgList.Length > argI + 1)
                                {
                                    LogFile = ArgList[++argI];
                                }
                                else
                                    usage = true;
                                break;

                            case "R":
                                AutoLaunch = true;
                                AutoLaunchOverride = true;
                                break;

                            case "S":
                                shutdownProducts = true;
                                break;

                            case "T":
                                if (ArgList.Length > argI + 1)
                                {
                                    // Same validation and mode change as --TARGET.
                                    String target = InstallerCommon.InstallTools.ValidateInstallTargetPath(ArgList[++argI]);
                                    if (String.IsNullOrEmpty(target))
                                    {
                                        break;
                                    }

                                    InstallationTarget = target;
                                    Mode = "INSTALL";
                                }
                                else
                                {
                                    usage = true;
                                }
                                break;
                        }
                    }

                    // One or Two Hyphens
                    if (usage)
                    {
                        // A missing option value stops parsing at once. Logging is turned off,
                        // Mode returns to NONE so Process does nothing, and help is printed.
                        Log = false;
                        Mode = "NONE";
                        MainControl.PrintHelp(originalArgs);
                        return;
                    }
                }
            }

            // Help is also printed when parsing chose no mode, but the constructor finishes
            // normally.
            if (Mode == "NONE")
            {
                MainControl.PrintHelp(originalArgs);
            }
        }

        /// <summary>
        /// Reports whether the registry holds an entinf record for Brand.ProductID under HKLM with
        /// an "eeci" value. Both a missing key and a missing value return false, and each outcome
        /// is logged. Brand must already be set.
        /// </summary>
        public Boolean ThisBrandAlreadyInstalled()
        {
            String entinflocation = @"SOFTWARE\Selsarex\SelsarexUtility\entinf\" + Brand.ProductID;

            RegistryKey localKey = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Default);
            
            // Opened with write access because the second argument is true.
            RegistryKey ep_inf = localKey.OpenSubKey(entinflocation, true);

            if (ep_inf == null)
            {
                AppendToLog(String.Format("This Brand {0} Not Detected As Installed", Brand.ShortName));
                return false;
            }

            if (ep_inf != null)
            {
                if (((string)ep_inf.GetValue("eeci")) == null)
                {
                    AppendToLog(String.Format("This Brand {0} Not Detected As Installed", Brand.ShortName));
                    return false;
                }
            }

            AppendToLog(String.Format("This Brand {0} Detected As Already Installed", Brand.ShortName));
            return true;
        }

        /// <summary>
        /// Returns 1 after the installer window has been built and 0 in every other case. Modes
        /// outside the listed cases fall through and return 0.
        /// </summary>
        public int Process()
        {
            String installedInstallVersion = "";

            if (Brand == null)
            {
                InitializeBrand();
            }

            // EIPI and EIECI default to empty, so the brand's ids are replaced only when /EIPI= or
            // /EIECI= supplied a value.
            if (EIPI.Length > 0)
            {
                Brand.ProductID = EIPI;
            }

            if (EIECI.Length > 0)
            {
                Brand.EcommID = EIECI;
            }

            switch (Mode)
            {
                case "AUDIT":
                case "AUDITPATH":
                case "INSTALL":
                case "UNINSTALL":
                case "UPGRADE":
                    // A separate Control for this run, with its events routed into the same
                    // filtered logging.
                    Control CliOperation = new Control();
                    CliOperation.ControlEvent += new EventHandler<InstallerCommon.ControlEventArgs>(
                                                    (object sender, InstallerCommon.ControlEventArgs e) =>
                                                    {
                                                        ControlEventCallback(sender, e);
                                                    });

                    if (DetectedProductsList.Count == 0)
                    {
                        if (Mode == "AUDIT")
                        {
                            Console.WriteLine();
                            Console.WriteLine(String.Format("No Supported Products Were Detected On This System"));
                        }
                    }
                    else
                    {
                        // One pass over the audit. It prints details for AUDIT, records SM or SCU
                        // conflicts, and notes a Selsarex Utilities install and its version.
                        foreach (Cleanup.Product p in DetectedProductsList)
                        {
                            if (Mode == "AUDIT")
                            {
                                Console.WriteLine(String.Format("Detected Installation: {0} v{1}", p.Name, p.Version.ToString()));
                                Console.WriteLine(String.Format("Registry XML:\n{0}", p.RegistryXML));
                            }

                            // Contains is case-sensitive, so this matches only upper-case SM or
                            // SCU in the product name. When several products match, the last one
                            // wins.
                            if (p.Name.Contains("SCU") || p.Name.Contains("SM"))
                            {
                                conflictingProduct = p.DisplayName + " " + p.Version;
                            }

                            if (p.Name.Contains("Selsarex Utilities"))
                            {
                                NUPInstalled = true;
                                installedInstallVersion = p.Version.ToString();
                                TelemetryController.installEvent.VersionFrom = installedInstallVersion;

                                // A detected version ending in 9999 is never treated as this exact
                                // build.
                                if (!installedInstallVersion.EndsWith("9999"))
                                {
                                    if (p.Version.ToString() == Assembly.GetExecutingAssembly().GetName().Version.ToString())
                                    {
                                        ThisNUPInstalled = true;
                                    }
                                }
                            }

                            // Once a Selsarex Utilities entry has been seen, that entry and every
                            // later product with a non-null InstallLocation set
                            // InstallationTarget, so the last one wins.
                            if (NUPInstalled)
                            {
                                if (p.InstallLocation != null)
                                {
                                    InstallationTarget = p.InstallLocation;
                                }
                            }
                        }
                    }

                    if (Mode == "AUDITPATH")
                    {
                        CliOperation.Audit(Arg);
                        Console.WriteLine();
                    }

                    // Determine Installation State
                    ThisBrandInstalled = ThisBrandAlreadyInstalled();

                    // Snapshot of whether any Selsarex Utilities install was found. It is used by
                    // both the GUI and the console UPGRADE checks.
                    Boolean any_nup = NUPInstalled;

                    // The GUI path vets the mode, records telemetry for refusals, then hands over
                    // to InitializeGUI.
                    if (GUI)
                    {
                        switch (Mode)
                        {
                            case "UPGRADE":
                                TelemetryController.installEvent.InstallType = InstallType.Update;

                                // An upgrade is refused when this exact version and this brand are
                                // both present, or when nothing is installed. Each refusal shows a
                                // message box, turns logging off and returns 0.
                                if (ThisNUPInstalled && ThisBrandInstalled)
                                {
                                    TelemetryController.installEvent.InstallResult = InstallResult.AlreadyInstalled;
                                    RecordTelemetryEvent("CANCELLEDUPGRADE", "Upgrade Cannot Proceed, This Version Of The Application Is Already Installed");
                                    System.Windows.MessageBox.Show("Upgrade Cannot Proceed, This Version Of The Application Is Already Installed");

                                    this.Log = false;
                                    Mode = "NONE";
                                    return 0;
                                }
                                else if (!any_nup)
                                {
                                    RecordTelemetryEvent("CANCELLEDUPGRADE", "Upgrade Cannot Proceed, Application Is Not Installed");
                                    System.Windows.MessageBox.Show("Upgrade Cannot Proceed, Application Is Not Installed");

                                    this.Log = false;
                                    Mode = "NONE";
                                    return 0;
                                }
                                break;

                            case "UNINSTALL":
                                TelemetryController.installEvent.InstallType = InstallType.Uninstall;
                                break;

                            case "INSTALL":
                                TelemetryController.installEvent.InstallType = InstallType.Install;

                                // In GUI mode a conflict only records telemetry here.
                                // InitializeFirstScreen later sees conflictingProduct and opens
                                // the conflict screen in place of install.
                                if (conflictingProduct != null)
                                {
                                    TelemetryController.installEvent.InstallResult = InstallResult.AlreadyInstalled;
                                    RecordTelemetryEvent("CANCELLEDINSTALL", String.Format("Install Cannot Proceed, {0} Is Installed", conflictingProduct));
                                }

                                if (ThisNUPInstalled && ThisBrandInstalled)
                                {
                                    TelemetryController.installEvent.InstallResult = InstallResult.AlreadyInstalled;
                                    RecordTelemetryEvent("CANCELLEDINSTALL", "Install cannot proceed, This version of the application is already installed");
                                    System.Windows.MessageBox.Show("Install cannot proceed, This version of the application is already installed");

                                    this.Log = false;
                                    Mode = "NONE";
                                    return 0;
                                }

                                // An existing install turns a requested INSTALL into UPGRADE
                                // before the window is built.
                                if (NUPInstalled)
                                {
                                    Mode = "UPGRADE";
                                }
                                
                                break;
                        }

                        InitializeGUI(Mode);
                        return (1);
                    }

                    // Silent runs do not start the app unless --LAUNCH or -R forced AutoLaunch.
                    if (!AutoLaunchOverride)
                    {
                        AutoLaunch = false;
                    }

                    // Invoke the appropriate command
                    switch (Mode)
                    {
                        case "INSTALL":
                            TelemetryController.installEvent.InstallType = InstallType.Install;
                            if (conflictingProduct != null)
                            {
                                TelemetryController.installEvent.InstallResult = InstallResult.AlreadyInstalled;
                                RecordTelemetryEvent("CANCELLEDINSTALL", String.Format("Install cannot proceed, {0} is installed", conflictingProduct));

                                if (Locale == null)
                                {
                                    InitializeLocale();
                                }

                                // The localized conflict text has placeholders. For example
                                // "{ProductName} conflicts with {ConflictingProduct}" becomes
                                // "Selsarex Utilities conflicts with" followed by the conflicting
                                // "DisplayName Version".
                                string otherAppName = Locale.GetString("ConflictTitle_TextBlock1").Replace("{ProductName}", "Selsarex Utilities").Replace("{ConflictingProduct}", conflictingProduct);
                                System.Windows.MessageBox.Show($"The wizard was interrupted before Selsarex Utilities could be installed. \r\n{otherAppName}", "Selsarex Utilities");
                                this.Log = false;
                                Mode = "NONE";
                                return 0;

                            }
                            else if (!NUPInstalled)
                            {
                                // Installs only when no conflict and no Selsarex Utilities install
                                // was detected. After install the app can be started hidden, then
                                // after a one-second wait its window is brought to the front.
                                CliOperation.Install(false, InstallationTarget);
                                if (AutoLaunch)
                                {
                                    Process proc = CliOperation.InstallTools.ExecuteProcess(Path.Combine(InstallationTarget, talnenia.Common.TalneniaFolderPaths.SystemMechanicExecutableName),
                                        string.Empty, false, 8, true, ProcessWindowStyle.Hidden);

                                    Thread.Sleep(1000);
                                    CliOperation.InstallTools.SetForegroundWindow((proc));
                                }

                                RecordTelemetryEvent("INSTALL", "Silent Install Complete");
                            }
                            else
                            {
                                TelemetryController.installEvent.InstallResult = InstallResult.AlreadyInstalled;
                                RecordTelemetryEvent("CANCELLEDINSTALL", "INSTALL Cannot Proceed, Application Is Already Installed");
                                Console.WriteLine(String.Format("INSTALL Cannot Proceed, Application Is Already Installed"));
                            }
                            break;

                        case "UNINSTALL":
                            TelemetryController.installEvent.InstallType = InstallType.Uninstall;
                            CliOperation.Uninstall(false);
                            RecordTelemetryEvent("UNINSTALL", "Silent Uninstall Complete");
                            break;

                        case "UPGRADE":
                            // Upgrade needs an existing install. Upgrade receives true when the
                            // brand record is missing and false when it exists.
                            if (any_nup)
                            {
                                TelemetryController.installEvent.InstallType = InstallType.Update;

                                if (!ThisBrandInstalled)
                                {
                                    CliOperation.Upgrade(true);
                                }
                                else
                                {
                                    CliOperation.Upgrade(false);
                                }

                                if (AutoLaunch)
                                {
                                    string workingDirectory = Path.Combine(InstallationTarget, talnenia.Common.TalneniaFolderPaths.SystemMechanicExecutableName);
                                    Process proc = CliOperation.InstallTools.ExecuteProcess(workingDirectory,
                                        string.Empty, false, 8, true, ProcessWindowStyle.Hidden);
                                    Thread.Sleep(1000);
                                    CliOperation.InstallTools.SetForegroundWindow((proc));
                                }
                                
                                // Passes the detected Selsarex Utilities version as the previous
                                // version.
                                RecordTelemetryEvent("UPGRADE", "Silent Upgrade Complete", installedInstallVersion);
                            }
                            else
                            {
                                RecordTelemetryEvent("CANCELLEDUPGRADE", "UPGRADE Cannot Continue, Application Is Not Installed");
                                Console.WriteLine(String.Format("UPGRADE Cannot Continue, Application Is Not Installed"));
                            }
                            break;
                    }

                    break;
            }

            return (0);
        }

        // Telemetry
        public static void SetLanguageForTelemetry()
        {
            // Any exception here is swallowed, and the fallback below supplies a language only if
            // none was set.
            try
            {
                if (Locale != null)
                {
                    TelemetryController.installEvent.InstallLang = Locale.RegistryCode;
                }

                String localeCode = null;
                String cultureInfo = Thread.CurrentThread.CurrentCulture.ToString();

                // pt-BR keeps its full code, and most other cultures are cut to their first two
                // characters, so de-DE gives "de". A culture string shorter than two characters
                // throws, and the catch below absorbs it.
                switch (cultureInfo)
                {
                    case "pt-BR":
                        localeCode = "pt-BR";
                        break;
                    case "zh-CN":
                        localeCode = "zh-TW";
                        break;
                    default:
                        localeCode = cultureInfo.Substring(0, 2);
                        break;
                }

                // This assignment runs after the Locale branch above, so the culture-based code is
                // what remains in InstallLang.
                TelemetryController.installEvent.InstallLang = localeCode;
            }
            catch { }

            if (TelemetryController.installEvent.InstallLang == null)
            {
                TelemetryController.installEvent.InstallLang = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            }
        }

        /// <summary>
        /// One-shot flags. Telemetry1Sent covers the first typed message and Telemetry2Sent covers
        /// the bulk send, so each part runs at most once per process.
        /// </summary>
        public static Boolean Telemetry1Sent = false;
        public static Boolean Telemetry2Sent = false;

        /// <summary>
        /// A call with no type sends the collected install data once. A call with a type records
        /// one message once. After the first typed message is recorded, later typed calls do
        /// nothing, so an early CANCELLEDINSTALL prevents the INSTALL sent at exit.
        /// </summary>
        public static void RecordTelemetryEvent(string telemetryType = null, string message = "", string previousVersion = "", Boolean ChromeOffered = false, Boolean ChromeAccepted = false)
        {
            SetLanguageForTelemetry();

            if (!Telemetry2Sent && telemetryType == null)
            {
                try
                {
                    AppendToLog("Telemetry Data Sending");
                    TelemetryController.SendTelemetryData();
                    AppendToLog("Telemetry Data Sent");
                    Telemetry2Sent = true;
                }
                catch (Exception te)
                {
                    AppendToLog("Telemetry Exception: " + te.Message);
                }
            }

            if (!Telemetry1Sent && telemetryType != null)
            {
                try
                {
                    // Prior Installation State
                    string key = @"SOFTWARE\Selsarex\SelsarexUtility" + @"\" + @"entinf" + @"\";

                    String ebi = "";
                    String epi = "", eeci = "", eak = "";

                    // With no previous version given, it takes the version of the last detected
                    // product whose name contains SM.
                    if (previousVersion == "")
                    {
                        if (DetectedProductsList == null)
                        {
                            InitializeCleanupPlugin();
                        }

                        foreach (Product p in DetectedProductsList)
                        {
                            if (p.Name.Contains("SM"))
                            {
                                previousVersion = p.Version.ToString();
                            }
                        }
                    }

                    // Reads the product, ecomm, brand and key ids from the HKLM entinf key. A
                    // missing key leaves them empty, and a missing value gives null through the ?.
                    // operator.
                    using (RegistryKey localKey = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Default))
                    {
                        using (RegistryKey skey = localKey.OpenSubKey(key, true))
                        {
                            try
                            {
                                if (skey != null)
                                {
                                    epi = skey.GetValue("epi")?.ToString();
                                    eak = skey?.GetValue("eak")?.ToString();
                                    eeci = skey.GetValue("eeci")?.ToString();
                                    ebi = skey.GetValue("ebi")?.ToString();
                                }
                            }
                            catch {}
                        }
                    }

                    // Attaches AppendToLog only when no handler is attached yet, so repeated calls
                    // do not log each line twice.
                    if (Telemetry.TelemetryControl.RaiseLogEvent == null)
                    {
                        Telemetry.TelemetryControl.RaiseLogEvent += AppendToLog;
                    }

                    Telemetry.TelemetryControl.RecordMessage(telemetryType, message, Assembly.GetExecutingAssembly().GetName().Version.ToString(), epi, eeci, ebi, eak, previousVersion, ChromeOffered, ChromeAccepted);

                    Telemetry1Sent = true;
                }
                catch (Exception te)
                {
                    AppendToLog(String.Format("Telemetry Exception: {0}", te));
                }
            }
        }

        // Functionality
        private static List<String> Languages;
        /// <summary>
        /// Builds the language list from resource properties whose names start with Locale,
        /// skipping names ending in 1. The first seven characters are dropped, so a property named
        /// Locale_fr would give "fr".
        /// </summary>
        public static void InitializeLanguageList()
        {
            Languages = new List<String>();

            Type tResources = typeof(Properties.Resources);

            PropertyInfo[] properties = tResources.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (var prop in properties)
            {
                if (prop.Name.StartsWith("Locale") && !prop.Name.EndsWith("1"))
                {
                    String languageCode = prop.Name.Substring(7);
                    Languages.Add(languageCode);
                }
            }
        }

        /// <summary>
        /// Sets Brand from the given object, or from the Branding plugin when Brand is still null.
        /// An existing Brand is kept. Passing log as false never turns logging off; only a true
        /// value changes LoggingEnabled and, with a path, LogFile.
        /// </summary>
        public static void InitializeBrand(Boolean log = false, String logfile = null, object _activebrand = null)
        {
            if (_activebrand != null)
            {
                Brand = (InstallerCommon.Brand)_activebrand;
            }

            if (Brand == null)
            {
                BootstrapPlugin plugin = new BootstrapPlugin("Branding");
                Brand = plugin.invoke_Branding_Initialize();
                // The Branding plugin is unloaded right after it returns the brand.
                plugin.Unload();
            }

            if (DebugMode)
            {
                System.Windows.MessageBox.Show("Debug Mode Not Yet Implemented");
                Environment.Exit(-1);
            }

            if (log && (logfile != null))
            {
                LoggingEnabled = log;
                LogFile = logfile;
            }
            else if (log)
            {
                LoggingEnabled = log;
            }

            // Failures while logging or reading the language list are reported in a message box
            // and do not stop the run.
            try
            {
                AppendToLog(String.Format("Product {0} Determined From {1}", ProductName, Brand.ProductID));
                InitializeLanguageList();
            }
            catch
            {
                System.Windows.MessageBox.Show("Non-Critical Branding Initialization Error");
            }
        }

        /// <summary>
        /// Logs each detected product, sets telemetry install data, and loads a matching Locale for
        /// an existing Selsarex Utilities install. Returns true on success, or early on the first
        /// SM or SCU product. Returns false, after logging the stack trace, if anything throws.
        /// </summary>
        public static Boolean Activate_Plugins(Boolean initializeScreens = true)
        {
            try
            {
                Boolean findSystemMechanic2015 = false;

                if (DetectedProductsList == null)
                {
                    InitializeCleanupPlugin();
                }

                if (DetectedProductsList.Count == 0)
                {
                    AppendToLog(String.Format("No Supported Products Were Detected On This System"));
                }
                else
                {
                    foreach (Product p in DetectedProductsList)
                    {
                        AppendToLog(String.Format("Detected Installation: {0} v{1}", p.Name, p.Version));

                        if (p.Name.Contains("ActiveCore"))
                        {
                            findSystemMechanic2015 = true;
                        }

                        if (p.Name.Contains("Selsarex Utilities"))
                        {
                            findSystemMechanic2015 = true;

                            if (p.InstallLocation != null)
                            {
                                TelemetryController.installEvent.InstallLocation = p.InstallLocation;
                                TelemetryController.installEvent.VersionFrom = p.Version.ToString();
                            }

                            String cultureInfo = Thread.CurrentThread.CurrentCulture.ToString();

                            // The install language is compared with the lower-cased current
                            // culture, so "en-us" against en-US matches and no plugin is loaded.
                            if (p.InstallLanguage != cultureInfo.ToLower())
                            {
                                BootstrapPlugin plugin = new BootstrapPlugin("Locale");
                                Locale = plugin.invoke_Locale_Initialize(p.InstallLanguage);
                                plugin.Unload();
                            }
                        }

                        // Block Upgradiing to this version from SCU or SM
                        if (p.Name.Contains("SM") || p.Name.Contains("SCU"))
                        {
                            conflictingProduct = p.DisplayName + " " + p.Version;
                            RecordTelemetryEvent("CANCELLEDINSTALL", String.Format("Install Cannot Proceed, {0} Is Installed", conflictingProduct));
                            // Returns before mode selection, so initializeScreens has no effect
                            // once a conflicting product has been found.
                            return true;
                        }
                    }
                }

                // InitializeGUI passes false here, so the mode chosen in Process is kept. An
                // ActiveCore or Selsarex Utilities install selects upgrade.
                if (initializeScreens)
                {
                    if (findSystemMechanic2015)
                    {
                        TelemetryController.installEvent.InstallType = InstallType.Update;
                        Mode = "UPGRADE";
                    }
                    else
                    {
                        TelemetryController.installEvent.InstallType = InstallType.Install;
                        Mode = "INSTALL";
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                AppendToLog(String.Format("Caught Exception While Invoking Plugin: {0}", ex.StackTrace));
                return false;
            }
        }

        /// <summary>
        /// Loads the default Locale from the Locale plugin. Process calls it when a conflict
        /// message is needed and Locale is still null.
        /// </summary>
        public static void InitializeLocale()
        {
            BootstrapPlugin plugin = new BootstrapPlugin("Locale");
            Locale = plugin.invoke_Locale_Initialize();
        }

        /// <summary>
        /// Builds and shows the installer window for the mode Process chose. Brand, Locale and
        /// conflictingProduct are refreshed first, because InitializeFirstScreen reads them.
        /// </summary>
        private void InitializeGUI(String _mode = null)
        {
            if (_mode != null)
            {
                Mode = _mode;
            }

            // White-label is true when the brand's EcommID equals either of two fixed ids,
            // ignoring case. The result only reaches InitializeUI.
            Boolean isWhiteLabel = (Brand.EcommID.Equals("DC655FF4-7029-49CD-BDFF-C7E1F1E5ADE5", StringComparison.OrdinalIgnoreCase) ||
                                        Brand.EcommID.Equals("007B6E66-6F69-4EE1-827D-F950C7AEFA3C", StringComparison.OrdinalIgnoreCase));

            InitializeBrand(Log, LogFile);
            // Passing false keeps Mode as Process set it, while still detecting conflicts and a
            // matching install Locale.
            Activate_Plugins(false);

            wnd = new InstallerUI.InstallerWindow(ProductName,
                        Assembly.GetExecutingAssembly().GetName().Version.ToString());

            wnd.InstallFolder = InstallationTarget;
            wnd.InitializeLogCallback(new InstallerUI.InstallerWindow.LogCallback(AppendToLog));
            wnd.Initialize_ClosedCallback(new InstallerUI.InstallerWindow.ClosedCallback(WindowClosed));
            // The locale goes to the window before InitializeUI and the first screen are built.
            wnd.InitializeLocale(Locale);

            wnd.InitializeUI(isWhiteLabel);

            InitializeFirstScreen();

            wnd.Show();
            wnd.Activate();
            wnd.Focus();
        }

        /// <summary>
        /// Opens the conflict screen alone when a conflict exists. Otherwise it registers the
        /// language picker and the mode-specific screen. NONE is handled as INSTALL, and other
        /// modes get only the language picker.
        /// </summary>
        private static void InitializeFirstScreen()
        {
            // A Control whose events are forwarded to the window's progress callbacks, so the
            // install, upgrade or uninstall it runs is reported in the UI.
            Control wndBindingControl = new Control();

            if (conflictingProduct != null)
            {
                wnd.InitializeConflictingProductScreen(conflictingProduct);
                return;
            }

            wnd.InitializeLanguageSelectScreen(Mode, Languages, (locale) => OnLanguageSelected(locale));

            switch (Mode)
            {
                case "UPGRADE":
                    wndBindingControl.ControlEvent += new EventHandler<InstallerCommon.ControlEventArgs>(
                                                (object Csender, InstallerCommon.ControlEventArgs Ce) =>
                                                {
                                                    wnd.ControlEventCallback(Csender, Ce);
                                                });

                    // While ThisVersionInstalled is false, the upgrade callback is given
                    // ThisBrandInstalled as true.
                    if (!ThisVersionInstalled)
                    {
                        ThisBrandInstalled = true;
                    }

                    wnd.InitializeUpgradeCallback(new InstallerUI.InstallerWindow.UpgradeCallback(wndBindingControl.Upgrade), ThisBrandInstalled);
                    wnd.InitializeInstallScreen1();
                    break;

                case "NONE":
                case "INSTALL":
                    wndBindingControl.ControlEvent += new EventHandler<InstallerCommon.ControlEventArgs>(
                                                (object Csender, InstallerCommon.ControlEventArgs Ce) =>
                                                {
                                                    wnd.ControlEventCallback(Csender, Ce);
                                                });
                    wnd.InitializeInstallCallback(new InstallerUI.InstallerWindow.InstallCallback(wndBindingControl.Install));
                    wnd.InitializeInstallScreen1();
                    break;

                case "UNINSTALL":
                    wndBindingControl.ControlEvent += new EventHandler<InstallerCommon.ControlEventArgs>(
                                                (object Csender, InstallerCommon.ControlEventArgs Ce) =>
                                                {
                                                    // Uninstall progress goes to a separate window
                                                    // callback from install and upgrade.
                                                    wnd.ControlUninstallEventCallback(Csender, Ce);
                                                });

                    wnd.InitializeUninstallCallback(new InstallerUI.InstallerWindow.UninstallCallback(wndBindingControl.Uninstall));
                    wnd.InitializeUninstallScreen(UNINSTALLP360);
                    break;
            }
        }

        /// <summary>
        /// Reloads Locale for the chosen language and pushes it into the window if one exists.
        /// </summary>
        private static void OnLanguageSelected(string locale)
        {
            BootstrapPlugin plugin = new BootstrapPlugin("Locale");
            Locale = plugin.invoke_Locale_Initialize(locale);
            wnd?.InitializeLocale(Locale);
        }

        /// <summary>
        /// Standalone path that builds the window without Process. Activate_Plugins with its
        /// default true chooses INSTALL or UPGRADE from the detected products, and if it fails the
        /// process exits with code 0.
        /// </summary>
        public static void DisplayWindow()
        {
            InitializeBrand();

            Boolean isWhiteLabel = (Brand.EcommID.Equals("DC655FF4-7029-49CD-BDFF-C7E1F1E5ADE5", StringComparison.OrdinalIgnoreCase) ||
                                        Brand.EcommID.Equals("007B6E66-6F69-4EE1-827D-F950C7AEFA3C", StringComparison.OrdinalIgnoreCase));

                // The window is created and given its locale before Activate_Plugins runs, so a
                // Locale loaded there is not passed to it on this path.
                wnd = new InstallerUI.InstallerWindow(ProductName,
                        Assembly.GetExecutingAssembly().GetName().Version.ToString());
                wnd.InstallFolder = InstallationTarget;
                wnd.InitializeLogCallback(new InstallerUI.InstallerWindow.LogCallback(AppendToLog));
                wnd.Initialize_ClosedCallback(new InstallerUI.InstallerWindow.ClosedCallback(WindowClosed));
                wnd.InitializeLocale(Locale);

            if (Activate_Plugins())
            {
                wnd.InitializeUI(isWhiteLabel);

                InitializeFirstScreen();

                wnd.Show();
                wnd.Activate();
                wnd.Focus();
            }
            else
            {
                Command.Bootstrap_Exit(0);
            }
        }

        /// <summary>
        /// Starts the offer-acceptance task and keeps it in PlayAcceptTask without waiting for it.
        /// </summary>
        public static String AcceptPlayaNextOffer()
        {
            PlayAcceptTask = Offers.AcceptOfferTask();
            return ("");
        }

        /// <summary>
        /// Starts the app's exe (SystemMechanicExecutableName) from InstallationTarget with no
        /// arguments. Failures are only logged, so closing the window still goes on.
        /// </summary>
        private static void Launch()
        {
            try
            {
                var args = "";

                String workingDirectory = Path.Combine(InstallationTarget, talnenia.Common.TalneniaFolderPaths.SystemMechanicExecutableName);

                // Events from this Control go through ControlEventCallback, so only messages at or
                // above VerboseLog are logged.
                Control Cshell = new Control();
                Cshell.ControlEvent += new EventHandler<InstallerCommon.ControlEventArgs>(
                                                    (object Csender, InstallerCommon.ControlEventArgs Ce) =>
                                                    {
                                                        ControlEventCallback(Csender, Ce);
                                                    });

                AppendToLog(String.Format("Launching Product: {0} {1}", workingDirectory, args));
                Cshell.InstallTools.ExecuteProcess(workingDirectory, args, false, 8, true, ProcessWindowStyle.Hidden);
                Thread.Sleep(2000);
            }
            catch (Exception ex)
            {
                AppendToLog(String.Format("ExitAndLaunch Exception: {0}", ex));
            }
        }

        /// <summary>
        /// Handles the end of the window session. In order, it records a cancellation, launches the
        /// app when LunchOnClose is set outside uninstall, sends exit telemetry, schedules
        /// self-deletion, runs deferred deletes, and shuts down with code 0.
        /// </summary>
        public static void WindowClosed(Object sender, EventArgs args)
        {
            AppendToLog("WindowClosed  " + Mode);

            if (wnd.Canceled)
            {
                TelemetryController.installEvent.InstallResult = InstallResult.Cancelled;
                TelemetryController.installEvent.CancelPoint = wnd.CancelPoint;
            }

            if (wnd.LunchOnClose && Mode != "UNINSTALL")
                {
                    Launch();
                }

            // Runs after the cancel fields are set, so the data sent here includes the cancel
            // result.
            ExitTelemetry();

            if (SelfDestruct)
                {
                    Destruct();
                }

            // Destruct and this method both append to the same PidDel.bat in the temp folder.
            PostInstallCleanup();

            System.Windows.Application.Current.Shutdown(0);
            Environment.Exit(0);
        }

        /// <summary>
        /// Sends the collected install data first, then a completion message for the final Mode.
        /// Because of the one-shot flags, nothing typed is sent if an earlier typed event was
        /// recorded.
        /// </summary>
        private static void ExitTelemetry()
        {
            AppendToLog(String.Format("OnExit [{0}]", Telemetry2Sent));
            RecordTelemetryEvent();

            switch (Mode)
            {
                case "INSTALL":
                    RecordTelemetryEvent("INSTALL", "Install Complete");
                    break;

                case "UPGRADE":
                    RecordTelemetryEvent("UPGRADE", "Upgrade Complete", installedVersion);
                    break;

                case "UNINSTALL":
                    RecordTelemetryEvent("UNINSTALL", "Uninstall Complete", installedVersion);
                    break;
            }
        }

        /// <summary>
        /// Writes a batch file that waits for this process to end, then deletes the bootstrap
        /// executable, its folders when their names match, and ProgramData\Selsarex. The log is
        /// moved to temp first. The batch runs in a hidden cmd.exe.
        /// </summary>
        public static void Destruct()
        {
            String destructionFilePath = Path.Combine(Path.GetTempPath(), "PidDel.bat");
            // CodeBase is a file URI, and Uri.LocalPath turns it into a normal file path.
            FileInfo fi = new FileInfo(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

            using (StreamWriter sw = File.AppendText(destructionFilePath))
            {
                sw.WriteLine(":Loop");
                // tasklist prints an INFO line containing a colon only when no process has this
                // PID. While the process is alive, find fails with errorlevel 1 and the loop waits
                // one second and checks again.
                sw.WriteLine("Tasklist /fi \"PID eq " + System.Diagnostics.Process.GetCurrentProcess().Id.ToString() + "\" | find \":\"");
                sw.WriteLine("if Errorlevel 1 (");
                sw.WriteLine("  Timeout /T 1 /Nobreak");
                sw.WriteLine("  Goto Loop");
                sw.WriteLine(")");
                sw.WriteLine("del /f /q /s \"" + fi.FullName + "\"");

                // These are plain string EndsWith tests on the full path. The executable's folder
                // is removed only when its path ends with ProductTitle, and the parent folder only
                // when its path ends with "Selsarex".
                if ((fi.Directory.FullName).EndsWith(talnenia.Common.CommonConstants.ProductTitle))
                {
                    sw.WriteLine("del /f /q /s \"" + fi.Directory.FullName + "\\*.*\"");
                    sw.WriteLine("rmdir /q /s \"" + fi.Directory.FullName + "\"");
                }
                if (fi.Directory.Parent.FullName.EndsWith("Selsarex"))
                {
                    sw.WriteLine("del /f /q /s \"" + fi.Directory.Parent.FullName + "\\*.*\"");
                    sw.WriteLine("rmdir /q /s \"" + fi.Directory.Parent.FullName + "\"");
                }

                // The log is moved to the temp folder as nup_bootstrap.log before
                // ProgramData\Selsarex is removed. The default LogFile lives inside that folder,
                // so doing the move first keeps the log.
                sw.WriteLine("move \"" + Command.LogFile + "\" \"" + Path.Combine(Path.GetTempPath(), "nup_bootstrap.log") + "\"");
                sw.WriteLine("rmdir /q /s \"" + Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Selsarex") + "\"");
            }

            // cmd /C runs the batch and then deletes the batch file itself with the chained Del.
            System.Diagnostics.Process.Start(new ProcessStartInfo
            {
                Arguments = "/C " + destructionFilePath + " & Del " + destructionFilePath,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
                FileName = "cmd.exe"
            });
        }

        /// <summary>
        /// Deletes the paths gathered in InstallTools.DeleteFilesList through a hidden batch run,
        /// and does nothing when the list is empty.
        /// </summary>
        private static void PostInstallCleanup()
        {
            if (InstallerCommon.InstallTools.DeleteFilesList.Count == 0)
            {
                return;
            }

            String deletionFilePath = Path.Combine(Path.GetTempPath(), "PidDel.bat");

                using (StreamWriter sw = File.AppendText(deletionFilePath))
                {
                    foreach (String path in InstallerCommon.InstallTools.DeleteFilesList)
                    {
                        sw.WriteLine("del /f /q /s \"" + path + "\"");
                    }
                }

                System.Diagnostics.Process.Start(new ProcessStartInfo
                {
                    Arguments = "/C " + deletionFilePath + " & Del " + deletionFilePath,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    FileName = "cmd.exe"
                });
        }

        #region Event Callback Methods

        // ControlEventCallback Handler
        private static void ControlEventCallback(object sender, InstallerCommon.ControlEventArgs e)
        {
            // VerboseLog is 6, so an event with DebugLevel 5 is dropped and one with 6 or more is
            // written to the log.
            if(e.DebugLevel >= VerboseLog)
            {
                AppendToLog(e.Text);
            }
        }

        #endregion


        /// <summary>
        /// An unnamed mutex, so it serializes log writes between threads of this process only.
        /// </summary>
        private static Mutex logReadyMutex = new Mutex();
        // Actual Core Logging Method, writes the text to the LogFile
        public static void AppendToLog(String text)
        {
            logReadyMutex.WaitOne();
            try
            {
                // The folder is created when missing, a new file gets a two-line header, then each
                // entry is appended as "[local time]: text".
                if (LoggingEnabled && LogFile != null)
                {
                    String directoryPath = Path.GetDirectoryName(LogFile);
                    if (directoryPath.Length > 0 && Directory.Exists(directoryPath) == false)
                    {
                        Directory.CreateDirectory(directoryPath);
                    }

                    // Create a file to write to.
                    if (!File.Exists(LogFile))
                    {
                        using (StreamWriter sw = File.CreateText(LogFile))
                        {
                            sw.WriteLine("Bootstrap LogFile");
                            sw.WriteLine("-----------------");
                        }
                    }

                    using (StreamWriter sw = File.AppendText(LogFile))
                    {
                        try
                        {
                            sw.WriteLine(String.Format("[{0}]: {1}", DateTime.Now.ToString(), text));
                            sw.Flush();
                        }
                        catch
                        {
                            sw.Flush();
                            sw.Close();
                        }
                    }
                }
            }
            catch { }
            // Every failure is caught before this point, so a failed write does not leave the
            // mutex held.
            logReadyMutex.ReleaseMutex();
        }

        /// <summary>
        /// Waits two seconds, detaches the console, shuts down the WPF application and ends the
        /// process with the given code.
        /// </summary>
        public static void Bootstrap_Exit(int errorlevel = 0)
        {
            Thread.Sleep(2000);
            FreeConsole();
            System.Windows.Application.Current.Shutdown(errorlevel);
            Environment.Exit(errorlevel);
        }

        /// <summary>
        /// GUI is set by /, --GUI and -G options. When it is true, Process opens the window in
        /// place of running the console path.
        /// </summary>
        public bool GUI = false;
        public bool DMInstall = false;
        /// <summary>
        /// Set false when arguments are bad or a run is refused, and passed to InitializeBrand by
        /// InitializeGUI.
        /// </summary>
        public bool Log = true;
        /// <summary>
        /// Upper-cased value after --AUDITPATH or --AUDITREG.
        /// </summary>
        public string Arg = "";
        public string languageCode = Thread.CurrentThread.CurrentCulture.ToString();
        public string EIPI = "";
        public string EIECI = "";
        public string EIPI_P360 = "";
        /// <summary>
        /// Set by --UNINSTALLP360 and passed to the uninstall screen.
        /// </summary>
        private static bool UNINSTALLP360 = false;
        public string[] originalArgs;
        private static TaskCompletionSource<string> PlayAcceptTask = null;
    }
}
