namespace SM.Common.Plugins
{
    /// <summary>A browser named in the "close these browsers" list.</summary>
    public class BrowserItem
    {
        public BrowserItem(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
