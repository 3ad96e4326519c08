/*
 * Wraps the Windows Task Scheduler library to create, look up and remove tasks kept under a common
 * folder path. ScheduleATask opens a TaskService and removes any task of the same name at the
 * scheduler root. It then carries over the start time of an existing task in the folder, and
 * builds and registers a definition that runs with highest privileges for the Administrators
 * group. Each method opens and disposes its own TaskService and swallows every exception, so a
 * failure shows only as null, false or no change.
 */
using System;
using System.Linq;
using System.Windows;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Security.AccessControl;
using Microsoft.Win32.TaskScheduler;

using Trigger = Microsoft.Win32.TaskScheduler.Trigger;
using RegTrigger = Microsoft.Win32.TaskScheduler.RegistrationTrigger;
using TimeTrigger = Microsoft.Win32.TaskScheduler.TimeTrigger;

namespace talnenia.Common
{
	public class TaskScheduleUtils
	{
		public class TaskScheduledSettings
		{
            /// <summary>
            /// Interval choices in hours, picked by position rather than by value.
            /// </summary>
            public static int[] ScheduleTimes = {
                0,3,6,12,
                24,48,72,96,120,144,
                168,336,720
            };

			/// <summary>
			/// Index into ScheduleTimes, so the default 6 selects 72 hours.
			/// </summary>
			public int HoursIntervalIndex = 6;
			public bool WakeToRun = true;
			public bool DisallowStartIfOnBatteryPower = true;
			public bool IsEnabled = true;
		}

		// utility function
		[MethodImpl (MethodImplOptions.NoInlining)]
		static void DeleteOldTask(TaskService ts, string taskName)
		{
			try
			{
				// Looks only at the scheduler root, not under CommonConstants.TaskRoot, so it
				// catches tasks registered without the folder prefix.
				Task oldTask = ts.GetTask("\\"+taskName);

				if (oldTask != null)
				{
					ts.RootFolder.DeleteTask(oldTask.Path);
				}
			}
			catch { }
		}
		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void ScheduleATask(Trigger trigger, ExecAction action, string taskName, string taskDesc, bool startOnIdle, TimeSpan idleTime)
		{
			try
			{
				using (TaskService ts = new TaskService())
				{
					// backward compatibility
					DeleteOldTask(ts, taskName);

					// Full path of the task, which is also the lookup key used by
					// talneniaDeleteScheduledTask.
					string folder = CommonConstants.TaskRoot + @"\" + taskName;

                    // try copying taskInfo from existing task to use for new one
                    try
                    {
                        var oldTask = ts.GetTask(folder);
                        // Reusing the old first trigger's start boundary keeps re-registration
                        // from moving the schedule. A task with no triggers throws here, and the
                        // inner catch lets registration go on.
                        if (oldTask != null)
                        {
							// this isn't going to work right with a repeating trigger.  We need the original start time.
							trigger.StartBoundary = oldTask.Definition.Triggers[0].StartBoundary;
						}
					}
                    catch { }


                    // Create a new task definition and assign properties...
                    TaskDefinition td = ts.NewTask();

                    td.Settings.MultipleInstances = TaskInstancesPolicy.IgnoreNew;
                    td.RegistrationInfo.Description = taskDesc;
					td.RegistrationInfo.Author = "talnenia";

					td.Triggers.Add(trigger);
					td.Actions.Add(action);

                    // Battery and wake behaviour come from the saved user settings, not from the
                    // caller or TaskScheduledSettings.
                    td.Settings.DisallowStartIfOnBatteries = Settings.UserData.DontRunOnBatteryCheckBox;
					td.Settings.WakeToRun = Settings.UserData.WakeACCheckbox;
					td.Settings.StopIfGoingOnBatteries = false;
					td.Settings.StartWhenAvailable = true;
					td.Settings.IdleSettings.RestartOnIdle = startOnIdle;
					td.Settings.IdleSettings.StopOnIdleEnd = false;
					// TimeSpan.Zero removes the run time limit, so long runs are not stopped.
					td.Settings.ExecutionTimeLimit = TimeSpan.Zero;
					// TimeSpan.MinValue means keep the default idle settings. Any other value sets
					// a fixed 5-minute idle duration and uses idleTime as the wait timeout.
					if (idleTime != TimeSpan.MinValue)
					{
						td.Settings.IdleSettings.IdleDuration = TimeSpan.FromMinutes(5);
						td.Settings.IdleSettings.WaitTimeout = idleTime;
					}
					td.Settings.RunOnlyIfIdle = startOnIdle;

                    // v16.x - task has no HighestPriv by default!  Set for all users!
                    td.Principal.RunLevel = TaskRunLevel.Highest;


                    td.Principal.LogonType = TaskLogonType.InteractiveToken;
					td.Principal.GroupId = "Administrators"; // cannot specific a domain name (ex: DOMAIN\Administrators)

					// Register the task in the root folder
					ts.RootFolder.RegisterTaskDefinition(folder, td, TaskCreation.CreateOrUpdate, null, null, TaskLogonType.InteractiveToken, null);
				}
			}
			catch { }
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static bool TaskExists(string taskName)
		{
			try
			{
				using (TaskService ts = new TaskService())
				{
					// Expects a full path, unlike the delete methods, which prepend the root
					// themselves.
					var task = ts.GetTask(taskName);
					if (task != null)
						return true;
				}
			}
			catch { }
			return false;
		}
		[MethodImpl (MethodImplOptions.NoInlining)]
		public static void talneniaDeleteScheduledTask(string taskName)
		{
			// Fills in CommonConstants.TaskRoot, so callers pass only the bare task name.
			talneniaDeleteScheduledTask(taskName, CommonConstants.TaskRoot);
		}
		[MethodImpl (MethodImplOptions.NoInlining)]
		static void talneniaDeleteScheduledTask(string taskName, string root)
		{
			try
			{
				using (TaskService ts = new TaskService())
				{
					var task = ts.GetTask(root+@"\"+taskName);
					if (task != null)
						ts.RootFolder.DeleteTask(task.Path, false);
				}
			}
			catch { }
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static Trigger GetTaskTrigger(string TaskName)
		{
			Trigger trigger = null;
			try
			{
				using (TaskService ts = new TaskService())
				{
					// Searches by name with the second argument set to true, and returns the first
					// trigger or null if the task or its triggers are absent.
					var task = ts.FindTask(TaskName, true);
					if (task != null)
						trigger = task.Definition.Triggers.FirstOrDefault();
				}
			}
			catch { }
			return trigger;
		}
	}
}
