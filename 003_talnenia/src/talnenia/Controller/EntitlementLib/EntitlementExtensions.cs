/*
 * Adds two dictionary helpers for keeping a dictionary in step with newer data: one inserts or
 * replaces a single entry, the other removes entries missing from a reference dictionary. Both
 * report whether the target changed. Both swallow any exception and return the flag as it stood
 * when the failure happened.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace talnenia.Controller.EntitlementLib
{
  public static class EntitlementExtensions
  {
    public static bool UpsertIfChanged<TKey, TVal>(this IDictionary<TKey, TVal> dict, TKey key, TVal val) where TVal : IEqualityComparer<TVal>
    {
      bool bIsUpdated = false;
      try
      {
        TVal existing;
        if (dict.TryGetValue(key, out existing))
        {
          // The new value is compared by its own Equals. An equal value leaves the dictionary
          // untouched and returns false.
          if (val.Equals(existing))
          {
            bIsUpdated = false;
          }
          else
          {
            dict[key] = val;
            bIsUpdated = true;
          }
        }
        else
        {
          // New insert
          dict.Add(key, val);
          bIsUpdated = true;
        }
      }
      catch (Exception)
      {
      }
      return bIsUpdated;
    }
    public static bool Prune<TKey, TVal>(this IDictionary<TKey, TVal> dictionaryToBePruned, IDictionary<TKey, TVal> keeperDictionary, IList<TKey> changeList)
    {
      bool bIsUpdated = false;
      try
      {
        // ToList takes a snapshot, so entries can be removed from the dictionary while the loop is
        // still walking it.
        foreach (var item in dictionaryToBePruned.ToList())
        {
          // Contains checks the whole key-value pair, not just the key. Pruning {a:1, b:2} against
          // {a:1, b:3} therefore removes b.
          if (!keeperDictionary.Contains(item))
          {
            bIsUpdated |= true;
            dictionaryToBePruned.Remove(item);
            // changeList may be null. When it is given, it collects the key of each removed entry.
            changeList?.Add(item.Key);
          }
        }
      }
      catch (Exception)
      {
      }
      return bIsUpdated;
    }
  }
}
