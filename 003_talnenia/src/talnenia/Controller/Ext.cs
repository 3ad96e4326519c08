/*
 * Adds an In extension that tests whether a value equals any listed value.
 */
using System;
using System.Linq;

namespace talnenia.Controller
{
    public static class Ext
    {
        public static Boolean In<T>(this T val, params T[] values) where T : struct
        {
            return values.Contains(val);
        }
    }
}
