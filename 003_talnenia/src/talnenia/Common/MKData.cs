/*
 * Stores three string settings (quarantined files, excluded files and history) in one compressed
 * file under the product's app data folder. Other processes share the file through a global mutex
 * and a global sync object.
 */
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using talnenia.Controller;

namespace talnenia.Common
{
	public class MKData : BaseSettings
	{
		public string QuarantinedFiles
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// A missing or unconvertible entry reads as an empty string; the stored key
				// differs from the property name.
				return GetProperty("", propertyName: "Quarantined");
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetProperty(value, "Quarantined");
			}
		}

		public string ExcludedFiles
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetProperty("", propertyName: "Excluded");
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetProperty(value, "Excluded");
			}
		}

		public string History
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetProperty("", propertyName: "History");
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetProperty(value, "History");
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MKData()
		{
			CreateSyncObject(CommonConstants.GLOBAL_MKSettingsUpdateEvent);
			FileName = Path.Combine(TalneniaFolderPaths.AppDataProductFolder, ControllerConstants.MKDataFileName);
			// The mutex name is built from the data file name, so every process using this file
			// waits on the same lock.
			CreateMutex("Global\\MD_Mutex" + ControllerConstants.MKDataFileName);
			Items = ReadData();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override T GetProperty<T>(T defValue, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			// An empty dictionary is reread, so an empty or unreadable file is tried again on each
			// get.
			if ((Items?.Count ?? 0) == 0)
			{
				Items = ReadData();
			}
			return base.GetProperty(defValue, propertyName);
		}
	}
}
