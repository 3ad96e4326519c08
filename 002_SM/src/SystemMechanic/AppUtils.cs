/*
 * Runs the startup checks for the WPF application, using the static Controller flags and
 * App.Commands as shared state. ValidateStart reads the IsActiveCare flag that PrevalidateArgs
 * sets, so its outcome depends on PrevalidateArgs having run first. ValidateArgs wires the
 * controller loggers before anything else. For command-line launches, it quits early on a pending
 * reboot, a Windows update, license activation, a running screen saver or a not-ready state;
 * otherwise it initializes the controller without entitlement. Interactive launches either show a
 * reboot dialog or initialize with entitlement. HandleException and Initialize log failures
 * through the shared Logging class.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Win32;

namespace SystemMechanic
{
	public static class AppUtils
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ValidateStart()
		{
			talnenia.Common.CommonUtil.DiagLog(EncodedStrings.Get(468));
			// Each mode has its own instance check: normal runs test IsAppRunning and active-care
			// runs test IsACAppRunning.
			if (!talnenia.Controller.Controller.IsActiveCare && talnenia.Common.CommonUtil.IsAppRunning() || (talnenia.Controller.Controller.IsActiveCare && talnenia.Common.CommonUtil.IsACAppRunning()))
			{
				// Only the first matching process is restored, and 9 is the Win32 SW_RESTORE
				// command for ShowWindow.
				Process[] processesByName = Process.GetProcessesByName(talnenia.Common.CommonConstants.ApplicationName);
				if (processesByName.Length != 0)
				{
					NativeMethods.ShowWindow(processesByName[0].MainWindowHandle, 9u);
				}
				// The app quits here even when no matching process was found.
				App.Quit(talnenia.Common.ExitCode.Normal, EncodedStrings.Get(564));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void PrevalidateArgs()
		{
			if (((talnenia.Common.CommandLine)App.Commands).HasArgs)
			{
				// Active care is enabled only when the flag is given and no screen saver is
				// running.
				talnenia.Controller.Controller.IsActiveCare = App.Commands.IsActiveCare2 && !talnenia.Common.CommonUtil.IsScreenSaverRunning();
			}
			else
			{
				// First-run detection happens only for launches without arguments.
				talnenia.Common.CommonUtil.IsFirstTimeUse = talnenia.Common.CommonUtil.IsFirstRun();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ValidateArgs(StartupEventArgs e)
		{
			talnenia.Common.CommonUtil.DiagLog(EncodedStrings.Get(660));
			// The reboot state is read once up front so that both the console branch and the
			// dialog branch can use it.
			bool rebootRequired = MessageIfRebootRequired();
			// The loggers are assigned before Initialize runs, so the controller can already log
			// through Logging during initialization.
			talnenia.Controller.Controller.ExternalLogger = new Func<string, int, int, int>(talnenia.Common.Logging.ExternalLog);
			talnenia.Controller.Controller.ExternalExceptionLogger = new Func<string, Exception, int, int, bool, int>(talnenia.Common.Logging.ExternalExceptionLog);
			talnenia.Controller.Controller.IsDebugLog = App.Commands.IsDebugLog;
			talnenia.Controller.Controller.MachineID = App.Commands.MachineID;
			if (((talnenia.Common.CommandLine)App.Commands).HasArgs)
			{
				if (rebootRequired)
				{
					// Command-line runs report to the console, while interactive runs use the
					// dialog in DisplayRebootRequiredMessage.
					Console.WriteLine(talnenia.Resources.Resources.Resources.Reboot_required_message);
					App.Quit(talnenia.Common.ExitCode.Normal, EncodedStrings.Get(704));
				}
				if (talnenia.Common.CommonUtil.IsWindowsUpdating())
				{
					Console.WriteLine(talnenia.Resources.Resources.Resources.WindowsUpdatedReboot_required_message);
					App.Quit(talnenia.Common.ExitCode.Normal, EncodedStrings.Get(738));
				}
				AppUtils.Initialize();
				if (App.Commands.IsActivate)
				{
					talnenia.Common.CommandLine.Parameter parameter = ((talnenia.Common.CommandLine)App.Commands).GetParameter(CommandConstants.Activate);
					// An Activate switch without a value does not quit here and falls through to
					// the active-care checks.
					if (parameter != null && !string.IsNullOrEmpty(parameter.Value))
					{
						talnenia.EntitlementDefinitions.Entitlements.EntitlementErrorCode num = talnenia.Controller.EntitlementController.ActivateLicense(parameter.Value, false);
						// The quit message includes both the supplied value and the returned error
						// code.
						App.Quit(talnenia.Common.ExitCode.Normal, string.Format(EncodedStrings.Get(796), parameter.Value, num));
					}
				}
				if (App.Commands.IsActiveCare2)
				{
					if (talnenia.Common.CommonUtil.IsScreenSaverRunning())
					{
						App.Quit(talnenia.Common.ExitCode.Normal, EncodedStrings.Get(868));
					}
					// ForceActiveCare skips both the update attempt and the readiness check.
					if (!App.Commands.ForceActiveCare)
					{
						talnenia.Controller.Controller.IsUpdating = talnenia.Infrastructure.Dialogs.ASyncUpdater.Run(msg: false, noFreeTimeCheck: true);
						// The process keeps running if an update started, even when active care is
						// not ready.
						if (!talnenia.Controller.Controller.IsUpdating && !talnenia.Infrastructure.ActiveCareViewModel.IsActiveCareReadyToRun())
						{
							App.Quit(talnenia.Common.ExitCode.Normal, EncodedStrings.Get(916));
						}
					}
				}
				else if (talnenia.Controller.EntitlementController.ActiveCare && (App.Commands.IsAnalyze || App.Commands.IsRepair))
				{
					// Analyze and repair requests are handled only when the entitlement reports
					// ActiveCare, and the process quits right after CommandLineApp is constructed.
					CommandLineApp commandLineApp = new CommandLineApp();
					App.Quit(talnenia.Common.ExitCode.Normal, EncodedStrings.Get(982));
				}
			}
			else if (rebootRequired)
			{
				DisplayRebootRequiredMessage();
			}
			else
			{
				AppUtils.Initialize(true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool MessageIfRebootRequired()
		{
			string path = talnenia.Common.ApplicationConstants.AppRegistryRootPath + EncodedStrings.Get(1060);
			int result = 0;
			try
			{
				using (RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
				{
					// The subkey is opened writable; a missing permission throws, the catch
					// swallows it, and result stays 0.
					using (RegistryKey subKey = registryKey.OpenSubKey(path, true))
					{
						// A missing key or value gives null, so TryParse fails and result stays 0;
						// for example, "1" yields true, while "0" or "abc" yield false.
						int.TryParse(subKey?.GetValue(EncodedStrings.Get(1104))?.ToString(), out result);
					}
				}
			}
			catch
			{
			}
			return result > 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void DisplayRebootRequiredMessage()
		{
			string message = string.Format(talnenia.Resources.Resources.Resources.Reboot_required_message, talnenia.Controller.EntitlementController.ProductName);
			string caption = talnenia.Resources.Resources.Resources.Reboot_required_header;
			MessageBox.Show(message, caption, MessageBoxButton.OK);
			// Quits only after the user dismisses the OK box.
			App.Quit(talnenia.Common.ExitCode.Normal, EncodedStrings.Get(1120));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void HandleException(Exception ex, string message, string exceptionClass)
		{
			try
			{
				// A null ex makes this line throw, which sends control to the fallback file path.
				talnenia.Common.CommonUtil.DiagLog(EncodedStrings.Get(1170) + message + EncodedStrings.Get(1234) + ex.Message);
				talnenia.Common.Logging.Log(message, ex, Category.Exception, Priority.High, false);
			}
			catch
			{
				// The fallback writes the message and exception text to a file in the logs folder,
				// then rethrows.
				string path = Path.Combine(talnenia.Common.TalneniaFolderPaths.LogsFolder, EncodedStrings.Get(1262));
				File.AppendAllText(path, EncodedStrings.Get(1302) + message);
				if (ex != null)
				{
					File.AppendAllText(path, EncodedStrings.Get(1302) + ex.ToString());
				}
				throw ex;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Initialize(bool getEntitlement = false)
		{
			// The database controller singletons are touched before currentController.Initialize,
			// and any failure is logged at low priority and swallowed so that startup continues.
			talnenia.Controller.Controller currentController = talnenia.Controller.Controller.Instance;
			try
			{
				talnenia.Controller.SQLite.AppDBController appDBController = talnenia.Controller.SQLite.AppDBController.Instance;
				talnenia.Controller.SQLite.UserDBController userDBController = talnenia.Controller.SQLite.UserDBController.Instance;
				string currentProductVersion = talnenia.Controller.Utils.GetCurrentProductVersion();
				currentController.Initialize(talnenia.Common.TalneniaFolderPaths.SystemMechanicExecutableName, getEntitlement);
			}
			catch (Exception ex)
			{
				talnenia.Common.Logging.Log(talnenia.Common.CommonUtil.GetCurrentMethodName(), ex, Category.Exception, Priority.Low, true);
			}
		}
	}
}
