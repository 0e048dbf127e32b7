/*
 * Turns each non-blank pattern, trimmed, into a test; a number matches when any test accepts it,
 * so a null number or an empty pattern list matches nothing.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace BellaZo.Base.ServiceWcfHosting
{
    /// <summary>
    /// Matches account numbers against the patterns of a request: a number as it is, with
    /// wildcards (* any characters, ? one character), or a range "from-to" (by text order).
    /// </summary>
    internal sealed class SimpleNumberPatternMatcher
    {
        private readonly Func<string, bool>[] _matchers;

        public SimpleNumberPatternMatcher(string[] patterns)
        {
            _matchers = patterns.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => CreateMatcher(p.Trim())).ToArray();
        }

        public bool Match(string number)
        {
            return number != null && _matchers.Any(m => m(number));
        }

        private static Func<string, bool> CreateMatcher(string pattern)
        {
            if (pattern.Contains("*") || pattern.Contains("?"))
            {
                // Escaped * and ? become .* and .: "47*" gives ^47.*$, which matches "4711" in any
                // case.
                var regex = new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
                return number => regex.IsMatch(number);
            }

            // Searching from index 1 keeps a leading dash from being a separator, and a trailing
            // dash gives no range: "-5" and "100-" are matched exactly.
            var dash = pattern.IndexOf('-', 1);
            if (dash > 0 && dash < pattern.Length - 1)
            {
                var from = pattern.Substring(0, dash).Trim();
                var to = pattern.Substring(dash + 1).Trim();
                // By ordinal text order and case-sensitive: "1000-1999" takes "1500" and also
                // "10000".
                return number => string.CompareOrdinal(number, from) >= 0 && string.CompareOrdinal(number, to) <= 0;
            }

            return number => string.Equals(number, pattern, StringComparison.OrdinalIgnoreCase);
        }
    }
}
