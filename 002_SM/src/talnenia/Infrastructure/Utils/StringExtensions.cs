namespace talnenia.Infrastructure.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// The part of the text after the first occurrence of value; the whole text when value
        /// does not occur.
        /// </summary>
        public static string SubstringAfter(this string text, string value)
        {
            int index = text.IndexOf(value, System.StringComparison.Ordinal);
            return index < 0 ? text : text.Substring(index + value.Length);
        }
    }
}
