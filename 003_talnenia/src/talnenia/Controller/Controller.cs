/*
 * Holds one shared controller reached through Instance, together with static flags and logging
 * entry points that the rest of the program reads and calls. Initialize arms a timer, unless
 * ActiveCare mode is set, that raises CheckForUpdates one time after the interval set by the
 * entitlement. Both Log overloads send everything to ExternalLogger when one is set. Otherwise
 * they go through Logger, which filters by priority, debug mode and category, and files a bug
 * report at High priority. StartAnApp launches processes one at a time, and Dispose tears down
 * both timers.
 */
using System;
using System.Diagnostics;
using System.Drawing.Text;
using System.Globalization;
using System.IO.Compression;
using System.Net.Sockets;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.ServiceProcess;
using System.Timers;
using Microsoft.Win32;
using talnenia.Common;
using talnenia.EntitlementDefinitions.Entitlements;
using System.Net.Security;
using System.Runtime.Serialization;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using System.Security.Cryptography;
using System.Management;
using Newtonsoft.Json;

namespace talnenia.Controller
{
	public sealed class Controller : IDisposable
	{
		public delegate void CheckForUpdatesDelegate();

		public event CheckForUpdatesDelegate CheckForUpdates;

		public static bool IsDebugLog = false;
		public static bool IsActiveCare = false;
		public static string MachineID = "";
		public static bool IsUpdating = false;
		public static bool IsBetaVersion = false;
		public static bool IsHintsSupported = false;
		public static bool IsDashBoardDisplayed = true;

		public static DateTimeFormatInfo BackupDateTimeFormat = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;
		public static DateTimeFormatInfo DateTimeFormat = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat;

		public static ControllerLogging Logger { private get; set; }
		public static Func<string, int, int, int> ExternalLogger = null;
		public static Func<string, Exception, int, int, bool, int> ExternalExceptionLogger = null;

		Timer UpdaterTimer = null;
		Timer UpdateMachineLocationTimer = null;

		private static object AppLockObject = new Object();

		/// <summary>
		/// Lazy builds the controller on first access to Instance, and its default mode lets only
		/// one thread run the constructor.
		/// </summary>
		private static readonly Lazy<Controller> instance = new Lazy<Controller>(() => new Controller());

		public static Controller Instance { get { return instance.Value; } }

		private Controller()
		{
			int embVersion = BrowserHelper.GetEmbVersion();
			// Hints are on only when the installed UI culture is en-US and the browser version is
			// above 9000, so a version of 8000 turns them off.
			IsHintsSupported = CultureInfo.InstalledUICulture.Name.ToLower().Equals("en-us") && embVersion > 9000;
		}

		public void Initialize(string applicationName, bool getEntitlement = false)
		{
			try
			{
				if (!IsActiveCare)
				{
					int max_updater_interval = EntitlementController.GetFeatureValue<int>(EntitlementFeatureType.UPDATE_MAX_CHECKUPDATE_SEC, 0);
					// A missing, zero or negative entitlement value falls back to 60 seconds, and
					// a value of 300 gives a 300000 ms interval.
					if (max_updater_interval <= 0)
					{
						max_updater_interval = 60; // 1 minute
					}

					UpdaterTimer = new Timer(max_updater_interval * 1000);
					UpdaterTimer.Elapsed += UpdaterTimer_Elapsed;
					UpdaterTimer.Start();
				}

				BrowserHelper.FixBrowserVersion();
			}
			catch (Exception ex)
			{
				Log(CommonUtil.GetCurrentMethodName(), ex, LogCategory.Exception, LogPriority.Low);
			}
		}

		private void UpdaterTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (UpdaterTimer == null)
				return;
			try
			{
				// The handler tears down its own timer before it raises the event, so each
				// Initialize produces one check. A late elapse that arrives after the teardown is
				// dropped by the null check above.
				UpdaterTimer.Stop();
				UpdaterTimer.Elapsed -= UpdaterTimer_Elapsed;
				UpdaterTimer.Dispose();
				UpdaterTimer = null;

				CheckForUpdates?.Invoke();
			}
			catch (Exception ex)
			{
				Log(CommonUtil.GetCurrentMethodName(), ex, LogCategory.Exception, LogPriority.Low);
			}
		}

		public static void Log(string message, LogCategory category, LogPriority priority)
		{
			// When an external logger is set it takes over completely, and the filtering and bug
			// reports below are skipped.
			if (ExternalLogger != null)
			{
				ExternalLogger(message, (int)category, (int)priority);
				return;
			}

			if (Logger == null)
				return;

			// Only High priority, debug mode or the Exception category pass, so a Low message in
			// another category is dropped unless debug logging is on.
			if (priority == LogPriority.High || IsDebugLog == true || category == LogCategory.Exception)
			{
				if (!string.IsNullOrEmpty(message))
				{
					Logger.Log(message, category, priority);
					if (priority == LogPriority.High)
					{
						ProductBugReport.CreateBugReport(new Exception(message), message, "-", true);
					}
				}
			}
		}

		public static void Log(string message, Exception ex, LogCategory category, LogPriority priority, bool isSilent = true)
		{
			try
			{
				if (ExternalLogger != null)
				{
					ExternalLogger.Invoke(message, (int)category, (int)priority);
					ExternalLogger.Invoke(ex.Message, (int)category, (int)priority);
					ExternalLogger.Invoke(ex.StackTrace, (int)category, (int)priority);
					return;
				}

				if (Logger == null)
					return;

				if (ex == null)
				{
					// The placeholder lets the message and stack trace parts below be read without
					// a null exception.
					ex = new Exception("Unknown Exception");
				}
				if (ex.Message.Contains("Thread is being aborted"))
				{
					return;
				}
				// Each part follows the same priority and category rules as the overload above;
				// at High priority only the single bug report below is made.
				foreach (string part in new[] { message, ex.Message, ex.StackTrace })
				{
					if (priority != LogPriority.High)
						Log(part, category, priority);
					else if (!string.IsNullOrEmpty(part))
						Logger.Log(part, category, priority);
				}
				if (priority == LogPriority.High)
				{
					// The bug report names its source by the type behind the first stack frame,
					// and falls back to the method's text when that type is null.
					StackTrace st = new StackTrace(ex, true);
					if (st.GetFrame(0).GetMethod().ReflectedType != null)
					{
						ProductBugReport.CreateBugReport(ex, message, st.GetFrame(0).GetMethod().ReflectedType.FullName, isSilent);
					}
					else
					{
						ProductBugReport.CreateBugReport(ex, message, st.GetFrame(0).GetMethod().ToString(), isSilent);
					}
				}
			}
			catch
			{
			}
		}

		public void StartAnApp(string executable, string param, bool waitToFinish = false)
		{
			// The lock makes launches from different threads run one at a time. The "runas" verb
			// asks the shell to start the process elevated, and a failure is logged at Low
			// priority instead of thrown.
			lock (AppLockObject)
			{
				try
				{
					Process.Start(new ProcessStartInfo(executable, param) { WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal, Verb = "runas" });
					return;
				}
				catch (Exception ex)
				{
					Log(CommonUtil.GetCurrentMethodName() + " Executable: " + executable + " , " + param, ex, LogCategory.Exception, LogPriority.Low);
				}
			}
		}

		public void Dispose()
		{
			try
			{
				if (UpdaterTimer != null)
				{
					UpdaterTimer.Stop();
					UpdaterTimer.Dispose();
					UpdaterTimer = null;
				}
			}
			catch
			{
			}

			// Each timer is torn down in its own try block, so a failure on the first timer does
			// not skip the second.
			try
			{
				if (UpdateMachineLocationTimer != null)
				{
					UpdateMachineLocationTimer.Stop();
					UpdateMachineLocationTimer.Dispose();
					UpdateMachineLocationTimer = null;
				}
			}
			catch
			{
			}
		}
	}
}
