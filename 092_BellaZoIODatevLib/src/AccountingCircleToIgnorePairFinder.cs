/*
 * Pairs up accounting circles that share a document number and accounting date and that
 * AccountingCircleComparator judges to belong together. Depending on the constructor flag, they
 * are judged as cancellation counterparts or as parts of an open-item split. Each circle ends up
 * in at most one pair, either as key or as value. The result dictionary is the instance's own
 * field and is cleared at the start of each GetPairs call, so a returned dictionary is overwritten
 * by the next call on the same finder.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using Condition = BellaZo.MelnoFen.Lib.Condition;

namespace BellaZo.IO.Datev.Lib
{
    public class AccountingCircleToIgnorePairFinder
    {
        readonly bool _compareForToOpenItemSplit;

        public AccountingCircleToIgnorePairFinder()
            : this(false)
        {
        }

        readonly Dictionary<AccountingCircle, AccountingCircle> _pairs = new Dictionary<AccountingCircle, AccountingCircle>();

        /// <param name="compareForToOpenItemSplit">
        ///     Normale Buchungskreise haben eine andere Struktur als Kreise von ToOpen-Aufspaltungen auf andere Buchungsvorschriften.
        ///     Bei Aufspaltung auf Kreditoren/Debitoren wird im zweiten Kontourenzug ein Relationskonto angesprochen, nicht das Gegenkonto des ersten Kontenzuges.
        /// </param>
        public AccountingCircleToIgnorePairFinder(bool compareForToOpenItemSplit)
        {
            _compareForToOpenItemSplit = compareForToOpenItemSplit;
        }

        public Dictionary<AccountingCircle, AccountingCircle> GetPairs(IEnumerable<AccountingCircle> accountingCircles)
        {
            _pairs.Clear();
            AccountingCircle[] circles = accountingCircles.ToArray();
            foreach (AccountingCircle accountingCircle in circles)
            {
                // A circle already taken as the value of an earlier pair is skipped here instead
                // of getting a second partner.
                if (IsInDictionary(accountingCircle))
                    continue;

                // Candidates are collected into a list before any pair is added. The break below
                // ends the inner loop right after the first pair, so this snapshot never goes
                // stale within one iteration.
                AccountingCircle[] candidates = GetCandidatesByDocumentNumberAndAccountingDate(accountingCircle, circles).ToArray();
                if (candidates.Any())
                {
                    foreach (AccountingCircle similar in candidates.Where(similar => Compare(accountingCircle, similar)))
                    {
                        // The first candidate in input order that Compare accepts becomes the
                        // partner. Dictionary.Add cannot meet an existing key, because circles
                        // that are already paired were skipped above.
                        _pairs.Add(accountingCircle, similar);
                        break; // Nur eins. Vorkommen nach dem Zufallsprinzip
                    }
                }
            }

            return _pairs;
        }

        bool Compare(AccountingCircle first, AccountingCircle second)
        {
            AccountingCircleComparator accountingCircleComparator = new AccountingCircleComparator();

            // The flag is fixed at construction, so one finder applies a single comparison mode to
            // every pair.
            if (_compareForToOpenItemSplit)
                return accountingCircleComparator.IsPairFromOpenItemSplit(first, second);

            return accountingCircleComparator.AreEqualAsToCancellationIgnoreInternalAccounts(first, second);
        }

        IEnumerable<AccountingCircle> GetCandidatesByDocumentNumberAndAccountingDate(AccountingCircle toCompare, IEnumerable<AccountingCircle> accountingCircles)
        {
            return accountingCircles.Where(ac => ac != toCompare &&
                                                 IsNotInDictionary(ac) &&
                                                 ac.DocumentNumber == toCompare.DocumentNumber &&
                                                 ac.AccountingDate == toCompare.AccountingDate)
                                    .ToList();
        }

        bool IsInDictionary(AccountingCircle accountingCircle)
        {
            // ContainsValue scans every stored pair, so each lookup grows linearly with the number
            // of pairs already found.
            return _pairs.ContainsKey(accountingCircle) || _pairs.ContainsValue(accountingCircle);
        }

        bool IsNotInDictionary(AccountingCircle accountingCircle) => !IsInDictionary(accountingCircle);
    }
}
