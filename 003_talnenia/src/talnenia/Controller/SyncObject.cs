/*
 * Raises Triggered in the calling process, across processes, or both, depending on the mode flags.
 * Global triggering signals a named manual-reset event, and a background task started by the
 * constructor waits on that event or a termination event. The task invokes Triggered for signals
 * that this instance did not raise itself. Stop or Dispose ends the loop.
 */
using System;
using System.Timers;
using System.Threading;
using System.Threading.Tasks;

namespace talnenia.Controller
{
	public class SyncObject : IDisposable
	{
		public enum SyncModeType
		{
			None = 0,
			Local = 1,
			Global = 2,
			Both = Local | Global,
		}

		public delegate void TriggeredDelegate();
		public event TriggeredDelegate Triggered;

		private EventWaitHandle DispatchEvent;
		private EventWaitHandle TerminateEvent;
		private bool IsTriggeredLocalOnly;

		public string Name { get; private set; }
		public bool Started { get; private set; }
		public SyncModeType SyncMode { get; set; }

		public SyncObject(string name, SyncModeType syncMode)
		{
			Name = name;
			SyncMode = syncMode;

			// Any handle opened with the same name, including one in another process, shares this
			// event. The termination event has no name and stays local.
			DispatchEvent = new EventWaitHandle(false, EventResetMode.ManualReset, Name);
			TerminateEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

			Start();
		}

		~SyncObject()
		{
			Dispose();
		}

		public void Trigger()
		{
			if ((SyncMode & SyncModeType.Local) == SyncModeType.Local)
			{
				Triggered?.Invoke();
			}
			if ((SyncMode & SyncModeType.Global) == SyncModeType.Global)
			{
				// The flag makes this instance's own dispatcher skip the signal it raised, while
				// other holders of the name still fire.
				IsTriggeredLocalOnly = true;
				DispatchEvent.Set();
			}
		}

		public bool Start()
		{
			if (SyncMode == SyncModeType.Local)
			{
				return false;
			}
			if (Started)
			{
				return true;
			}
			try
			{
				Task t1 = new Task(() => Dispatcher() );
				t1.Start();
			}
			catch (Exception e)
			{
				Common.CommonUtil.Log(Common.CommonUtil.GetCurrentMethodName(), e, "", "" );
				return false;
			}
			return Started = true;
		}

		public void Stop()
		{
			if (Started)
			{
				TerminateEvent.Set();
			}
		}

		private void Wait()
		{
			EventWaitHandle[] waitObjects = new EventWaitHandle[] { TerminateEvent, DispatchEvent };

			while (true)
			{
				// WaitAny returns the lowest signaled index, so a termination wins over a pending
				// dispatch.
				var index = WaitHandle.WaitAny(waitObjects);
				if (index == 0)
				{
					break;
				}

				try
				{
					if (!IsTriggeredLocalOnly)
					{
						Triggered?.Invoke();
					}
				}
				catch
				{
				}
				IsTriggeredLocalOnly = false;
				// A manual-reset event stays signaled until it is reset, so without this WaitAny
				// would return again at once.
				DispatchEvent.Reset();
			}
			Started = false;
		}

		public void Dispose()
		{
			Stop();
		}

		private void Dispatcher()
		{
			Wait();
		}
	}
}
