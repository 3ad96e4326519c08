// Stand-in for Prism 4 (Microsoft.Practices.Prism.Regions, not served by any registry):
// the RegionName attached property under the Prism XAML namespace and a registry of named
// regions. A region hosted by a ContentControl shows its active view; the first view added
// becomes the active one, and a deactivated active view leaves the host empty.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.codeplex.com/prism", "Microsoft.Practices.Prism.Regions")]

namespace Microsoft.Practices.Prism.Regions
{
    public static class RegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        private static readonly RegionCollection regions = new RegionCollection();

        public static RegionCollection Regions
        {
            get { return regions; }
        }

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        /// <summary>Creates the view and adds it to the named region.</summary>
        public static void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            regions[regionName].Add(getContentDelegate());
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string name = e.NewValue as string;
            ContentControl host = d as ContentControl;
            if (!string.IsNullOrEmpty(name) && host != null)
                regions[name].SetHost(view => host.Content = view);
        }
    }

    /// <summary>Regions by name; a region is created when first named, by its host or by a view.</summary>
    public class RegionCollection
    {
        private readonly Dictionary<string, Region> regions = new Dictionary<string, Region>();

        public Region this[string regionName]
        {
            get
            {
                Region region;
                if (!regions.TryGetValue(regionName, out region))
                {
                    region = new Region(regionName);
                    regions[regionName] = region;
                }
                return region;
            }
        }
    }

    public class Region
    {
        private readonly List<object> views = new List<object>();
        private Action<object> showInHost;

        public Region(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public IList<object> Views
        {
            get { return views.AsReadOnly(); }
        }

        public object ActiveView { get; private set; }

        /// <summary>The host is held as the action that puts a view into it.</summary>
        internal void SetHost(Action<object> showInHost)
        {
            this.showInHost = showInHost;
            if (ActiveView != null)
                showInHost(ActiveView);
        }

        public void Add(object view)
        {
            if (!views.Contains(view))
                views.Add(view);
            if (ActiveView == null)
                Activate(view);
        }

        /// <summary>Makes the view the one the region's host shows, adding it first if needed.</summary>
        public void Activate(object view)
        {
            if (!views.Contains(view))
                views.Add(view);
            ActiveView = view;
            if (showInHost != null)
                showInHost(view);
        }

        /// <summary>Takes the view out of the region; when it was the active one, the host shows nothing.</summary>
        public void Remove(object view)
        {
            views.Remove(view);
            Deactivate(view);
        }

        /// <summary>When the view is the active one, the region's host shows nothing.</summary>
        public void Deactivate(object view)
        {
            if (view == null || ActiveView != view)
                return;
            ActiveView = null;
            if (showInHost != null)
                showInHost(null);
        }
    }
}
