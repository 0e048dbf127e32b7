/*
 * Converts booking rows to and from a tree of Root, Branch and Leaf objects, where a Root holds
 * Branches on the debit and credit sides and each Branch holds one Leaf per account type.
 * Translate from rows calls InternalTranslate, which merges rows into the current root or starts a
 * new one. It tries up to three merge strategies and keeps the first result that is valid and can
 * be turned back into rows. Translate to rows clones the roots, splits every root with
 * ExpandByLeaf and then ExpandByBranch, and writes one row per root. Split and Source links
 * between branches must stay paired and are remapped or re-linked at each step.
 */
namespace BellaZo.Base.BookLib
{
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class Translator
    {
        /// <summary>
        /// Builds a parallel set of roots, branches and leaves so later expansion can change the
        /// copies and leave the caller's tree as it was. Split and Source links are set only after
        /// every branch has a copy, because a link may point to a branch that comes later or sits
        /// in another root.
        /// </summary>
        public static List<Root> Clone(List<Root> roots)
        {
            var clone = new List<Root>();
            // Maps each original branch to its copy so the second pass can redirect Split and
            // Source links to copies instead of originals.
            var dictBranches = new Dictionary<Branch, Branch>();

            foreach (var root in roots)
            {
                var newRoot = new Root(root.MandatoryClient, root.AccountingUnit);

                clone.Add(newRoot);

                foreach (var branch in root.GetBranches())
                {
                    var newBranch = new Branch(newRoot)
                    {
                        Side = branch.Side,
                        Raw = branch.Raw,
                        Round = branch.Round
                    };
                    newRoot.Add(newBranch);

                    // Add throws on a duplicate key, so each branch is expected to appear only
                    // once across all roots.
                    dictBranches.Add(branch, newBranch);

                    foreach (var leaf in branch.GetLeaves())
                    {
                        var newLeaf = new Leaf(newBranch)
                        {
                            AccountDegree = leaf.AccountDegree,
                            AccountType = leaf.AccountType,
                            Account = leaf.Account,
                            Amount = leaf.Amount,
                            AccountingUnit = leaf.AccountingUnit,
                            Factor = leaf.Factor,
                            Quantity = leaf.Quantity,
                            Text = leaf.Text
                        };
                    }
                }
            }

            // Now resolve split references
            // and sources.
            foreach (var branch in roots.SelectMany(r => r.GetBranches()))
            {
                if (branch.Split != null)
                {
                    // If a Split or Source points to a branch outside the given roots, the
                    // dictionary indexer throws KeyNotFoundException.
                    dictBranches[branch].Split = dictBranches[branch.Split];
                }
                if (branch.Source != null)
                {
                    dictBranches[branch].Source = dictBranches[branch.Source];
                }
            }

            return clone;
        }

        /// <summary>
        /// Tries three strategies in turn: merging rows, then merging with the extra split and
        /// division check, and finally no merging at all. The third result is returned without
        /// further checks.
        /// </summary>
        public static ICollection<Root> Translate<TRow>(IAccountingUnit defAccountingUnit, IEnumerable<TRow> accountingRows, bool onlyCompletion = false)
            where TRow : AccountingRow
        {
            // The rows are materialized once so every attempt works on the same sequence.
            var list = accountingRows.ToList();

            var roots = InternalTranslate(defAccountingUnit, list, true, false, onlyCompletion).ToList();

            if (!roots.IsValid())
            {
                roots = InternalTranslate(defAccountingUnit, list, true, true, onlyCompletion).ToList();
            }

            // Checks whichever of the first two results is current. It must be valid and also
            // convert back to rows without an exception; otherwise every row gets its own root.
            if (!TranslateReverse(roots) || !roots.IsValid())
            {
                roots = InternalTranslate(defAccountingUnit, list, false, false, onlyCompletion).ToList();
            }

            return roots;
        }

        /// <summary>
        /// Tests whether the roots convert back into rows. The rows themselves are thrown away, and
        /// any exception counts as failure.
        /// </summary>
        private static bool TranslateReverse(ICollection<Root> roots)
        {
            try
            {
                Translate<AccountingCircleRow>(roots.ToList());
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Splits every root until it can be written as a single row, then writes one row per root.
        /// Splits paired on both sides become linked row accounts. An invalid tree after cloning
        /// gives an empty result instead of a partial one.
        /// </summary>
        public static ICollection<TRow> Translate<TRow>(List<Root> roots)
            where TRow : AccountingRow, new()
        {
            Condition.ArgumentIsNotNull(roots, nameof(roots));
            Condition.ArgumentsAreNotEmpty(roots, nameof(roots));
            Condition.ArgumentsAreNotNull(roots, nameof(roots));

            if (roots.None())
            {
                return Array.Empty<TRow>();
            }

            // Expansion changes roots and branches, so only the clones are worked on.
            roots = Clone(roots);

            if (!roots.ToList().IsValid())
            {
                return Array.Empty<TRow>();
            }

            var done = new List<Root>();
            // Holds every root to be written. ExpandByBranch inserts new roots into this list
            // directly after the root being split, so the loop below picks them up later. done
            // records the roots already expanded.
            var doubleDone = new List<Root>();
            doubleDone.AddRange(roots);

            // The loop ends when FirstOrDefault finds no root missing from done, so it also
            // handles roots added during expansion.
            var currentRoot = doubleDone.First(r => !done.Contains(r));

            while (currentRoot != null)
            {
                Translator.ValidateInvariant(currentRoot);
                Translator.ExpandByLeaf(currentRoot);
                Translator.ExpandByBranch(currentRoot, doubleDone);
                done.Add(currentRoot);

                currentRoot = doubleDone.FirstOrDefault(r => !done.Contains(r));
            }

            var rows = new List<TRow>();

            // Keys a branch that is part of a split pair to the row account made from it, so the
            // partner branch, written later, can be linked back. For example, branch A with Split
            // B: A stores its account under A; when B is written, B.Source is A, so the two row
            // accounts are linked both ways.
            var mapSplitToSplit = new Dictionary<Branch, AccountingRowAccount>();

            foreach (var root in doubleDone)
            {
                // The unit and quantity come from the first leaf that has an accounting unit. If
                // no leaf has one, the root's unit is used and the quantity falls back to the root
                // amount.
                var leaf = root.GetLeaves().Where(l => l.AccountingUnit != null).WhereNotNull().FirstOrDefault();

                var r = new TRow
                {
                    Amount = root.Amount,
                    AccountingUnit = leaf != null ? leaf.AccountingUnit : root.AccountingUnit,
                    Quantity = leaf?.Quantity ?? root.Amount
                };

                // Leaves without an account add nothing to the row.
                foreach (var leaf1 in root.GetLeaves().Where(l => l.Account != null))
                {
                    var accountingRowAccount = r.Add(leaf1.Side.GetValueOrDefault(), leaf1.Account);
                    accountingRowAccount.Text = leaf1.Text;

                    // Only the double-degree leaf of a branch takes part in split linking, so each
                    // branch adds at most one map entry.
                    if (leaf1.AccountDegree.GetValueOrDefault() == AccountDegree.Double)
                    {
                        if (leaf1.Branch.Split != null || leaf1.Branch.Source != null)
                        {
                            // Linking through Split is checked before Source. A branch with both
                            // links takes the first partner already in the map, and it is stored
                            // itself only when neither partner is there yet.
                            if (leaf1.Branch.Split != null && mapSplitToSplit.ContainsKey(leaf1.Branch.Split))
                            {
                                var split = mapSplitToSplit[leaf1.Branch.Split];
                                accountingRowAccount.Split = split;
                                split.Source = accountingRowAccount;
                            }
                            else if (leaf1.Branch.Source != null && mapSplitToSplit.ContainsKey(leaf1.Branch.Source))
                            {
                                var source = mapSplitToSplit[leaf1.Branch.Source];
                                accountingRowAccount.Source = source;
                                source.Split = accountingRowAccount;
                            }
                            else
                            {
                                mapSplitToSplit.Add(leaf1.Branch, accountingRowAccount);
                            }
                        }
                    }
                }

                rows.Add(r);
            }

            return rows;
        }

        /// <summary>
        /// Decides whether one side of a row can be added to an existing branch of the current
        /// root. The row's main account must match a branch, split presence and split accounts must
        /// agree, the leaves must be able to take the row's accounts, and neither separation rule
        /// may apply.
        /// </summary>
        private static bool CanMerge(Root root, AccountingRow accountingRow, AccountingSide accountingSide, bool checkMustSeparateIfSplitAndDividedOnOtherSide)
        {
            // A row with accounts on one side only merges on neither side; it starts a root of its
            // own, which Create balances on the other side.
            if (accountingRow.GetAccountingRowAccounts().Select(a => a.Side).Distinct().IsSingle())
            {
                return false;
            }

            // When the root is already divided on the other side, otherSide forces a full merge:
            // every account type present on the candidate must find a matching leaf.
            var divisionSide = root.GetDivisionSide();
            var otherSide = divisionSide.HasValue && divisionSide.Value != accountingSide;
            var rowAccounts = accountingRow.GetAccountingRowAccountsBySide(accountingSide).ToArray();

            // Single throws unless the side has exactly one double-degree account.
            var mainRowAccount = rowAccounts.Single(a => a.AccountDegree == AccountDegree.Double);

            var mergeCandidate = GetBranchMergeCandidate(root, accountingRow, accountingSide);

            if (mergeCandidate == null)
            {
                return false;
            }

            if (!CanMerge(mergeCandidate, rowAccounts, otherSide))
            {
                return false;
            }

            // A row with a split cannot join a branch without one, and a row without a split
            // cannot join a branch with one.
            if (mergeCandidate.Split == null && mainRowAccount.Split != null || mergeCandidate.Split != null && mainRowAccount.Split == null)
            {
                return false;
            }

            if (mergeCandidate.Split != null)
            {
                if (mainRowAccount.Split.Account != mergeCandidate.Split.Account)
                {
                    return false;
                }

                // The split row's accounts on this side must also merge into the candidate's split
                // branch, or the pair would come apart.
                var rowAccounts1 = mainRowAccount.Split.AccountingRow.GetAccountingRowAccountsBySide(accountingSide).ToArray();

                if (!CanMerge(mergeCandidate.Split, rowAccounts1, otherSide))
                {
                    return false;
                }
            }

            if (checkMustSeparateIfSplitAndDividedOnOtherSide)
            {
                if (root.MustSeparateIfSplitAndDividedOnOtherSide(accountingRow))
                {
                    return false;
                }
            }

            if (mergeCandidate.UseSplits)
            {
                // A candidate that uses splits does not take a row that has splits on both sides.
                if (accountingRow.HasSplit(accountingSide) && accountingRow.HasSplit(accountingSide.Switch()))
                {
                    return false;
                }
            }

            if (root.MustSeparateOnlyBecauseOfAccountingUnits(accountingRow, accountingSide))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks each account type of the candidate's main account that already has a leaf on the
        /// branch. A type whose row account no leaf can take becomes the single divided type. A
        /// second such type, or any such type when onlyFullMerge is set, rejects the merge.
        /// SingleOrDefault on divAccountType throws if divided leaves already carry more than one
        /// type.
        /// </summary>
        private static bool CanMerge(Branch mergeCandidate, AccountingRowAccount[] rowAccounts, bool onlyFullMerge)
        {
            IAccountType divAccountType = mergeCandidate.GetLeaves().Where(l => l.Divided).Select(l => l.AccountType).Distinct().SingleOrDefault();
            foreach (var accountType in mergeCandidate.Account.Type.GetSet())
            {
                if (!mergeCandidate.GetLeaves().None(l => l.AccountType == accountType))
                {
                    // rowAccount may be null when the row has no account of this type. It then
                    // matches only a leaf without an account.
                    var rowAccount = rowAccounts.SingleOrDefault(hhh => hhh.AccountType == accountType);

                    if (!mergeCandidate.GetLeaves().Any(l => Translator.CanMerge(l, accountType, rowAccount)))
                    {
                        if (onlyFullMerge)
                        {
                            return false;
                        }
                        else
                        {
                            if (divAccountType == null)
                            {
                                divAccountType = accountType;
                            }
                            else
                            {
                                if (divAccountType != accountType)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A leaf takes a row account of the same type when neither has an account, or when both
        /// name the same account and the texts agree. Texts agree when they are equal or when
        /// either is empty; a leaf with empty text matches a row account with any text.
        /// </summary>
        private static bool CanMerge(Leaf leaf, IAccountType accountType, AccountingRowAccount rowAccount)
        {
            Condition.ArgumentIsNotNull(leaf, nameof(leaf));
            Condition.ArgumentIsNotNull(accountType, nameof(accountType));
            Condition.ArgumentIs(rowAccount, r => r == null || r.AccountType == accountType, nameof(rowAccount));

            return leaf.AccountType == accountType && // avoid comparing leaf and rowAccount of different account types
                ((leaf.Account == null && rowAccount == null) ||
                    (rowAccount != null && leaf.Account == rowAccount.Account && (leaf.Text == rowAccount.Text || string.IsNullOrEmpty(leaf.Text) || string.IsNullOrEmpty(rowAccount.Text))));
        }

        /// <summary>
        /// Adds a new branch for one side of a row, with one leaf per available account type. It
        /// also builds any split branch on the same side, either from the row's split row or as an
        /// empty placeholder.
        /// </summary>
        private static Branch Create(Root root, AccountingRow accountingRow, AccountingSide accountingSide)
        {
            decimal amount = accountingRow.Amount;
            IAccountingUnit accountingUnit = accountingRow.AccountingUnit;
            var quantity = accountingRow.Quantity;

            // A placeholder split is planned when the main account uses splits on this side but
            // the row brings none. It is created at most once, for the first leaf whose account is
            // a main account.
            var createSplitAsDefault = !accountingRow.IsSplit && accountingRow.GetMainAccountingRowAccount(accountingSide).MainAccount.UseSplits(accountingSide) && !accountingRow.HasSplit(accountingSide);

            // When only the other side has a split, this side carries its amount too, so both
            // sides balance. For example, a row of 100 with a credit split of 19 gives a debit
            // branch of 119. Quantities are added only when both units agree; otherwise the unit
            // is dropped and the quantity is zero.
            if (!accountingRow.IsSplit && accountingRow.HasSplit(accountingSide.Switch()) && !accountingRow.HasSplit(accountingSide))
            {
                var splitRow = accountingRow.GetSplit(accountingSide.Switch());
                amount += splitRow.Amount;
                accountingUnit = accountingUnit == splitRow.AccountingUnit ? accountingUnit : null;

                quantity = accountingUnit != null ? quantity + splitRow.Quantity : decimal.Zero;
            }
            else if (!accountingRow.IsSplit && accountingRow.HasSplit(accountingSide.Switch()) && accountingRow.GetSplit(accountingSide).Amount == decimal.Zero)
            {
                amount += accountingRow.GetSplit(accountingSide.Switch()).Amount;
            }

            var branch = new Branch(root) { Side = accountingSide, Raw = amount, Round = amount };
            root.Add(branch);

            foreach (var accountType in GetAvailableAccountTypes(accountingRow, accountingSide))
            {
                var rowAccount = accountingRow.GetAccountingRowAccountsBySide(accountingSide).SingleOrDefault(a => a.AccountType == accountType);

                // Leaves are fixed only in completion-only roots, and only when the row already
                // sets an account for that type.
                var isFixed = root.IsFixedOnlyCompletion ? rowAccount?.Account != null : false;

                var leaf = new Leaf(branch, isFixed)
                {
                    Account = rowAccount?.Account,
                    AccountType = accountType,
                    Amount = amount,
                    Text = rowAccount != null ? rowAccount.Text : string.Empty,
                    AccountingUnit = accountingUnit
                };

                leaf.Quantity = quantity;

                if (rowAccount?.Account?.IsLocked == true)
                {
                    // fallback solution if account table is not updated yet:
                    // translate to accounting circle
                    leaf.Account = null;
                }

                if (rowAccount?.Split != null)
                {
                    // The split row becomes its own branch on the same side through a recursive
                    // call, and the two branches are linked both ways.
                    var split = Translator.Create(root, rowAccount.Split.AccountingRow, accountingSide);
                    branch.Split = split;
                    split.Source = branch;
                }
                else
                {
                    if (createSplitAsDefault)
                    {
                        if (rowAccount?.Account is IMainAccount)
                        {
                            var split = Translator.CreateMissingSplit(root, accountingRow, accountingSide);
                            branch.Split = split;
                            split.Source = branch;
                            createSplitAsDefault = false;
                        }
                    }
                }
            }

            // Applies the branch amounts again once every leaf exists.
            branch.SetAmountQuantityAndFactor(branch.Raw, branch.Round);

            return branch;
        }

        /// <summary>
        /// Adds a zero branch holding one leaf without an account, typed by the first split of the
        /// main account. This gives the source a split partner without changing the root's balance.
        /// </summary>
        private static Branch CreateMissingSplit(Root root, AccountingRow sourceRow, AccountingSide accountingSide)
        {
            var branch = new Branch(root) { Side = accountingSide, Raw = decimal.Zero, Round = decimal.Zero };
            root.Add(branch);

            var leaf = new Leaf(branch, root.IsFixedOnlyCompletion) { Account = null, AccountType = sourceRow.GetMainAccountingRowAccount(accountingSide).MainAccount.GetSplits().First().Type, Amount = decimal.Zero, Text = string.Empty, AccountingUnit = sourceRow.AccountingUnit, Quantity = decimal.Zero };

            branch.SetAmountQuantityAndFactor(decimal.Zero, decimal.Zero);

            return branch;
        }

        /// <summary>
        /// Starts a new root from a single row. A row with accounts on only one side is balanced by
        /// a difference branch on the other side.
        /// </summary>
        private static Root Create(IAccountingUnit defAccountingUnit, AccountingRow accountingRow, bool onlyCompletion)
        {
            var root = new Root(accountingRow.MandatoryClient, defAccountingUnit, onlyCompletion);

            if (accountingRow.GetAccountingRowAccounts().Select(a => a.Side).Distinct().IsSingle())
            {
                var accountingSide = accountingRow.GetAccountingRowAccounts().First().Side;

                Create(root, accountingRow, accountingSide);

                // The balancing amount is the negated row amount plus the negated split amount.
                // For example, a debit-only row of 100 with a split of 19 gives a difference of
                // -119 on credit, together with the negated quantity.
                var amount = -accountingRow.Amount;
                if (accountingRow.HasSplit(accountingSide))
                {
                    amount = amount + decimal.MinusOne * accountingRow.GetSplit().Amount;
                }

                root.CreateDiff(accountingSide.Switch(), amount, accountingRow.AccountingUnit, accountingRow.Factor, -accountingRow.Quantity, true);
            }
            else
            {
                foreach (var accountingSide in accountingRow.GetAccountingRowAccounts().Select(a => a.Side).Distinct())
                {
                    Create(root, accountingRow, accountingSide);
                }
            }

            return root;
        }

        /// <summary>
        /// Splits a root for as long as it reports a division side. Each pass moves the last branch
        /// of that side into a new root inserted directly after this one and balances it there, so
        /// the caller's loop reaches the new root next.
        /// </summary>
        private static void ExpandByBranch(Root root, IList<Root> roots)
        {
            ValidateInvariant(root);

            while (root.GetDivisionSide() != null)
            {
                var accountingSide = root.GetDivisionSide();
                var lastDivShortcutBranch = root.GetBranches().Last(b => b.Side == accountingSide);

                // The counterpart is the last branch on the other side that is not itself a split.
                var lastBranchNotDiv = root.GetBranches().Last(b => b.Side != accountingSide && b.Source == null);

                // When both ends are splits of equal amount, the two split branches are moved
                // together into a new root and balance each other there. If one of them is zero,
                // the double-split handling is used instead. Splits of other amounts are moved
                // like any branch below.
                if (lastDivShortcutBranch.Source != null && lastBranchNotDiv.Split != null && (lastDivShortcutBranch.Round == lastBranchNotDiv.Split.Round || lastDivShortcutBranch.Round == decimal.Zero || lastBranchNotDiv.Split.Round == decimal.Zero))
                {
                    if (lastDivShortcutBranch.Round == lastBranchNotDiv.Split.Round)
                    {
                        var otherRoot = new Root(root.MandatoryClient, root.AccountingUnit);
                        roots.Insert(roots.IndexOf(root) + 1, otherRoot);

                        root.Remove(lastDivShortcutBranch);
                        root.Remove(lastBranchNotDiv.Split);

                        otherRoot.Add(lastDivShortcutBranch);
                        otherRoot.Add(lastBranchNotDiv.Split);
                    }
                    else if (lastDivShortcutBranch.Round == decimal.Zero)
                    {
                        Translator.ExpandByBranchDoubleSplitWithZero(roots, lastDivShortcutBranch.Source, lastBranchNotDiv);
                    }
                    else if (lastBranchNotDiv.Split.Round == decimal.Zero)
                    {
                        Translator.ExpandByBranchDoubleSplitWithZero(roots, lastBranchNotDiv, lastDivShortcutBranch.Source);
                    }
                }
                else
                {
                    lastDivShortcutBranch.GetLeaves().Select(l => l.AccountingUnit).Distinct().IsSingle();
                    // Single throws when the moved branch's leaves disagree on unit, factor or
                    // quantity, so a branch moved this way must have uniform leaves.
                    var accountingUnit = lastDivShortcutBranch.GetLeaves().Select(l => l.AccountingUnit).Distinct().Single();
                    var factor = lastDivShortcutBranch.GetLeaves().Select(l => l.Factor).Distinct().Single();
                    var quantity = lastDivShortcutBranch.GetLeaves().Select(l => l.Quantity).Distinct().Single();

                    var otherRoot = new Root(root.MandatoryClient, root.AccountingUnit);
                    roots.Insert(roots.IndexOf(root) + 1, otherRoot);

                    root.Remove(lastDivShortcutBranch);
                    otherRoot.Add(lastDivShortcutBranch);

                    // The moved branch's owner is updated so later lookups through Branch.Root
                    // find the new root.
                    lastDivShortcutBranch.Root = otherRoot;

                    var contraBranch = new Branch(otherRoot) { Side = lastBranchNotDiv.Side };
                    otherRoot.Add(contraBranch);

                    // The contra branch gets the counterpart's account types and accounts, but the
                    // moved branch's unit, factor and quantity.
                    lastBranchNotDiv.GetLeaves().ToList().ForEach(l => new Leaf(contraBranch) { AccountType = l.AccountType, Account = l.Account, AccountingUnit = accountingUnit, Factor = factor, Quantity = quantity });
                    // The counterpart shrinks by the moved amount and the contra takes that
                    // amount, so both roots balance. For example, with debit 100 against credit 60
                    // and 40, the 40 is moved: debit becomes 60, and the new root holds debit 40
                    // against credit 40.
                    lastBranchNotDiv.SetAmountQuantityAndFactor(lastBranchNotDiv.Raw - lastDivShortcutBranch.Raw, lastBranchNotDiv.Round - lastDivShortcutBranch.Round);
                    contraBranch.SetAmountQuantityAndFactor(lastDivShortcutBranch.Raw, lastDivShortcutBranch.Round);

                    ValidateInvariant(root);
                    ValidateInvariant(otherRoot);
                }
            }

            ValidateInvariant(root);
        }

        /// <summary>
        /// Separates two split pairs when one split is zero. The non-zero split moves to a new
        /// root, balanced by a contra shaped like sourceZero, and sourceZero is reduced by that
        /// amount. The zero split moves to a second root, balanced by a zero contra shaped like the
        /// non-zero split. Both new roots are inserted directly after the original, in that order.
        /// </summary>
        private static void ExpandByBranchDoubleSplitWithZero(IList<Root> roots, Branch sourceZero, Branch sourceNotZero)
        {
            Condition.ArgumentIsNotNull(roots, nameof(roots));
            // sourceZero must be a source branch whose split is zero; sourceNotZero must be a
            // source branch whose split is non-zero.
            Condition.ArgumentIs(sourceZero, b => b.Source == null && b.Split != null && b.Split.Round == decimal.Zero, nameof(sourceZero));
            Condition.ArgumentIs(sourceNotZero, b => b.Source == null && b.Split != null && b.Split.Round != decimal.Zero, nameof(sourceNotZero));

            var sourceZeroRoot = sourceZero.Root;
            var sourceZeroSplit = sourceZero.Split;
            var sourceNotZeroSplit = sourceNotZero.Split;

            var roots2 = new Root(sourceZeroRoot.MandatoryClient, sourceZeroRoot.AccountingUnit);
            roots.Insert(roots.IndexOf(sourceZeroRoot) + 1, roots2);

            sourceZeroRoot.Remove(sourceNotZeroSplit);
            roots2.Add(sourceNotZeroSplit);

            var contraNotZero = new Branch(roots2) { Side = sourceZeroSplit.Side };
            roots2.Add(contraNotZero);

            var notZeroAccountingUnit = sourceNotZeroSplit.GetLeaves().Select(l => l.AccountingUnit).Distinct().Single();
            var notZeroFactor = sourceNotZeroSplit.GetLeaves().Select(l => l.Factor).Distinct().Single();
            var notZeroQuantity = sourceNotZeroSplit.GetLeaves().Select(l => l.Quantity).Distinct().Single();

            sourceZero.GetLeaves().ToList().ForEach(l => new Leaf(contraNotZero) { AccountType = l.AccountType, Account = l.Account, AccountingUnit = notZeroAccountingUnit, Factor = notZeroFactor, Quantity = notZeroQuantity });
            // sourceZeroSplit.Source is sourceZero itself, so this reduces sourceZero by the
            // amount moved into roots2 and keeps the original root balanced.
            sourceZeroSplit.Source.SetAmountQuantityAndFactor(sourceZeroSplit.Source.Raw - sourceNotZeroSplit.Raw, sourceZeroSplit.Source.Round - sourceNotZeroSplit.Round);
            contraNotZero.SetAmountQuantityAndFactor(sourceNotZeroSplit.Raw, sourceNotZeroSplit.Round);

            var roots1 = new Root(sourceZeroRoot.MandatoryClient, sourceZeroRoot.AccountingUnit);

            sourceZeroRoot.Remove(sourceZeroSplit);
            roots1.Add(sourceZeroSplit);

            roots.Insert(roots.IndexOf(roots2) + 1, roots1);

            var contraZero = new Branch(roots1) { Side = sourceNotZero.Side };
            roots1.Add(contraZero);

            var splitNotZeroAccountingUnit = sourceNotZeroSplit.GetLeaves().Select(l => l.AccountingUnit).Distinct().Single();
            var splitNotZeroFactor = sourceNotZeroSplit.GetLeaves().Select(l => l.Factor).Distinct().Single();
            var splitNotZeroQuantity = sourceNotZeroSplit.GetLeaves().Select(l => l.Quantity).Distinct().Single();

            sourceNotZeroSplit.GetLeaves().ToList().ForEach(l => new Leaf(contraZero) { AccountType = l.AccountType, Account = l.Account, AccountingUnit = splitNotZeroAccountingUnit, Factor = splitNotZeroFactor, Quantity = splitNotZeroQuantity });
            // The zero split is balanced by a zero contra, so roots1 balances at zero.
            contraZero.SetAmountQuantityAndFactor(decimal.Zero, decimal.Zero);

            ValidateInvariant(sourceZeroRoot);
            ValidateInvariant(roots2);
            ValidateInvariant(roots1);
        }

        /// <summary>
        /// Pulls division up from leaves to branches, one divided leaf at a time. The loop ends
        /// only when no branch of the root reports IsDevided any more.
        /// </summary>
        private static void ExpandByLeaf(Root root)
        {
            Translator.ValidateInvariant(root);

            var branchDiv = root.GetBranches().FirstOrDefault(b => b.IsDevided);

            while (branchDiv != null)
            {
                BookingStructureManipulator.PullDivisionFromLeavesToBranches(branchDiv.GetLeaves().First(l => l.Divided));

                branchDiv = root.GetBranches().FirstOrDefault(b => b.IsDevided);
            }

            Translator.ValidateInvariant(root);
        }

        /// <summary>
        /// Lists the account types that get leaves for a side: the type set of the side's main
        /// account, without types for which only locked accounts exist.
        /// </summary>
        private static IEnumerable<IAccountType> GetAvailableAccountTypes(AccountingRow accountingRow, AccountingSide accountingSide)
        {
            return accountingRow.GetMainAccountingRowAccount(accountingSide).AccountType.GetSet().WhereNot(at => at.OnlyLockedAccountsAvailable).ToList();
        }

        /// <summary>
        /// Finds the last branch on the side whose account equals the row's double-degree account
        /// and whose text agrees with it. Text agrees when it is equal or when either text is
        /// empty. Returns null when no branch matches.
        /// </summary>
        private static Branch GetBranchMergeCandidate(Root root, AccountingRow accountingRow, AccountingSide side)
        {
            var rowAccounts = accountingRow.GetAccountingRowAccountsBySide(side).ToArray();

            var mainRowAccount = rowAccounts.Single(a => a.AccountDegree == AccountDegree.Double);
            var main = mainRowAccount.Account;

            var mergeCandidate = root.GetBranches().Where(b => b.Side == side).LastOrDefault(b => b.Account == main && (b.Text == mainRowAccount.Text || string.IsNullOrEmpty(b.Text) || string.IsNullOrEmpty(mainRowAccount.Text)));

            return mergeCandidate;
        }

        /// <summary>
        /// Builds roots from rows in order. Each row either merges into the current root on one or
        /// both sides or starts a new root. Afterwards the method clears accounting units that
        /// cannot be kept and splits each main and split amount into gross parts.
        /// </summary>
        private static IEnumerable<Root> InternalTranslate<TRow>(IAccountingUnit defAccountingUnit, IEnumerable<TRow> accountingRows, bool allowMerge, bool checkMustSeparateIfSplitAndDividedOnOtherSide, bool onlyCompletion)
            where TRow : AccountingRow
        {
            var roots = new List<Root>();
            Root currentRoot = null;

            // Split rows are skipped here because Create and Merge reach them through the Split of
            // their main row.
            foreach (var accountingRow in accountingRows.Where(r => r.IsSplit == false))
            {
                // In completion-only mode, every row gets its own root.
                if (currentRoot == null || onlyCompletion)
                {
                    currentRoot = Create(defAccountingUnit, accountingRow, onlyCompletion);
                    roots.Add(currentRoot);
                }
                else
                {
                    var canMergeDebit = allowMerge && CanMerge(currentRoot, accountingRow, AccountingSide.Debit, checkMustSeparateIfSplitAndDividedOnOtherSide);
                    var canMergeCredit = allowMerge && CanMerge(currentRoot, accountingRow, AccountingSide.Credit, checkMustSeparateIfSplitAndDividedOnOtherSide);

                    if (canMergeDebit && canMergeCredit)
                    {
                        Merge(currentRoot, accountingRow, AccountingSide.Debit);
                        Merge(currentRoot, accountingRow, AccountingSide.Credit);
                    }
                    else if (canMergeDebit)
                    {
                        Merge(currentRoot, accountingRow, AccountingSide.Debit);
                        // A row merged on one side still needs its other side, which is added as a
                        // new branch in the same root.
                        Create(currentRoot, accountingRow, AccountingSide.Credit);
                    }
                    else if (canMergeCredit)
                    {
                        Merge(currentRoot, accountingRow, AccountingSide.Credit);
                        Create(currentRoot, accountingRow, AccountingSide.Debit);
                    }
                    else
                    {
                        currentRoot = Create(defAccountingUnit, accountingRow, false);
                        roots.Add(currentRoot);
                    }
                }

                foreach (var item in roots)
                {
                    foreach (var branch in item.GetBranches())
                    {
                        foreach (var leaf in branch.GetLeaves())
                        {
                            // recalculate factor, take care of zero quantity
                            if (leaf.AccountingUnit != null && leaf.Quantity != decimal.Zero)
                            {
                                leaf.Factor = leaf.Amount / leaf.Quantity;
                            }
                        }
                    }
                }
            }

            foreach (var b in roots.SelectMany(r => r.GetBranches()))
            {
                // The accounting unit is dropped where a contra branch is divided, where a branch
                // that is not part of a split has several contras, where the branch is on the
                // undivided side of a divided root, and where a non-zero branch has a zero split.
                if (b.GetContras().Any(c => c.IsDevided))
                {
                    b.SetAccountingUnitNull();
                }

                if (b.Split == null && b.Source == null && b.GetContras().AreMultiple())
                {
                    b.SetAccountingUnitNull();
                }

                AccountingSide? divisionSide = b.Root.GetDivisionSide();

                if (divisionSide.HasValue && divisionSide.Value != b.Side)
                {
                    b.SetAccountingUnitNull();
                }

                if (b.Round != decimal.Zero && !b.IsDevided && b.Split?.Round == decimal.Zero)
                {
                    b.SetAccountingUnitNull();
                }
            }

            // Splits the combined main and split amount by the split account's percentage: main
            // gross = 100 * sum / (100 + PercentBook), and the split gets the rest. For example,
            // 100 + 19 with 19 percent gives 100 and 19. A split without an account counts as 0
            // percent, so the main gets all 119 and the split gets 0. Only Raw changes; Round
            // keeps its value.
            foreach (var branch in roots.SelectMany(r => r.GetBranches().Where(b => b.Split != null)))
            {
                decimal mainRaw = branch.Round;
                decimal mainRound = branch.Round;

                decimal splitRaw = branch.Split.Round;
                decimal splitRound = branch.Split.Round;

                decimal mainSplitRaw = mainRaw + splitRaw;

                decimal mainGross = 100 * mainSplitRaw / (100 + (branch.Split.Account?.PercentBook ?? decimal.Zero));

                decimal splitGross = mainSplitRaw - mainGross;

                branch.Raw = mainGross;
                branch.Round = mainRound;

                branch.Split.Raw = splitGross;
                branch.Split.Round = splitRound;
            }

            return roots;
        }

        /// <summary>
        /// Returns false when neither the candidate's account types nor the row's accounts are
        /// internal. Otherwise returns true when some account type of the candidate has a leaf that
        /// can take the row's account of that type.
        /// </summary>
        private static bool IsMergeRequestedByInternalAccounts(Branch mergeCandidate, AccountingRowAccount[] rowAccounts)
        {
            var accountTypesMergeCandidates = mergeCandidate.Account.Type.GetSet().ToArray();

            if (accountTypesMergeCandidates.None(t => t.IsInternalType()))
            {
                if (rowAccounts.None(ra => ra.AccountType.IsInternalType()))
                {
                    return false;
                }
            }

            return accountTypesMergeCandidates.Select(accountType => new { accountType, rowAccount = rowAccounts.SingleOrDefault(ra => ra.AccountType == accountType) }).Where(a => mergeCandidate.GetLeaves().Any(l => Translator.CanMerge(l, a.accountType, a.rowAccount))).Select(a => a.accountType).Any();
        }

        /// <summary>
        /// Adds one side of a row to the branch chosen by GetBranchMergeCandidate, which CanMerge
        /// has already found. If that branch has a split, the row's split row is merged the same
        /// way, and the recursive call finds the split branch by its account.
        /// </summary>
        private static void Merge(Root root, AccountingRow accountingRow, AccountingSide accountingSide)
        {
            decimal amount = accountingRow.Amount;

            // As in Create, when only the other side has a split, its amount is added to this side
            // so the sides balance.
            if (!accountingRow.IsSplit && accountingRow.HasSplit(accountingSide.Switch()) && !accountingRow.HasSplit(accountingSide))
            {
                amount += accountingRow.GetSplit(accountingSide.Switch()).Amount;
            }

            var mergeCandidate = GetBranchMergeCandidate(root, accountingRow, accountingSide);
            mergeCandidate.SetAmountQuantityAndFactor(mergeCandidate.Raw + amount, mergeCandidate.Round + amount);
            Translator.Merge(mergeCandidate, accountingRow, accountingSide);

            if (mergeCandidate.Split != null)
            {
                Translator.Merge(root, accountingRow.GetMainAccountingRowAccount(accountingSide).Split.AccountingRow, accountingSide);
            }
        }

        /// <summary>
        /// Spreads one side of a row over the leaves of the branch, type by type. A matching leaf
        /// is increased, or a new leaf is made and the existing leaf of that type is reduced by the
        /// same amount.
        /// </summary>
        private static void Merge(Branch mergeBranch, AccountingRow accountingRow, AccountingSide accountingSide)
        {
            var rowAccounts = accountingRow.GetAccountingRowAccountsBySide(accountingSide).ToList();
            foreach (var accountType in GetAvailableAccountTypes(accountingRow, accountingSide))
            {
                var rowAccount = rowAccounts.SingleOrDefault(a => a.AccountType == accountType);

                // The row has no account of this type. An existing leaf without an account takes
                // it unchanged. Otherwise the row's amount is cut out of the undivided leaf of
                // this type into a new leaf without an account. For example, if that leaf holds
                // 150 after the branch grew by a row of 50, it drops to 100 and the new leaf
                // carries 50.
                if (rowAccount == null)
                {
                    var leaf1 = mergeBranch.GetLeaves().FirstOrDefault(l => l.Account == null && l.AccountType == accountType);
                    if (leaf1 == null)
                    {
                        var leaf2 = mergeBranch.GetLeaves().FirstOrDefault(l => l.AccountType == accountType);
                        if (leaf2 != null && !leaf2.Divided)
                        {
                            leaf2.SetAmountQuantityAndFactor(leaf2.Amount - accountingRow.Amount);
                        }

                        var leaf3 = new Leaf(mergeBranch) { AccountType = accountType, Amount = accountingRow.Amount, AccountingUnit = accountingRow.AccountingUnit, Factor = accountingRow.Factor, Quantity = accountingRow.Quantity };
                        leaf3.SetAccountingUnitNullNotDivided();
                    }
                }
                else
                {
                    // First looks for a leaf with the same account, the same unit and compatible
                    // text. Only a divided leaf adds the amount and quantity here.
                    var leaf = mergeBranch.GetLeaves().FirstOrDefault(l => l.Account == rowAccount.Account && l.AccountingUnit == rowAccount.AccountingRow.AccountingUnit && (l.Text == rowAccount.Text || string.IsNullOrEmpty(l.Text) || string.IsNullOrEmpty(rowAccount.Text)));

                    if (leaf != null)
                    {
                        if (leaf.Divided)
                        {
                            leaf.Amount += rowAccount.Amount;
                            leaf.Quantity += rowAccount.AccountingRow.Quantity;
                        }

                        // only replace text if leaf.Text is empty
                        if (string.IsNullOrEmpty(leaf.Text))
                        {
                            leaf.Text = rowAccount.Text;
                        }
                    }
                    else
                    {
                        // Same account but a different unit. A divided leaf adds the amount, and
                        // its unit and quantity are cleared because they no longer fit one unit.
                        // An undivided leaf adds the quantity when the units match and clears both
                        // otherwise.
                        leaf = mergeBranch.GetLeaves().FirstOrDefault(l => l.Account == rowAccount.Account && (l.Text == rowAccount.Text || string.IsNullOrEmpty(l.Text) || string.IsNullOrEmpty(rowAccount.Text)));

                        if (leaf != null)
                        {
                            if (leaf.Divided)
                            {
                                leaf.Amount += rowAccount.Amount;
                                leaf.AccountingUnit = null;
                                leaf.Quantity = decimal.Zero;
                            }
                            else
                            {
                                if (leaf.AccountingUnit == rowAccount.AccountingRow.AccountingUnit)
                                {
                                    leaf.Quantity += rowAccount.AccountingRow.Quantity;
                                }
                                else
                                {
                                    leaf.AccountingUnit = null;
                                    leaf.Quantity = decimal.Zero;
                                }
                            }
                        }
                        else
                        {
                            // No leaf has the account, so the leaf of the same type gives up the
                            // row amount to a new leaf for the account. leaf2 is dereferenced
                            // without a null check, so a leaf of this type must already exist.
                            var leaf2 = mergeBranch.GetLeaves().FirstOrDefault(l => l.AccountType == rowAccount.AccountType);

                            if (!leaf2.Divided)
                            {
                                leaf2.SetAmountQuantityAndFactor(leaf2.Amount - rowAccount.Amount);
                            }

                            leaf = new Leaf(mergeBranch) { Account = rowAccount.Account, Amount = rowAccount.Amount, AccountingUnit = rowAccount.AccountingRow.AccountingUnit, Quantity = rowAccount.AccountingRow.Quantity, Text = rowAccount.Text };
                            if (leaf.Divided)
                            {
                                leaf.SetAccountingUnitNullNotDivided();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks at the side opposite the row's split; the debit split is checked first. With no
        /// merge candidate there, the row must go to a new root. A divided candidate does not force
        /// separation. Otherwise separation depends on whether internal accounts ask for a merge.
        /// </summary>
        private static bool MustSeparateIfSplitAndDividedOnOtherSide(this Root root, AccountingRow accountingRow)
        {
            AccountingSide side;
            if (accountingRow.HasSplit(AccountingSide.Debit))
            {
                side = AccountingSide.Debit;
            }
            else if (accountingRow.HasSplit(AccountingSide.Credit))
            {
                side = AccountingSide.Credit;
            }
            else
            {
                return false;
            }

            var otherSide = side.Switch();

            var mergeCandidate = GetBranchMergeCandidate(root, accountingRow, otherSide);

            if (mergeCandidate == null)
            {
                return true;
            }

            if (mergeCandidate.IsDevided)
            {
                return false;
            }

            var rowAccounts = accountingRow.GetAccountingRowAccountsBySide(otherSide).ToArray();

            return IsMergeRequestedByInternalAccounts(mergeCandidate, rowAccounts);
        }

        /// <summary>
        /// Returns true when the row differs from the root's last branches only in its accounting
        /// unit. The main accounts must match on both sides, and adding the row's accounts must not
        /// give any account type two accounts. If either condition fails, the method returns false,
        /// because the unit is then not the only difference.
        /// </summary>
        private static bool MustSeparateOnlyBecauseOfAccountingUnits(this Root root, AccountingRow accountingRow, AccountingSide accountingSide)
        {
            // Only the last non-split branches on each side are compared; Last and Single throw if
            // these branches or their double-degree leaves are missing.
            var lastBranch = root.GetBranches().Last(b => b.Source == null);
            var lastMainLeaf = lastBranch.GetLeaves().Single(l => l.AccountDegree == AccountDegree.Double);

            var lastBranchOtherSide = root.GetBranches().Last(b => b.Side == lastBranch.Side.GetValueOrDefault().Switch() && b.Source == null);
            var lastMainLeafOtherSide = lastBranchOtherSide.GetLeaves().Single(l => l.AccountDegree == AccountDegree.Double);

            // An equal unit means units give no reason to separate.
            if (accountingRow.AccountingUnit == lastMainLeaf.AccountingUnit)
            {
                return false;
            }

            if (accountingRow.GetMainAccountingRowAccount(lastMainLeaf.Side.GetValueOrDefault()).Account != lastMainLeaf.Account)
            {
                return false;
            }

            if (accountingRow.GetMainAccountingRowAccount(lastMainLeafOtherSide.Side.GetValueOrDefault()).Account != lastMainLeafOtherSide.Account)
            {
                return false;
            }

            // check accounts on other sides
            var leftSideAccounts = lastBranch.GetLeaves().Where(l => l.Account != null).Select(l => l.Account);
            if (accountingRow.GetAccountingRowAccountsBySide(lastBranch.Side.GetValueOrDefault()).Select(a => a.Account).Union(leftSideAccounts).GroupBy(a => a.Type).Any(g => g.AreMultiple()))
            {
                return false;
            }

            var rightSideAccounts = lastBranchOtherSide.GetLeaves().Where(l => l.Account != null).Select(l => l.Account);
            if (accountingRow.GetAccountingRowAccountsBySide(lastBranchOtherSide.Side.GetValueOrDefault()).Select(a => a.Account).Union(rightSideAccounts).GroupBy(a => a.Type).Any(g => g.AreMultiple()))
            {
                return false;
            }

            // check main raw (implicit)
            if (accountingRow.GetAccountingRowAccounts().Count() == 2)
            {
                if (lastBranch.Split != null && lastBranchOtherSide.Split == null)
                {
                    return accountingSide == lastBranch.Side.GetValueOrDefault();
                }

                if (lastBranchOtherSide.Split != null && lastBranch.Split == null)
                {
                    return accountingSide == lastBranchOtherSide.Side.GetValueOrDefault();
                }

                return lastBranch.Side.GetValueOrDefault() == accountingSide;
            }
            else
            {
                // For rows with more than two accounts, the result is true on every side once the
                // checks above pass.
                if (accountingRow.HasSplit(accountingSide))
                {
                    return true;
                }

                if (lastBranch.Side.GetValueOrDefault() == accountingSide)
                {
                    return true;
                }

                return lastBranch.Side.GetValueOrDefault() != accountingSide;
            }
        }

        /// <summary>
        /// Checks the shape every root must keep between steps. The set must be valid, both sides
        /// must be present, every branch must have a leaf, and the Round totals of debit and credit
        /// must be equal.
        /// </summary>
        private static void ValidateInvariant(Root root)
        {
            BellaZo.MelnoFen.Lib.Condition.IsTrue(new List<Root> { root }.IsValid());
            BellaZo.MelnoFen.Lib.Condition.IsTrue(root != null);
            BellaZo.MelnoFen.Lib.Condition.IsTrue(root.GetBranches().Any(b => b.Side.GetValueOrDefault() == AccountingSide.Debit));
            BellaZo.MelnoFen.Lib.Condition.IsTrue(root.GetBranches().Any(b => b.Side.GetValueOrDefault() == AccountingSide.Credit));
            BellaZo.MelnoFen.Lib.Condition.IsTrue(root.GetBranches().All(b => b.GetLeaves().Any()));
            BellaZo.MelnoFen.Lib.Condition.IsTrue(root.GetBranches().Where(b => b.Side.GetValueOrDefault() == AccountingSide.Debit).Sum(b => b.Round) == root.GetBranches().Where(b => b.Side.GetValueOrDefault() == AccountingSide.Credit).Sum(b => b.Round));
        }
    }
}
