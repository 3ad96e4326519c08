namespace SM.LiveBoost
{
    /// <summary>
    /// One tile of the LiveBoost core grid: its place in the grid and the core's last usage in percent.
    /// </summary>
    public class Shape
    {
        public int Row { get; set; }

        public int Column { get; set; }

        public uint Percent { get; set; }
    }
}
