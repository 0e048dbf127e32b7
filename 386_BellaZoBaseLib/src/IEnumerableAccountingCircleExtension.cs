/*
 * Aggregates simple balances over a set of circles for each date query and stamps source
 * information onto the circles. The private helpers pick the circles whose booking text shares the
 * most words with a template text.
 */
namespace BellaZo.Base.Lib
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using MelnoFen.Lib;

    public static partial class IEnumerableAccountingCircleExtension
    {
        public static SimpleBalanceResult GetSimpleBalances(this IEnumerable<AccountingCircle> accountingCircles, params QueryByDateParameter[] queries)
        {
            var simpleBalance = new SimpleBalanceResult(queries);
            
            // A fresh accumulator per query keeps the results of different queries apart. The
            // circles are enumerated once per query, so a lazy sequence is evaluated again each
            // time.
            foreach(var query in queries)
            {
                var simpleBalanceAccumulator = new SimpleBalanceAccumulator();

                foreach (var accountingCircle in accountingCircles)
                {
                    simpleBalanceAccumulator.AddRange(accountingCircle.GetSimpleBalances(query));
                }

                simpleBalance.AddBalances(query, simpleBalanceAccumulator.GetBalances());
            }
            
            return simpleBalance;
        }

        public static void SetSourceInformation(this IEnumerable<AccountingCircle> accountingCircles, String id, String caption)
        {
            foreach (var source in accountingCircles.Select(accountingCircle => accountingCircle.Source))
            {
                // The Source objects are changed in place, and nothing is copied.
                source.Id = id;
                source.Caption = caption;
            }
        }

        public static void SetSourceReferenceInformation(this IEnumerable<AccountingCircle> accountingCircles)
        {
            foreach (var accountingCircle in accountingCircles)
            {
                // Each circle's source reference points back to that circle's own Id.
                accountingCircle.Source.Reference = accountingCircle.Id;
            }
        }

        #region PRIVATE

        private static IEnumerable<AccountingCircle> GetBestMatchingByBookingText(AccountingCircle[] circles, string template)
        {
            // An empty input returns an empty result, because First below would otherwise find no
            // group.
            if (circles.None())
            {
                return new AccountingCircle[] { };
            }

            // Scores each circle by the number of shared words, groups the circles by score and
            // returns every circle in the highest group, so ties all come back. For example, the
            // template "Rent May" against "Rent April" (1), "Fuel" (0) and "May Rent" (2) returns
            // only the last one. The same circle appearing twice makes ToDictionary throw.
            var scoredCircles = circles
                .ToDictionary(c => c, c => GetMatches(template, c.Text))
                .GroupBy(p => p.Value)
                .OrderByDescending(d => d.Key)
                .First()
                .Select(p => p.Key);

            return scoredCircles;
        }

        private static int GetMatches(string firstText, string secondText)
        {
            var splittedTextA = firstText.Split(new[] { ' ', '-', '.', ';' }, StringSplitOptions.RemoveEmptyEntries).ToArray();
            // Only the second text is treated as empty when null.
            var splittedTextB = (secondText ?? string.Empty).Split(new[] { ' ', '-', '.', ';' }, StringSplitOptions.RemoveEmptyEntries).ToArray();

            // Words are split on space, hyphen, period and semicolon, and Intersect compares them
            // with case-sensitive string equality and counts each shared word once.
            return splittedTextA.Intersect(splittedTextB).Count();
        }
        #endregion
    }
}
