// Stand-in for the Privacy Guardian engine of the product's native SDK (talnenia.SDKModels: PGEngine,
// BrowserDetails, PrivacyItemType, PrivacyGuardianToolModel and their results), which is not available here.
// It scans and blocks nothing: it holds what the application gives it (detection switches, clearing
// schedules, whitelist, privacy item types, item counts) and reports that back; cleaning removes the
// item counts it holds.
// Browsers are the callers' talnenia.Common.WebBrowsers values; talnenia references this project, not the
// other way round, so they are taken as System.Enum (and handed back as dynamic).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using talnenia.SDK.Interop;

namespace talnenia.SDKModels
{
    public enum PrivacyItemType
    {
        History,
        Cookies,
        Passwords,
        Autofills,
        Media,
        Cache,
        // The settings screen's history items, each cleared on its own.
        AddressBarHistory,
        DownloadHistory,
        WebsiteHistory
    }

    public static class PrivacyItemTypeList
    {
        /// <summary>Reads a comma separated list of item type names; names it does not know are skipped.</summary>
        public static List<PrivacyItemType> Parse(string list)
        {
            var types = new List<PrivacyItemType>();
            foreach (string name in (list ?? "").Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                PrivacyItemType type;
                if (Enum.TryParse(name.Trim(), true, out type) && !types.Contains(type))
                    types.Add(type);
            }
            return types;
        }
    }

    public enum ScheduleStatus
    {
        Disabled,
        Enabled,
        NeedsAttention
    }

    public class BrowserDetails
    {
        public BrowserDetails(Enum browser)
        {
            Browser = browser;
        }

        public dynamic Browser { get; }

        public bool IsClearingScheduled { get; set; }
    }

    public class BrowserDetailsList : IEnumerable<BrowserDetails>
    {
        /// <summary>Name of the whitelist entry in the engine's browser settings.</summary>
        public const string FurtyName = "FurtyName";

        private readonly List<BrowserDetails> details = new List<BrowserDetails>();

        /// <summary>
        /// The engine maps its per-browser tool ids to browsers; nobody gives the stand-in that mapping,
        /// so no browser is found by tool id.
        /// </summary>
        public BrowserDetails this[ToolEnum toolId] => null;

        internal BrowserDetails Get(Enum browser, bool create)
        {
            BrowserDetails detail = details.FirstOrDefault(d => Equals((object)d.Browser, browser));
            if (detail == null && create)
            {
                detail = new BrowserDetails(browser);
                details.Add(detail);
            }
            return detail;
        }

        public IEnumerator<BrowserDetails> GetEnumerator() => details.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PrivacyGuardianToolResult
    {
        private readonly Dictionary<Enum, long> itemCounts = new Dictionary<Enum, long>();

        public int ItemsRemoved { get; set; }

        /// <summary>Items left for the browser, or null when the result holds no count for it.</summary>
        public long? GetItemCount(Enum browser)
        {
            long count;
            return itemCounts.TryGetValue(browser, out count) ? count : (long?)null;
        }

        public void SetItemCount(Enum browser, long count)
        {
            itemCounts[browser] = count;
        }

        /// <summary>The browsers the result holds a count for.</summary>
        internal IEnumerable<Enum> Browsers => itemCounts.Keys;
    }

    public class PrivacyGuardianToolModel
    {
        public PrivacyGuardianToolModel(string actionKey)
        {
        }

        /// <summary>
        /// Removes the items the engine's last analysis holds for the browser (for every browser when
        /// AllBrowsers is asked) and reports how many it removed; the cleaned browser is left with none.
        /// </summary>
        public PrivacyGuardianToolResult Clean(Enum browser)
        {
            var result = new PrivacyGuardianToolResult { ItemsRemoved = 0 };
            PrivacyGuardianToolResult found = PGEngine.Instance.LastResult;
            if (found != null)
                foreach (Enum held in found.Browsers.Where(b => browser.ToString() == "AllBrowsers" || Equals(b, browser)).ToList())
                {
                    result.ItemsRemoved += (int)found.GetItemCount(held).Value;
                    found.SetItemCount(held, 0);
                    result.SetItemCount(held, 0);
                }
            result.SetItemCount(browser, 0);
            return result;
        }
    }

    public class PGEngine
    {
        private static readonly PGEngine instance = new PGEngine();
        private readonly List<string> whitelist = new List<string>();
        private readonly List<string> fingerprints = new List<string>();
        private bool chrome, ie, opera, firefox, edge;

        public static PGEngine Instance => instance;

        public event Action FilterStateChanged;
        public event Action FilterStateChanging;
        public event Action FinishedAnalysing;
        public event Action PrivacyItemsRemoved;

        public bool IsTrackingDetectionOn { get; set; }

        public int TotalPrivacyItems { get; set; }

        public List<string> PrivacyItems { get; } = new List<string>();

        public List<PrivacyItemType> PrivacyItemTypes { get; } = new List<PrivacyItemType>();

        public PrivacyGuardianToolResult LastResult { get; private set; }

        public BrowserDetailsList BrowsersDetails { get; } = new BrowserDetailsList();

        /// <summary>The stand-in finds no items; the result only tells the listeners that analysis ended.</summary>
        public void Analyze()
        {
            LastResult = new PrivacyGuardianToolResult();
            FinishedAnalysing?.Invoke();
        }

        /// <summary>Turns on everything the engine holds: tracking detection, every browser's detection and clearing schedule.</summary>
        public void MaximizePrivacy()
        {
            IsTrackingDetectionOn = true;
            SetDetectionForBrowsers(true, true, true, true, true);
            foreach (BrowserDetails detail in BrowsersDetails)
                detail.IsClearingScheduled = true;
        }

        public string[] GetWhitelist()
        {
            lock (whitelist)
                return whitelist.ToArray();
        }

        public void AddToWhitelist(string website)
        {
            lock (whitelist)
                whitelist.Add(website);
        }

        public void RemoveFromWhitelist(string website)
        {
            lock (whitelist)
                whitelist.RemoveAll(w => w.Split('|')[0] == website);
        }

        public void ClearWhiteList()
        {
            lock (whitelist)
                whitelist.Clear();
        }

        public int GetPrivacyWhitelistCount() => GetWhitelist().Length;

        /// <summary>Browsers whose detection is switched off.</summary>
        public int GetUnprotectedBrowsersCount() => new[] { chrome, ie, opera, firefox, edge }.Count(on => !on);

        public ScheduleStatus GetClearingScheduleStatus()
        {
            int scheduled = GetClearingScheduledCount();
            if (scheduled == 0)
                return ScheduleStatus.Disabled;
            return scheduled == BrowsersDetails.Count() ? ScheduleStatus.Enabled : ScheduleStatus.NeedsAttention;
        }

        public int GetClearingScheduledCount() => BrowsersDetails.Count(d => d.IsClearingScheduled);

        public void EnableScheduleClearPerBrowser(Enum browser, bool enable)
        {
            BrowsersDetails.Get(browser, true).IsClearingScheduled = enable;
        }

        public void GetDetectionForBrowsers(ref bool chrome, ref bool ie, ref bool opera, ref bool firefox, ref bool edge)
        {
            chrome = this.chrome;
            ie = this.ie;
            opera = this.opera;
            firefox = this.firefox;
            edge = this.edge;
        }

        public void SetDetectionForBrowsers(bool chrome, bool ie, bool opera, bool firefox, bool edge)
        {
            FilterStateChanging?.Invoke();
            this.chrome = chrome;
            this.ie = ie;
            this.opera = opera;
            this.firefox = firefox;
            this.edge = edge;
            FilterStateChanged?.Invoke();
        }

        public object ReadFingerprintRecords()
        {
            lock (fingerprints)
                return fingerprints.ToList();
        }

        public void DeleteFingerprintsRecords()
        {
            lock (fingerprints)
                fingerprints.Clear();
        }

        /// <summary>Tells the listeners that privacy items were removed.</summary>
        public void RemovedPrivacyItems()
        {
            PrivacyItemsRemoved?.Invoke();
        }

        /// <summary>The stand-in runs no gateway thread, so there is nothing to restart.</summary>
        public void RestartPGGatewayThread()
        {
        }

        public void AddPrivacyItem(PrivacyItemType type)
        {
            if (!PrivacyItemTypes.Contains(type))
                PrivacyItemTypes.Add(type);
        }

        public void RemovePrivacyItem(PrivacyItemType type)
        {
            PrivacyItemTypes.Remove(type);
        }
    }
}
