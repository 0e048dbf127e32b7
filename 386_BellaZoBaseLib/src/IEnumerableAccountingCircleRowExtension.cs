/*
 * Summarises the journal numbers of rows, either as a display range or as the smallest nonzero
 * journal number.
 */
namespace BellaZo.Base.Lib
{
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using MelnoFen.Lib;

    public static class IEnumerableAccountingCircleRowExtension
    {
        public static string Journal(this IEnumerable<AccountingCircleRow> rows)
        {
            List<int> journals = rows.Select(r => r.Journal).Distinct().ToList();

            // Min throws on an empty list, so the rows must not be empty.
            int min = journals.Min();
            int max = journals.Max();
            // Journals 3 and 7 give "3 - 7". A 0 takes part in the range, so 0 and 5 give "0 - 5",
            // and only 0 alone gives the empty string.
            string result = (min != max) ? min.ToString() + " - " + max.ToString() : min.ToString();

            if (result == "0")
            {
                return string.Empty;
            }

            return result;
        }

        public static int? JournalMin(this IEnumerable<AccountingCircleRow> rows)
        {
            // Journal 0 counts as having no journal, and null is returned when every row has 0.
            List<AccountingCircleRow> journals = rows.Where(r => r.Journal != 0).ToList();

            if (!journals.Any())
            {
                return null;
            }

            return journals.Select(r => r.Journal).Min();
        }
    }
}
