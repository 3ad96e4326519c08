/*
 * Turns a byte count into short text: values under 1024 get one decimal and a B suffix, and larger
 * values are scaled by powers of 1024 and given a unit letter.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace talnenia.Common
{
    public class SizeFormatter
    {
        public static string[] Units = { "", "K", "M", "G", "T", "P", "E" };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Format(long bytes)
        {
            return Format((double)bytes);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Format(double bytes)
        {
            // Stays "?" if any step throws, such as NaN or infinite input, or a magnitude past the
            // last unit.
            string r = "?";
            try
            {
                double ab = Math.Abs(bytes);
                if (ab < 1024)
                {
                    r = bytes.ToString("0.0'B'");
                }
                else
                {
                    // The floor of the base-1024 logarithm picks the unit, so 1536 gives e = 1 and
                    // scales to 1.5 with "K".
                    var e = Convert.ToInt32(Math.Floor(Math.Log(ab, 1024)));
                    // Dividing the signed input keeps negative sizes negative.
                    ab = bytes / Math.Pow(1024, e);
                    r = ab.ToString("0.0'", CultureInfo.CurrentUICulture) + Units[e];
                }
            }
            catch
            {
                // do nothing
            }
            return r;
        }
    }
}
