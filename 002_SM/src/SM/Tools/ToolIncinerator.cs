/*
 * Reads and changes the install and enabled state of a component through the Incinerator model,
 * and asks the Windows shell to refresh afterwards. Each status or change call builds a new
 * Incinerator into the shared static ToolModel field. SetIncinEnabled checks installation, makes
 * one registration attempt through SMConstants.RegSvr32Exe if needed, checks again, and only then
 * enables or disables. Errors are logged and swallowed, so callers get false or nothing instead of
 * an exception.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using talnenia.Common;
using talnenia.SDKModels;
using SMCommon;

namespace SM.Tools
{
	public static class ToolIncinerator
	{
		/// <summary>
		/// Overwritten by every call below and never reset to null, so it only holds the model from
		/// the most recent call.
		/// </summary>
		private static Incinerator ToolModel = null;

		[DllImport("Shell32.dll")]
		private static extern int SHChangeNotify(int eventId, int flags, nint item1, nint item2);

		[DllImport("Shell32.dll")]
		private static extern int SHFlushSFCache();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsIncinInstalled()
		{
			try
			{
				ToolModel = new Incinerator(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(1384));
				IncineratorResult status = ToolModel.GetStatus();
				if (status != null)
				{
					bool? isInstalled = status.IsInstalled;
					// A null IsInstalled counts as not installed.
					return isInstalled.GetValueOrDefault();
				}
				return false;
			}
			catch (Exception ex)
			{
				Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
				// Any failure, including constructing the model, reports not installed.
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsIncinEnabled()
		{
			bool result = false;
			try
			{
				ToolModel = new Incinerator(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(1384));
				IncineratorResult status = ToolModel.GetStatus();
				if (status != null)
				{
					// A null IsEnabled counts as disabled; a null status or an exception returns
					// the initial false.
					if (status.IsEnabled.GetValueOrDefault())
					{
						return true;
					}
					return false;
				}
				return result;
			}
			catch (Exception ex)
			{
				Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
				return result;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void OpenIncineratorFolder()
		{
			// This runs outside the try, so an error from the shell calls reaches the caller
			// instead of being logged here.
			RefreshDesktop();
			try
			{
				ProcessStartInfo startInfo = new ProcessStartInfo(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(19318))
				{
					UseShellExecute = true
				};
				// UseShellExecute hands the target to the shell, so it need not be an executable
				// file.
				Process.Start(startInfo);
			}
			catch (Exception ex)
			{
				Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void RefreshDesktop()
		{
			SHFlushSFCache();
			// 0x08000000 is SHCNE_ASSOCCHANGED and 0x1000 is SHCNF_FLUSH, so the shell is told
			// associations changed and the call waits until it is handled; this event takes no
			// items, hence the two zeros.
			SHChangeNotify(134217728, 4096, 0, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetIncinEnabled(bool value)
		{
			// logSuccess starts as the requested state, so disabling never logs the success message.
			bool logSuccess = value;
			try
			{
				if (!IsIncinInstalled())
				{
					Logging.Log(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(19402), Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
					// The result of this launch is not checked; the second IsIncinInstalled call
					// decides what happens next.
					CommonUtil.ExecuteProcess(SMConstants.RegSvr32Exe, SMConstants.RegisterIncinerator, true, 5);
				}
				if (!IsIncinInstalled())
				{
					// Clearing logSuccess keeps the success message below from being logged when the
					// component is still not installed.
					logSuccess = false;
					Logging.Log(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(19464), Microsoft.Practices.Prism.Logging.Category.Warn, Microsoft.Practices.Prism.Logging.Priority.Low);
				}
				else
				{
					ToolModel = new Incinerator(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(1384));
					ToolModel.EnableIncinerator(value);
					RefreshDesktop();
				}
				if (logSuccess)
				{
					Logging.Log(MGKBCNCGJBMBMCNDCPFDAIBGIANPOKNBJNPP.PMGHKJMFFJJOGAGDICELDLBMPBALANDDKCGB.jaF3pdf1Vb(19530), Microsoft.Practices.Prism.Logging.Category.Info, Microsoft.Practices.Prism.Logging.Priority.Low);
				}
			}
			catch (Exception ex)
			{
				// IsIncinInstalled catches its own errors, so this mainly covers the process
				// launch, model creation and EnableIncinerator.
				Logging.Log(CommonUtil.GetCurrentMethodName(), ex, Microsoft.Practices.Prism.Logging.Category.Exception, Microsoft.Practices.Prism.Logging.Priority.Low, true);
			}
		}
	}
}
