using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Erweiterungsklasse für die Klasse AccountingCircle.
    /// </summary>
    public static partial class AccountingCircleExtension
    {

        /// <summary>
        /// Sortiert die IEnumerable <see cref="IEnumerable<AccountingCircle>"/> nach dem angegebenen
        /// Ordering <see cref="AccountingCircle.Ordering"/>.
        /// </summary>
        /// <param name="circles">Die zu sortierende Liste.</param>
        /// <param name="ordering">Das Ordering für die Sortierung.</param>
        /// <returns>Die sortierte IEnumerable.</returns>
        /// <exception cref="ArgumentException">Falls dass zu sortierende Ordering nicht unterstützt wird.</exception>
        public static IOrderedEnumerable<AccountingCircle> OrderBy(this IEnumerable<AccountingCircle> circles, AccountingCircleOrdering ordering)
        {
            // Zuerst wird nach dem gewünschten Ordering und dann nach der Buchungsnummer sortiert,
            // um zu gewähleisten, dass bei gleichem Belegdatum die Belege jedes mal in der selben
            // Reihenfolge sortiert sind.
            switch (ordering)
            {
                // Each case sorts first by the chosen key and then by a second key, so records
                // with an equal key always come out in the same order; LINQ's OrderBy is stable,
                // so ties left after both keys keep their input order.
                case AccountingCircleOrdering.OrderById:
                    {
                        // Sorting by number uses the booking date as the tie-breaker, so several
                        // records with the same number are ordered by booking date.
                        return circles.OrderBy(c => c.Id).ThenBy(c => c.AccountingDate);
                    }
                case AccountingCircleOrdering.OrderByAccountingDate:
                    {
                        // Records on the same booking date are ordered by their number, which
                        // keeps repeated sorts of the same data identical.
                        return circles.OrderBy(c => c.AccountingDate).ThenBy(c => c.Id);
                    }
                case AccountingCircleOrdering.OrderByDocumentDate:
                    {
                        // Records with the same document date are ordered by number, for the same
                        // reason as the booking date case.
                        return circles.OrderBy(c => c.DocumentDate).ThenBy(c => c.Id);
                    }
                case AccountingCircleOrdering.OrderByCreationDate:
                    {
                        // Records created at the same time are ordered by number.
                        return circles.OrderBy(c => c.TimeCreation).ThenBy(c => c.Id);
                    }
                case AccountingCircleOrdering.ValidUntilDescending:
                    {
                        // The latest booking date first, records of one day by number.
                        return circles.OrderByDescending(c => c.AccountingDate).ThenBy(c => c.Id);
                    }
                // Any enum value without its own case, including values cast from integers outside
                // the defined set, ends here and throws instead of returning the input unsorted.
                default:
                    {
                        // Sorting is deferred, but the switch runs at call time, so an unsupported
                        // ordering throws immediately rather than on first enumeration.
                        throw new ArgumentException("Diese Sortierung wird nicht unterstützt: " + ordering.ToString(), "ordering");
                    }
            }
        }

        /// <summary>
        /// Sortiert die IEnumerable <see cref="IEnumerable<AccountingCircle>"/> absteigend nach dem angegebenen
        /// Ordering <see cref="AccountingCircle.Ordering"/>.
        /// </summary>
        /// <param name="circles">Die zu sortierende Liste.</param>
        /// <param name="ordering">Das Ordering für die Sortierung.</param>
        /// <returns>Die sortierte IEnumerable.</returns>
        /// <exception cref="ArgumentException">Falls dass zu sortierende Ordering nicht unterstützt wird.</exception>
        public static IOrderedEnumerable<AccountingCircle> OrderByDescending(this IEnumerable<AccountingCircle> circles, AccountingCircleOrdering ordering)
        {
            // Zuerst wird nach dem gewünschten Ordering und dann nach der Buchungsnummer sortiert,
            // um zu gewähleisten, dass bei gleichem Belegdatum die Belege jedes mal in der selben
            // Reihenfolge sortiert sind.
            switch (ordering)
            {
                // The descending variant reverses both keys, so ties are ordered by descending
                // second key and the result is the exact reverse of the ascending order for
                // distinct keys.
                case AccountingCircleOrdering.OrderById:
                    {
                        // Records with the same number are ordered by booking date, latest first.
                        return circles.OrderByDescending(c => c.Id).ThenByDescending(c => c.AccountingDate);
                    }
                case AccountingCircleOrdering.OrderByAccountingDate:
                    {
                        return circles.OrderByDescending(c => c.AccountingDate).ThenByDescending(c => c.Id);
                    }
                case AccountingCircleOrdering.OrderByDocumentDate:
                    {
                        return circles.OrderByDescending(c => c.DocumentDate).ThenByDescending(c => c.Id);
                    }
                case AccountingCircleOrdering.OrderByCreationDate:
                    {
                        return circles.OrderByDescending(c => c.TimeCreation).ThenByDescending(c => c.Id);
                    }
                default:
                    {
                        // An unknown ordering throws here as well, at call time.
                        throw new ArgumentException("Diese Sortierung wird nicht unterstützt: " + ordering.ToString(), "ordering");
                    }
            }
        }
    }
}
