/*
 * Returns the member name from a lambda such as () => Foo; any other body throws
 * InvalidCastException.
 */
using System;
using System.Linq.Expressions;

namespace MELDARIA.A5000.Network.Common
{
    static public class LinqUtility
    {
        /// <summary>
        /// () => Foo から "Foo" を取り出す
        /// </summary>
        public static string GetMemberName<T>(Expression<Func<T>> expression)
        {
            return ((MemberExpression)expression.Body).Member.Name;
        }
    }
}
