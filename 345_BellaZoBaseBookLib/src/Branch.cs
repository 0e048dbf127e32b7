/*
 * Holds the leaves of one side of a Root's booking, with a Raw and a Round amount and an optional
 * accounting side. Most derived properties read the leaves through GetLeaves, and the first
 * Double-degree leaf in that order supplies Account and Text. Add and Insert refuse a leaf that is
 * already present. Clone copies the fields and clones each leaf, pointing the copy at the new
 * branch. GetContras, GetSiblings and MandatoryClient go through Root, so they need a branch built
 * with the Root constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.BookLib {
    [DebuggerDisplay("{" + nameof(Account) + "} {" + nameof(Side) + "} {" + nameof(Round) + "}")]
    public class Branch {
        public Branch Source;
        public Branch Split;
        private readonly List<Leaf> _leaves = new List<Leaf>();

        public Branch() { }

        internal Branch(Root root) {
            Condition.ArgumentIsNotNull(root, nameof(root));
            Root = root;
        }

        /// <summary>
        /// Taken from the first Double-degree leaf in GetLeaves order, so it is null when no such
        /// leaf exists; the cast throws if that leaf's account is not an IMainAccount.
        /// </summary>
        internal IMainAccount Account => (IMainAccount)GetLeaves().FirstOrDefault(l => l.AccountDegree == AccountDegree.Double)?.Account;

        public bool HasOpenItemAccount => GetLeaves().Any(l => l.Account is IOpenItemAccount);

        public bool HasOpenItemLeave => GetLeaves().Any(l => l.AccountDegree == AccountDegree.OpenItem);

        public bool IgnoreOpenItems { get; set; }

        internal bool IsComplete => GetLeaves().All(l => l.IsComplete);

        internal bool IsDevided => GetLeaves().Any(l => l.Divided);

        /// <summary>
        /// Reads _leaves directly, so a branch whose leaves all lack an account counts as empty.
        /// </summary>
        internal bool IsEmpty => !_leaves.Any(l => l.Account != null);

        public bool IsSplit => Source != null;

        /// <summary>
        /// Needs a main account, and every open-item leaf must carry an account with a non-blank
        /// number.
        /// </summary>
        internal bool IsSufficient => Account != null && !_leaves.Any(l => l.AccountDegree == AccountDegree.OpenItem && (l.Account == null || l.Account.Number.IsNullOrWhiteSpace()));

        internal bool IsSufficientZeroBranchInDefaultAccountingUnit => IsSufficient && Raw == decimal.Zero && GetLeaves().All(l => l.AccountingUnit?.IsDefault == true);

        internal IMandatoryClient MandatoryClient => Root.MandatoryClient;
        internal decimal Raw { get; set; }

        internal Root Root { get; set; }

        public decimal Round { get; set; }

        internal AccountingSide? Side { get; set; }

        public string Text => GetLeaves().FirstOrDefault(l => l.AccountDegree == AccountDegree.Double)?.Text;

        internal bool UseSplits => Account != null && Account.UseAnySplits;

        public void Add(Leaf leaf) {
            Condition.ArgumentIsNotNull(leaf, nameof(leaf));
            Condition.ArgumentIs(leaf, l => !Contains(l), nameof(leaf));
            _leaves.Add(leaf);
        }

        public Branch Clone() {
            // Split and Source are copied as references, so the clone points at the same branches
            // as the original.
            var branch = new Branch(Root) { Side = Side, Raw = Raw, Round = Round, Split = Split, Source = Source, IgnoreOpenItems = IgnoreOpenItems };
            foreach (var leaf in GetLeaves().Select(leaf => leaf.Clone())) {
                // Each cloned leaf is pointed at the new branch before it is added.
                leaf.Branch = branch;
                branch.Add(leaf);
            }
            return branch;
        }

        public IEnumerable<Branch> GetContras() {
            // Without a side there is nothing to compare against, so an empty list is returned.
            if (!Side.HasValue) {
                return new List<Branch>();
            }
            // Returns the Root's branches whose side equals Switch of this branch's side.
            return Root.GetBranches().Where(b => b.Side == Side.GetValueOrDefault().Switch());
        }

        public void Insert(int index, Leaf leaf) {
            Condition.ArgumentIsNotNull(leaf, nameof(leaf));
            Condition.ArgumentIs(leaf, l => !Contains(l), nameof(leaf));
            _leaves.Insert(index, leaf);
        }

        public void Remove(Leaf leaf) {
            Condition.ArgumentIsNotNull(leaf, nameof(leaf));
            // A leaf that is not present is rejected rather than ignored.
            Condition.ArgumentIs(leaf, _leaves.Contains, nameof(leaf));
            _leaves.Remove(leaf);
        }

        public void RemoveLeafs() {
            _leaves.Clear();
        }

        /// <summary>
        /// GetLeaves reorders the list again, but its OrderBy is stable, so this sort still decides
        /// the order of leaves that tie on every GetLeaves key.
        /// </summary>
        public void Sort(Comparison<Leaf> comparison) {
            _leaves.Sort(comparison);
        }

        internal bool Contains(Leaf leaf) {
            Condition.ArgumentIsNotNull(leaf, nameof(leaf));
            return _leaves.Contains(leaf);
        }

        internal IEnumerable<Leaf> GetLeaves() {
            // Orders by AccountDegree, then by account type number and id (a missing type sorts as
            // null and 0), then leaves with an account before those without, since false sorts
            // before true.
            return _leaves.OrderBy(l => l.AccountDegree)
                .ThenBy(l => l.AccountType?.Number)
                .ThenBy(l => l.AccountType?.Id ?? 0)
                .ThenBy(l => l.Account == null);
        }

        internal IEnumerable<Branch> GetSiblings() {
            return Root.GetBranches();
        }
    }
}
