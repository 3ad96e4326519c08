/*
 * The class is the WPF application and its entry point: Main builds it, loads SMShell.xaml and
 * runs it. The constructor sets the static Current and Commands, starts the language manager,
 * installs a process-wide crash handler, initialises entitlements and applies a one-time license
 * file named in the registry. OnStartup then checks the command line and exits early for invalid
 * arguments, existing scheduled tasks or an activecare relaunch. Otherwise it shows the splash
 * screen and runs the Prism Bootstrapper in automation or release mode. Every early exit goes
 * through Quit, which ends the process with Environment.Exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using talnenia.Common;
using talnenia.Controller;
using talnenia.EntitlementDefinitions;
using talnenia.Infrastructure;
using talnenia.Infrastructure.Utils;
using talnenia.Resources.Resources;
using talnenia.SDKModels;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Win32;
using SMCommon;
using System.Resources;
using System.Reflection;
using SystemMechanic.Dashboard;
namespace SystemMechanic
{
    public class App : Application, IDisposable
    {
        /// <summary>
        /// Parsed command line, created in the constructor before OnStartup reads it;
        /// CommandLineApp also reads it through App.Commands.
        /// </summary>
        public static AppCommandLine Commands;
        /// <summary>
        /// Set on the first InitializeComponent call so the XAML is loaded only once.
        /// </summary>
        private bool contentLoaded;
        /// <summary>
        /// Assigned only by RunInDebugMode or RunInReleaseMode; it stays null after any early Quit,
        /// and Dispose checks for that.
        /// </summary>
        private Bootstrapper bootstrapper = null;
        /// <summary>
        /// While true, App_DispatcherUnhandledException returns without handling the exception.
        /// </summary>
        private bool NotifyUser = false;

        /// <summary>
        /// Hides Application.Current with a typed reference, assigned once at the start of the
        /// constructor.
        /// </summary>
        public static new App Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }
        
        /// <summary>
        /// Stays null for activecare and activate runs, because OnStartup creates it only outside
        /// those modes.
        /// </summary>
        public SMSplashScreen SplashScreen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        public ShellViewModel Shell
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        public LanguageManager LanguageManager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        public App():base()
        {
            Trace.WriteLine("NUP_start_______________________2019-07-16");
            Current = this;
            Commands = new AppCommandLine();
            #region Language
            LanguageManager = new LanguageManager();
            LanguageManager.Init();
            #endregion
            #region Catch Unhandled Exception
            // An exception that escapes on any thread is logged, the SDK model instance is
            // released and the process exits with ExitCode.Normal.
            AppDomain.CurrentDomain.UnhandledException += delegate(object sender, UnhandledExceptionEventArgs eventArgs)
            {
                Logging.Log(eventArgs.ExceptionObject as Exception);
                SDKModel.ReleaseInstance();
                Environment.Exit(ExitCode.Normal);
            };
            #endregion Catch Unhandled Exception
            LoggerAdapter loggerAdapter = new LoggerAdapter();
            Logging.Logger = loggerAdapter;
            #region EntitlementController initialization
            // When entitlements fail to initialise, the user sees a warning and the process ends
            // with ExitCode.LicenseFailure, so nothing below runs.
            if (!EntitlementController.Initialize(true))
            {
                MessageBox.Show(talnenia.Resources.Resources.Resources.ERR_APP_OPTION, talnenia.Resources.Resources.Resources.MSG_WARNING, MessageBoxButton.OK);
                Quit(ExitCode.LicenseFailure, "EntitlementController.Initialize");
            }
            #endregion
            #region Check and activate if AppLicenseFile registry value exists.
            // Set only after Initialize succeeds, so ECommId has been loaded by then.
            SDKModel.ECommID = EntitlementController.ECommId;
            // Opens the 64-bit view of HKLM so the same key is read whatever the process bitness;
            // the subkey is opened writable so the value can be deleted.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                using (RegistryKey key = baseKey.OpenSubKey(ApplicationConstants.AppRegistryRootPath, true))
                {
                    // When the key or the value is missing, licenseFile is null and activation is
                    // skipped.
                    string licenseFile = key?.GetValue(AppInfoConstants.AppLicenseFile)?.ToString();
                    if (!string.IsNullOrEmpty(licenseFile))
                    {
                        try
                        {
                            // The value is deleted once ActivateLicense returns, whatever code it
                            // returns; if it throws, the empty catch keeps the value, so the next
                            // launch tries again.
                            talnenia.EntitlementDefinitions.Entitlements.EntitlementErrorCode ret = EntitlementController.ActivateLicense(licenseFile, false);
                            key?.DeleteValue(AppInfoConstants.AppLicenseFile, false);
                        }
                        catch { }
                    }
                }
            }
            #endregion
            // On process exit, AppCloseEvent is published so subscribers can clean up.
            AppDomain.CurrentDomain.ProcessExit += ProcessExitHandler;
            // Looks like we don't need to go SYS Tray icon mode as we opted to not receive PC Restart Pending
            ShutdownMode = ShutdownMode.OnLastWindowClose;
        }
        /// <summary>
        /// Subscribed in InitializeComponent; it is raised from inside base.OnStartup in OnStartup.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
        }

        /// <summary>
        /// Resolves the Prism event aggregator through ServiceLocator. Any failure to resolve or
        /// publish is swallowed because the process is already exiting.
        /// </summary>
        private static void ProcessExitHandler(object sender, EventArgs e)
        {
            try
            {
                IEventAggregator eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
                eventAggregator.GetEvent<AppCloseEvent>().Publish("ProcessExitHandler");
            }
            catch { }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // The path is relative, so SMDiag.ini is looked up in the current working directory;
            // this flag enables DiagLog output, including the Quit log.
            CommonUtil.IsDiagnosing = File.Exists("SMDiag.ini");
            if (!Commands.Validate(e.Args))
            {
                Quit(ExitCode.Normal, nameof(Commands.Validate));
                return;
            }
            else if (TaskScheduleUtils.TaskExists($@"\{CommonConstants.TaskRoot}\{TaskSchedulerConstants.BrabeviaReadyTask}")
                || TaskScheduleUtils.TaskExists($@"\{CommonConstants.TaskRoot}\{TaskSchedulerConstants.BrabeviaSetTask}"))
            {
                // A WinForms tray icon is used because no WPF window exists yet at this point.
                var notifyIcon = new System.Windows.Forms.NotifyIcon(new System.ComponentModel.Container());
                var smInstallDir = SMConstants.AppLocation;
                var iconFile = Path.Combine(smInstallDir, $@"{CommonConstants.ApplicationName}.exe");
                // The tray icon is taken from the application executable in the install folder.
                var icon = System.Drawing.Icon.ExtractAssociatedIcon(iconFile);
                notifyIcon.Icon = icon;
                notifyIcon.Text = talnenia.Resources.Resources.Resources.Brabevia_TooClean_Text;
                notifyIcon.BalloonTipTitle = talnenia.Resources.Resources.Resources.Brabevia_TooClean_TipTitle;
                notifyIcon.BalloonTipText = talnenia.Resources.Resources.Resources.Brabevia_TooClean_TipText;
                notifyIcon.Visible = true;
                notifyIcon.ShowBalloonTip(5000);
                // The balloon is left up for its timeout, then the tray icon is removed before Environment.Exit ends the process.
                System.Threading.Thread.Sleep(5000);
                notifyIcon.Visible = false;
                notifyIcon.Dispose();
                Quit(ExitCode.Normal, nameof(TaskScheduleUtils.TaskExists));
                return;
            }
            #region Handle 'activecare' command line launch
            // An activecare launch starts a new instance of the same process name with the
            // ActiveCare2 arguments, then this instance quits.
            if (Commands.IsActiveCare)
            {
                CommonUtil.ExecuteProcess(Process.GetCurrentProcess().ProcessName, CommandConstants.ActiveCare2, false, 5);
                Quit(ExitCode.Normal, nameof(Commands.IsActiveCare));
                return;
            }
            #endregion Handle 'activecare' command line launch

            #region Prevalidate arguments
            AppUtils.PrevalidateArgs();
            #endregion

            #region Splash Screen
            // This checks Controller.IsActiveCare, not the command-line flag that was handled
            // above.
            if (!Controller.IsActiveCare && !App.Commands.IsActivate)
            {
                SplashScreen = new SMSplashScreen();
                SplashScreen.Show();
            }
            #endregion
            AppUtils.ValidateStart();
            AppUtils.ValidateArgs(e);

            CommonUtil.DiagLog("Before Windows Startup");
            base.OnStartup(e);
            // After Windows startup, an activecare run quits unless the entitlement grants
            // ActiveCare.
            if (Controller.IsActiveCare && !EntitlementController.ActiveCare)
            {
                Quit(ExitCode.Normal, nameof(Controller.IsActiveCare));
                return;
            }
            CommonUtil.DiagLog("After Windows Startup");

            // Automation runs go through the automation controller; every other run starts only
            // the bootstrapper.
            if (Commands.IsAutomation)
                RunInDebugMode();
            else
                RunInReleaseMode();
        }

        /// <summary>
        /// Loads SMShell.xaml into this instance and hooks Application_Startup; calls after the
        /// first do nothing.
        /// </summary>
        [DebuggerStepThrough]
        [DebuggerNonUserCode]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeComponent()
        {
            if (contentLoaded)
                return;
            contentLoaded = true;
            this.Startup += new System.Windows.StartupEventHandler(this.Application_Startup);
            System.Uri resourceLocater = new System.Uri("SMShell.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// WPF needs an STA thread. All the constructor's license work runs before the XAML is
        /// loaded, and Run blocks until shutdown, raising OnStartup first.
        /// </summary>
        [DebuggerNonUserCode]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [STAThread]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
        

        /// <summary>
        /// The order matters: the automation SDK is set up before the bootstrapper runs, and the
        /// terminal HUD and SDK event listener start after the shell exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunInDebugMode()
        {
            try
            {
                AutomationController.GetInstance();
                AutomationController.Initialize();
                AutomationController.InitializeAutomationSDK();
                // Start bootstrapper
                this.bootstrapper = new Bootstrapper();
                this.bootstrapper.Run();
                AutomationController.InitializeTerminalHUD();
                AutomationController.InitializeSDKEventListener();
            }
            // Catch Type-Loading Exceptions
            catch (System.Reflection.ReflectionTypeLoadException rex)
            {
                // Builds a report from each loader exception: its message, the fusion log when it
                // is a FileNotFoundException that has one, then a blank line.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (Exception exSub in rex.LoaderExceptions)
                {
                    sb.AppendLine(exSub.Message);
                    System.IO.FileNotFoundException exFileNotFound = exSub as System.IO.FileNotFoundException;
                    if (exFileNotFound != null)
                    {
                        if (!string.IsNullOrEmpty(exFileNotFound.FusionLog))
                        {
                            sb.AppendLine("Fusion Log:");
                            sb.AppendLine(exFileNotFound.FusionLog);
                        }
                    }
                    sb.AppendLine();
                }
                string errorMessage = sb.ToString();
                AppUtils.HandleException(rex, sb.ToString(), this.GetType().Name);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        /// <summary>
        /// Run in release mode
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunInReleaseMode()
        {
            try
            {
                CommonUtil.DiagLog("_Before Run Prism Startup");
                this.bootstrapper = new Bootstrapper();
                this.bootstrapper.Run();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        #region Handling exceptions

        /// <summary>
        /// Adds event handlers that handle exceptions in order to generate Log
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddErrorHandlers()
        {
            // Wires the same handler to the dispatcher, the AppDomain and unobserved TPL task
            // exceptions, all ending in HandleException.
            NotifyUser = false;
            //// Catch exceptions from the main UI dispatcher
            DispatcherUnhandledException += App_DispatcherUnhandledException;

            // Catch exceptions from all threads in the AppDomain.
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;

            this.Dispatcher.UnhandledException += App_DispatcherUnhandledException;

            Current.DispatcherUnhandledException += App_DispatcherUnhandledException;

            // Catch exceptions for operations that get scheduled using the Task Parallel Library.
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleException(Exception ex)
        {
            // No extra detail is passed; the class name "App" is given as the source.
            AppUtils.HandleException(ex, "", GetType().Name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleException(e.ExceptionObject as Exception);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            if (NotifyUser)
                return;
            // Marking the exception handled keeps the dispatcher running after it is logged.
            e.Handled = true;
            HandleException(e.Exception);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }
        #endregion Handling exceptions

        #region Cleanup

        /// <summary>
        /// Dispose of resources
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Does nothing when no run mode created a bootstrapper.
            if (this.bootstrapper != null)
            { this.bootstrapper.Dispose(); }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Quit(int code, string reason)
        {
            // The exit code and reason are logged only when SMDiag.ini enabled diagnosing.
            if (CommonUtil.IsDiagnosing)
            {
                if (string.IsNullOrEmpty(reason))
                    reason = "";
                CommonUtil.DiagLog("Before Quit [" + reason + "] : exit code = " + code);
            }
            // Environment.Exit does not return, so a caller's following return statement and any
            // remaining startup steps never run.
            Environment.Exit(code);
        }
    }
}
