using System;

namespace talnenia.Common.Settings
{
    /// <summary>
    /// Static access to the one talnenia.Common.UndoData store of this process, created on first use.
    /// </summary>
    public static class UndoData
    {
        static readonly Lazy<global::talnenia.Common.UndoData> instance = new Lazy<global::talnenia.Common.UndoData>(() => new global::talnenia.Common.UndoData());

        static global::talnenia.Common.UndoData Instance
        {
            get { return instance.Value; }
        }

        public static void Add(string timeStamp, string data)
        {
            Instance.Add(timeStamp, data);
        }

        public static Tuple<string, string> GetAt(int index)
        {
            return Instance.GetAt(index);
        }

        public static bool Remove(string key)
        {
            return Instance.Remove(key);
        }

        public static bool Contains(string timeStamp)
        {
            return Instance.Contains(timeStamp);
        }

        public static T GetProperty<T>(string propertyName, T defValue)
        {
            return Instance.GetProperty(propertyName, defValue);
        }

        public static int Count
        {
            get { return Instance.Count; }
        }
    }
}
