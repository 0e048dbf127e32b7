/*
 * Models a client that owns a set of account types and balance dates and decides whether a date
 * may be booked against its finish and lock dates. Account types and balance dates are only
 * accepted when they already point back to this instance, and each accepted one raises an event
 * after it is stored. Query methods build deferred LINQ chains: all account types, then the
 * available ones, then filtered by degree or interface, then flattened into accounts. Balance
 * periods are derived by pairing consecutive available balance dates in date order.
 */
namespace BellaZo.Base.Lib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BellaZo.MelnoFen.Lib;

    public sealed class MandatoryClient : NumberNameDescriptionObject<MandatoryClientData>, IMandatoryClient
    {
        /// <summary>
        /// Stored only through Add, which enforces ownership and uniqueness, so the list holds no
        /// duplicates by the element type's equality.
        /// </summary>
        private readonly List<IAccountType> _accountTypes = new List<IAccountType>();

        private readonly List<BalanceDate> _balanceDates = new List<BalanceDate>();

        public event EventHandler<TypedEventArgs<BalanceDate>> AddedBalanceDate;

        public event EventHandler<TypedEventArgs<IChild>> AddedChild;

        /// <summary>
        /// Both booking limits are read through FromLastData on the client's data object, so a
        /// booking check uses whatever that returns at call time.
        /// </summary>
        public DateTime DateFinish => FromLastData(d => d.DateFinish);

        public DateTime DateLock => FromLastData(d => d.DateLock);

        /// <summary>
        /// Orders clients by Number using ordinal comparison; anything that is not an
        /// IMandatoryClient, including null, returns 1, so this instance sorts after it.
        /// </summary>
        public override int CompareTo(object obj)
        {
            var otherMandatoryClient = obj as IMandatoryClient;
            if (otherMandatoryClient != null)
            {
                return string.Compare(Number, otherMandatoryClient.Number, StringComparison.Ordinal);
            }
            return 1;
        }

        private void OnAdded(BalanceDate balanceDate)
        {
            AddedBalanceDate?.Invoke(this, new TypedEventArgs<BalanceDate>(balanceDate));
        }

        private void OnAddedChild(IChild accountType)
        {
            AddedChild?.Invoke(this, new TypedEventArgs<IChild>(accountType));
        }

        /// <summary>
        /// Rejects null, an account type whose MandatoryClient is not this exact instance, and one
        /// already contained. AddedChild is raised only after the list update, so handlers already
        /// see the new type in GetAccountTypes.
        /// </summary>
        public void Add(IAccountType accountType)
        {
            Condition.ArgumentIsNotNull(accountType, nameof(accountType));
            Condition.ArgumentIs(accountType, t => ReferenceEquals(t.MandatoryClient, this), nameof(accountType),
                nameof(accountType.MandatoryClient));
            Condition.ArgumentIs(accountType, t => !Contains(t), nameof(accountType), "Contains");
            _accountTypes.Add(accountType);
            OnAddedChild(accountType);
        }

        /// <summary>
        /// Same checks as the account type overload; AddedBalanceDate fires after the date is
        /// stored.
        /// </summary>
        public void Add(BalanceDate balanceDate)
        {
            Condition.ArgumentIsNotNull(balanceDate, nameof(balanceDate));
            Condition.ArgumentIs(balanceDate, b => ReferenceEquals(b.MandatoryClient, this), nameof(balanceDate),
                nameof(balanceDate.MandatoryClient));
            Condition.ArgumentIs(balanceDate, b => !Contains(b), nameof(balanceDate), "balanceDate");

            _balanceDates.Add(balanceDate);
            OnAdded(balanceDate);
        }
        /// <summary>
        /// The finish date is always enforced; the lock date is skipped when ignoreLock is true,
        /// which lets a date between the two limits pass.
        /// </summary>
        public bool AllowBook(DateTime date, bool ignoreLock)
        {
            return IsDateFinishApproved(date) && (ignoreLock || IsDateLockApproved(date));
        }

        /// <summary>
        /// Both checks are strict, so a date equal to a limit is refused; because limits are stored
        /// at midnight, a date later on that same day passes, e.g. 10:00 &gt; 00:00.
        /// </summary>
        public bool AllowBook(DateTime date)
        {
            return IsDateLockApproved(date) && IsDateFinishApproved(date);
        }

        public bool Contains(IAccountType accountType)
        {
            Condition.ArgumentIsNotNull(accountType, nameof(accountType));
            return _accountTypes.Contains(accountType);
        }

        public bool Contains(BalanceDate balanceDate)
        {
            return _balanceDates.Contains(balanceDate);
        }

        /// <summary>
        /// The main type must belong to this client, so internal types cannot be created across
        /// clients.
        /// </summary>
        public IInternalAccountType CreateInternalAccountType(IMainAccountType mainAccountType, bool isManaged)
        {
            Condition.ArgumentIsNotNull(mainAccountType, nameof(mainAccountType));
            Condition.ArgumentIs(mainAccountType, t => ReferenceEquals(t.MandatoryClient, this), nameof(mainAccountType),
                nameof(mainAccountType.MandatoryClient));
            return new InternalAccountType(mainAccountType, isManaged);
        }

        public IMainAccountType CreateMainAccountType(bool isManaged)
        {
            return new MainAccountType(this, isManaged);
        }

        public IOpenItemAccountType CreateOpenItemAccountType(IMainAccountType mainAccountType)
        {
            Condition.ArgumentIsNotNull(mainAccountType, nameof(mainAccountType));
            return new OpenItemAccountType(mainAccountType);
        }

        /// <summary>
        /// Flattens the accounts of every account type, available or not.
        /// </summary>
        public IEnumerable<IAccount> GetAccounts()
        {
            return _accountTypes.SelectMany(t => t.GetAccounts());
        }

        /// <summary>
        /// Returns the backing list itself rather than a copy, so later Add and Remove calls are
        /// visible to anyone holding the result.
        /// </summary>
        public IEnumerable<IAccountType> GetAccountTypes()
        {
            return _accountTypes;
        }

        public IEnumerable<IAccount> GetAvailableAccounts()
        {
            return GetAvailableAccountTypes().SelectMany(t => t.GetAvailableAccounts());
        }

        public IEnumerable<IAccount> GetAvailableAccountsByDegree(AccountDegree accountDegree)
        {
            return GetAvailableAccountTypesByDegree(accountDegree).SelectMany(t => t.GetAvailableAccounts());
        }

        public IAccountType GetAvailableAccountTypeByNumber(string number)
        {
            Condition.ArgumentIsNotNull(number, nameof(number));
            return GetAvailableAccountTypes().ByNumber(number);
        }

        public IEnumerable<IAccountType> GetAvailableAccountTypes()
        {
            return GetAccountTypes().Available();
        }
        public IEnumerable<IAccountType> GetAvailableAccountTypesByDegree(AccountDegree accountDegree)
        {
            return
                GetAvailableAccountTypes()
                    .Where(t => t.ToAccountDegree() == accountDegree);
        }

        public IEnumerable<BalanceDate> GetAvailableBalanceDates()
        {
            return GetBalanceDates().Available();
        }

        /// <summary>
        /// Cast throws if an account of the Internal degree does not implement IInternalAccount,
        /// whereas the *Types methods use OfType and silently skip mismatches.
        /// </summary>
        public IEnumerable<IInternalAccount> GetAvailableInternalAccounts()
        {
            return GetAvailableAccountsByDegree(AccountDegree.Internal).Cast<IInternalAccount>();
        }

        public IEnumerable<IInternalAccountType> GetAvailableInternalTypes()
        {
            return GetAvailableAccountTypes().OfType<IInternalAccountType>();
        }

        public IEnumerable<IMainAccount> GetAvailableMainAccounts()
        {
            return GetAvailableAccountsByDegree(AccountDegree.Double).Cast<IMainAccount>();
        }

        public IMainAccountType GetAvailableMainAccountTypeByNumber(string number)
        {
            Condition.ArgumentIsNotNull(number, nameof(number));
            return GetAvailableMainTypes().ByNumber(number);
        }

        public IEnumerable<IMainAccountType> GetAvailableMainTypes()
        {
            return GetAvailableAccountTypes().OfType<IMainAccountType>();
        }

        public IEnumerable<IOpenItemAccount> GetAvailableOpenItems()
        {
            return GetAvailableAccountsByDegree(AccountDegree.OpenItem).Cast<IOpenItemAccount>();
        }

        public IEnumerable<IOpenItemAccountType> GetAvailableOpenItemTypes()
        {
            return GetAvailableAccountTypes().OfType<IOpenItemAccountType>();
        }

        public IEnumerable<BalanceDate> GetBalanceDates()
        {
            return _balanceDates;
        }

        /// <summary>
        /// Each period runs from the day after one available balance date to the next one. With
        /// dates A &lt; B &lt; C this yields two periods, A+1 to B and B+1 to C; fewer than two
        /// dates yield an empty sequence.
        /// </summary>
        public IEnumerable<DatePeriod> GetBalancePeriods()
        {
            var result = new List<DatePeriod>();
            var balanceDates = GetAvailableBalanceDatesOrdered().ToArray();
            for (var i = 1; i < balanceDates.Length; i++)
            {
                var interval = new DatePeriod(Properties.Resources.DisplayNameBalancePeriod,
                    balanceDates[i - 1].Date.AddDays(1), balanceDates[i].Date);
                // The period is rebuilt with its own ToString() as the name, so the stored label
                // reflects the computed range.
                result.Add(new DatePeriod(interval.ToString(), interval.Begin, interval.End));
            }
            return result.AsEnumerable();
        }

        public BalanceDate GetFirstAvailableBalanceDate()
        {
            return GetAvailableBalanceDatesOrdered().FirstOrDefault();
        }

        public BalanceDate GetLastAvailableBalanceDate()
        {
            // Returns default when no balance date is available.
            return GetAvailableBalanceDates().OrderBy(b => b.Date).LastOrDefault();
        }

        public BalanceDate GetLastAvailableBalanceDateBefore(DateTime exclusiveMax)
        {
            // Only midnight values are accepted, so the strict comparison below compares whole
            // days; a value with a time part throws ArgumentException.
            if (exclusiveMax != exclusiveMax.Date)
            {
                throw new ArgumentException(nameof(exclusiveMax));
            }
            // Latest available balance date strictly before the given day, or default if none
            // exists.
            return GetAvailableBalanceDatesOrdered().LastOrDefault(b => b.Date < exclusiveMax);
        }

        private IEnumerable<BalanceDate> GetAvailableBalanceDatesOrdered()
        {
            return GetAvailableBalanceDates().OrderBy(b => b.Date);
        }

        public bool IsDateLockApproved(DateTime date)
        {
            return date > DateLock;
        }

        public bool IsDateFinishApproved(DateTime date)
        {
            return date > DateFinish;
        }

        public bool HasAvailableAccountTypeWithNumber(string number)
        {
            Condition.ArgumentIsNotNull(number, nameof(number));
            return GetAvailableAccountTypes().IsOccupied(number);
        }

        public void Remove(IAccountType accountType)
        {
            Condition.ArgumentIsNotNull(accountType, nameof(accountType));
            // Unlike the balance date overload, removing an account type that is not present
            // throws an invalid-operation error. Neither overload raises an event.
            Condition.IsValidOperationIf(_accountTypes.Contains(accountType), $"! {nameof(_accountTypes)}.Contains({nameof(accountType)})");
            _accountTypes.Remove(accountType);
        }

        public void Remove(BalanceDate balanceDate)
        {
            Condition.ArgumentIsNotNull(balanceDate, nameof(balanceDate));
            // Absent balance dates are ignored because List.Remove just returns false.
            _balanceDates.Remove(balanceDate);
        }

        public static IEnumerable<Tag> GetFixedTags()
        {
            // The client defines no fixed tags; a new empty array is returned on each call.
            return new Tag[] {};
        }
    }
}
