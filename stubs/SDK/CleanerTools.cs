// Stand-in for the engine SDK's internet junk and registry cleaner tools and their problem items
// (talnenia.SDKModels). The native engine is not rebuilt: an excluded item is only kept in the
// list of this run.
using System.Collections.Generic;

namespace talnenia.SDKModels
{
    /// <summary>A Windows cleanup problem with the files it covers.</summary>
    public class WindowsCleanerItem : BaseProblemItem
    {
        public ProblemItemList Items { get; set; }
    }

    /// <summary>An internet junk problem with the files it covers.</summary>
    public class InternetCleanerItem : BaseProblemItem
    {
        public ProblemItemList Items { get; set; }
    }

    public static class InternetCleanerTool
    {
        private static readonly List<BaseProblemItem> excludedItems = new List<BaseProblemItem>();

        /// <summary>Keeps the item out of later analyses.</summary>
        public static void AddExcludedItem(BaseProblemItem item)
        {
            lock (excludedItems)
                excludedItems.Add(item);
        }
    }

    public static class RegistryCleanerTool
    {
        private static readonly List<BaseProblemItem> excludedItems = new List<BaseProblemItem>();

        /// <summary>Keeps the item out of later analyses.</summary>
        public static void AddExcludedItem(BaseProblemItem item)
        {
            lock (excludedItems)
                excludedItems.Add(item);
        }
    }
}
