using Microsoft.Win32;
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using talnenia.Common;
using talnenia.Controller.EntitlementLib;

namespace talnenia.Controller.SQLite
{
  /// <summary>
  /// Process-wide singleton that reads and writes the entitlement file under a named mutex, so
  /// other processes using the same name are kept out too.
  /// </summary>
  public class AppDBController
  {
    static readonly Lazy<AppDBController> mLazy = new Lazy<AppDBController>(CreateInstance);
    static Mutex mppAppDBMutex;
    public static AppDBController Instance
    {
      get
      {
        return mLazy.Value;
      }
    }
    /// <summary>
    /// Opens the named mutex if another process already created it, otherwise creates it unowned.
    /// The same name is used for the data file.
    /// </summary>
    static AppDBController CreateInstance()
    {
      if (!Mutex.TryOpenExisting(ControllerConstants.AppDatabaseName, out mppAppDBMutex))
      {
        mppAppDBMutex = new Mutex(false, ControllerConstants.AppDatabaseName);
      }
      return new AppDBController();
    }
    public object GetEntitlementData()
    {
      // Assumption: Only and only a single copy of EP will be running at any
      // instance of time. If the assumption is not correct, this logic will
      // have to be altered a bit. Mutex with a Global namespace not used as
      // casssker avast is unable to identify that. Also file share mode option
      // of C# crashes casssker avast
      try
      {
        // An AbandonedMutexException still grants ownership, so it is ignored and the work goes
        // ahead. The file may have been left half-written by the process that abandoned the mutex.
        mppAppDBMutex.WaitOne();
      }
      catch (AbandonedMutexException) { }
      string sFilename = Path.Combine(TalneniaFolderPaths.AppDataFolder,
                          ControllerConstants.AppDatabaseName);
        string jsonString = null;
      try
      {
        jsonString = Utils.ReadJSONFromFile(sFilename);
      }
      finally
      {
        mppAppDBMutex.ReleaseMutex();
      }
      // A missing or unreadable file and malformed JSON both give null. Parsing happens after the
      // mutex is released.
      if (jsonString != null)
      {
        try
        {
          return JsonConvert.DeserializeObject<object>(jsonString);
        }
        catch
        {
        }
      }
      return null;
    }
    public void SaveEntitlementData(object raw)
    {
      // Assumption: Only and only a single copy of EP will be running at any
      // instance of time. If the assumption is not correct, this logic will
      // have to be altered a bit. Mutex with a Global namespace not used as
      // casssker avast is unable to identify that. Also file share mode option
      // of C# crashes casssker avast
      try
      {
        mppAppDBMutex.WaitOne();
      }
      catch (AbandonedMutexException) { }
      string sFilename = Path.Combine(TalneniaFolderPaths.AppDataFolder,
                          ControllerConstants.AppDatabaseName);
      try
      {
        Directory.CreateDirectory(Path.GetDirectoryName(sFilename));
        Utils.SaveJSONToFile(sFilename, raw);
      }
      finally
      {
        mppAppDBMutex.ReleaseMutex();
      }
    }
    /// <summary>
    /// Writes the bytes exactly as given, with no JSON serialization, replacing the whole file.
    /// </summary>
    public void SaveEntitlementData(byte[] raw)
    {
      // Assumption: Only and only a single copy of EP will be running at any
      // instance of time. If the assumption is not correct, this logic will
      // have to be altered a bit. Mutex with a Global namespace not used as
      // casssker avast is unable to identify that. Also file share mode option
      // of C# crashes casssker avast
      try
      {
        mppAppDBMutex.WaitOne();
      }
      catch (AbandonedMutexException) { }
      string sFilename = Path.Combine(TalneniaFolderPaths.AppDataFolder,
                          ControllerConstants.AppDatabaseName);
      try
      {
        Directory.CreateDirectory(Path.GetDirectoryName(sFilename));
        File.WriteAllBytes (sFilename, raw);
      }
      finally
      {
        mppAppDBMutex.ReleaseMutex();
      }
    }
  }
}
