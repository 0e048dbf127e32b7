/*
 * Models one position of a commitment. Its quantity, amount, amount type and text come from the
 * position's latest IPositionData version, read through FromLastData. Its accounting assignments
 * are kept in a private list. GetAssignments filters that list to split assignments and to the
 * account types of the commitment type, then passes the result through TakeLatest. The root, split
 * and start lookups, the completeness checks and the remaining-amount arithmetic all build on that
 * filtered list, and the split main account supplies the percentages used in the amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Lib.Properties;

namespace BellaZo.Commitments.Lib
{
    public class Position : UserDeletableObject<IPositionData>, IPosition
    {
        public Position(ICommitment commitment)
            : base(commitment)
        {
            Condition.ArgumentIsNotNull(commitment, "commitment");
        }

        public decimal Amount
        {
            get { return FromLastData(d => d.Amount); }
        }

        public AmountType AmountType
        {
            get { return FromLastData(d => d.AmountType); }
        }

        public bool AreAccountingTemplatesComplete
        {
            get
            {
                // Complete only when both this position's template and the owning commitment's
                // template are complete.
                return IsAccountingTemplateComplete && Commitment.IsAccountingTemplateComplete;
            }
        }

        public ICommitment Commitment
        {
            get { return (ICommitment) Parent; }
        }

        public bool IsAccountingTemplateComplete
        {
            get
            {
                if (HasRootAssignment())
                {
                    var assignments = GetAssignments();
                    
                    // Every account type in the root account type's set, open-item types excepted,
                    // must have an assignment of that type with HasAccountAssignment set. A root
                    // assignment is required first, so a position without one is never complete.
                    return GetRootAccount().Type.GetSet().Where(at => !(at is IOpenItemAccountType)).All(t => assignments.Any(item => item.HasAccountAssignment && item.AccountType.Equals(t)));
                }

                return false;
            }
        }

        public bool IsAccountingTemplateSufficient
        {
            get { return HasRootAssignment() && GetAssignments().All(t => t.IsSufficient); }
        }

        public bool IsResolvable
        {
            get
            {
                // Absolute values let negative quantities work too. Example: quantity -5 with -2
                // resolved is still resolvable, because 5 is greater than 2.
                return (Math.Abs(Quantity) > Math.Abs(QuantityResolved)) && HasRootAssignment();
            }
        }

        public bool IsResolved
        {
            get
            {
                return Math.Abs(QuantityResolved) >= Math.Abs(Quantity);
            }
        }

        public int Quantity
        {
            get { return FromLastData(d => d.Quantity); }
        }

        public int QuantityResolvable { get { return Quantity - QuantityResolved; } }

        public int QuantityResolved
        {
            get
            {
                // With no data version yet the resolved quantity is 0, so a fresh position counts
                // as not yet resolved.
                if (!HasData)
                {
                    return 0;
                }

                return GetLast().ResolvedQuantity;
            }
        }

        public string Text
        {
            get { return FromLastData(d => d.Text, string.Empty); }
        }

        public override string ToString()
        {
            return Resources.DisplayNameComitment + ": " + Commitment + " / " + Resources.DisplayNamePosition + " " + GetPositionIndex();
        }

        public void Add(AccountingAssignment<Position> assignment)
        {
            Condition.ArgumentIsNotNull(assignment, "assignment");
            // Only assignments whose Parent is this position are accepted, so the list never holds
            // another position's assignments.
            Condition.ArgumentIs(assignment, a => a.Parent == this, "assignment", "Parent != this");

            _assignments.Add(assignment);
        }

        public bool Contains(AccountingAssignment<Position> assignment)
        {
            Condition.ArgumentIsNotNull(assignment, "assignment");
            Condition.ArgumentIs(assignment, a => a.Parent == this, "assignment", "Parent != this");

            return _assignments.Contains(assignment);
        }

        public List<AccountingAssignment<Position>> GetAssignments()
        {
            // A commitment type without a positions account type yields an empty list, and every
            // lookup below then finds nothing.
            var type = Commitment.Type.AccountTypePositions;
            if (type == null)
            {
                return new List<AccountingAssignment<Position>>();
            }

            var types = type.GetSet().ToList();

            // Split assignments are kept whatever their account type; all others must belong to
            // the type's set.
            return AccountingAssignment<Position>.TakeLatest(_assignments.Where(a => ((a.Split)) || types.Contains(a.AccountType)));
        }

        public IEnumerable<IOpenItemAccount> GetAvailableOpenItems()
        {
            var result = new List<IOpenItemAccount>();

            // Open items are offered only when the root account is a MainAccount with UseOpenItems
            // set; in every other case the list stays empty.
            if (HasRootAssignment() && (GetRootAssignment().Account is MainAccount) && ((MainAccount)GetRootAssignment().Account).UseOpenItems)
            {
                result.AddRange(((MainAccount) GetRootAssignment().Account).GetAvailableOpenItems());
            }

            return result;
        }

        public decimal GetPercentBook()
        {
            var assignmentSplit = GetSplitAssignment();
            return assignmentSplit != null
                ? ((IMainAccount)assignmentSplit.Account).PercentBook
                : 0;
        }

        public decimal GetPercentCalc()
        {
            var assignmentSplit = GetSplitAssignment();
            return assignmentSplit != null
                ? ((IMainAccount)assignmentSplit.Account).PercentCalc
                : 0;
        }

        /// <summary>
        /// Returns the split share of the unresolved amount, using the booking percent. Example:
        /// amount 10, quantity 5, 2 resolved gives 30. At 19 percent a gross amount gives 30·19/119
        /// ≈ 4.79, and a net amount gives 30·19/100 = 5.7.
        /// </summary>
        public decimal GetRemainingAmountSplit()
        {
            var totalAmount = Amount*(Quantity - QuantityResolved);

            var percent = GetPercentBook();
            var totalPercent = AmountType == AmountType.Net ? 100 : 100 + percent;

            return totalAmount*(percent/totalPercent);
        }

        /// <summary>
        /// A net amount is grossed up by the calculation percent: 30 at 19 percent becomes 35.7.
        /// Other amount types are returned unchanged.
        /// </summary>
        public decimal GetRemainingAmountTotal()
        {
            var result = Amount * (Quantity - QuantityResolved);

            if (AmountType == AmountType.Net)
            {
                result = result * ((100 + GetPercentCalc()) / 100);
            }

            return result;
        }

        public IMainAccount GetRootAccount()
        {
            var assignment = GetRootAssignment();

            if (assignment == null)
            {
                return null;
            }

            return (IMainAccount)assignment.Account;
        }

        public AccountingAssignment<Position> GetRootAssignment()
        {
            // Unlike HasRootAssignment, this reads Main without checking AccountTypePositions for
            // null. SingleOrDefault throws if more than one non-split root assignment matches.
            var rootType = Commitment.Type.AccountTypePositions.Main;

            return GetAssignments().SingleOrDefault(a => a.Account != null && a.AccountType == rootType && !a.Split);
        }

        public IMainAccount GetSplitAccount()
        {
            var assignment = GetSplitAssignment();

            if (assignment == null)
            {
                return null;
            }

            return (IMainAccount) assignment.Account;
        }

        public AccountingAssignment<Position> GetSplitAssignment()
        {
            return GetAssignments().SingleOrDefault(a => a.Split);
        }

        public AccountingAssignment<Position> GetStartAssignment()
        {
            // This compares against AccountTypePositions itself, not against its Main type as the
            // root lookup does.
            return GetAssignments().FirstOrDefault(a => a.AccountType == Commitment.Type.AccountTypePositions);
        }

        public bool HasRootAssignment()
        {
            if (Commitment.Type.AccountTypePositions == null)
            {
                return false;
            }

            var rootType = Commitment.Type.AccountTypePositions.Main;
            return GetAssignments().Any(a => a.Account != null && a.AccountType == rootType && !a.Split);
        }

        private int GetPositionIndex()
        {
            // The position's 1-based rank among the commitment's positions sorted by Id. A
            // position not in that list gets 0, because FindIndex returns -1.
            return Commitment.GetPositions().OrderBy(p => p.Id).ToList().FindIndex(p => p == this) + 1;
        }

        private readonly List<AccountingAssignment<Position>> _assignments = new List<AccountingAssignment<Position>>();
    }
}
