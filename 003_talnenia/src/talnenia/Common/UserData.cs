/*
 * Holds per-user application settings as named values in a settings file under the product's
 * app-data folder, with one typed property per setting. Construction sets up a named sync object
 * and a global mutex and points FileName at the settings file. It then migrates any older user
 * file: ProcessLegacyUserData reads that file's JSON while holding the mutex, keeps entries whose
 * names match a property of this class, turns tick counts into dates and deletes the old file.
 * Migrated values are saved when there are any, and Items is then reloaded from the file. Each
 * property reads and writes its value under a key string equal to its own name, and setting
 * SelectedTheme also raises ThemeChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace talnenia.Common
{
    /// <summary>
    /// Builds on BaseSettings, whose members CreateSyncObject, CreateMutex, FileName, Items,
    /// SaveData, ReadData, m_mutex, GetProperty and SetProperty are all used here but are not
    /// defined in this class.
    /// </summary>
    public class UserData : BaseSettings
    {
        /// <summary>
        /// The steps below run in a fixed order. The mutex is created before ProcessLegacyUserData
        /// waits on it. FileName is set before SaveData and ReadData run. Migration finishes before
        /// the final ReadData, so the dictionary kept in Items comes from the file rather than from
        /// the migration result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UserData()
        {
            CreateSyncObject(CommonConstants.GLOBAL_UserSettingsUpdateEvent);
            // The Global\ prefix puts a Windows named mutex in the global kernel namespace, so
            // every session that opens this name shares one lock.
            CreateMutex("Global\\SM_" + talnenia.Controller.ControllerConstants.SettingsDatabaseName);
            FileName = global::System.IO.Path.Combine(global::talnenia.Common.TalneniaFolderPaths.AppDataProductFolder, talnenia.Controller.ControllerConstants.SettingsDatabaseName);

            //We need to check if a legacy local user data file exists, if it does it will return a list of values that we merge in with our current settings file.
            Items = ProcessLegacyUserData();

            // Nothing is written when migration found no values. That covers a missing legacy
            // file, a file with no matching names, or a failure before the first match.
            if (Items.Count > 0)
            {
                SaveData(Items);
            }

            // Items is replaced by whatever ReadData returns, so the dictionary built by migration
            // is not what the instance holds afterwards.
            Items = ReadData();
        }
		
		/// <summary>
		/// Returns the legacy settings to merge, keyed by property name, or an empty dictionary
		/// when there is no legacy file. Values are either a DateTime or the original string text.
		/// The whole read, convert and delete sequence runs while holding m_mutex, and the finally
		/// block releases it on every exit path, including the early return.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Dictionary<string, object> ProcessLegacyUserData()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // When a mutex is abandoned, WaitOne throws AbandonedMutexException, but the calling
            // thread still gains ownership. Swallowing the exception therefore leaves the thread
            // holding the lock, and the release in the later finally block stays balanced.
            try
            {
                m_mutex.WaitOne();
            }
            catch (System.Threading.AbandonedMutexException)
            {
            }
            try
            {
                var dataTemp = new talnenia.Controller.LegacyUserData();

                // This is the legacy user file. It sits in the same folder as the current settings
                // file but uses a different database name.
                var filePath = global::System.IO.Path.Combine(global::talnenia.Common.TalneniaFolderPaths.AppDataProductFolder, talnenia.Controller.ControllerConstants.UserDatabaseName);

                // The return runs inside the try block, so the finally block still releases the
                // mutex before the empty dictionary goes back to the caller.
                if (!System.IO.File.Exists(filePath))
                {
                    return dict;
                }

                var jsonStr = talnenia.Controller.Utils.ReadJSONFromFile(filePath);

                // If the JSON is malformed, or the deserialized object or its table is missing,
                // the failure happens inside the try block. The catch below absorbs it, and the
                // method returns whatever the dictionary holds at that point.
                var  LegacyData = Newtonsoft.Json.JsonConvert.DeserializeObject<talnenia.Controller.LegacyUserData>(jsonStr);

                // If anything throws in this loop, the catch below swallows it and the method
                // returns whatever was collected so far. The legacy file is then not deleted, so
                // migration is attempted again on the next construction. One way to throw is a
                // repeated name in the legacy table, which makes dict.Add fail.
                foreach (var nvColumn in LegacyData.UserSettingsTable)
                {
                    // GetProperties with no flags lists this class's public properties, including
                    // setter-only ones such as ProxyPassword. Fields such as HideToolExpiryDate
                    // are not listed, so only property names can be migrated.
                    var propInfo = GetType().GetProperties();
                    foreach (var prop in propInfo)
                    {
                        // Names are compared with the default ordinal, case-sensitive string
                        // equality, so a legacy name that differs only in case is skipped.
                        // LastAnalyzeRunTime is left out explicitly, so its legacy value never
                        // reaches the new file.
                        if (prop.Name.Equals(nvColumn.Name) && !nvColumn.Name.Equals("LastAnalyzeRunTime"))
                        {
                            // The range check below admits only values from 0 up to
                            // DateTime.MaxValue.Ticks. This keeps the DateTime constructor from
                            // throwing on an out-of-range count.
                            long ticks;

                            // See if this value is actually a date time
                            if (long.TryParse(nvColumn.Value, out ticks) && ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks)
                            {
                                // The legacy file stored dates as raw tick counts. Any value that
                                // parses as a long within DateTime's tick range is tried as a date first.
                                var temp = new DateTime(ticks);

                                // The year cutoff separates real timestamps from small numeric
                                // settings such as combo-box indexes. For example, "6" becomes
                                // year 1 and is kept as the text "6". A value of
                                // 637000000000000000 ticks is about 737,000 days, which lands in
                                // 2019, so it is stored as a DateTime.
                                if (temp.Year > 2000)
                                {
                                    // The value is stored as a DateTime object even when the
                                    // matching property has another type. For example, a large
                                    // tick value under LastCheckForUpdate or ACLastTimeRunTicks
                                    // would arrive here as a DateTime, not a long.
                                    dict.Add(nvColumn.Name, temp);
                                }
                                else
                                {
                                    dict.Add(nvColumn.Name, nvColumn.Value);
                                }

                            }
                            else
                            {
                                // Text that is not a long, or that falls outside the tick range,
                                // is kept unchanged. For example, "True" stays the string "True".
                                // "-1" also stays a string, because it is below
                                // DateTime.MinValue.Ticks, which is 0.
                                dict.Add(nvColumn.Name, nvColumn.Value);
                            }

                        }
                    }
                }
                if (global::System.IO.File.Exists(filePath))
                {

                    // After deletion, the next construction takes the early return at the
                    // missing-file check. The constructor then skips SaveData for that run.
                    System.IO.File.Delete(filePath);
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                // The release pairs with the WaitOne above, whether the method returned early,
                // finished normally or had an exception swallowed by the catch.
                m_mutex.ReleaseMutex();
            }

            return dict;
        }

        /// <summary>
        /// Every setting below follows one pattern. The getter passes GetProperty a literal of the
        /// property's own type together with a key string, and the setter passes the new value
        /// under the same key. The key must stay equal to the property name, because migration
        /// matches legacy names against property names, not against these strings.
        /// </summary>
        public bool AutoUpdateSoftware
        {
            get { return GetProperty(true, "AutoUpdateSoftware"); }
            set { SetProperty(value, "AutoUpdateSoftware"); }
        }

        public bool ScheduledTasksDisabled
        {
            get { return GetProperty(false, "ScheduledTasksDisabled"); }
            set { SetProperty(value, "ScheduledTasksDisabled"); }
        }

        /// <summary>
        /// Migrated legacy values for this key can be a DateTime or a string rather than a long,
        /// depending on whether the text parsed as ticks past year 2000.
        /// </summary>
        public long LastCheckForUpdate
        {
            get { return GetProperty(0L, "LastCheckForUpdate"); }
            set { SetProperty(value, "LastCheckForUpdate"); }
        }
		
        public bool IsOnDemandBoost
        {
            get { return GetProperty(true, "IsOnDemandBoost"); }
            set { SetProperty(value, "IsOnDemandBoost"); }
        }

        public bool IsPCCleanupRegistry
        {
            get { return GetProperty(true, "IsPCCleanupRegistry"); }
            set { SetProperty(value, "IsPCCleanupRegistry"); }
        }

        public bool IsPCCleanupInternet
        {
            get { return GetProperty(true, "IsPCCleanupInternet"); }
            set { SetProperty(value, "IsPCCleanupInternet"); }
        }

        public bool IsPCCleanupWindows
        {
            get { return GetProperty(true, "IsPCCleanupWindows"); }
            set { SetProperty(value, "IsPCCleanupWindows"); }
        }

        public bool IsOptimizeStartup
        {
            get { return GetProperty(true, "IsOptimizeStartup"); }
            set { SetProperty(value, "IsOptimizeStartup"); }
        }

        public bool IsOptimizeSystemDrive
        {
            get { return GetProperty(true, "IsOptimizeSystemDrive"); }
            set { SetProperty(value, "IsOptimizeSystemDrive"); }
        }

        public bool IsPrivacyGuardianAC
        {
            get { return GetProperty(false, "IsPrivacyGuardianAC"); }
            set { SetProperty(value, "IsPrivacyGuardianAC"); }
        }

        public bool ShowProgressACRepairs
        {
            get { return GetProperty(true, "ShowProgressACRepairs"); }
            set { SetProperty(value, "ShowProgressACRepairs"); }
        }

        public bool ShowProgressACAnalysis
        {
            get { return GetProperty(false, "ShowProgressACAnalysis"); }
            set { SetProperty(value, "ShowProgressACAnalysis"); }
        }

        public bool DontRunBetweenCheckbox
        {
            get { return GetProperty(false, "DontRunBetweenCheckbox"); }
            set { SetProperty(value, "DontRunBetweenCheckbox"); }
        }

        public bool IsShowFreeTrialProductBarChecked
        {
            get { return GetProperty(true, "IsShowFreeTrialProductBarChecked"); }
            set { SetProperty(value, "IsShowFreeTrialProductBarChecked"); }
        }

        public int DontRunEndIdx
        {
            get { return GetProperty(0, "DontRunEndIdx"); }
            set { SetProperty(value, "DontRunEndIdx"); }
        }

        public int DontRunStartIdx
        {
            get { return GetProperty(0, "DontRunStartIdx"); }
            set { SetProperty(value, "DontRunStartIdx"); }
        }

        /// <summary>
        /// The literal 6 passed here is one of the small numbers the migration keeps as text: "6"
        /// maps to year 1, so it stays a string.
        /// </summary>
        public int TimeFrameFrequencyIndex
        {
            get { return GetProperty(6, "TimeFrameFrequencyIndex"); }
            set { SetProperty(value, "TimeFrameFrequencyIndex"); }
        }

        public long ACLastTimeRunTicks
        {
            get { return GetProperty(0L, "ACLastTimeRunTicks"); }
            set { SetProperty(value, "ACLastTimeRunTicks"); }
        }

        public bool DontRunOnBatteryCheckBox
        {
            get { return GetProperty(true, "DontRunOnBatteryCheckBox"); }
            set { SetProperty(value, "DontRunOnBatteryCheckBox"); }
        }

        public bool WakeACCheckbox
        {
            get { return GetProperty(false, "WakeACCheckbox"); }
            set { SetProperty(value, "WakeACCheckbox"); }
        }

        public bool PromptBeforeRepair
        {
            get { return GetProperty(true, "PromptBeforeRepair"); }
            set { SetProperty(value, "PromptBeforeRepair"); }
        }

        public bool DisplaySummaryAfterRepair
        {
            get { return GetProperty(true, "DisplaySummaryAfterRepair"); }
            set { SetProperty(value, "DisplaySummaryAfterRepair"); }
        }

        public bool SaveUndoRegisrtyTool
        {
            get { return GetProperty(true, "SaveUndoRegisrtyTool"); }
            set { SetProperty(value, "SaveUndoRegisrtyTool"); }
        }

        public bool SaveUndoNetBoosterTool
        {
            get { return GetProperty(true, "SaveUndoNetBoosterTool"); }
            set { SetProperty(value, "SaveUndoNetBoosterTool"); }
        }

        public bool SaveUndoSecurityTool
        {
            get { return GetProperty(true, "SaveUndoSecurityTool"); }
            set { SetProperty(value, "SaveUndoSecurityTool"); }
        }

        public bool ShowHintsAndTips
        {
            get { return GetProperty(true, "ShowHintsAndTips"); }
            set { SetProperty(value, "ShowHintsAndTips"); }
        }

        public bool DisplayDesktopMessages
        {
            get { return GetProperty(true, "DisplayDesktopMessages"); }
            set { SetProperty(value, "DisplayDesktopMessages"); }
        }

        public bool InternetFilesDelete
        {
            get { return GetProperty(true, "InternetFilesDelete"); }
            set { SetProperty(value, "InternetFilesDelete"); }
        }

        public bool InternetFilesIncinerate
        {
            get { return GetProperty(true, "InternetFilesIncinerate"); }
            set { SetProperty(value, "InternetFilesIncinerate"); }
        }

        public bool AutoExcludeRegistry
        {
            get { return GetProperty(true, "AutoExcludeRegistry"); }
            set { SetProperty(value, "AutoExcludeRegistry"); }
        }

        /// <summary>
        /// This setting is the one name the migration explicitly excludes, so it starts fresh in
        /// the new file.
        /// </summary>
        public DateTime LastAnalyzeRunTime
        {
            get { return GetProperty(DateTime.MinValue, "LastAnalyzeRunTime"); }
            set { SetProperty(value, "LastAnalyzeRunTime"); }
        }

        public DateTime LastPortScanAnalyzeRunTime
        {
            get { return GetProperty(DateTime.MinValue, "LastPortScanAnalyzeRunTime"); }
            set { SetProperty(value, "LastPortScanAnalyzeRunTime"); }
        }

        public DateTime LastNetworkScanAnalyzeRunTime
        {
            get { return GetProperty(DateTime.MinValue, "LastNetworkScanAnalyzeRunTime"); }
            set { SetProperty(value, "LastNetworkScanAnalyzeRunTime"); }
        }

        public bool InternetJunkCannotCleanOverlayDontPromptAgain
        {
            get { return GetProperty(true, "InternetJunkCannotCleanOverlayDontPromptAgain"); }
            set { SetProperty(value, "InternetJunkCannotCleanOverlayDontPromptAgain"); }
        }

        public bool RestoreDontPromptAgainChecked
        {
            get { return GetProperty(false, "RestoreDontPromptAgainChecked"); }
            set { SetProperty(value, "RestoreDontPromptAgainChecked"); }
        }

        public bool DeleteDontPromptAgainChecked
        {
            get { return GetProperty(false, "DeleteDontPromptAgainChecked"); }
            set { SetProperty(value, "DeleteDontPromptAgainChecked"); }
        }

        public bool ShowInstallSystemShieldDialog
        {
            get { return GetProperty(true, "ShowInstallSystemShieldDialog"); }
            set { SetProperty(value, "ShowInstallSystemShieldDialog"); }
        }

        public bool DSFinalConfirmationOverlayDontPromptAgainChecked
        {
            get { return GetProperty(false, "DSFinalConfirmationOverlayDontPromptAgainChecked"); }
            set { SetProperty(value, "DSFinalConfirmationOverlayDontPromptAgainChecked"); }
        }

        public bool DontShowCloseConfirmationTip
        {
            get { return GetProperty(false, "DontShowCloseConfirmationTip"); }
            set { SetProperty(value, "DontShowCloseConfirmationTip"); }
        }

        public bool SMAVMonitor
        {
            get { return GetProperty(true, "SMAVMonitor"); }
            set { SetProperty(value, "SMAVMonitor"); }
        }

        public bool SMFirewallMonitor
        {
            get { return GetProperty(true, "SMFirewallMonitor"); }
            set { SetProperty(value, "SMFirewallMonitor"); }
        }

        public DateTime TUDsDownloadDate
        {
            get { return GetProperty(DateTime.MinValue, "TUDsDownloadDate"); }
            set { SetProperty(value, "TUDsDownloadDate"); }
        }

        public DateTime ToasterDisplayDate
        {
            get { return GetProperty(DateTime.MinValue, "ToasterDisplayDate"); }
            set { SetProperty(value, "ToasterDisplayDate"); }
        }

        /// <summary>
        /// This property has only a setter. This class reads nothing back through a getter for
        /// ProxyPassword, though the value is still stored under its key.
        /// </summary>
        public string ProxyPassword
        {
            set { SetProperty(value, "ProxyPassword"); }
        }

        public bool AutoDetectProxyIsChecked
        {
            get { return GetProperty(true, "AutoDetectProxyIsChecked"); }
            set { SetProperty(value, "AutoDetectProxyIsChecked"); }
        }

        public bool DontUseProxyIsChecked
        {
            get { return GetProperty(false, "DontUseProxyIsChecked"); }
            set { SetProperty(value, "DontUseProxyIsChecked"); }
        }

        public bool UseSpecificProxyIsChecked
        {
            get { return GetProperty(false, "UseSpecificProxyIsChecked"); }
            set { SetProperty(value, "UseSpecificProxyIsChecked"); }
        }

        public bool ProxyRequiresAuthenticationChecked
        {
            get { return GetProperty(false, "ProxyRequiresAuthenticationChecked"); }
            set { SetProperty(value, "ProxyRequiresAuthenticationChecked"); }
        }

        /// <summary>
        /// The proxy server, port, user name and password text properties below are also
        /// setter-only and write under their own names.
        /// </summary>
        public string ProxyServerTxt
        {
            set { SetProperty(value, "ProxyServerTxt"); }
        }

        public string ProxyPortTxt
        {
            set { SetProperty(value, "ProxyPortTxt"); }
        }

        public string ProxyUserNameTxt
        {
            set { SetProperty(value, "ProxyUserNameTxt"); }
        }

        public string ProxyPasswordTxt
        {
            set { SetProperty(value, "ProxyPasswordTxt"); }
        }

        public string SelectedTheme
        {
            // The second argument is passed by the name propertyName. Apart from that, this getter
            // follows the same pattern as the others.
            get { return GetProperty("", propertyName: "SelectedTheme"); }
            // ThemeChanged is raised after SetProperty, so handlers see the value already stored.
            // It fires on every assignment, including one that repeats the current theme. The
            // null-conditional call skips raising it when there are no subscribers.
            set { SetProperty(value, "SelectedTheme"); ThemeChanged?.Invoke(this, value); }
        }

        public bool HideTrialProducts
        {
            get { return GetProperty(false, "HideTrialProducts"); }
            set { SetProperty(value, "HideTrialProducts"); }
        }

        //These variables are for the System Scan Now Overlay
        public bool SSScanAllFiles
        {
            get { return GetProperty(true, "SSScanAllFiles"); }
            set { SetProperty(value, "SSScanAllFiles"); }
        }

        public bool SSScanPacked
        {
            get { return GetProperty(true, "SSScanPacked"); }
            set { SetProperty(value, "SSScanPacked"); }
        }

        public bool SSUseArtificialIntelligenceIsChecked
        {
            get { return GetProperty(true, "SSUseArtificialIntelligenceIsChecked"); }
            set { SetProperty(value, "SSUseArtificialIntelligenceIsChecked"); }
        }

        public bool SSDisplayMessageInfectionFoundIsChecked
        {
            get { return GetProperty(true, "SSDisplayMessageInfectionFoundIsChecked"); }
            set { SetProperty(value, "SSDisplayMessageInfectionFoundIsChecked"); }
        }

        public bool SSStartSSAtStartupIsChecked
        {
            get { return GetProperty(true, "SSStartSSAtStartupIsChecked"); }
            set { SetProperty(value, "SSStartSSAtStartupIsChecked"); }
        }

        public bool SSShowStatusIconInTrayIsChecked
        {
            get { return GetProperty(true, "SSShowStatusIconInTrayIsChecked"); }
            set { SetProperty(value, "SSShowStatusIconInTrayIsChecked"); }
        }

        public bool SSShowProgrsssDuringAVUpdatesIsChecked
        {
            get { return GetProperty(true, "SSShowProgrsssDuringAVUpdatesIsChecked"); }
            set { SetProperty(value, "SSShowProgrsssDuringAVUpdatesIsChecked"); }
        }

        public bool SSAutoDownloadDefs
        {
            get { return GetProperty(true, "SSAutoDownloadDefs"); }
            set { SetProperty(value, "SSAutoDownloadDefs"); }
        }

        /// <summary>
        /// The three action combo-box indexes are given distinct literals, 0, 1 and 2, in their
        /// getters.
        /// </summary>
        public int SSFirstActionComboBoxIdx
        {
            get { return GetProperty(0, "SSFirstActionComboBoxIdx"); }
            set { SetProperty(value, "SSFirstActionComboBoxIdx"); }
        }

        public int SSSecondActionComboBoxIdx
        {
            get { return GetProperty(1, "SSSecondActionComboBoxIdx"); }
            set { SetProperty(value, "SSSecondActionComboBoxIdx"); }
        }

        public int SSThirdActionComboBoxIdx
        {
            get { return GetProperty(2, "SSThirdActionComboBoxIdx"); }
            set { SetProperty(value, "SSThirdActionComboBoxIdx"); }
        }

        public int SSCheckForUpdatesIdx
        {
            get { return GetProperty(5, "SSCheckForUpdatesIdx"); }
            set { SetProperty(value, "SSCheckForUpdatesIdx"); }
        }

        /// <summary>
        /// This property is setter-only, like the proxy text properties, and has no getter in this
        /// class.
        /// </summary>
        public string SSSelectedDrivesList
        {
            set { SetProperty(value, "SSSelectedDrivesList"); }
        }

        public DateTime SSFullScanDateTime
        {
            get { return GetProperty(DateTime.MinValue, "SSFullScanDateTime"); }
            set { SetProperty(value, "SSFullScanDateTime"); }
        }


        //THESE ARE THE MONITOR KEEPER SETTINGS
        public bool MKAutoUploadChecked
        {
            get { return GetProperty(false, "MKAutoUploadChecked"); }
            set { SetProperty(value, "MKAutoUploadChecked"); }
        }

        public bool MKScanPacked
        {
            get { return GetProperty(true, "MKScanPacked"); }
            set { SetProperty(value, "MKScanPacked"); }
        }

        public bool MKScanAllFiles
        {
            get { return GetProperty(true, "MKScanAllFiles"); }
            set { SetProperty(value, "MKScanAllFiles"); }
        }

        public bool MKUseArtificialIntelligence
        {
            get { return GetProperty(true, "MKUseArtificialIntelligence"); }
            set { SetProperty(value, "MKUseArtificialIntelligence"); }
        }


        //PASSWORD GUARDIAN
        public bool PGTrackingEnabled
        {
            get { return GetProperty(true, "PGTrackingEnabled"); }
            set { SetProperty(value, "PGTrackingEnabled"); }
        }

        public bool PGNotificationsEnabled
        {
            get { return GetProperty(true, "PGNotificationsEnabled"); }
            set { SetProperty(value, "PGNotificationsEnabled"); }
        }

        public bool PGTutorialHidden
        {
            get { return GetProperty(false, "PGTutorialHidden"); }
            set { SetProperty(value, "PGTutorialHidden"); }
        }

        public int PGTutorialStep
        {
            get { return GetProperty(0, "PGTutorialStep"); }
            set { SetProperty(value, "PGTutorialStep"); }
        }

        public int PGNotificationsIndx
        {
            get { return GetProperty(0, "PGNotificationsIndx"); }
            set { SetProperty(value, "PGNotificationsIndx"); }
        }

        /// <summary>
        /// Raised only from the SelectedTheme setter, with the new theme string as the event
        /// argument.
        /// </summary>
        public event EventHandler<string> ThemeChanged;
        /// <summary>
        /// Unlike the settings above, these two are plain public fields. They never go through
        /// GetProperty or SetProperty, and the migration's property lookup cannot see them.
        /// </summary>
        public string HideToolExpiryDate = "05/02/0801 06:20:15";
        public string CreditHideToolExpiryDate = "09/19/2011 00:00:00";
        ObservableCollection<string> stringCollection;
    }
}
