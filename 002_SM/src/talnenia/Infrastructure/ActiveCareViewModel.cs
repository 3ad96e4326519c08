using System;
using System.ComponentModel.Composition;
using SMCommon;
using talnenia.Common;
using talnenia.Controller;

namespace talnenia.Infrastructure
{
    /// <summary>The Active Care settings: which automatic tasks run, and whether a run is due.</summary>
    [Export(typeof(ActiveCareViewModel)), PartCreationPolicy(CreationPolicy.Shared)]
    public class ActiveCareViewModel : BindableBase
    {
        public bool IsOnDemandBoost
        {
            get { return Common.Settings.UserData.IsOnDemandBoost; }
        }

        public bool IsPCCleanupRegistry
        {
            get { return Common.Settings.UserData.IsPCCleanupRegistry; }
        }

        public bool IsPCCleanupInternet
        {
            get { return Common.Settings.UserData.IsPCCleanupInternet; }
        }

        public bool IsPCCleanupWindows
        {
            get { return Common.Settings.UserData.IsPCCleanupWindows; }
        }

        public bool IsOptimizeSystemDrive
        {
            get { return Common.Settings.UserData.IsOptimizeSystemDrive; }
        }

        public bool IsOptimizeStartup
        {
            get { return Common.Settings.UserData.IsOptimizeStartup; }
        }

        /// <summary>Active Care runs unless the user turned the scheduled tasks off.</summary>
        public bool IsActiveCareSettingEnabled()
        {
            return !Common.Settings.UserData.ScheduledTasksDisabled;
        }

        /// <summary>
        /// A scheduled run is due when Active Care is on and the last run is at least one
        /// repetition interval old.
        /// </summary>
        public static bool IsActiveCareReadyToRun()
        {
            if (Common.Settings.UserData.ScheduledTasksDisabled)
                return false;
            DateTime lastRun = new DateTime(Common.Settings.UserData.ACLastTimeRunTicks);
            return Controller.Utils.DateTimeNow - lastRun >= TaskSchedulerConstants.ActiveCareScheduledTaskRepetitionInterval;
        }
    }
}
