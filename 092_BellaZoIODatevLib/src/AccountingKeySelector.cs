/*
 * Picks the accounting key that applies to a document, based on its document date and the date it
 * is booked under. A key qualifies when the document date lies within its inclusive Begin–End
 * range. The relation of the accounting date to that range (inside, before or after) must also
 * equal the key's stored RelationAccountingDocumentDate. GetAccountingKey requires exactly one
 * such key, and HasUniqueAccountingKey runs the same filter so a caller can check first.
 */
using System;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public class AccountingKeySelector : IAccountingKeySelector
    {
        #region IAccountingKeySelector Member

        /// <summary>
        ///     Zum Buchungsdatum passenden Schlüssel zurückgeben.
        /// </summary>
        /// <param name="accountingDate">AccountingCircle.Date</param>
        /// <param name="documentDate">
        ///     Originaldatum des Belegs.
        ///     Unabhängig von der Verarbeitung in einem anderen Buchungsmonat, in den der Vorgang verschoben wird,
        ///     ist hier immer das Originaldatum relevant (z.B. Monatswechselbehandlung/Fehlerkorrektur).
        /// </param>
        public IAccountingKey GetAccountingKey(IAccountingKey[] accountingKeys, DateTime accountingDate, DateTime documentDate)
        {
            Condition.ArgumentIsNotNull(accountingKeys, nameof(accountingKeys));
            Condition.ArgumentIs(accountingKeys, keys => keys.IsSingleOrNoneMandatoryClient(), nameof(accountingKeys));

            // Enumerable.Single throws when no key or more than one key qualifies. Because of the
            // short-circuit &&, the relation is only computed for keys already in period for the
            // document date.
            return accountingKeys.Single(key => GetIsInPeriod(documentDate, key) && Match(key,
                                                                                          documentDate,
                                                                                          GetRelationAccountingDocumentDate(accountingDate, documentDate, key)));
        }

        public IAccountingKey GetAccountingKey(IAccountingKey[] accountingKeys, DateTime documentDate)
        {
            // With the document date used as the accounting date, every in-period key yields
            // InPeriod, so only keys stored with InPeriod can be chosen.
            return GetAccountingKey(accountingKeys, documentDate, documentDate);
        }

        public bool HasUniqueAccountingKey(IAccountingKey[] accountingKeys, DateTime documentDate)
        {
            return HasUniqueAccountingKey(accountingKeys, documentDate, documentDate);
        }

        public bool HasUniqueAccountingKey(IAccountingKey[] accountingKeys, DateTime accountingDate, DateTime documentDate)
        {
            Condition.ArgumentIsNotNull(accountingKeys, nameof(accountingKeys));
            Condition.ArgumentIs(accountingKeys, keys => keys.IsSingleOrNoneMandatoryClient(), nameof(accountingKeys));

            // This is the same predicate that GetAccountingKey passes to Single, with the count
            // judged by IsSingle instead.
            return accountingKeys.Where(key => GetIsInPeriod(documentDate, key) && Match(key,
                                                                                         documentDate,
                                                                                         GetRelationAccountingDocumentDate(accountingDate, documentDate, key))).IsSingle();
        }

        #endregion

        static bool GetIsInPeriod(DateTime date, IAccountingKey key)
        {
            return date >= key.Begin && date <= key.End;
        }

        static RelationAccountingDocumentDate GetRelationAccountingDocumentDate(DateTime accountingDate, DateTime documentDate, IAccountingKey key)
        {
            // Example: a document dated inside a key's range but booked before its Begin yields
            // Before, so only a key stored with Before qualifies.
            if (GetIsInPeriod(accountingDate, key) && GetIsInPeriod(documentDate, key))
                return RelationAccountingDocumentDate.InPeriod;
            if (accountingDate < key.Begin)
                return RelationAccountingDocumentDate.Before;
            if (accountingDate > key.End)
                return RelationAccountingDocumentDate.After;
            // The callers here never reach this line. They only pass keys whose range holds the
            // document date, so an accounting date outside that range lies either before Begin or
            // after End.
            throw new InvalidOperationException();
        }

        static bool Match(IAccountingKey key, DateTime documentDate, RelationAccountingDocumentDate relationAccountingDocumentDate)
        {
            return GetIsInPeriod(documentDate, key) && key.RelationAccountingDocumentDate == relationAccountingDocumentDate;
        }
    }
}
