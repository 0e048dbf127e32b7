/*
 * Collects debit and credit amounts and quantities for each accounting unit, splitting every
 * posting into three date buckets. The pre-balance bucket holds postings on or before BalanceDate,
 * the post-balance bucket holds later ones before BeginProgression, and the progression bucket
 * runs from BeginProgression through EndProgression. Postings enter through the Add overloads and
 * are stored in one Part per unit. The public totals read those parts through GetValue, which sums
 * all parts or picks the filtered unit's part. BalanceDate is looked up once, on first read, and
 * cached, so bucket boundaries are fixed from then on. Add, Substract and the operators merge
 * balances part by part, and GetSimpleBalance projects the result into a SimpleBalance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class FullBalance
        : Balance
    {
        #region Fields

        /// <summary>
        /// Cache behind BalanceDate; null until the first read triggers CalculateBalanceDate.
        /// </summary>
        private DateTime? _balanceDate;
        /// <summary>
        /// One Part per accounting unit; Dictionary.Add throws on a second part for a unit already
        /// present.
        /// </summary>
        private readonly Dictionary<IAccountingUnit, Part> _parts = new Dictionary<IAccountingUnit, Part>();

        #endregion

        #region Constructors

        public FullBalance(IAccountingUnit defAccountingUnit, Assessment assessment, DateTime begin,
            DateTime end, List<AccountOption> accounts, TransactionDataEnum transactionData)
            : base(defAccountingUnit, assessment, accounts, begin, end, transactionData)
        {
        }

        /// <summary>
        /// Convenience form for a single account, wrapped as the only AccountOption.
        /// </summary>
        public FullBalance(IAccountingUnit defAccountingUnit, Assessment assessment, DateTime begin,
            DateTime end, IAccount account, TransactionDataEnum transactionData)
            : base(defAccountingUnit, assessment, new List<AccountOption> { new AccountOption(account) }, begin, end, transactionData)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Net of everything up to EndProgression: with debit totals 150 and credit totals 30 the
        /// result is 120.
        /// </summary>
        public decimal Aggregate => DebitAggregate - CreditAggregate;

        /// <summary>
        /// The internal account among the balance's accounts (a fixed asset's balance has one); null
        /// if it has none.
        /// </summary>
        public IInternalAccount InternalAccount => Accounts.OfType<IInternalAccount>().FirstOrDefault();

        /// <summary>
        /// Dátum, k torému došlo ješte ku saldovaniu obratov.
        /// </summary>
        public DateTime BalanceDate
        {
            get
            {
                // Only the first read computes; later reads return the cached value even if
                // BeginProgression is evaluated differently afterwards.
                _balanceDate = _balanceDate ?? CalculateBalanceDate();
                return _balanceDate.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Prvý dátum zostatku
        /// </summary>
        public DateTime BeginPostBalance => BalanceDate.AddDays(1);

        /// <summary>
        /// Asset accounts report the full aggregate. For other accounts CategorizedPreBalance is
        /// zero, so only PostBalance plus Progression remain: pre 100, post 20, progression 5 gives
        /// 25.
        /// </summary>
        public decimal CategorizedAggregate
        {
            get
            {
                if (Account != null && Account.Category == AccountCategory.Asset)
                {
                    return Aggregate;
                }
                return CategorizedPreBalance + PostBalance + Progression;
            }
        }

        /// <summary>
        /// Complement of CategorizedPreBalance; for any account the two sum to PreBalance.
        /// </summary>
        public decimal CategorizedIgnoredPreBalance
        {
            get
            {
                if (Account == null || Account.Category != AccountCategory.Asset)
                {
                    return PreBalance;
                }
                return decimal.Zero;
            }
        }

        public decimal CategorizedPreBalance
        {
            get
            {
                if (Account == null || Account.Category != AccountCategory.Asset)
                {
                    return decimal.Zero;
                }
                return PreBalance;
            }
        }

        public decimal CreditAggregate => CreditForward + CreditProgression;

        /// <summary>
        /// Credit needed to level the post-balance sums; with debit sum 500 and credit sum 300 it
        /// is 200, and it is zero once credit reaches debit.
        /// </summary>
        public decimal CreditEqualizationPostBalance => Math.Max(0, DebitSumPostBalance - CreditSumPostBalance);

        public decimal CreditEqualizationProgression => GetEqualizationProgression(AccountingSide.Credit);

        public decimal CreditForward => CreditPreBalance + CreditPostBalance;

        /// <summary>
        /// A negative pre-balance opens on the credit side as a positive amount: PreBalance -80
        /// gives 80, while the debit opening stays zero.
        /// </summary>
        public decimal CreditOpeningPostBalance => PreBalance < decimal.Zero ? -PreBalance : decimal.Zero;

        /// <summary>
        /// The progression section opens with the closing credit sum of the post-balance section.
        /// </summary>
        public decimal CreditOpeningProgression => CreditSumPostBalance;

        /// <summary>
        /// Zápis - dobropis
        /// </summary>
        public decimal CreditPostBalance => GetValue(p => p.CreditPostBalance, p => p.QuantityCreditPostBalance);

        /// <summary>
        /// Počiatočný stav
        /// </summary>
        public decimal CreditPreBalance => GetValue(p => p.CreditPreBalance, p => p.QuantityCreditPreBalance);

        public decimal CreditProgression => GetValue(p => p.CreditProgression, p => p.QuantityCreditProgression);

        public decimal CreditSumPostBalance => CreditOpeningPostBalance + CreditPostBalance;

        public decimal CreditSumProgression => CreditOpeningProgression + CreditProgression;

        public decimal DebitAggregate => DebitForward + DebitProgression;

        /// <summary>
        /// Mirror of CreditEqualizationPostBalance; at most one of the two is non-zero.
        /// </summary>
        public decimal DebitEqualizationPostBalance => Math.Max(0, CreditSumPostBalance - DebitSumPostBalance);

        public decimal DebitEqualizationProgression => GetEqualizationProgression(AccountingSide.Debit);

        public decimal DebitForward => DebitPreBalance + DebitPostBalance;

        /// <summary>
        /// A pre-balance of exactly zero falls on the debit side, contributing 0.
        /// </summary>
        public decimal DebitOpeningPostBalance => PreBalance >= decimal.Zero ? PreBalance : decimal.Zero;

        /// <summary>
        /// Opening debit of the progression section is the post-balance debit sum, chaining the
        /// sections together.
        /// </summary>
        public decimal DebitOpeningProgression => DebitSumPostBalance;

        /// <summary>
        /// Predpis - zaťaženie
        /// </summary>
        public decimal DebitPostBalance => GetValue(p => p.DebitPostBalance, p => p.QuantityDebitPostBalance);

        /// <summary>
        /// Počiatočný stav
        /// </summary>
        public decimal DebitPreBalance => GetValue(p => p.DebitPreBalance, p => p.QuantityDebitPreBalance);

        public decimal DebitProgression => GetValue(p => p.DebitProgression, p => p.QuantityDebitProgression);

        /// <summary>
        /// Počiatočný stav a zaťaženie
        /// </summary>
        public decimal DebitSumPostBalance => DebitOpeningPostBalance + DebitPostBalance;

        public decimal DebitSumProgression => DebitOpeningProgression + DebitProgression;

        /// <summary>
        /// Last day of the post-balance window, the day before BeginProgression.
        /// </summary>
        public DateTime EndPostBalance => BeginProgression.AddDays(-1);

        public decimal Forward => DebitForward - CreditForward;

        /// <summary>
        /// True only when at least one day lies between BeginPostBalance (BalanceDate plus one day)
        /// and BeginProgression.
        /// </summary>
        public bool HasPostBalance => BeginProgression > BeginPostBalance;

        /// <summary>
        /// True when GetSimpleBalance yields a balance, meaning some part has a non-zero amount or
        /// quantity in the bucket relevant to the account category.
        /// </summary>
        public override bool HasValueDifferent0 => GetSimpleBalance().IsNotNull();

        /// <summary>
        /// Latest LastChange across parts; with no parts, Enumerable.Max over non-nullable DateTime
        /// throws InvalidOperationException.
        /// </summary>
        public override DateTime LastChange => _parts.Values.Max(p => p.LastChange);

        public decimal PostBalance => DebitPostBalance - CreditPostBalance;

        /// <summary>
        /// Počiatočný stav
        /// </summary>
        public decimal PreBalance => DebitPreBalance - CreditPreBalance;

        public decimal Progression => DebitProgression - CreditProgression;

        /// <summary>
        /// Debit sum plus debit equalization equals the larger of the two post-balance sums: debit
        /// 300, credit 500 gives 500.
        /// </summary>
        public decimal SummaryPostBalance => DebitSumPostBalance + DebitEqualizationPostBalance;

        /// <summary>
        /// Same levelling for the progression section, using the nominal or non-nominal rule in
        /// GetEqualizationProgression.
        /// </summary>
        public decimal SummaryProgression => DebitSumProgression + DebitEqualizationProgression;

        #endregion

        #region Methods

        /// <summary>
        /// Stores the given instance itself, so later changes through this balance show in every
        /// holder of that Part.
        /// </summary>
        public void Add(Part part)
        {
	        Condition.ArgumentIsNotNull(part, nameof(part));
            Condition.ArgumentIs(part, p => p.AccountingUnit != null);
            _parts.Add(part.AccountingUnit, part);
        }

        public void Add(FullBalance balance)
        {
            ValidateStrongBeforeAdd(balance);

            // Merges into this balance's part for the same unit, creating an empty part first when
            // the unit is new.
            foreach (var b in balance._parts.Values)
            {
	            _parts.TryGetValue(b.AccountingUnit, out var p);
	            if (p == null)
	            {
		            // A fresh part keeps the two balances independent: the other balance's Part
		            // instance is never stored here.
		            p = new Part(b.AccountingUnit, b.LastChange);
		            _parts.Add(b.AccountingUnit, p);
	            }

	            p.DebitPreBalance += b.DebitPreBalance;
	            p.CreditPreBalance += b.CreditPreBalance;
	            p.DebitPostBalance += b.DebitPostBalance;
	            p.CreditPostBalance += b.CreditPostBalance;
	            p.DebitProgression += b.DebitProgression;
	            p.CreditProgression += b.CreditProgression;

	            p.QuantityDebitPreBalance += b.QuantityDebitPreBalance;
	            p.QuantityCreditPreBalance += b.QuantityCreditPreBalance;
	            p.QuantityDebitPostBalance += b.QuantityDebitPostBalance;
	            p.QuantityCreditPostBalance += b.QuantityCreditPostBalance;
	            p.QuantityDebitProgression += b.QuantityDebitProgression;
	            p.QuantityCreditProgression += b.QuantityCreditProgression;

	            p.LastChange = p.LastChange.Minimal(b.LastChange);
            }
        }

        /// <summary>
        /// Routes one posting into a bucket by date. With BalanceDate on day 10, BeginProgression
        /// day 20 and EndProgression day 30, day 5 goes to pre-balance, day 15 to post-balance and
        /// day 25 to progression. Day 35 matches no bucket, but its part is still created or its
        /// LastChange updated.
        /// </summary>
        public void Add(DateTime dateTime, AccountingSide accountingSide, decimal amount, IAccountingUnit accountingUnit, decimal quantity)
        {
	        Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));

	        _parts.TryGetValue(accountingUnit, out var p);
	        if (p == null)
	        {
		        p = new Part(accountingUnit, dateTime);
		        _parts.Add(p.AccountingUnit, p);
            }
	        else
	        {
		        p.LastChange = p.LastChange.Minimal(dateTime);
	        }

	        // Reading BalanceDate here triggers the lazy lookup on the first posting. The second
	        // test keeps postings on or after BeginProgression out of pre-balance when BalanceDate
	        // equals BeginProgression.
	        if (dateTime <= BalanceDate && dateTime < BeginProgression)
	        {
		        if (accountingSide == AccountingSide.Debit)
		        {
			        p.DebitPreBalance += amount;
			        p.QuantityDebitPreBalance += quantity;
		        }
		        else
		        {
			        p.CreditPreBalance += amount;
			        p.QuantityCreditPreBalance += quantity;
		        }
	        }
	        else if (dateTime < BeginProgression)
	        {
		        if (accountingSide == AccountingSide.Debit)
		        {
			        p.DebitPostBalance += amount;
			        p.QuantityDebitPostBalance += quantity;
		        }
		        else
		        {
			        p.CreditPostBalance += amount;
			        p.QuantityCreditPostBalance += quantity;
		        }
	        }
	        else if (dateTime <= EndProgression)
	        {
		        if (accountingSide == AccountingSide.Debit)
		        {
			        p.DebitProgression += amount;
			        p.QuantityDebitProgression += quantity;
		        }
		        else
		        {
			        p.CreditProgression += amount;
			        p.QuantityCreditProgression += quantity;
		        }
	        }
        }

        /// <summary>
        /// The clone receives the same Part instances through Add(Part), so amounts changed on a
        /// part, for example by ResetPreBalance, appear in both balances. The clone recomputes its
        /// own BalanceDate.
        /// </summary>
        public FullBalance Clone()
        {
	        FullBalance retVal = new FullBalance(DefaultAccountingUnit, Assessment, BeginProgression, EndProgression, GetAccountOptions(), TransactionData);
            foreach (var part in GetParts())
            {
                retVal.Add(part);

            }

            // Copies the unit filter and Quantified flag, so GetValue on the clone selects the
            // same values.
            retVal.SetFilter(AccountingUnit, Quantified);
            return retVal;
        }

        /// <summary>
        /// Spans DateTime.MinValue to EndProgression and holds each part's net of all three
        /// buckets. Parts whose amount and quantity aggregates are both zero are skipped, and the
        /// result is null when nothing remains.
        /// </summary>
        public SimpleBalance GetAggregateBalance()
        {
            var retVal = new SimpleBalance(DefaultAccountingUnit, Assessment, DateTime.MinValue, EndProgression, GetAccountOptions(), TransactionData);
            foreach (var b in _parts.Values.Where(b => b.Aggregate != decimal.Zero || b.QuantityAggregate != decimal.Zero))
            {
	            retVal.Add(new SimpleBalance.Part(b.Aggregate, b.AccountingUnit, b.QuantityAggregate, b.LastChange, b.LastChange, false, false));
            }

            return retVal.GetParts().Any() ? retVal : null;
        }

        /// <summary>
        /// Returns a one-part balance sharing this balance's Part instance, or null when the unit
        /// has no part.
        /// </summary>
        public FullBalance GetFilterredBy(IAccountingUnit accountingUnit)
        {
	        Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));

	        if (_parts.TryGetValue(accountingUnit, out var p))
	        {
		        var retVal = new FullBalance(DefaultAccountingUnit, Assessment, BeginProgression, EndProgression, GetAccountOptions(), TransactionData);
		        retVal.Add(p);

		        return retVal;
	        }

	        return null;
        }

        public IEnumerable<Part> GetParts()
        {
	        return _parts.Values;
        }

        /// <summary>
        /// Like GetAggregateBalance but limited to the progression window and the progression net;
        /// also null when every part nets to zero.
        /// </summary>
        public SimpleBalance GetProgressionBalance()
        {
            var retVal = new SimpleBalance(DefaultAccountingUnit, Assessment, BeginProgression, EndProgression, GetAccountOptions(), TransactionData);
            foreach (var p in _parts.Values.Where(p => p.Progression != decimal.Zero || p.QuantityProgression != decimal.Zero))
            {
	            retVal.Add(new SimpleBalance.Part(p.Progression, p.AccountingUnit, p.QuantityProgression, p.LastChange, p.LastChange, false, false));
            }

            return retVal.GetParts().Any() ? retVal : null;
        }

        /// <summary>
        /// Gets a SimpleBalance containing Agrregate for assets, Progression for other
        /// </summary>
        public SimpleBalance GetSimpleBalance()
        {
	        // The category of the first account option decides; First throws when there are no
	        // account options.
	        return GetAccountOptions().First().Account.Category == AccountCategory.Asset ? GetAggregateBalance() : GetProgressionBalance();
        }

        public override bool HasPart(IAccountingUnit accountingUnit)
        {
	        Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));

	        return _parts.ContainsKey(accountingUnit);
        }

        /// <summary>
        /// Clears only the pre-balance amounts and quantities; post-balance and progression values
        /// stay, and clones sharing these parts are affected too.
        /// </summary>
        public void ResetPreBalance()
        {
            foreach (var part in _parts.Values)
            {
                part.DebitPreBalance = decimal.Zero;
                part.CreditPreBalance = decimal.Zero;
                part.QuantityDebitPreBalance = decimal.Zero;
                part.QuantityCreditPreBalance = decimal.Zero;

            }
        }

        /// <summary>
        /// Mirror of Add(FullBalance): a unit missing here is created empty and ends up holding the
        /// negated values of the other balance.
        /// </summary>
        public void Substract(FullBalance balance)
        {
            ValidateStrongBeforeAdd(balance);

            foreach (var b in balance._parts.Values)
            {
	            _parts.TryGetValue(b.AccountingUnit, out var p);
	            if (p == null)
	            {
		            p = new Part(b.AccountingUnit, b.LastChange);
		            _parts.Add(b.AccountingUnit, p);
	            }

	            p.DebitPreBalance -= b.DebitPreBalance;
	            p.CreditPreBalance -= b.CreditPreBalance;
	            p.DebitPostBalance -= b.DebitPostBalance;
	            p.CreditPostBalance -= b.CreditPostBalance;
	            p.DebitProgression -= b.DebitProgression;
	            p.CreditProgression -= b.CreditProgression;

	            p.QuantityDebitPreBalance -= b.QuantityDebitPreBalance;
	            p.QuantityCreditPreBalance -= b.QuantityCreditPreBalance;
	            p.QuantityDebitPostBalance -= b.QuantityDebitPostBalance;
	            p.QuantityCreditPostBalance -= b.QuantityCreditPostBalance;
	            p.QuantityDebitProgression -= b.QuantityDebitProgression;
	            p.QuantityCreditProgression -= b.QuantityCreditProgression;
	            p.LastChange = p.LastChange.Minimal(b.LastChange);
            }
        }

        public override string ToString()
        {
	        // Appends Aggregate formatted through DefaultAccountingUnit.
	        return base.ToString() + " "  + DefaultAccountingUnit.ToString(Aggregate);
        }

        #endregion

        #region Private Methods

        private DateTime CalculateBalanceDate()
        {
            // Asks for the last balance date available before the progression start.
            BalanceDate balanceDate = MandatoryClient.GetLastAvailableBalanceDateBefore(BeginProgression);
            // Uses the returned record's Date, with BeginProgression passed to GetIfNotNull as the
            // alternative value. With BeginProgression as BalanceDate, HasPostBalance is false.
            _balanceDate = balanceDate.GetIfNotNull(b => b.Date, BeginProgression);
            return _balanceDate.Value;
        }

        /// <summary>
        /// Nominal accounts level only the progression movements, ignoring opening sums. Other
        /// accounts level the sums that include the opening: for the debit side, a credit sum of
        /// 700 and a debit sum of 400 give 300.
        /// </summary>
        private decimal GetEqualizationProgression(AccountingSide side)
        {
            if (Account.Category == AccountCategory.Nominal) return Math.Max(0, (side == AccountingSide.Debit ? CreditProgression : DebitProgression) - (side == AccountingSide.Debit ? DebitProgression : CreditProgression));
            return Math.Max(0, (side == AccountingSide.Debit ? CreditSumProgression : DebitSumProgression) - (side == AccountingSide.Debit ? DebitSumProgression : CreditSumProgression));
        }

        /// <summary>
        /// Without a unit filter, sums amounts over all parts and ignores quantities. With a
        /// filter, returns zero when that unit has no part, otherwise its quantity or amount
        /// depending on Quantified.
        /// </summary>
        private decimal GetValue(Func<Part, decimal> notQuantified, Func<Part, decimal> quantified)
        {
	        if (AccountingUnit == null)
	        {
		        return _parts.Values.Sum(notQuantified);
	        }

	        if (!_parts.ContainsKey(AccountingUnit))
	        {
		        return decimal.Zero;
	        }

	        Part part = _parts[AccountingUnit];
	        return Quantified ? quantified(part) : notQuantified(part);
        }

        #endregion

        #region Operators

        /// <summary>
        /// The result takes its dates, assessment, default unit and account options from summand1
        /// and ORs both transaction-data flags. The operands are not modified, because
        /// Add(FullBalance) builds fresh parts.
        /// </summary>
        public static FullBalance operator +(FullBalance summand1, FullBalance summand2)
        {
            ValidateBeforeAddSkipDataSource(summand1, summand2);

            TransactionDataEnum transactionData = summand1.TransactionData | summand2.TransactionData;
            List<AccountOption> accounts = summand1.GetAccountOptions().ToList();
            FullBalance sum = new FullBalance(summand1.DefaultAccountingUnit, summand1.Assessment, summand1.BeginProgression, summand1.EndProgression, accounts, transactionData);
            sum.Add(summand1);
            sum.Add(summand2);
            return sum;
        }

        /// <summary>
        /// Copies the minuend into a new balance, then subtracts, leaving both operands unchanged.
        /// </summary>
        public static FullBalance operator -(FullBalance minuend, FullBalance subtrahend)
        {
            ValidateBeforeAddSkipDataSource(minuend, subtrahend);

            TransactionDataEnum transactionData = minuend.TransactionData | subtrahend.TransactionData;
            List<AccountOption> accounts = minuend.GetAccountOptions().ToList();
            FullBalance sum = new FullBalance(minuend.DefaultAccountingUnit, minuend.Assessment, minuend.BeginProgression, minuend.EndProgression, accounts, transactionData);
            sum.Add(minuend);
            sum.Substract(subtrahend);
            return sum;
        }

        /// <summary>
        /// Subtracting from an empty balance yields a part for every unit, holding each stored
        /// value negated.
        /// </summary>
        public static FullBalance operator -(FullBalance balance)
        {
            List<AccountOption> accounts = balance.GetAccountOptions().ToList();
            FullBalance retVal = new FullBalance(balance.DefaultAccountingUnit, balance.Assessment, balance.BeginProgression, balance.EndProgression, accounts, balance.TransactionData);
            retVal.Substract(balance);
            return retVal;
        }

        #endregion

        /// <summary>
        /// Per-unit store of six amount buckets and six quantity buckets, with derived forward,
        /// aggregate and progression totals computed on each read.
        /// </summary>
        public sealed class Part
        {
	        public Part(IAccountingUnit accountingUnit, DateTime lastChange)
	        {
		        Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));
		        AccountingUnit = accountingUnit;
		        LastChange = lastChange;
	        }

	        #region Properties

	        public IAccountingUnit AccountingUnit { get; set; }

	        /// <summary>
	        /// Net of all six amount buckets, the value GetAggregateBalance reports per unit.
	        /// </summary>
	        public decimal Aggregate => DebitAggregate - CreditAggregate;

	        public decimal CreditAggregate => CreditForward + CreditProgression;


	        public decimal CreditForward => CreditPreBalance + CreditPostBalance;

	        /// <summary>
	        /// Zápis - dobropis
	        /// </summary>
	        public decimal CreditPostBalance { get; set; }

	        /// <summary>
	        /// Počiatočný stav
	        /// </summary>
	        public decimal CreditPreBalance { get; set; }

	        public decimal CreditProgression { get; set; }

	        public decimal DebitAggregate => DebitForward + DebitProgression;

	        public decimal DebitForward => DebitPreBalance + DebitPostBalance;

	        /// <summary>
	        /// Predpis - zaťaženie
	        /// </summary>
	        public decimal DebitPostBalance { get; set; }

	        /// <summary>
	        /// Počiatočný stav
	        /// </summary>
	        public decimal DebitPreBalance { get; set; }

	        public decimal DebitProgression { get; set; }

	        /// <summary>
	        /// The merge code passes this value to Minimal together with each incoming date, and
	        /// this part's entry in GetAggregateBalance and GetProgressionBalance uses it.
	        /// </summary>
	        public DateTime LastChange { get; set; }

	        public decimal Progression => DebitProgression - CreditProgression;

	        /// <summary>
	        /// Quantity counterpart of Aggregate, used to keep parts whose amounts net to zero but
	        /// whose quantities do not.
	        /// </summary>
	        public decimal QuantityAggregate => QuantityDebitAggregate - QuantityCreditAggregate;

	        public decimal QuantityCreditAggregate => QuantityCreditForward + QuantityCreditProgression;

	        public decimal QuantityCreditForward => QuantityCreditPreBalance + QuantityCreditPostBalance;

	        /// <summary>
	        /// Zápis - dobropis
	        /// </summary>
	        public decimal QuantityCreditPostBalance { get; set; }

	        /// <summary>
	        /// Počiatočný stav
	        /// </summary>
	        public decimal QuantityCreditPreBalance { get; set; }

	        public decimal QuantityCreditProgression { get; set; }


	        public decimal QuantityDebitAggregate => QuantityDebitForward + QuantityDebitProgression;

	        public decimal QuantityDebitForward => QuantityDebitPreBalance + QuantityDebitPostBalance;

	        /// <summary>
	        /// Predpis - zaťaženie
	        /// </summary>
	        public decimal QuantityDebitPostBalance { get; set; }

	        /// <summary>
	        /// Počiatočný stav
	        /// </summary>
	        public decimal QuantityDebitPreBalance { get; set; }

	        public decimal QuantityDebitProgression { get; set; }

	        /// <summary>
	        /// Quantity net of the progression window, checked alongside Progression in
	        /// GetProgressionBalance.
	        /// </summary>
	        public decimal QuantityProgression => QuantityDebitProgression - QuantityCreditProgression;

	        #endregion
        }
    }
}
