/*
 * Links DATEV booking rows to the care-recipient accounts of one mandatory client. The constructor
 * caches the client's main accounts whose type and class numbers match the care-debitor values,
 * each with its name split into tokens. A row qualifies when it pairs a personal account with an
 * impersonal one under a care prefix. For such a row, the recipient is the personal account when
 * its prefix marks a debitor; otherwise the cached names are matched against the booking text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public class CareDataSupporter
    {
        private const string _TAG_CANCELLATION = "Storno";

        private readonly IMandatoryClient _mandatoryClient;

        /// <summary>
        /// These fields are public and mutable, but Initialize reads the type and class values once
        /// in the constructor, so changing them later does not rebuild the cache.
        /// </summary>
        public string AccountClassNumberCareDebitor = "10";

        public string AccountNumberInternalCareRecipientNotAssigned = "10000";

        public string[] AccountPrefixesCareDebitor = new[] { "10", "12", "31", "33", "34", "40" };

        public string AccountTypeNumberCareDebitor = "10";

        public string AccountTypeNumberInternalCareRecipient = "112";

        public string AccountTypeNumberInternalPeriod = "T";

        public string[] CareAccountsPrefixes = new[] { "42", "44", "46", "48" };

        private Dictionary<IMainAccount, string[]> _careDebitorAccountNames = new Dictionary<IMainAccount, string[]>();

        public CareDataSupporter(IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));

            _mandatoryClient = mandatoryClient;

            Initialize();
        }

        /// <summary>
        /// Only applies to possible care rows whose booking text starts with the cancellation tag.
        /// It returns the second space-separated token if that token parses as an int: "Storno 4711
        /// x" gives "4711". A missing or non-numeric token gives an empty string.
        /// </summary>
        public string GetExplicitOpenItemNumberIfCancellation(IIORowDatevBookStack row)
        {
            if (!IsPossibleCareAffair(row))
            {
                return string.Empty;
            }

            string bookingText = row.BookingText;
            if (!bookingText.StartsWith(_TAG_CANCELLATION))
            {
                return string.Empty;
            }

            var parts = bookingText.Split(' ');
            var number = parts.ElementAtOrDefault(1);

            if(!int.TryParse(number, out int index))
            {
                return string.Empty;
            }
            return number;
        }

        /// <summary>
        /// Exactly one side must be personal and the other impersonal. Two personal or two
        /// impersonal accounts leave no number, so the method returns false. An impersonal number
        /// such as 4400 matches through prefix 44.
        /// </summary>
        public bool IsPossibleCareAffair(IIORowDatevBookStack row)
        {
            string impersonalAccountNumber = null;
            if (row.Account.IsImpersonalAccount && row.AccountContra.IsPersonalAccount)
            {
                impersonalAccountNumber = row.Account.Number;
            }
            else if(row.Account.IsPersonalAccount && row.AccountContra.IsImpersonalAccount)
            {
                impersonalAccountNumber = row.AccountContra.Number;
            }

            if(string.IsNullOrEmpty(impersonalAccountNumber))
            {
                return false;
            }

            return CareAccountsPrefixes.Any(p => impersonalAccountNumber.StartsWith(p));
        }

        /// <summary>
        /// Takes the main account first when both sides are personal, and throws when neither is,
        /// so call it only for rows that IsPossibleCareAffair accepted. A number like 1234 matches
        /// prefix 12 and is returned unchanged.
        /// </summary>
        public string TryGetAccountNumberCareRecipient(IIORowDatevBookStack row)
        {
            string accountNumber;
            if (row.Account.IsPersonalAccount)
            {
                accountNumber = row.Account.Number;
            }
            else if (row.AccountContra.IsPersonalAccount)
            {
                accountNumber = row.AccountContra.Number;
            }
            else
            {
                throw new InvalidOperationException(" ! CareAffair");
            }

            if (AccountPrefixesCareDebitor.Any(prefix => accountNumber.StartsWith(prefix)))
            {
                return accountNumber;
            }
            return TryGetAccountNumberCareRecipientByName(row);
        }

        public string TryGetAccountNumberPeriod(IIORowDatevBookStack row)
        {
            // The year is followed by the month padded to two digits, so month 3 appends 03 after
            // the year.
            return row.AccountingDate.Year + row.AccountingDate.Month.ToString().PadLeft(2, '0');
        }

        private void Initialize()
        {
            // Names are split on commas and spaces with empty entries removed, so "Name, First"
            // becomes ["Name", "First"].
            _careDebitorAccountNames = _mandatoryClient.GetAvailableAccounts()
                                                            .Where(a => a.Type.Number == AccountTypeNumberCareDebitor &&
                                                                        a.Class.Number == AccountClassNumberCareDebitor)
                                                            .OfType<IMainAccount>()
                                                            .ToDictionary(a => a,
                                                                          a => a.Name.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Returns false unless both token arrays pass AreMultiple. Otherwise, the first name token
        /// must equal a text part exactly, and some part must be a prefix of the second name token.
        /// </summary>
        private bool MatchMoreExact(string[] names, string text)
        {
            var parts = text.Split(new char[] { ' ', ',', ';' });
            if(!names.AreMultiple() || !parts.AreMultiple())
            {
                return false;
            }
            return parts.Any(part => names.ElementAt(0) == part) && parts.Any(part => names.ElementAt(1).StartsWith(part));
        }

        /// <summary>
        /// Matches when any text part is a prefix of the first name token, so the word "Abc"
        /// matches a name starting with "Abcde".
        /// </summary>
        private bool MatchSimple(string[] names, string text)
        {
            if (names.None())
            {
                return false;
            }

            return text.Split(new char[] { ' ', ',', ';' }).Any(names.ElementAt(0).StartsWith);
        }

        /// <summary>
        /// A single simple match wins outright. With several, the stricter two-token match must
        /// leave exactly one; otherwise, as with no match, the not-assigned account number is
        /// returned.
        /// </summary>
        private string TryGetAccountNumberCareRecipientByName(IIORowDatevBookStack row)
        {
            var simpleMatches = _careDebitorAccountNames.Where(pair => MatchSimple(pair.Value, row.BookingText)).ToList();
            if (simpleMatches.None())
            {
                return AccountNumberInternalCareRecipientNotAssigned;
            }
            if (simpleMatches.IsSingle())
            {
                return simpleMatches.Single().Key.Number;
            }

            var moreExactMatches = simpleMatches.Where(pair => MatchMoreExact(pair.Value, row.BookingText)).ToList();
            if (moreExactMatches.IsSingle())
            {
                return moreExactMatches.Single().Key.Number;
            }

            return AccountNumberInternalCareRecipientNotAssigned;
        }
    }
}
