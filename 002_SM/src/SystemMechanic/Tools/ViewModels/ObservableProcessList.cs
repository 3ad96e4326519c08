namespace SystemMechanic.Tools.ViewModels
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Management;
  using talnenia.SDKModels;
  
  /// <summary>
  /// Observable list of processes keyed by PID; removals raise collection-change notifications so
  /// bound views update.
  /// </summary>
  public class ObservableProcessList : ObservableCollection<PAProcessItem>
  {
    /// <summary>
    /// Items are added one by one in list order; duplicate PIDs are kept as given.
    /// </summary>
    public ObservableProcessList(List<PAProcessItem> items)
    {
      foreach (var process in items)
      {
        base.Add(process);
      }
    }

    /// <summary>
    /// Removes an item from the list with PID NUMBER (not index).
    /// If item not found just returns.
    /// </summary>
    public void RemoveItemByPID(int pid)
    {
      PAProcessItem item = FindItem(pid);
      if (item == null)
      {
        return;
      }

      base.Remove(item);
    }


    /// <summary>
    /// Gets the PAProcessItem for the specified PID.
    /// If item not found returns NULL;
    /// </summary>
    public PAProcessItem FindItem(int pid)
    {
      // Linear scan, so the first item with a matching PID wins when PIDs repeat.
      foreach (var item in this)
      {
        if (item.ProcessID == pid)
        {
          return item;
        }
      }

      return null;
    }
  }
}
