/*
 * Keeps a string-keyed settings dictionary in a Deflate-compressed JSON file, using a named mutex
 * so separate processes do not read and write the file at once. A subclass sets FileName and calls
 * CreateMutex, optionally CreateSyncObject, then loads Items with ReadData before any property
 * access. Each changing SetProperty writes the whole dictionary back. A completed write fires the
 * sync object, whose handler rereads the file and raises Updated.
 */
using talnenia.Controller;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;
using System.Threading;

namespace talnenia.Common
{
	public abstract class BaseSettings
	{
		public event EventHandler<string> PropertyChanged;

		public event EventHandler<bool> Updated;

		/// <summary>
		/// Values are loaded by Json.NET, so numbers arrive boxed as long or double until
		/// GetProperty converts them.
		/// </summary>
		protected Dictionary<string, object> Items;

		protected string FileName;

		protected Mutex m_mutex;

		protected SyncObject m_so;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected BaseSettings()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void CreateMutex(string mutex_name)
		{
			// Opening an existing mutex of the same name lets all instances share one lock;
			// otherwise a new one is created unowned.
			if (!Mutex.TryOpenExisting(mutex_name, out m_mutex))
			{
				m_mutex = new Mutex(false, mutex_name);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void CreateSyncObject(string name)
		{
			m_so = new SyncObject(name, SyncObject.SyncModeType.Global);
			m_so.Triggered += OnSyncObjectTriggered;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual Dictionary<string, object> ReadData()
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			try
			{
				// An abandoned mutex is still acquired by this thread, so the empty catch lets the
				// read go on in finally.
				m_mutex.WaitOne();
			}
			catch (AbandonedMutexException)
			{
			}
			finally
			{
				try
				{
					using (MemoryStream memoryStream = new MemoryStream())
					{
						using (FileStream stream = File.OpenRead(FileName))
						{
							using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
							{
								deflateStream.CopyTo(memoryStream);
							}
						}
						// An empty file leaves the dictionary empty; a missing file or any read or
						// parse failure is swallowed and keeps the settings already loaded, if any.
						string json = Encoding.UTF8.GetString(memoryStream.ToArray());
						if (json.Length > 0)
						{
							dictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
						}
					}
				}
				catch
				{
					if (Items != null)
					{
						dictionary = Items;
					}
				}
				finally
				{
					m_mutex.ReleaseMutex();
				}
			}
			return dictionary;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void SaveData(Dictionary<string, object> items)
		{
			// Set only after the file is fully written and closed, so a failed save fires no sync
			// trigger.
			bool written = false;
			try
			{
				m_mutex.WaitOne();
			}
			catch (AbandonedMutexException)
			{
			}
			finally
			{
				try
				{
					string s = JsonConvert.SerializeObject(items);
					using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(s)))
					{
						// File.Create truncates first, so a failed write can leave an empty or
						// partial file; such a write is not signalled below.
						using (FileStream streamTo = File.Create(FileName))
						{
							using (DeflateStream deflateStream = new DeflateStream(streamTo, CompressionMode.Compress))
							{
								memoryStream.CopyTo(deflateStream);
							}
						}
					}
					written = true;
				}
				catch
				{
				}
				finally
				{
					m_mutex.ReleaseMutex();
				}
			}
			SyncObject so = m_so;
			if (written && so != null)
			{
				so.Trigger();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual T GetProperty<T>(T defValue, [CallerMemberName] string propertyName = null)
		{
			object value;
			if (Items.TryGetValue(propertyName, out value))
			{
				try
				{
					// Converts the loaded type to the requested one. For example, a stored long 5
					// with T int gives 5 through ChangeType. If conversion throws, a direct cast
					// is tried, and if that also fails the outer catch returns defValue.
					if (value is IConvertible)
					{
						try
						{
							return (T)Convert.ChangeType(value, typeof(T));
						}
						catch
						{
							return (T)value;
						}
					}
					return (T)value;
				}
				catch
				{
					return defValue;
				}
			}
			return defValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void SetProperty<T>(T value, [CallerMemberName] string propertyName = null)
		{
			object storedValue;
			// Static Equals compares the boxed values, so setting int 5 over a loaded long 5 still
			// counts as a change and saves.
			if (!Items.TryGetValue(propertyName, out storedValue) || !Equals(storedValue, value))
			{
				Items[propertyName] = value;
				// Listeners are told before the save, so they run even if the write then fails.
				this.PropertyChanged?.Invoke(this, propertyName);
				SaveData(Items);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual T GetProperty<T>(string propertyName, T defValue)
		{
			return GetProperty(defValue, propertyName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Save()
		{
			SaveData(Items);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReloadData()
		{
			Items = ReadData();
			// Raised with true on every reload, including one after a failed read that kept the
			// old values.
			this.Updated?.Invoke(this, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnSyncObjectTriggered()
		{
			// Runs on this process's own Trigger too, so each written save is followed by a reread here.
			ReloadData();
		}
	}
}
