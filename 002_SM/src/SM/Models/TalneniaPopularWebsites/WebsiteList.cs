using System;
using System.Collections.ObjectModel;
using System.Linq;
using SMCommon;

namespace SM.Models.TalneniaPopularWebsites
{
    /// <summary>
    /// A website of the Privacy Guardian whitelist dialog: Selected ticks it, IsEnabled unlocks its
    /// check box (a whitelisted popular site is locked until it is removed).
    /// </summary>
    public class WebsiteItem : BindableBase
    {
        private string _name;
        private bool _selected;
        private bool _isEnabled = true;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public virtual bool Selected
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }
    }

    /// <summary>
    /// The "all" entry of the popular websites list: ticking or unticking it does the same to every
    /// site of the list that is not locked. It is a selector, never a website of the whitelist.
    /// </summary>
    public class WebsiteItemAll : WebsiteItem
    {
        private readonly WebsiteList _owner;

        public WebsiteItemAll(WebsiteList owner)
        {
            _owner = owner;
        }

        public override bool Selected
        {
            get { return base.Selected; }
            set
            {
                base.Selected = value;
                foreach (WebsiteItem item in _owner.Where(i => i != this && i.IsEnabled))
                    item.Selected = value;
            }
        }
    }

    /// <summary>
    /// The websites shown by the whitelist dialog, matched by name without regard to case.
    /// </summary>
    public class WebsiteList : ObservableCollection<WebsiteItem>
    {
        /// <summary>Fills the list with the "all" selector followed by the popular websites.</summary>
        public void InitPopularWebsites()
        {
            Add(new WebsiteItemAll(this) { Name = PGPopularWebsites.AllWebsites });
            foreach (string name in PGPopularWebsites.WebsiteNames)
                AddWebsite(name, false);
        }

        public WebsiteItem FindWebsite(string name)
        {
            return this.FirstOrDefault(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool ContainsWebsite(string name)
        {
            return FindWebsite(name) != null;
        }

        /// <summary>Adds a whitelisted website, shown ticked.</summary>
        public void AddWebsite(string name)
        {
            AddWebsite(name, true);
        }

        public void RemoveWebsite(string name)
        {
            WebsiteItem item = FindWebsite(name);
            if (item != null)
                Remove(item);
        }

        /// <summary>Unlocks (or locks) the "all" selector; unlocking also unticks it.</summary>
        public void EnableAllItem(bool enable)
        {
            WebsiteItem all = this.FirstOrDefault(item => item is WebsiteItemAll);
            if (all == null)
                return;
            all.IsEnabled = enable;
            if (enable)
                all.Selected = false;
        }

        private void AddWebsite(string name, bool selected)
        {
            Add(new WebsiteItem { Name = name, Selected = selected });
        }
    }

    /// <summary>
    /// The popular websites offered for the cookie whitelist: the one the tracks screen whitelists
    /// on every load. The product's own list is not in the sources.
    /// </summary>
    public static class PGPopularWebsites
    {
        public const string AllWebsites = "All";

        public static readonly string[] WebsiteNames = { "google.com" };
    }
}
