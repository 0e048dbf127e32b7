/*
 * Models a commitment of a commitment type that owns its positions and accounting assignments and
 * exposes header values from its latest data record. Before any query, assignments are filtered to
 * the type's account-type set and reduced by AccountingAssignment.TakeLatest, so root, split and
 * single-assignment lookups see only the newest entries. Completeness and sufficiency checks
 * combine the commitment's own assignments with those of its available positions. Adding a
 * position raises AddedPosition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Lib
{
    public class Commitment : NumberNameDescriptionObject<ICommitmentData>, ICommitment
    {
        public event EventHandler<TypedEventArgs<IPosition>> AddedPosition;

        readonly List<AccountingAssignment<ICommitment>> _assignments = new List<AccountingAssignment<ICommitment>>();

        readonly List<IPosition> _positions = new List<IPosition>();

        public Commitment(ICommitmentType commitmentType) : base(commitmentType)
        {
            if (commitmentType == null) throw new ArgumentNullException(nameof(commitmentType));
        }

        public DateTime AccountingDate => FromLastData(d => d.AccountingDate);

        public string AccountingMemo => FromLastData(d => d.AccountingMemo, string.Empty);

        public string AccountingText => FromLastData(d => d.AccountingText, string.Empty);

        /// <summary>
        /// Open value over all positions, available or not: each adds Amount times its unresolved
        /// quantity, e.g. 10 × (3 − 1) plus 5 × (4 − 0) gives 40.
        /// </summary>
        public decimal Amount => _positions.Sum(position => position.Amount * (position.Quantity - position.QuantityResolved));

        public bool AreAllAccountingTemplatesComplete
        {
            get { return IsAccountingTemplateComplete && GetAvailablePositions().All(p => p.IsAccountingTemplateComplete); }
        }

        public bool AreAllAccountingTemplatesSufficient
        {
            get { return IsAccountingTemplateSufficient && GetAvailablePositions().All(p => p.IsAccountingTemplateSufficient); }
        }

        /// <summary>
        /// Falls back to DateTime.MinValue when no data record exists.
        /// </summary>
        public DateTime DocumentDate { get { return HasData ? GetLast().DocumentDate : DateTime.MinValue; } }

        public string DocumentNumber => FromLastData(d => d.DocumentNumber, string.Empty);

        public IDocumentType DocumentType => this.FromLastDataIfAvailable(d => d.DocumentType);

        public bool IsAccountingTemplateComplete
        {
            get
            {
                // Beyond a root account, every type in that account type's set except open-item
                // types needs an assignment of an equal type that actually has an account.
                if (!HasRootAssignment()) return false;

                var assignments = GetAssignments();

                return ((IAccount)GetRootAccount())
                    .Type.GetSet()
                    .Where(at => !(at is IOpenItemAccountType))
                    .All(t => assignments.Any(item => item.HasAccountAssignment && item.AccountType.Equals(t)));
            }
        }

        public bool IsAccountingTemplateSufficient => GetAssignments().All(t => t.IsSufficient);

        public bool IsAnyOpenItemRequiredToBooking => Type.IsAnyOpenItemRequiredToBooking;

        /// <summary>
        /// Resolved once no available position is resolvable, so a commitment with no positions is
        /// resolved.
        /// </summary>
        public bool IsResolved => GetResolvablePositions().None();

        public IMandatoryClient MandatoryClient => Type.MandatoryClient;

        public ICommitmentType Type => (ICommitmentType)Parent;

        void OnAddedPosition(IPosition position)
        {
            if (AddedPosition != null) AddedPosition(this, new TypedEventArgs<IPosition>(position));
        }

        /// <summary>
        /// The assignment must belong to this commitment; repeats are not rejected, and readers see
        /// only what GetAssignments keeps through TakeLatest.
        /// </summary>
        public void Add(AccountingAssignment<ICommitment> assignment)
        {
            Condition.ArgumentIsNotNull(assignment, nameof(assignment));
            Condition.ArgumentIs(assignment, a => a.Parent == this, nameof(assignment), $"Parent != this");
            _assignments.Add(assignment);
        }

        /// <summary>
        /// The position must reference this commitment and not already be held; AddedPosition fires
        /// only after it is stored.
        /// </summary>
        public void Add(IPosition position)
        {
            Condition.ArgumentIsNotNull(position, nameof(position));
            Condition.ArgumentIs(position, p => p.Commitment == this, nameof(position), "");
            Condition.ArgumentIs(position, p => !Contains(p), nameof(position), "");
            _positions.Add(position);
            OnAddedPosition(position);
        }

        public bool Contains(IPosition position)
        {
            Condition.ArgumentIsNotNull(position, nameof(position));
            Condition.ArgumentIs(position, p => p.Commitment == this, nameof(position), "");
            return _positions.Contains(position);
        }

        public bool Contains(AccountingAssignment<ICommitment> assignment)
        {
            Condition.ArgumentIsNotNull(assignment, nameof(assignment));
            Condition.ArgumentIs(assignment, a => a.Parent == this, "position", "");
            return _assignments.Contains(assignment);
        }

        public IAccount GetAssignedAccount()
        {
            var assignment = GetAssignment();
            if (assignment == null) return null;

            return assignment.Account;
        }

        public AccountingAssignment<ICommitment> GetAssignment()
        {
            var assignments = GetAssignments().Where(a => a.AccountType == Type.AccountType && !a.Split).ToList();

            // Null both when no non-split assignment of the type's account type exists and when
            // several do.
            if (assignments.Count != 1) return null;

            return assignments[0];
        }

        public List<AccountingAssignment<ICommitment>> GetAssignments()
        {
            var type = Type.AccountType;

            // Without an account type on the commitment type, no assignment counts.
            if (type == null) return new List<AccountingAssignment<ICommitment>>();

            var typeSet = type.GetSet().ToList();

            // Split assignments pass whatever their type; the others need a type inside the
            // account type's set before the newest are kept.
            return AccountingAssignment<ICommitment>.TakeLatest(_assignments.Where(a => a.Split || typeSet.Contains(a.AccountType)));
        }

        public IEnumerable<IOpenItemAccount> GetAvailableOpenItems()
        {
            var result = new List<IOpenItemAccount>();

            // The root account's open items come first, only when it is a MainAccount using open
            // items; items from every position follow, each added once.
            if (HasRootAssignment() && GetRootAssignment().Account is MainAccount && ((MainAccount)GetRootAssignment().Account).UseOpenItems)
                result.AddRange(((MainAccount)GetRootAssignment().Account).GetAvailableOpenItems());

            foreach (var item in GetPositions().SelectMany(p => p.GetAvailableOpenItems()))
            {
                if (!result.Contains(item)) result.Add(item);
            }

            return result;
        }

        public IEnumerable<IPosition> GetAvailablePositions()
        {
            return _positions.Available();
        }

        public IEnumerable<IPosition> GetPositions()
        {
            return _positions.AsEnumerable();
        }

        public IEnumerable<IPosition> GetResolvablePositions()
        {
            return GetAvailablePositions().Where(p => p.IsResolvable).ToList();
        }

        public AccountingAssignment<ICommitment> GetRootAssignment()
        {
            var rootType = Type.AccountType.Main;

            // SingleOrDefault gives null when nothing matches and throws when several do.
            return GetAssignments().SingleOrDefault(a => a.Account != null && a.AccountType == rootType && !a.Split);
        }

        public IMainAccount GetSplitAccount()
        {
            var splitAssignment = GetSplitAssignment();

            if (splitAssignment == null) return null;

            return (IMainAccount)splitAssignment.Account;
        }

        public decimal GetSplitAmount(decimal amountGross)
        {
            var splitAccount = GetSplitAccount();

            if (splitAccount == null) return 0m;

            var percent = splitAccount.PercentBook;

            // Takes the split share out of a gross amount as gross × p / (100 + p), rounded to two
            // places with Math.Round's default to-even midpoint. Example: 119 at 19 percent gives
            // 119 × 19 / 119 = 19.00.
            return Math.Round(amountGross * (percent / (100m + percent)), 2);
        }

        public AccountingAssignment<ICommitment> GetSplitAssignment()
        {
            return GetAssignments().SingleOrDefault(a => a.Account != null && a.Split);
        }

        public decimal GetSplitPercent()
        {
            var splitAccount = GetSplitAccount();

            if (splitAccount == null) return 0m;

            return splitAccount.PercentBook;
        }

        /// <summary>
        /// Checks the account type first so Main is not read from null; GetRootAccount and
        /// GetAvailableOpenItems call this before GetRootAssignment.
        /// </summary>
        public bool HasRootAssignment()
        {
            if (Type.AccountType == null) return false;

            var rootType = Type.AccountType.Main;

            return GetAssignments().Any(a => a.Account != null && a.AccountType == rootType && !a.Split);
        }

        /// <summary>
        /// Finds commitments of a given type by comparing the Parent reference.
        /// </summary>
        public static Predicate<Commitment> MatchParent(ICommitmentType parent)
        {
            return commitment => commitment.Parent == parent;
        }

        IMainAccount GetRootAccount()
        {
            if (HasRootAssignment()) return (IMainAccount)GetRootAssignment().Account;

            return null;
        }
    }
}
