/*
 * Three settings stores built on BaseSettings, each bound in its constructor to its own file under
 * the product's app-data folder and to a mutex whose name is built from that file name, with the
 * file's key/value pairs loaded into Items. ToolData and AppData map each property onto one key,
 * reading through GetProperty with a typed default and writing through SetProperty. ToolData
 * empties Items after every get or set, so each later access reloads with ReadData, while AppData
 * keeps its constructor snapshot. UndoData is a list keyed by timestamp; its Remove writes Items
 * back with SaveData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using talnenia.Controller;

namespace talnenia.Common
{
    /// <summary>
    /// Tool settings store that never keeps Items between calls: each GetProperty and SetProperty
    /// works on a fresh ReadData result and then clears it.
    /// </summary>
    public class ToolData : BaseSettings
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ToolData() : base()
        {
            // The sync object is keyed by the tool-settings update event name. AppData passes the
            // app-settings event name instead, and UndoData creates none.
            CreateSyncObject(CommonConstants.GLOBAL_ToolSettingsUpdateEvent);
            // FileName and the mutex are both assigned before the ReadData call at the end of the
            // constructor.
            FileName = Path.Combine(TalneniaFolderPaths.AppDataProductFolder, ControllerConstants.ToolDataFileName);
            // The mutex name is the MUTEX prefix plus the file name, so every store built for the
            // same file uses the same name.
            CreateMutex(ControllerConstants.MUTEX + ControllerConstants.ToolDataFileName);
            Items = ReadData();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override T GetProperty<T>(T defValue, [CallerMemberName] string propertyName = null)
        {
            if (Items.Count == 0)
            {
                Items = ReadData();
            }
            T data = base.GetProperty(defValue, propertyName);
            // Clearing after the read means no value is served from this instance's memory on the
            // next call.
            Items.Clear();
            return data;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetProperty<T>(T value, [CallerMemberName] string propertyName = null)
        {
            Items = ReadData();
            base.SetProperty(value, propertyName);
            Items.Clear();
        }
        #region #Fields
        public string SOSnapshot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty("", propertyName: "SOSnapshot"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "SOSnapshot"); }
        }
        public string MKLastScan
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty("", propertyName: "MKLastScan"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "MKLastScan"); }
        }
        /// <summary>
        /// The (long) cast makes T infer as long to match the property type. A bare 0 would infer
        /// int, as it does for PrivacyShieldStatus.
        /// </summary>
        public long PGPrivacyItemCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty((long)0, "PGPrivacyItemCount"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "PGPrivacyItemCount"); }
        }
        public string PGPrivacyItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty("", propertyName: "PGPrivacyItems"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "PGPrivacyItems"); }
        }
        public string PGBrowserAttributes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty("", propertyName: "PGBrowserAttributes"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "PGBrowserAttributes"); }
        }
        public string PGBrowserDetails
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty("", propertyName: "PGBrowserDetails"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "PGBrowserDetails"); }
        }
        public string PGWhitelist
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty("", propertyName: "PGWhitelist"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "PGWhitelist"); }
        }
        public string EBProfile 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty("", propertyName: "EBProfile"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "EBProfile"); } 
        }
        public string EBDisabledServices
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty("", propertyName: "EBDisabledServices"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "EBDisabledServices"); } 
        }

        public string EBExcludedServices
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty("", propertyName: "EBExcludedServices"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "EBExcludedServices"); }
        }
        public int PrivacyShieldStatus
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(0, "PrivacyShieldStatus"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "PrivacyShieldStatus"); }
        }

        public string PrivacyShieldSettings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty("", propertyName: "PrivacyShieldSettings"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "PrivacyShieldSettings"); }
        }
        #endregion
    }
    /// <summary>
    /// App settings store with no overrides, so the Items loaded once in the constructor back every
    /// get and set made on this instance.
    /// </summary>
    public class AppData : BaseSettings
    {
        #region #ctor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppData() : base()
        {
            CreateSyncObject(CommonConstants.GLOBAL_AppSettingsUpdateEvent);
            FileName = Path.Combine(TalneniaFolderPaths.AppDataProductFolder, ControllerConstants.AppDataFileName);
            CreateMutex(ControllerConstants.MUTEX + ControllerConstants.AppDataFileName);
            Items = ReadData();
        }
        #endregion
        #region #Fields
        /// <summary>
        /// Set-only. With no name passed, CallerMemberName supplies "ProductVersion" as the key,
        /// and the same applies to the other set-only properties.
        /// </summary>
        public string ProductVersion { [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(value); } }
        /// <summary>
        /// The true passed here, like the defaults for IsEmailActivation and IsSNValid, is the
        /// defValue handed to GetProperty. RealTimeProtectionEnabled passes false instead.
        /// </summary>
        public bool FirstTimeUse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(true, "FirstTimeUse"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "FirstTimeUse"); }
        }
        public bool IsEmailActivation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(true, "IsEmailActivation"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "IsEmailActivation"); }
        }
        /// <summary>
        /// The date properties all pass DateTime.MinValue as their default.
        /// </summary>
        public DateTime AVDefsUpdateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(DateTime.MinValue, "AVDefsUpdateTime"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "AVDefsUpdateTime"); }
        }
        public DateTime EntitlementUpdateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(DateTime.MinValue, "EntitlementUpdateTime"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "EntitlementUpdateTime"); }
        }
        /// <summary>
        /// The getter names the key explicitly, while the setter relies on CallerMemberName. Both
        /// resolve to "Language", so reads and writes hit the same entry, and PowerSense follows
        /// the same pattern.
        /// </summary>
        public string Language { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetProperty("", propertyName: "Language"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(value); } }
        public string Entitlement { [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(value); } }
        public string SDKProfile { [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(value); } }
        public string SDKProfileId { [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(value); } }
        public DateTime ProductUpdateDate 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(DateTime.MinValue, "ProductUpdateDate"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "ProductUpdateDate"); }
        }
        public bool IsSNValid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(true, "IsSNValid"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "IsSNValid"); }
        }
        public string MACAddress { [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(value); } }
        public int RepairCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(0, "RepairCount"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "RepairCount"); }
        }
        public DateTime ToasterNextStartDateTimeString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(DateTime.MinValue, "ToasterNextStartDateTimeString"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "ToasterNextStartDateTimeString"); }
        }
        public DateTime CheckForUpdate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(DateTime.MinValue, "CheckForUpdate"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "CheckForUpdate"); }
        }
        public string SafetyNetPrefix { [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(value); } }
        public string PowerSense { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetProperty("", propertyName: "PowerSense"); } [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(value); } }
        public DateTime MachineInfoCollected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(DateTime.MinValue, "MachineInfoCollected"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "MachineInfoCollected"); }
        }
        public bool RealTimeProtectionEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetProperty(false, "RealTimeProtectionEnabled"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetProperty(value, "RealTimeProtectionEnabled"); }
        }
        #endregion
    }
    /// <summary>
    /// Undo store keyed by timestamp strings. It reuses BaseSettings' Items and persistence but
    /// creates no sync object.
    /// </summary>
    public class UndoData : BaseSettings
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UndoData() : base()
        {
            FileName = Path.Combine(TalneniaFolderPaths.AppDataProductFolder, ControllerConstants.UndoFileName);
            CreateMutex(ControllerConstants.MUTEX + ControllerConstants.UndoFileName);
            Items = ReadData();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string timeStamp, string data)
        {
            // Argument order is swapped relative to SetProperty: data is the value and timeStamp
            // becomes the key.
            SetProperty(data, timeStamp);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Remove(string key)
        {
            // Removes from the in-memory Items first. Only a key that was actually present
            // triggers a SaveData, so a missing key returns false without touching the file.
            bool success = Items.Remove(key);
            if (success)
            {
                SaveData(Items);
            }
            return success;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Contains(string timeStamp)
        {
            // Checks only the in-memory Items without reloading, so after Clear it returns false
            // until something repopulates Items.
            return Items.ContainsKey(timeStamp);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            // Empties only the in-memory Items and writes nothing. The next GetAt sees Count 0 and
            // reloads the stored entries through ReadData.
            Items.Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Tuple<string, string> GetAt(int index)
        {
            try
            {
                // An empty Items, such as after Clear, is refilled from the file before indexing,
                // so position 0 can still succeed.
                if (Items.Count == 0)
                {
                    Items = ReadData();
                }
                // ElementAt walks Items in its enumeration order and throws when the index is
                // outside the range 0 to Count - 1. The cast below throws if the stored value is
                // not a string, and both exceptions end in the catch.
                var kv = Items.ElementAt(index);
                return new Tuple<string, string>(kv.Key, (string)kv.Value);
            }
            catch
            {
                return null;
            }
        }
        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Items.Count; }
        }
    }
}
