/*
 * Wraps one value of type T in an EventArgs so that event handlers can read it through the
 * read-only Item property.
 */
using talnenia.Common;
using System;

namespace talnenia.Controller.EntitlementLib
{
  public class EventArgs<T> : EventArgs
  {
    #region Variables

    private T mItem;

    #endregion

    #region Public Methods

    public EventArgs(T item)
    {
      mItem = item;
    }

    #endregion

    #region Properties

    public T Item
    {
      get
      {
        return mItem;
      }
    }

    #endregion
  }
}
