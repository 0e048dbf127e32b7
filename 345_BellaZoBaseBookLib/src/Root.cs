/*
 * Root keeps an ordered list of Branch objects, each on the debit or credit side, and derives
 * booking-level facts from it: the balanced amount, which side is divided, and whether the set of
 * branches is sufficient or complete. Branches enter and leave only through the internal Add,
 * InsertAfter, Remove and RemoveBranches methods, and Sort reorders them in place. Every query
 * property recomputes from the current list, so its result follows the latest contents and order.
 * Clone builds a new Root with the same settings, moves cloned branches into it and then relinks
 * their Split and Source references among the cloned branches.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.BookLib
{
    // Root
    public class Root
    {
        // Constructor

        public Root(IMandatoryClient mandatoryClient, IAccountingUnit accountingUnit)
            : this(mandatoryClient, accountingUnit, false)
        {

        }

        /// <summary>
        /// Client and accounting unit are both required; the two-argument constructor passes false
        /// for fixed-only completion.
        /// </summary>
        public Root(IMandatoryClient mandatoryClient, IAccountingUnit accountingUnit, bool isFixedOnlyCompletion)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");
            Condition.ArgumentIsNotNull(accountingUnit, "accountingUnit");

            MandatoryClient = mandatoryClient;
            AccountingUnit = accountingUnit;
            IsFixedOnlyCompletion = isFixedOnlyCompletion;
        }

        // Interface

        // IAccountingUnit
        public IAccountingUnit AccountingUnit { get; }

        // Amount
        public decimal Amount
        {
            get
            {
                // Each side is summed from the branches' rounded values. A debit of 100 against a
                // credit of 90 throws, and 100 against 100 returns 100. With no branches, both
                // sums are 0 and 0 is returned.
                var debitValue = GetBranchesDebit().Sum(b => b.Round);
                var creditValue = GetBranchesCredit().Sum(b => b.Round);
                if (debitValue != creditValue)
                {
                    throw new System.InvalidOperationException("debit != credit");
                }

                return debitValue;
            }
        }

        // DivisionSide
        public AccountingSide? DivisionSide
        {
            get
            {
                // A branch that has an account but no source counts as dividing. The debit count
                // is checked before the credit count.
                var countOfDividingOnDebit = GetBranchesDebit().Count(b => b.Account != null && b.Source == null);
                var countOfDividingOnCredit = GetBranchesCredit().Count(b => b.Account != null && b.Source == null);

                if (countOfDividingOnDebit > 1)
                {
                    return AccountingSide.Debit;
                }
                else if (countOfDividingOnCredit > 1)
                {
                    return AccountingSide.Credit;
                }

                // When no side has more than one dividing branch, the first side with a divided
                // leaf wins, again debit first. Null means neither side qualifies.
                if (GetBranchesDebit().Any(b => b.GetLeaves().Any(l => l.Divided)))
                {
                    return AccountingSide.Debit;
                }
                else if (GetBranchesCredit().Any(b => b.GetLeaves().Any(l => l.Divided)))
                {
                    return AccountingSide.Credit;
                }

                return null;
            }
        }

        // HasSufficientZeroBranchesInDefaultAccountingUnitOnBothSides
        public bool HasSufficientZeroBranchesInDefaultAccountingUnitOnBothSides
        {
            get
            {
                // Only debit branches are scanned directly, and the other side is reached through
                // each branch's contras. Split branches are excluded on both ends of the pair.
                return GetBranchesBySide(AccountingSide.Debit).Where(branch => !branch.IsSplit && branch.IsSufficientZeroBranchInDefaultAccountingUnit)
                                                              .Any(branch => branch.GetContras().Any(contra => !contra.IsSplit && contra.IsSufficientZeroBranchInDefaultAccountingUnit));
            }
        }

        // IsComplete
        public bool IsComplete
        {
            get
            {
                // Every branch must be complete and each side must hold at least one branch. The
                // StepDown values of the rounded amounts by side must then total zero. A branch
                // without a side falls back to the default AccountingSide value.
                if (GetBranches().All(b => b.IsComplete) && GetBranchesDebit().Any() && GetBranchesCredit().Any())
                {
                    return (GetBranches().Sum(b => b.Side.GetValueOrDefault().StepDown(b.Round)) == 0);
                }

                return false;
            }
        }
        /// <summary>
        /// This is true only when the list holds a single branch and that branch itself reports
        /// empty.
        /// </summary>
        internal bool IsEmpty => _branches.IsSingle() && _branches.Single().IsEmpty;

        // IsFixedOnlyCompletion
        public bool IsFixedOnlyCompletion { get; }

        // IsSufficient
        public bool IsSufficient
        {
            get
            {
                // This follows the same rule as IsComplete, but checks each branch's IsSufficient
                // instead.
                if (GetBranches().All(b => b.IsSufficient) && GetBranchesDebit().Any() && GetBranchesCredit().Any())
                {
                    return (GetBranches().Sum(b => b.Side.GetValueOrDefault().StepDown(b.Round)) == 0);
                }

                return false;
            }
        }

        // IMandatoryClient
        internal IMandatoryClient MandatoryClient { get; }

        // Clone
        public Root Clone()
        {
            var root = new Root(MandatoryClient, AccountingUnit, IsFixedOnlyCompletion);
            var branches = GetBranches().Select(branch => branch.Clone());
            foreach (var branch in branches)
            {
                // The branch's Root is repointed before it is added, so the copy belongs to the
                // new root rather than the original one.
                branch.Root = root;
                root.Add(branch);
            }

            foreach (var splitBranch in root.GetBranches().Where(b => b.Split != null))
            {
                // The old Source is used as the key to find the cloned branch that carries the
                // same Source. Single throws if no branch or more than one branch matches.
                var oldSource = splitBranch.Split.Source;
                var newSource = root.GetBranches().Single(b => b.Source == oldSource);
                splitBranch.Split = newSource;
                root.GetBranches().Single(b => b.Source == oldSource).Source = splitBranch;

            }

            return root;
        }

        // GetBranchesCredit
        public IEnumerable<Branch> GetBranchesCredit() => GetBranchesBySide(AccountingSide.Credit);

        // GetBranchesCreditSplitAffair
        public IEnumerable<Branch> GetBranchesCreditSplitAffair() => GetBranchesBySide(AccountingSide.Credit).Where(b => b.Split != null || b.Source != null);

        // GetBranchesDebit
        public IEnumerable<Branch> GetBranchesDebit() => GetBranchesBySide(AccountingSide.Debit);

        // GetBranchesDebitSplitAffair
        public IEnumerable<Branch> GetBranchesDebitSplitAffair() => GetBranchesBySide(AccountingSide.Debit).Where(b => b.Split != null || b.Source != null);

        // Sort
        public void Sort(System.Comparison<Branch> comparison) => _branches.Sort(comparison);

        // GetBranchesBySide
        private IEnumerable<Branch> GetBranchesBySide(AccountingSide accountingSide) =>
            GetBranches().Where(b => b.Side == accountingSide);

        // Add
        internal void Add(Branch branch)
        {
            Condition.ArgumentIsNotNull(branch, "branch");
            // A branch already in the list is rejected, so each branch appears at most once.
            Condition.ArgumentIs(branch, b => !Contains(b), "branch");
            _branches.Add(branch);
        }

        // Contains
        internal bool Contains(Branch branch) => _branches.Contains(branch);

        // GetBranches
        internal IEnumerable<Branch> GetBranches() => _branches.AsEnumerable();

        // GetLeaves
        internal IEnumerable<Leaf> GetLeaves() => _branches.SelectMany(b => b.GetLeaves());

        // InsertAfter
        internal void InsertAfter(Branch target, Branch branch)
        {
            Condition.ArgumentIsNotNull(target, "target");
            // The target must already be in this root, and the new branch must not be.
            Condition.ArgumentIs(target, Contains, "target");
            Condition.ArgumentIsNotNull(branch, "branch");
            Condition.ArgumentIs(branch, b => !Contains(b), "branch");
            // The new branch goes directly after the target. For example, if the target is at
            // index 2, the new branch lands at 3 and later branches shift up by one.
            _branches.Insert(_branches.IndexOf(target) + 1, branch);
        }

        // Remove
        internal void Remove(Branch branch)
        {
            Condition.ArgumentIsNotNull(branch, "branch");
            Condition.ArgumentIs(branch, Contains, "branch");
            _branches.Remove(branch);
        }

        // RemoveBranches
        internal void RemoveBranches()
        {
            // This empties the list without the argument checks that Remove performs.
            _branches.Clear();
        }

        // Fields

        private readonly List<Branch> _branches = new List<Branch>();
    }
}
