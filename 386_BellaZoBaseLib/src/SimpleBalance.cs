/*
 * Holds a balance split by accounting unit: each Part carries the amount, quantity, latest debit
 * and credit dates, and flags for several distinct dates. Parts are stored under their own unit,
 * so each unit appears once. Parts arrive through Add(Part) or are merged in through
 * Add(SimpleBalance) and the + operator. Amount and the flags read the filter kept in the base
 * Balance (AccountingUnit, Quantified), which Evaluated and Clone change. The balance also keeps a
 * list of source GUID strings in insertion order, without duplicates, which merges and clones
 * carry over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class SimpleBalance : Balance
    {
        /// <summary>
        /// The key is always the part's own AccountingUnit, and Add(Part) lets only one part in per
        /// unit.
        /// </summary>
        private readonly Dictionary<IAccountingUnit, Part> _parts = new Dictionary<IAccountingUnit, Part>();
        /// <summary>
        /// 20 is only the starting capacity, not a limit.
        /// </summary>
        private readonly List<string> _sourceGuids = new List<string>(20);

        public SimpleBalance(IAccountingUnit defAccountingUnit, Assessment assessmentInAdditionToDefault, DateTime begin, DateTime end, IEnumerable<AccountOption> accounts, TransactionDataEnum transactionData)
            : base(defAccountingUnit, assessmentInAdditionToDefault, accounts.ToList(), begin, end, transactionData)
        {

        }


        /// <summary>
        /// Wraps the single account in a one-element option list for the base constructor.
        /// </summary>
        public SimpleBalance(IAccountingUnit defAccountingUnit, Assessment assessmentInAdditionToDefault, DateTime begin, DateTime end, IAccount account, TransactionDataEnum transactionData)
            : base(defAccountingUnit, assessmentInAdditionToDefault, new List<AccountOption>() { new AccountOption(account) }, begin, end, transactionData)
        {

        }


        public decimal Amount
        {
            // Recomputed on every read from the parts and the base filter; see GetValue.
            get { return GetValue(); }
        }

        public bool HasBalance
        {
            get { return Amount != decimal.Zero; }
        }

        public override bool HasValueDifferent0
        {
            get { return HasBalance; }
        }

        public bool IsClear
        {
            get { return !this.MultipleDebits && !this.MultipleCredits; }
        }

        public bool IsCredit
        {
            // Negative means credit and positive means debit, so a zero amount is neither.
            get { return Amount < decimal.Zero && HasBalance; }
        }

        public bool IsDebit
        {
            get { return Amount > decimal.Zero && HasBalance; }
        }

        public override DateTime LastChange
        {
            // Uses the non-nullable Max, so a balance with no parts throws
            // InvalidOperationException here instead of giving a date.
            get { return _parts.Values.Max(p => p.LastChange); }
        }

        public DateTime? LastChangeCredit
        {
            // The nullable Max skips null dates and gives null when no part has a credit date or
            // there are no parts.
            get { return _parts.Values.Max(p => p.LastChangeCredit); }
        }

        public DateTime? LastChangeDebit
        {
            get { return _parts.Values.Max(p => p.LastChangeDebit); }
        }

        public bool MultipleCredits
        {
            get
            {
                // True as soon as one part already has several credit dates. Otherwise AreMultiple
                // checks the distinct non-null credit dates of all parts, so two units with one
                // different date each can also count.
                if (!_parts.Values.Any(p => p.MultipleCredits))
                    return _parts.Values.Select(p => p.LastChangeCredit).Where(d => d.HasValue).Distinct().AreMultiple();

                return true;
            }
        }
        public bool MultipleDebits
        {
            get
            {
                // Same rule as MultipleCredits, applied to the debit side.
                if (!_parts.Values.Any(p => p.MultipleDebits))
                    return _parts.Values.Select(p => p.LastChangeDebit).Where(d => d.HasValue).Distinct().AreMultiple();

                return true;
            }
        }
        public string[] Sources
        {
            // Returns a copy, so changing the array does not touch the stored list.
            get { return _sourceGuids.ToArray(); }
        }

        public void Add(Part part)
        {
            Condition.ArgumentIsNotNull(part, "part");
            // The part is stored as given, not copied. Dictionary.Add throws ArgumentException
            // when this unit already has a part.
            Condition.ArgumentIs(part, p => p.AccountingUnit != null);

            _parts.Add(part.AccountingUnit, part);
        }

        public void Add(SimpleBalance balance)
        {
            ValidateStrongBeforeAdd(balance);

            // A unit missing here gets a copy of the other part. A unit present here has the other
            // part's values added in place.
            foreach (var part in balance._parts.Values)
            {
                Part existingPart;
                _parts.TryGetValue(part.AccountingUnit, out existingPart);

                // A new unit gets a copy of the other balance's part, so a later merge into that
                // unit leaves the other balance unchanged.
                if (existingPart == null)
                    _parts.Add(part.AccountingUnit, new Part(part.Amount, part.AccountingUnit, part.Quantity, part.LastChangeDebit, part.LastChangeCredit, part.MultipleDebits, part.MultipleCredits));
                else
                {
                    existingPart.Amount += part.Amount;
                    existingPart.Quantity += part.Quantity;
                    // The flag becomes set when either side already had several dates or when both
                    // have a date and the dates differ. The date comparison uses the dates before
                    // they are merged in the lines below.
                    existingPart.MultipleDebits = existingPart.MultipleDebits || part.MultipleDebits || existingPart.LastChangeDebit != null && part.LastChangeDebit != null && existingPart.LastChangeDebit != part.LastChangeDebit;
                    existingPart.MultipleCredits = existingPart.MultipleCredits || part.MultipleCredits || existingPart.LastChangeCredit != null && part.LastChangeCredit != null && existingPart.LastChangeCredit != part.LastChangeCredit;
                    // When only one side has a date, the Max helper keeps that date.
                    existingPart.LastChangeDebit = Max(existingPart.LastChangeDebit, part.LastChangeDebit);
                    existingPart.LastChangeCredit = Max(existingPart.LastChangeCredit, part.LastChangeCredit);

                }

            }

            // Adds the other balance's sources in its order and skips any already held.
            foreach (var s in balance._sourceGuids)
            {
                AddSourceIfNotContains(s);
            }

        }

        public void AddSourceIfNotContains(string sourceGuid)
        {
            // Strings that Guid.TryParse rejects are refused. Matching uses ordinal,
            // case-sensitive string equality, so the same GUID in other letter case is stored
            // twice.
            Condition.ArgumentIs(sourceGuid, id => { Guid x; return Guid.TryParse(sourceGuid, out x); }, "sourceGuid");

            if (!_sourceGuids.Contains(sourceGuid))
                _sourceGuids.Add(sourceGuid);
        }
        public SimpleBalance Clone()
        {
            var balance = new SimpleBalance(DefaultAccountingUnit, Assessment, BeginProgression, EndProgression, GetAccountOptions(), TransactionData);

            foreach (var part in GetParts())
            {
                // Passes the same Part objects, so the clone shares its parts with this balance,
                // and an in-place merge into one shows in the other.
                balance.Add(part);
            }

            // Hands the current unit and quantified settings to the clone.
            balance.SetFilter(AccountingUnit, Quantified);
            foreach(var s in _sourceGuids)
            {
                balance.AddSourceIfNotContains(s);
            }
            return balance;
        }
        public bool ContainsSource(string sourceGuid)
        {
            return _sourceGuids.Contains(sourceGuid);
        }
        public SimpleBalance Evaluated(IAccountingUnit accountingUnit, bool quantified)
        {
            // GetValue ignores Quantified when no unit is set, so a quantified request without a
            // unit is rejected before the filter changes.
            if (accountingUnit == null && quantified)
                throw new ArgumentException("accountingUnit==null && quantified", "quantified");

            if (accountingUnit == null)
                SetImpartial();
            else
                SetPartial(accountingUnit, quantified);

            // Returns this same instance with its filter changed, not a copy, so every holder of
            // the balance sees the new Amount.
            return this;
        }
        [Obsolete]
        public SimpleBalance GetFilterredBy(IAccountingUnit accountingUnit)
        {
            Condition.ArgumentIsNotNull(accountingUnit, "accountingUnit");

            Part part;
            // The result holds this balance's own Part object for the unit, with no sources. An
            // absent unit gives null.
            if (_parts.TryGetValue(accountingUnit, out part))
            {
                var balance = new SimpleBalance(DefaultAccountingUnit, Assessment, BeginProgression, EndProgression, GetAccountOptions(), TransactionData);
                balance.Add(part);

                return balance;
            }

            return null;
        }
        public IEnumerable<Part> GetParts()
        {
            return _parts.Values;
        }
        public override bool HasPart(IAccountingUnit accountingUnit)
        {
            Condition.ArgumentIsNotNull(accountingUnit, "accountingUnit");

            // True for any stored part, even one whose amount and quantity are zero.
            return _parts.ContainsKey(accountingUnit);
        }

        public override string ToString()
        {
            return base.ToString() + " " + Amount;
        }
        public static string ToString(params SimpleBalance[] balances)
        {
            Condition.ArgumentIsNotNull(balances, "balances");
            // Both checks run before Min and First, which would throw on an empty array.
            Condition.ArgumentsAreNotEmpty(balances, "balances");

            var minDate = balances.Select(b => b.BeginProgression).Min();
            var maxDate = balances.Select(b => b.EndProgression).Max();

            //Wenn eine Balance einen Progressions-Zeitraum hat, der vom allgemeinen abweicht,
            //ist das Gesamt-Datum = min - max 
            bool allSameDate = balances.All(b => b.BeginProgression == minDate && b.EndProgression == maxDate);

            string dateString = string.Format("{0} - {1}", minDate.ToMelnoFenDateString(), maxDate.ToMelnoFenDateString());
            // Example: periods 1–3 and 2–3 give the range 1–3, but the second balance does not
            // start at the minimum, so the prefix is added.
            if (!allSameDate)
                dateString = "div. Zeiträume innerhalb von " + dateString;

            var abs = balances.Select(a => a.Accounts).ToList();
            string accountsString = string.Empty;

            var one = abs.First();
            // Accounts are compared slot by slot only when every balance has as many accounts as
            // the first. For example, [A, B] and [A, C] give A's group string, " × ", then
            // "(Diverse)".
            if (abs.All(a => a.Count() == one.Count()))
            {
                for (int i = 0; i < one.Count(); i++)
                {
                    if (i > 0)
                        accountsString += " × ";

                    var comparer = one[i];
                    // For IAccount values, == compares references.
                    if (abs.All(a => a[i] == comparer))
                        accountsString += ToGroupString(new[] { comparer });
                    else
                        accountsString += "(Diverse)";
                }
            }
            else
                accountsString = "Diverse";

            return accountsString + " " + dateString;
        }
        private decimal GetValue()
        {
            // With no unit filter, all part amounts are summed and Quantified is not read. For
            // example, parts of 100 and 50 give 150, and no parts give 0.
            if (AccountingUnit == null)
                return _parts.Values.Sum(p => p.Amount);

            if (!_parts.ContainsKey(AccountingUnit))
                return decimal.Zero;

            var part = _parts[AccountingUnit];
            // With a unit set, the value is that unit's Amount, or its Quantity when Quantified. A
            // unit without a part gives 0.
            if (!Quantified) return part.Amount;

            return part.Quantity;
        }

        /// <summary>
        /// A null on either side yields the other value. With two values, the result is what
        /// Minimal returns for them.
        /// </summary>
        private static DateTime? Max(DateTime? d1, DateTime? d2)
        {
            if (d1 == null)
                return d2;

            if (d2 == null)
                return d1;

            return d1.Value.Minimal(d2.Value);
        }

        private static string ToGroupString(IAccount[] accounts)
        {
            if (accounts.IsSingle())
                return string.Format("({0})", accounts.Single());

            // Up to three accounts are listed by name. Beyond that, the text gives a count, naming
            // the one shared class or else the one shared type.
            if (accounts.Count() == 2)
                return string.Format("({0}, {1})", accounts.First(), accounts.Last());

            if (accounts.Count() == 3)
                return string.Format("({0}, {1}, {2})", accounts.First(), accounts.Skip(1).First(), accounts.Last());

            var classes = accounts.Select(a => a.Class).Distinct().ToList();
            if (classes.IsSingle())
                return string.Format("({0} Konten aus {1})", accounts.Count(), classes.Single());

            var types = classes.Select(c => c.Type).Distinct().ToList();
            if (types.IsSingle())
                return string.Format("({0} Konten aus {1})", accounts.Count(), types.Single());

            return string.Format("({0} Konten)", accounts.Count());
        }

        public static SimpleBalance operator +(SimpleBalance summand1, SimpleBalance summand2)
        {
            ValidateBeforeAddSkipDataSource(summand1, summand2);

            // The flags of both summands are OR-combined. Unit, assessment, period and account
            // options come from summand1 only.
            var transactionData = summand1.TransactionData | summand2.TransactionData;
            var accountOptions = summand1.GetAccountOptions();

            var result = new SimpleBalance(summand1.DefaultAccountingUnit, summand1.Assessment, summand1.BeginProgression, summand1.EndProgression, accountOptions, transactionData);
            // Both summands' parts go into a new balance as copies, so the result shares no Part
            // objects with the summands.
            result.Add(summand1);
            // summand1 is merged first, so its sources come first in the result.
            result.Add(summand2);

            return result;
        }
        public sealed class Part
        {
            public Part(decimal amount, IAccountingUnit accountingUnit, decimal quantity, DateTime? lastChangeDebit, DateTime? lastChangeCredit, bool multipleDebits, bool multipleCredits)
            {
                Condition.ArgumentIsNotNull(accountingUnit, "accountingUnit");
                // A part may claim several dates for a side only when it has a last date for that
                // side.
                Condition.ArgumentIs(lastChangeDebit, d => !(d == null && multipleDebits), "lastChangeDebit");
                Condition.ArgumentIs(lastChangeCredit, c => !(c == null && multipleCredits), "lastChangeCredit");

                AccountingUnit = accountingUnit;
                Amount = amount;
                Quantity = quantity;
                LastChangeDebit = lastChangeDebit;
                LastChangeCredit = lastChangeCredit;
                MultipleDebits = multipleDebits;
                MultipleCredits = multipleCredits;
            }

            public IAccountingUnit AccountingUnit { get; private set; }
            public decimal Amount { get; set; }
            public DateTime LastChange
            {
                get
                {
                    // A side with no date counts as DateTime.MinValue before Minimal combines the
                    // two.
                    return LastChangeDebit.GetValueOrDefault(DateTime.MinValue).Minimal(LastChangeCredit.GetValueOrDefault(DateTime.MinValue));
                }
            }
            public DateTime? LastChangeCredit { get; set; }
            public DateTime? LastChangeDebit { get; set; }
            public bool MultipleCredits { get; set; }
            public bool MultipleDebits { get; set; }
            public decimal Quantity { get; set; }
        }
    }
}
