/*
 * Reads a term string such as "10-2,5+30" into day/percent pairs and compares them with the
 * account's available terms. GetObsoleteTerms returns the stored terms that no longer match, and
 * GetUnsavedTerms builds new, unattached TermOfPayment objects for pairs that are not yet stored.
 * Both parse TermString on each call, so they need the constructor that takes a term string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class TermOfPaymentParser
    {
        public TermOfPaymentParser(ITermOfPaymentAccount account, string termString)
            : this(account)
        {
            Condition.ArgumentIsNotNull(account, "account");
            Condition.ArgumentIsNotNull(termString, "termString");
            Condition.ArgumentIs(termString, IsValidTermString, "termString");

            Account = account;
            TermString = termString;
        }

        /// <summary>
        /// Accepts an optional first term of digits, an optional "-digits" and an optional
        /// ",digits", followed by any number of "+term" parts. The empty string also matches.
        /// </summary>
        private static readonly Regex _Regex = new Regex(@"^(\d+(-\d+(,\d+)?)?)?(\+\d+(-\d+(,\d+)?)?)*$", RegexOptions.IgnorePatternWhitespace);

        public TermOfPaymentParser(ITermOfPaymentAccount account)
        {
            Condition.ArgumentIsNotNull(account, "account");

            Account = account;
        }
        public ITermOfPaymentAccount Account { get; private set; }
        public string TermString { get; private set; }
        public IEnumerable<TermOfPayment> GetObsoleteTerms()
        {
            var obsoleteTerms = new List<TermOfPayment>();
            var newTerms = Parse(TermString);

            var availableTerms = Account.GetAvailableTerms();
            foreach (var term in availableTerms)
            {
                // A stored term is obsolete when its day count is absent from the string or its
                // percent differs.
                if (!newTerms.ContainsKey(term.Days) || newTerms[term.Days] != term.Percent)
                    obsoleteTerms.Add(term);
            }

            return obsoleteTerms;
        }

        public IEnumerable<TermOfPayment> GetUnsavedTerms()
        {
            var unsavedTerms = new List<TermOfPayment>();
            var newTerms = Parse(TermString);

            var availableTerms = Account.GetAvailableTerms();

            foreach (var term in newTerms)
            {
                int days = term.Key;
                decimal percent = term.Value;

                // A pair counts as unsaved only when no available term has both the same days and
                // the same percent. The created term is not added to the account.
                if (days >= 0 && percent >= decimal.Zero && !availableTerms.Any(t => t.Days == days && t.Percent == percent))
                {
                    var t = new TermOfPayment(Account, days, percent);
                    unsavedTerms.Add(t);
                }

            }

            return unsavedTerms;
        }

        public static bool IsValidTermString(string term)
        {
            return _Regex.IsMatch(term);
        }

        private static IDictionary<int, decimal> Parse(string terms)
        {
            var newTerms = new SortedDictionary<int, decimal>();

            // Strips leading "+" and "-", so the "+10-2" form produced by
            // TermOfPayment.ToString(terms) parses.
            terms = terms.TrimStart('-', '+');

            string[] termStrs = terms.Split('+');
            // An empty string splits into one empty piece, and this check keeps it from reaching
            // int.Parse.
            if (terms.Length > 0)
            {
                // Each term is read as days and an optional percent. A term with no percent
                // gets a percent of zero.
                for (int i = 0; i < termStrs.Length; i++)
                {
                    string[] parts = termStrs[i].Split('-');
                    // The regex allows any number of digits, so a day count beyond the int range
                    // throws OverflowException.
                    int days = int.Parse(parts[0]);
                    decimal percent = default;

                    if (parts.Length > 1)
                        percent = decimal.Parse(parts[1], NumberStyles.AllowDecimalPoint, new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." });

                    // A repeated day count overwrites the earlier one, so "10-2+10-3" gives {10:
                    // 3}.
                    newTerms[days] = percent;
                }
            }

            return newTerms;
        }
    }
}
