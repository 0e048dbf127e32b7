using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Helpers on strings.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// Joins the items; a null item counts as empty.
        /// </summary>
        public static string Concat(this IEnumerable<string> items) => string.Concat(items);

        /// <summary>
        /// Joins the items with the separator; a null item counts as empty and is still
        /// separated.
        /// </summary>
        public static string Concat(this IEnumerable<string> items, string separator) => string.Join(separator, items);

        /// <summary>
        /// Joins the items with the separator, the last two with the last separator ("A, B und C").
        /// </summary>
        public static string Concat(this IEnumerable<string> items, string separator, string lastSeparator)
        {
            var list = items.ToList();
            if (list.Count < 2)
            {
                return list.Concat(separator);
            }
            return list.Take(list.Count - 1).Concat(separator) + lastSeparator + list[list.Count - 1];
        }

        /// <summary>
        /// True for null, empty or white space only.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string s) => string.IsNullOrWhiteSpace(s);

        /// <summary>
        /// The string cut to at most maxLength characters; null stays null.
        /// </summary>
        public static string LeftMax(this string s, int maxLength)
        {
            if (maxLength < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxLength));
            }
            return s == null || s.Length <= maxLength ? s : s.Substring(0, maxLength);
        }

        /// <summary>
        /// The string cut to at most maxLength characters, a cut string ending with the ellipsis,
        /// which counts toward the length.
        /// </summary>
        public static string LeftMax(this string s, int maxLength, string ellipsis)
        {
            Condition.ArgumentIsNotNull(ellipsis, nameof(ellipsis));
            if (maxLength < ellipsis.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(maxLength));
            }
            return s == null || s.Length <= maxLength ? s : s.Substring(0, maxLength - ellipsis.Length) + ellipsis;
        }

        /// <summary>
        /// Reads the text as a T: keys as a shortcut is written ("Control+F2"), an enum member by
        /// name, or a value of another convertible type (invariant culture).
        /// </summary>
        public static T Parse<T>(this string s)
        {
            Condition.ArgumentIsNotNull(s, nameof(s));
            if (typeof(T) == typeof(System.Windows.Forms.Keys))
            {
                return (T)new System.Windows.Forms.KeysConverter().ConvertFromInvariantString(s);
            }
            return typeof(T).IsEnum
                ? (T)Enum.Parse(typeof(T), s)
                : (T)Convert.ChangeType(s, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The string without carriage returns and line feeds.
        /// </summary>
        public static string RemoveLineFeeds(this string s) => s?.Replace("\r", string.Empty).Replace("\n", string.Empty);

        /// <summary>
        /// Splits at every character the predicate accepts, like <see cref="string.Split(char[])"/>.
        /// </summary>
        public static string[] Split(this string s, Func<char, bool> isSeparator)
        {
            Condition.ArgumentIsNotNull(s, nameof(s));
            var parts = new List<string>();
            var part = new StringBuilder();
            foreach (var c in s)
            {
                if (isSeparator(c))
                {
                    parts.Add(part.ToString());
                    part.Clear();
                }
                else
                {
                    part.Append(c);
                }
            }
            parts.Add(part.ToString());
            return parts.ToArray();
        }
    }
}
