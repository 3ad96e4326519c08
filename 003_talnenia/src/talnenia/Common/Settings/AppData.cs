using System;

namespace talnenia.Common.Settings
{
    /// <summary>
    /// Static access to the one talnenia.Common.AppData store of this process, created on first use.
    /// </summary>
    public static class AppData
    {
        static readonly Lazy<global::talnenia.Common.AppData> instance = new Lazy<global::talnenia.Common.AppData>(() => new global::talnenia.Common.AppData());

        static global::talnenia.Common.AppData Instance
        {
            get { return instance.Value; }
        }

        public static void ReloadData()
        {
            Instance.ReloadData();
        }

        public static bool FirstTimeUse
        {
            get { return Instance.FirstTimeUse; }
            set { Instance.FirstTimeUse = value; }
        }

        public static string Language
        {
            get { return Instance.Language; }
            set { Instance.Language = value; }
        }

        public static string PowerSense
        {
            get { return Instance.PowerSense; }
            set { Instance.PowerSense = value; }
        }

        public static DateTime EntitlementUpdateTime
        {
            get { return Instance.EntitlementUpdateTime; }
            set { Instance.EntitlementUpdateTime = value; }
        }

        public static DateTime ToasterNextStartDateTimeString
        {
            get { return Instance.ToasterNextStartDateTimeString; }
            set { Instance.ToasterNextStartDateTimeString = value; }
        }

        public static int RepairCount
        {
            get { return Instance.RepairCount; }
            set { Instance.RepairCount = value; }
        }
    }
}
