using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace SMCommon
{
    /// <summary>
    /// Turns a lambda such as () =&gt; Name into the string "Name", so property names can be passed
    /// without string literals that drift out of step with renames.
    /// </summary>
    public static class PropertySupport
    {
        /// <summary>
        /// Kept out of line so the method stays a distinct frame and is never merged into its
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("kmooml~nukwft"));
            }
            // Only a direct member access is accepted; a method call or constant body leaves this
            // null.
            var memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException(StringDecoder.Decode("lo~{jFslnzxmj~unwzatldiolsyz^qeh{unuYyylittyl`tG"), StringDecoder.Decode("kmooml~nukwft"));
            }
            // A field access is a MemberExpression too, so this second check rejects fields.
            var propertyInfo = memberExpression.Member as PropertyInfo;
            if (propertyInfo == null)
            {
                throw new ArgumentException(StringDecoder.Decode("lo~{jFslnzxmj~unwzatldiolsyz^qeh{unuYyylityl`tG."), StringDecoder.Decode("kmooml~nukwft"));
            }
            var getMethod = propertyInfo.GetMethod;
            // Static properties are refused even though their name could be read.
            if (getMethod.IsStatic)
            {
                throw new ArgumentException(StringDecoder.Decode("TwggHnlj}lgestshzhtH\\otqku~ux`HOkZxmj~unrszxk|{HYyylityl`tGikyiC]{vw}kVusurs}YyylitFH0"), StringDecoder.Decode("kmooml~nukwft"));
            }
            return memberExpression.Member.Name;
        }
    }
}
