/*
 * Holds the criteria of a date-bounded query for one mandatory client: assessment, assessment
 * range, kind of transaction data, an inclusive period and account filters. Filters are checked
 * against the client before they are stored. The period changes only through SetPeriod, which
 * keeps Begin no later than End. The two Match methods test a circle or a balance against these
 * criteria, and MatchCheckAccountFilters holds the filter test that the subclass also uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static BellaZo.Base.Lib.AccountingCircle;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class QueryByDateParameter : QueryParameter, IEquatable<QueryByDateParameter>
    {
        /// <summary>
        /// Kept in insertion order, because Match(Balance) compares the filters position by
        /// position.
        /// </summary>
        readonly List<AccountFilter> _accountFilters = new List<AccountFilter>();

        public QueryByDateParameter(IMandatoryClient mandatoryClient, Assessment assessment, TransactionDataEnum transactionData, DateTime begin, DateTime end) 
            : base(mandatoryClient)
        {
            Assessment = assessment;
            TransactionData = transactionData;
            SetPeriod(begin, end);
            AssessmentRange = AssessmentRange.Complete;
        }

        public QueryByDateParameter(IMandatoryClient mandatoryClient)
            : this(mandatoryClient, null, TransactionDataEnum.RealData, DateTime.MinValue, DateTime.MaxValue)
        {
        }

        public Assessment Assessment { get; set; }

        public AssessmentRange AssessmentRange { get; set; }

        /// <summary>
        /// The lookup uses Begin's date, but when the client reports no earlier balance date the
        /// fallback is Begin itself, time included.
        /// </summary>
        public DateTime Balance
        {
            get
            {
                var balanceDate = MandatoryClient.GetLastAvailableBalanceDateBefore(Begin.Date);
                if (balanceDate == null)
                {
                    return Begin;
                }

                return balanceDate.Date;
            }
        }

        public DateTime Begin { get; private set; }

        public DateTime End { get; private set; }

        public TransactionDataEnum TransactionData { get; set; }

        public void Add(AccountFilter accountFilter)
        {
            Check(accountFilter);

            _accountFilters.Add(accountFilter);
        }

        public void AddRange(IEnumerable<AccountFilter> accountFilters)
        {
            // Every filter is checked before any is added, so one invalid filter leaves the list
            // unchanged.
            Check(accountFilters.ToArray());

            _accountFilters.AddRange(accountFilters);
        }

        public QueryByDateParameter Clone()
        {
            var clon = new QueryByDateParameter(MandatoryClient, Assessment, TransactionData, Begin, End);
            clon.AssessmentRange = AssessmentRange;
            clon.AddRange(GetAccountFilter());
            return clon;
        }

        /// <inheritdoc cref="object.Equals(object)" />
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(QueryByDateParameter other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // base.Equals returns false for a null other before any of its members are read; the
            // filter lists are compared with SetEquals rather than by position.
            return base.Equals(other) && Begin == other.Begin && End == other.End && Assessment == other.Assessment
                   && AssessmentRange == other.AssessmentRange && TransactionData == other.TransactionData
                   && _accountFilters.SetEquals(other._accountFilters);
        }

        public IEnumerable<AccountFilter> GetAccountFilter()
        {
            return _accountFilters.AsEnumerable();
        }

        public IEnumerable<AccountFilter> GetExclusiveAccountFilter()
        {
            return _accountFilters.Where(af => af.IsExclusiveFilter).AsEnumerable();
        }

        public IEnumerable<AccountFilter> GetInclusiveAccountFilter()
        {
            return _accountFilters.Where(af => af.IsInclusiveFilter).AsEnumerable();
        }
        
        public virtual bool Match(BellaZo.Base.Lib.AccountingCircle accountingCircle)
        {
            if (accountingCircle.MandatoryClient != MandatoryClient)
            {
                return false;
            }

            // Compared directly, so a circle without an assessment matches only a parameter
            // without one, unlike in the subclass.
            if (accountingCircle.Assessment != Assessment)
            {
                return false;
            }

            // Overlap test: the span of the circle's row accounting dates must intersect the
            // period. Example: rows on day 3 and day 9 against days 5 to 31 match, since 9 is not
            // before 5 and 3 is not after 31. A circle with no rows makes Max throw
            // InvalidOperationException.
            if (accountingCircle.GetAccountingRows().Select(r => r.AccountingDate).Max() < Begin)
            {
                return false;
            }

            if (accountingCircle.GetAccountingRows().Select(r => r.AccountingDate).Min() > End)
            {
                return false;
            }

            return MatchCheckAccountFilters(accountingCircle);
        }

        public bool Match(Balance balance)
        {
            if (balance.MandatoryClient != MandatoryClient)
            {
                return false;
            }

            if (balance.Assessment != Assessment)
            {
                return false;
            }

            // The balance's progression period must equal this period exactly, not merely overlap
            // it.
            if (balance.BeginProgression != Begin || balance.EndProgression != End)
            {
                return false;
            }

            var accountOptions = balance.GetAccountOptions();

            if (accountOptions.Count != _accountFilters.Count)
            {
                return false;
            }

            // The i-th option is paired with the i-th filter, so the same filters in another order
            // do not match. A null account needs IncludeNullAccount. A set account is checked
            // against the filter's accounts only when the filter is limited to accounts.
            for (int i = 0; i < accountOptions.Count; i++)
            {
                var option = accountOptions[i];
                var filter = _accountFilters[i];

                if (option.AccountType != filter.AccountType)
                {
                    return false;
                }

                if (option.Account == null && !filter.IncludeNullAccount)
                {
                    return false;
                }

                if (option.Account != null && filter.IsLimitedToAccounts)
                {
                    if (!filter.GetAccounts().Contains<IAccount>(option.Account))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public void SetPeriod(DateTime begin, DateTime end)
        {
            // Equal bounds are allowed and give a period of a single instant.
            if (begin > end)
            {
                throw new ArgumentException("begin > end");
            }

            Begin = begin;
            End = end;
        }

        protected bool MatchCheckAccountFilters(BellaZo.Base.Lib.AccountingCircle accountingCircle)
        {
            // One row must satisfy Books for the inclusive filters and, when exclusive filters
            // exist, that same row must not satisfy Books for them. The filter arrays are rebuilt
            // for each row.
            if (GetExclusiveAccountFilter().None())
            {
                return accountingCircle.GetAccountingRows().Any(
                    r => r.Books(GetInclusiveAccountFilter().ToArray()));
            }
            else
            {
                return accountingCircle.GetAccountingRows().Any(
                    r => r.Books(GetInclusiveAccountFilter().ToArray()) && !r.Books(GetExclusiveAccountFilter().ToArray()));
            }
        }

        void Check(params AccountFilter[] accountFilters)
        {
            foreach (var filter in accountFilters)
            {
                if (filter == null)
                {
                    throw new ArgumentNullException();
                }

                // On these interface types != compares references.
                if (filter.AccountType.MandatoryClient != MandatoryClient)
                {
                    throw new ArgumentException("AccountFilter und Parameter haben unterschiedliche Mandanten");
                }
            }
        }
    }
}
