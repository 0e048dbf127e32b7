/*
 * Edits a booking entry held as a list of Root objects. Each root holds debit and credit Branch
 * objects, and each branch holds Leaf objects that carry an account type, an account, an amount
 * and an accounting unit given as factor and quantity. Each public Edit method checks its
 * preconditions, often IsValid(roots) and the matching CanEdit predicate, then changes the
 * affected leaf or branch. It then calls Validate, which runs the Complete pipeline over the
 * branches and makes sure an empty root exists. Every change is collected in a
 * BookingStructureManipulationResult, which records created, updated, moved, removed, unsaved and
 * obsolete objects and is merged with the + operator. Decisions that need the user (percent
 * handling, creating or clearing open items, dividing amounts, changing amount or factor) come in
 * as delegates given to the constructor, and the static AskByDialog methods show WinForms prompts
 * for such questions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.BookLib.Properties;
using BellaZo.MelnoFen.Lib;
using System.Windows.Forms;

namespace BellaZo.Base.BookLib
{
    using System.Windows.Forms;
    public sealed partial class BookingStructureManipulator
    {
        #region public methods

        /// <summary>
        /// Shows the percent calculation dialog with the rounded gross and clear amounts of the
        /// source and split accounts, and returns true only when the dialog closes with Yes. When a
        /// decision of this kind drives CompletePercent, true selects the clear amounts for both
        /// branches.
        /// </summary>
        public static bool AskByDialogUseClearPercentHandling(Form parent, IMainAccount source, IMainAccount split, PercentCalculation calculation)
        {
            Condition.ArgumentIsNotNull(parent, "parent");
            Condition.ArgumentIsNotNull(source, "source");
            Condition.ArgumentIsNotNull(split, "split");
            // The split account must have its Split flag set, because the dialog compares a source
            // account with its percentage counterpart.
            Condition.ArgumentIs(split, s => s.Split, "split", "");
            Condition.ArgumentIsNotNull(calculation, "calculation");

            FormDialogPercentCalculation dialog = new FormDialogPercentCalculation(source, calculation.SourceGrossRound, calculation.SourceClearRound, split, calculation.SplitGrossRound, calculation.SplitClearRound);
            return dialog.ShowDialog(parent) == DialogResult.Yes;
        }

        /// <summary>
        /// Validates that the side is Debit or Credit, then decides editability. By operator
        /// precedence this reads (!IsFixed &amp;&amp; Side == accountingSide) || Side == null. A
        /// leaf without a side is therefore always editable, even when it is fixed, and a leaf that
        /// has a side must be unfixed and on the requested side.
        /// </summary>
        public static bool CanEditAccount(Leaf leaf, AccountingSide accountingSide)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(accountingSide, s => s == AccountingSide.Debit || s == AccountingSide.Credit, "accountingSide", "");
            return !leaf.IsFixed && leaf.Side == accountingSide || leaf.Side == null;
        }

        /// <summary>
        /// Delegates to IsAccountingUnitEditable, which requires an account type, an account, an
        /// accounting unit and a root that is not limited to fixed-only completion.
        /// </summary>
        public static bool CanEditAccountingUnit(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            return IsAccountingUnitEditable(leaf);
        }

        public static bool CanEditAccountingUnitFactor(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            // The factor of a default unit is pinned to the unit's own factor (IsValid(Leaf)
            // rejects anything else), so only non-default units allow factor editing.
            if (leaf.AccountingUnit == null || leaf.AccountingUnit.IsDefault) return false;
            return IsAccountingUnitEditable(leaf);
        }

        public static bool CanEditAccountingUnitQuantity(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            // Quantity editing needs the same conditions as unit editing, plus a non-default unit;
            // with a default unit the quantity always follows the amount.
            return IsAccountingUnitEditable(leaf) && leaf.AccountingUnit != null && !leaf.AccountingUnit.IsDefault && leaf.Account != null;
        }

        public static bool CanEditAccountName(Leaf leaf, AccountingSide accountingSide)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(accountingSide, s => s == AccountingSide.Debit || s == AccountingSide.Credit, "accountingSide", "");
            // Only open-item leaves that already have an account on the requested side can be
            // renamed, and never while the root accepts fixed completion only.
            return (!leaf.Root.IsFixedOnlyCompletion && leaf.Side == accountingSide && leaf.AccountDegree == AccountDegree.OpenItem && leaf.Account != null);
        }

        public static bool CanEditAccountType(Leaf leaf, AccountingSide accountingSide)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(accountingSide, s => s == AccountingSide.Debit || s == AccountingSide.Credit, "accountingSide", "");
            // The account type can be set only while it is still empty, on a leaf whose side is
            // undecided or matches the requested side.
            return (!leaf.Root.IsFixedOnlyCompletion && (leaf.Side == null || leaf.Side == accountingSide) && leaf.AccountType == null);
        }

        public static bool CanEditAmount(Leaf leaf, AccountingSide accountingSide)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(accountingSide, s => s == AccountingSide.Debit || s == AccountingSide.Credit, "accountingSide", "");
            // Amounts are editable only once the leaf has an account and sits on the requested
            // side.
            return !leaf.Root.IsFixedOnlyCompletion && leaf.Side == accountingSide && leaf.Account != null;
        }

        public static bool CanEditTerms(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            // Payment terms belong to open-item accounts, so the leaf must be at open-item degree
            // and already carry an account.
            return (!leaf.Root.IsFixedOnlyCompletion && leaf.AccountDegree == AccountDegree.OpenItem && leaf.Account != null);
        }

        public static bool CanEditTermsStart(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            // Uses exactly the same conditions as CanEditTerms.
            return (!leaf.Root.IsFixedOnlyCompletion && leaf.AccountDegree == AccountDegree.OpenItem && leaf.Account != null);
        }

        public static bool CanEditText(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            // Text is editable on any leaf that is not fixed, whatever its side or account.
            return !leaf.IsFixed;
        }

        /// <summary>
        /// Adds one leaf for each other account type in the set of the leaf's type that no sibling
        /// covers yet, so the branch holds one leaf per level of the account hierarchy. Open-item
        /// types are skipped when ignoreOpenItems is true. Each new leaf copies side, accounting
        /// unit, factor and quantity from the given leaf. The leaf's AccountType must be set,
        /// because GetSet is called on it.
        /// </summary>
        public static BookingStructureManipulationResult CompleteLeafWithMissingSiblings(Leaf leaf, bool ignoreOpenItems)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            foreach (IAccountType accountType in leaf.AccountType.GetSet().Where(t => t != leaf.AccountType && (!(t is IOpenItemAccountType) || !ignoreOpenItems)))
            {
                // Internal account types whose accounts are all locked get no leaf, since nothing
                // could be booked on them.
                if (accountType is IInternalAccountType && accountType.OnlyLockedAccountsAvailable) continue;
                if (!leaf.HasSibling(accountType))
                {
                    Leaf newLeaf = new Leaf(leaf.Branch) { Side = leaf.Side, AccountType = accountType, AccountingUnit = leaf.AccountingUnit, Factor = leaf.Factor, Quantity = leaf.Quantity };
                    result.AddCreated(newLeaf);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a new root containing one branch, which takes the manipulator's IgnoreOpenItems
        /// setting, and one leaf for that branch carrying the default unit and its factor. The root
        /// is appended to roots, and only the root is reported as created. The unit must be a
        /// default unit, the same precondition the constructor enforces.
        /// </summary>
        public BookingStructureManipulationResult CreateEmptyRoot(List<Root> roots, IMandatoryClient mandatoryClient, IAccountingUnit defaultAccountingUnit)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");
            Condition.ArgumentIsNotNull(defaultAccountingUnit, "defaultAccountingUnit");
            Condition.ArgumentIs(defaultAccountingUnit, u => u.IsDefault, "defaultAccountingUnit");

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            Root newRoot = new Root(mandatoryClient, defaultAccountingUnit);
            Branch newBranch = new Branch(newRoot) { IgnoreOpenItems = _ignoreOpenItems };
            newRoot.Add(newBranch);
            Leaf newLeaf = new Leaf(newBranch);
            newLeaf.AccountingUnit = defaultAccountingUnit;
            newLeaf.Factor = defaultAccountingUnit.Factor;

            roots.Add(newRoot);
            result.AddCreated(newRoot);
            return result;
        }

        /// <summary>
        /// Removes only the leaf from its branch, with no structural follow-up or validation. The
        /// caller is responsible for keeping the structure consistent.
        /// </summary>
        public BookingStructureManipulationResult Delete(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            Remove(result, leaf);
            return result;
        }

        /// <summary>
        /// Deletes a leaf in the context of all roots and then revalidates the whole structure.
        /// </summary>
        public BookingStructureManipulationResult Delete(List<Root> roots, Leaf leaf)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.ArgumentIsNotNull(leaf, "leaf");
            // An empty last root is left in place and the call simply reports success. Removing it
            // would only make AssureSingleEmptyRoot recreate it.
            if (roots.Last() == leaf.Root && leaf.Root.IsEmpty)
            {
                return new BookingStructureManipulationResult() { Success = true };
            }

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            // A divided leaf is one of several leaves sharing a branch amount, so only that leaf
            // goes. Otherwise the whole branch is removed together with its linked source and
            // split branches, so no half of a percent pair is left behind.
            if (leaf.Divided)
            {
                Remove(result, leaf);
            }
            else
            {
                Root root = leaf.Root;

                if (leaf.Branch.Source != null)
                {
                    Remove(result, leaf.Branch.Source);
                }

                if (leaf.Branch.Split != null)
                {
                    Remove(result, leaf.Branch.Split);
                }

                Remove(result, leaf.Branch);

                // Once no remaining leaf has an accounting unit, each branch gets the root's
                // default unit back, with the branch's rounded amount as quantity. For example, a
                // branch with Round 120 gets quantity 120 at the default factor.
                if (root.GetLeaves().All(l => l.AccountingUnit == null))
                {
                    foreach (Branch branch in root.GetBranches())
                    {
                        result += SetAccountingUnitToBranch(branch, root.AccountingUnit, root.AccountingUnit.Factor, branch.Round);
                    }
                }
            }

            // Passing a null branch means Validate pins nothing up front and completes all
            // branches in list order.
            result += Validate(roots, null, _handling);
            return result;
        }

        /// <summary>
        /// Assigns an account, or clears it when null, on one side of a leaf. Text input is
        /// resolved to an account if needed, the account type is adopted if it is missing, and the
        /// work is dispatched by account degree. Missing rules are then queued, the edited branch
        /// is validated first, and the whole structure is post-checked.
        /// </summary>
        public BookingStructureManipulationResult EditAccount(List<Root> roots, Leaf leaf, AccountingSide accountingSide, IAccount account, string input, string openItemName, DateTime termsStart, Dictionary<IAccount, decimal> subtotals)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.IsValidOperationIf(IsValid(roots), "Die Datenstruktur der Buchungserfassung ist nicht valide.");
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(accountingSide, s => s == AccountingSide.Debit || s == AccountingSide.Credit, "accountingSide", "Die Buchungsseite ist nicht definiert.");
            Condition.ArgumentIs(leaf, l => CanEditAccount(leaf, accountingSide), "leaf", "");
            // The terms start must be a pure date, because it is passed on to newly created or
            // re-created open items as their TermsStart.
            Condition.ArgumentIs(termsStart, d => d.Date == d, "termsStart", "Der Standardanfang der Zahlungskonditionen enthät einen Zeitanteil");
            Condition.ArgumentIsNotNull(subtotals, "subtotals");

            // A non-null account must fit the leaf's account type and degree. These checks also
            // make the casts in the degree switch below valid.
            Condition.ArgumentIs(account, a => leaf.AccountType == null || a == null || a.Type == leaf.AccountType, "account", "Das Konto gehört nicht zur eingestellten Kontenart.");
            Condition.ArgumentIs(account, a => leaf.AccountDegree != AccountDegree.Double || a == null || a is IMainAccount, "account", "Das Konto gehört nicht zur eingestellten Hauptkontenstufe.");
            Condition.ArgumentIs(account, a => leaf.AccountDegree != AccountDegree.Internal || a == null || a is IInternalAccount, "account", "Das Konto gehört nicht zur eingestellten Nebenkontenstufe.");
            Condition.ArgumentIs(account, a => leaf.AccountDegree != AccountDegree.OpenItem || a == null || a is IOpenItemAccount, "account", "Das Konto gehört nicht zur eingestellten Postenkontenstufe.");
            // On a branch that has a Source (a percent line), a main account must be flagged
            // Split, since its amount is derived from the source as a percentage.
            Condition.ArgumentIs(account, a => leaf.AccountDegree != AccountDegree.Double || a == null ||  leaf.Branch.Source == null || ((IMainAccount)a).Split, "account", "Für Eingabezeilen, die Prozentbuchungen erwarten, sind nur Prozentsatzkonten erlaubt.");

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            // Clearing an account on a leaf that has no side yet changes nothing, so an empty
            // result is returned.
            if (account == null && leaf.Side == null)
            {
                return result;
            }

            // Resolves free text for non-open-item leaves. Inputs of at least three trimmed
            // characters are matched against the possible accounts: first by number prefix, then
            // by number substring, then by name substring. For example, "120" picks an account
            // numbered 1200 before one numbered 3120.
            if (leaf.AccountDegree != AccountDegree.OpenItem && account == null && !string.IsNullOrWhiteSpace(input))
            {
                if (input.Trim().Length >= 3)
                {
                    List<IAccount> accounts = GetPossibleAccounts(leaf);
                    account = accounts.FirstOrDefault(a => a.Number.StartsWith(input)) ?? accounts.FirstOrDefault(a => a.Number.Contains(input)) ?? accounts.FirstOrDefault(a => a.Name.Contains(input));
                }
                // Input that could not be resolved, including anything shorter than three
                // characters, fails without changing the leaf.
                if (account == null)
                {
                    result.Success = false;
                    return result;
                }
            }
            // A leaf without a type adopts the type of the chosen account. SetAccountType also
            // sets the degree and side and may add sibling leaves, so the switch below sees the
            // updated degree.
            if (leaf.AccountType == null && account != null)
            {
                result += SetAccountType(leaf, accountingSide, account.Type);
            }
            if (leaf.AccountDegree.HasValue)
            {

                switch (leaf.AccountDegree.Value)
                {
                    case AccountDegree.Double:
                        // Main accounts can trigger percent splits, division across roots and
                        // re-checks of open items. The _decideSwitchToMultiple callback is passed
                        // here in the role of the divide-amount decision.
                        result += ProcessMainAccount(roots, leaf, (IMainAccount)account, _handling, _decidePercentHandling, _decideSwitchToMultiple, termsStart, subtotals);
                        break;
                    case AccountDegree.Internal:
                        // Internal accounts need no amount logic. Assigning null may merge the
                        // leaf with an incomplete sibling.
                        result += ProcessInternalAccount(leaf, (IInternalAccount)account);
                        break;
                    case AccountDegree.OpenItem:
                        // Open items may be cleared against their subtotal, created from the
                        // input, or merged when left empty.
                        result += ProcessOpenItem(leaf, (IOpenItemAccount)account, input, _decideCreateOpenItem, openItemName, termsStart, subtotals);
                        break;
                }
            }
            if (leaf.Account != null)
            {
                // Queues branch and split rules that link the new account with its siblings; they
                // are returned as unsaved objects.
                result += CreateMissingRules(leaf);
            }

            // Validating with the edited branch pinned first lets CompleteSource treat that branch
            // as the fixed side of a percent pair.
            result += Validate(roots, leaf.Branch, _handling);
            PostValidate(roots, result);
            return result;
        }

        /// <summary>
        /// Changes the accounting unit of a leaf. A null unit fails without any change. Otherwise
        /// the unit is set and factors and quantities are made consistent again before validation.
        /// </summary>
        public BookingStructureManipulationResult EditAccountingUnit(List<Root> roots, Leaf leaf, IAccountingUnit accountingUnit)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.IsValidOperationIf(IsValid(roots), "Die Datenstruktur der Buchungserfassung ist nicht valide.");
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditAccountingUnit(leaf));

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            if (accountingUnit == null)
            {
                result.Success = false;
                return result;
            }

            if (leaf.AccountingUnit != accountingUnit)
            {
                // A divided leaf owns its own quantity, so only it takes the new unit and factor,
                // and its non-divided siblings lose their unit. Leaves of a divided branch must
                // not otherwise carry units (see IsValid(Branch)).
                if (leaf.Divided)
                {
                    leaf.AccountingUnit = accountingUnit;
                    result += CompleteFactor(leaf, accountingUnit.Factor);
                    foreach (Leaf s in leaf.GetSiblings().Where(s => !s.Divided))
                    {
                        s.AccountingUnit = null;
                        result.AddUpdated(s);
                    }
                }
                else
                {
                    // For an undivided branch all sibling leaves share one unit, so each one takes
                    // the new unit.
                    foreach (Leaf s in leaf.GetSiblings())
                    {
                        s.AccountingUnit = accountingUnit;
                        result += CompleteFactor(leaf, accountingUnit.Factor);
                        result.AddUpdated(s);
                    }
                }
                // Recomputes each factor as amount / quantity so that the exact ratio checked by
                // IsValid(Leaf) still holds.
                result += UpdateFactor(leaf.Branch);
                result.AddUpdated(leaf);
            }

            result += Validate(roots, leaf.Branch, _handling);
            return result;
        }

        /// <summary>
        /// Parses a factor entered as text and hands it to the decimal overload.
        /// </summary>
        public BookingStructureManipulationResult EditAccountingUnitFactor(List<Root> roots, Leaf leaf, string input)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.IsValidOperationIf(IsValid(roots), "Die Datenstruktur der Buchungserfassung ist nicht valide.");
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditAccountingUnitFactor(leaf));
            Condition.ArgumentIsNotNull(input, "input");
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            // The "*" input restores the standard factor of the leaf's accounting unit.
            if (input == "*") // reset to default factor
            {
                result += EditAccountingUnitFactor(roots, leaf, leaf.AccountingUnit.Factor);
            }
            else
            {
                // Keeps only the leading digits, dots and commas before parsing with the current
                // culture. For example, "1,25 kg" becomes "1,25", while "abc" becomes an empty
                // string, which fails to parse and sets Success to false.
                input = new string(input.Trim().TakeWhile(c => "0123456789.,".Contains(c)).ToArray());
                decimal factor;
                if (decimal.TryParse(input, out factor))
                {
                    result += EditAccountingUnitFactor(roots, leaf, factor);
                }
                else
                {
                    result.Success = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets a new factor and recomputes the amount from the existing quantity. Percent handling
        /// is always Clear here, so the user is not asked about gross or net handling while editing
        /// a factor.
        /// </summary>
        public BookingStructureManipulationResult EditAccountingUnitFactor(List<Root> roots, Leaf leaf, decimal factor)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.IsValidOperationIf(IsValid(roots), "Die Datenstruktur der Buchungserfassung ist nicht valide.");
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditAccountingUnitFactor(leaf));
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            // A factor equal to the stored one, or to the stored one rounded to four places,
            // counts as unchanged. For example, a stored 1.23456 and an input of 1.2346 leave the
            // leaf untouched.
            if (leaf.Factor == factor || Math.Round(leaf.Factor, 4) == factor)
            {
                return result;
            }
            else
            {
                leaf.Factor = factor;
                // An undivided leaf shares its factor with the non-divided siblings, while a
                // divided leaf keeps its own factor.
                if (!leaf.Divided)
                {
                    foreach (Leaf s in leaf.GetSiblings().Where(s => !s.Divided))
                    {
                        s.Factor = factor;
                    }
                }

                // The new amount is quantity times factor; for example, 10 × 2.5 gives 25, which
                // then goes through the normal amount processing.
                decimal amount = leaf.Quantity * factor;
                result += ProcessAmount(leaf, amount, PercentHandling.Clear);
                result += Validate(roots, leaf.Branch, PercentHandling.Clear);
            }

            return result;
        }

        /// <summary>
        /// Parses a quantity with the leaf's accounting unit and hands it to the decimal overload.
        /// Unparsable input sets Success to false.
        /// </summary>
        public BookingStructureManipulationResult EditAccountingUnitQuantity(List<Root> roots, Leaf leaf, string input)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.IsValidOperationIf(IsValid(roots), "Die Datenstruktur der Buchungserfassung ist nicht valide.");
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditAccountingUnitQuantity(leaf));
            Condition.ArgumentIsNotNull(input, "input");

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            decimal quantity;
            if (leaf.AccountingUnit.TryParse(input, true, out quantity))
            {
                result += EditAccountingUnitQuantity(roots, leaf, quantity);
            }
            else
            {
                result.Success = false;
            }
            return result;
        }

        public BookingStructureManipulationResult EditAccountingUnitQuantity(List<Root> roots, Leaf leaf, decimal quantity)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.IsValidOperationIf(IsValid(roots), "Die Datenstruktur der Buchungserfassung ist nicht valide.");
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditAccountingUnitQuantity(leaf));
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            // The quantity is rounded by the leaf's unit and the resulting amount by the root's
            // unit. For example, quantity 3 at factor 1.5 gives an amount of 4.5.
            quantity = leaf.AccountingUnit.Round(quantity);
            decimal newAmount = leaf.Root.AccountingUnit.Round(quantity * leaf.Factor);

            result += UpdateQuantity(leaf, quantity);
            // If the amount does not change, only the quantities and factors are brought back in
            // line.
            if (newAmount == leaf.Amount)
            {
                result += UpdateFactor(leaf.Branch);
                result += Validate(roots, leaf.Branch, PercentHandling.Clear);
                return result;
            }
            else if (quantity == decimal.Zero || leaf.Amount == decimal.Zero || leaf.AccountingUnit.IsDefault)
            {
                result += ProcessAmount(leaf, newAmount, PercentHandling.Clear);
            }
            else if (leaf.Amount == decimal.MinusOne * quantity)
            {
                result += ProcessAmount(leaf, newAmount, PercentHandling.Clear);
            }
            else
            {
                // Otherwise the delegate decides between three outcomes: change the amount at the
                // current factor, keep the amount and derive the factor as amount / quantity, or
                // discard the input.
                ChangeAmountOnQuantityDialogResult dialogResult = _decideChangeAmountOrFactor(leaf, quantity, newAmount);
                switch (dialogResult)
                {
                    case ChangeAmountOnQuantityDialogResult.ChangeAmount:
                        result += ProcessAmount(leaf, newAmount, PercentHandling.Clear);
                        break;
                    case ChangeAmountOnQuantityDialogResult.ChangeFactor:
                        result += CompleteFactor(leaf, leaf.Amount / quantity);
                        break;
                    case ChangeAmountOnQuantityDialogResult.DiscardInput:
                        result.DiscardResultByUser = true;
                        break;
                }
            }

            // When the user discards the input, the result is returned without validation.
            // Quantity changes already applied by UpdateQuantity stay on the leaf.
            if (!result.DiscardResultByUser)
            {
                result += Validate(roots, leaf.Branch, PercentHandling.Clear);
                PostValidate(roots, result);
            }

            return result;
        }

        /// <summary>
        /// Renames an open-item account by queuing an AccountData record that uses the new name,
        /// category Asset and SubtotalCondition.Normal. The account object and the leaf are not
        /// changed here, and an unchanged name produces an empty result.
        /// </summary>
        public BookingStructureManipulationResult EditAccountName(Leaf leaf, string name)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditAccountName(leaf, leaf.Side.GetValueOrDefault()), "leaf");
            Condition.ArgumentIsNotNull(name, "name");

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            IOpenItemAccount account = (IOpenItemAccount)leaf.Account;
            if (name != account.Name)
            {
                AccountData accountData = new AccountData(account, account.Number, name, account.Description, account.TermsStart, AccountCategory.Asset, SubtotalCondition.Normal, account.IsLocked, true, true);
                result.UnsavedObjects.Add(accountData);
            }

            return result;
        }

        /// <summary>
        /// Sets the account type of a leaf on the given side. Unlike the other editors, this method
        /// does not require IsValid(roots) beforehand.
        /// </summary>
        public BookingStructureManipulationResult EditAccountType(List<Root> roots, Leaf leaf, AccountingSide accountingSide, IAccountType accountType, string input)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(accountingSide, s => s == AccountingSide.Debit || s == AccountingSide.Credit, "accountingSide", "");
            Condition.IsValidOperationIf(CanEditAccountType(leaf, accountingSide), string.Empty);

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            // A null type with non-blank input means the text did not resolve, so the call fails.
            // A null type with blank input is a no-op.
            if (accountType == null && !string.IsNullOrWhiteSpace(input))
            {
                result.Success = false;
                return result;
            }
            else if (accountType == null)
            {
                return result;
            }

            result += SetAccountType(leaf, accountingSide, accountType);
            result += Validate(roots, leaf.Branch, _handling);
            PostValidate(roots, result);
            return result;
        }

        /// <summary>
        /// Applies a numeric amount through ProcessAmount using the configured percent handling,
        /// then validates and post-checks.
        /// </summary>
        public BookingStructureManipulationResult EditAmount(List<Root> roots, Leaf leaf, decimal amount)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.IsValidOperationIf(IsValid(roots), "Die Datenstruktur der Buchungserfassung ist nicht valide.");
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditAmount(leaf, leaf.Side.GetValueOrDefault()));

            BookingStructureManipulationResult result = ProcessAmount(leaf, amount, _handling);
            result += Validate(roots, leaf.Branch, _handling);
            PostValidate(roots, result);
            return result;
        }

        /// <summary>
        /// Parses amount text with the root's accounting unit. The parser also receives the
        /// branch's rounded amount and the leaf's current amount.
        /// </summary>
        public BookingStructureManipulationResult EditAmount(List<Root> roots, Leaf leaf, string input)
        {
            Condition.ArgumentIsNotNull(roots, "roots");
            Condition.IsValidOperationIf(IsValid(roots), "Die Datenstruktur der Buchungserfassung ist nicht valide.");
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditAmount(leaf, leaf.Side.GetValueOrDefault()));


            decimal amount;
            // A leading "~" snaps the amount to a whole quantity step: quantity = round(amount /
            // factor) and amount = round(quantity × factor). For example, with a unit that rounds
            // to whole units, factor 3 and "~10" give quantity 3 and amount 9.
            if (input.StartsWith("~"))
            {
                input = input.TrimStart('~');
                BookingStructureManipulationResult result = new BookingStructureManipulationResult();
                if (leaf.Root.AccountingUnit.TryParse(input, true, leaf.Branch.Round, leaf.Amount, out amount))
                {
                    IAccountingUnit accountingUnit = leaf.AccountingUnit ?? leaf.Branch.Root.AccountingUnit;
                    if (accountingUnit != null)
                    {
                        // A zero factor is treated as 1, which avoids division by zero and makes
                        // quantity equal to amount.
                        decimal factor = leaf.Factor == decimal.Zero ? decimal.One : leaf.Factor;
                        decimal quantity = accountingUnit.Round(amount / factor);
                        amount = leaf.Root.AccountingUnit.Round(quantity * factor);
                        result += UpdateQuantity(leaf, accountingUnit.Round(amount / factor));
                        // Snapped amounts always use Clear percent handling, like the factor and
                        // quantity editors.
                        result += ProcessAmount(leaf, amount, PercentHandling.Clear);
                        result += Validate(roots, leaf.Branch, PercentHandling.Clear);
                        PostValidate(roots, result);
                    }
                }
                else
                {
                    result.Success = false;
                }
                return result;
            }
            else if (leaf.Root.AccountingUnit.TryParse(input, true, leaf.Branch.Round, leaf.Amount, out amount))
            {
                // Without "~", a parsed amount goes through the numeric overload, which applies
                // the configured percent handling.
                return EditAmount(roots, leaf, amount);
            }
            else
            {
                return new BookingStructureManipulationResult() { Success = false };
            }
        }

        /// <summary>
        /// Parses a terms-of-payment string for the leaf's open-item account. New terms are added
        /// to the account and queued as unsaved, and terms that no longer appear are removed from
        /// the account and listed as obsolete. An invalid string sets Success to false and changes
        /// nothing.
        /// </summary>
        public BookingStructureManipulationResult EditTerms(Leaf leaf, string input)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditTerms(leaf));
            Condition.ArgumentIsNotNull(input, "input");
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            if (TermOfPaymentParser.IsValidTermString(input))
            {
                IOpenItemAccount account = (IOpenItemAccount)leaf.Account;
                TermOfPaymentParser parser = new TermOfPaymentParser(account, input);
                foreach (TermOfPayment term in parser.GetUnsavedTerms())
                {
                    account.Add(term);
                    result.UnsavedObjects.Add(term);
                }
                foreach (TermOfPayment term in parser.GetObsoleteTerms())
                {
                    account.Remove(term);
                    result.ObsoleteObjects.Add(term);
                }
            }
            else
            {
                result.Success = false;
            }
            return result;
        }

        /// <summary>
        /// Parses a new terms start date. A changed date is queued as an AccountData record that
        /// keeps the account's category. The leaf is reported as updated even when parsing fails or
        /// the date is unchanged.
        /// </summary>
        public BookingStructureManipulationResult EditTermsStart(Leaf leaf, string input)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditTermsStart(leaf));
            Condition.ArgumentIsNotNull(input, "input");
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            IOpenItemAccount account = (IOpenItemAccount)leaf.Account;
            if (Util.TryParse(input, out DateTime termsStart))
            {
                if (termsStart != account.TermsStart)
                {
                    AccountData data = new AccountData(account, account.Number, account.Name, account.Description, termsStart, account.Category, SubtotalCondition.Normal, account.IsLocked, true, true);
                    result.UnsavedObjects.Add(data);
                }
            }
            else
            {
                result.Success = false;
            }
            result.AddUpdated(leaf);
            return result;
        }

        /// <summary>
        /// Replaces the leaf text and reports the leaf only when the text actually changed.
        /// </summary>
        public BookingStructureManipulationResult EditText(Leaf leaf, string input)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.IsValidOperationIf(CanEditText(leaf));
            Condition.ArgumentIsNotNull(input, "input");

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            if (leaf.Text != input)
            {
                leaf.Text = input;
                result.AddUpdated(leaf);
            }

            return result;
        }

        /// <summary>
        /// Determines which side of the root carries several lines, and so holds the accounting
        /// unit, quantities and divided leaves. The opposite side is limited to one unit-free line.
        /// Returns null when neither side qualifies.
        /// </summary>
        public static AccountingSide? GetDivisionSide(Root root)
        {
            // Counts branches that have an account and are not percent lines (no Source). More
            // than one such branch on a side makes it the division side, with debit checked first.
            int debits = root.GetBranchesDebit().Count(b => b.Account != null && b.Source == null);
            int credits = root.GetBranchesCredit().Count(b => b.Account != null && b.Source == null);
            if (debits > 1)
            {
                return AccountingSide.Debit;
            }
            else if (credits > 1)
            {
                return AccountingSide.Credit;
            }
            else if (root.GetBranchesDebit().Any(b => b.GetLeaves().Any(l => l.Divided)))
            {
                return AccountingSide.Debit;
            }
            else if (root.GetBranchesCredit().Any(b => b.GetLeaves().Any(l => l.Divided)))
            {
                return AccountingSide.Credit;
            }

            // As a last resort, non-optional branches are counted per side. Despite the names,
            // creditSingles holds the debit branches and debitSingles the credit branches, and the
            // returns below follow the lists' contents.
            List<Branch> creditSingles = root.GetBranches().Where(b => b.Side == AccountingSide.Debit && !IsOptionalEqualization(b)).ToList();
            List<Branch> debitSingles = root.GetBranches().Where(b => b.Side == AccountingSide.Credit && !IsOptionalEqualization(b)).ToList();

            if (creditSingles.AreMultiple() && !debitSingles.AreMultiple())
            {
                return AccountingSide.Debit;
            }
            else if (!creditSingles.AreMultiple() && debitSingles.AreMultiple())
            {
                return AccountingSide.Credit;
            }
            else if (creditSingles.AreMultiple() && debitSingles.AreMultiple())
            {
                // When both sides have several lines, the side of the first leaf that has a unit
                // decides. First throws if no leaf has a unit.
                return root.GetLeaves().First(l => l.AccountingUnit != null).Side;
            }
            return null;
        }

        /// <summary>
        /// Lists the types the leaf may take, taking the dynamic rules into account, drops
        /// open-item types when ignoreOpenItems is true, and orders the rest by number.
        /// </summary>
        public static IEnumerable<IAccountType> GetPossibleAccountTypes(Leaf leaf, bool ignoreOpenItems, Rule[] dynamicBranchRules)
        {
            return leaf.GetPossibleAccountTypes(dynamicBranchRules).Where(t => !(t is IOpenItemAccountType) || !ignoreOpenItems).OrderByNumber();
        }

        public static bool IsOptionalEqualization(Leaf leaf)
        {
            return IsOptionalEqualization(leaf.Branch);
        }

        /// <summary>
        /// True only if every root passes the root check. An empty list counts as valid.
        /// </summary>
        public static bool IsValid(List<Root> roots)
        {
            return roots.All(IsValid);
        }

        /// <summary>
        /// Checks the structural rules of one root: a root without branches is invalid, and a
        /// single branch must not have a side yet.
        /// </summary>
        public static bool IsValid(Root root)
        {
            if (root.GetBranches().None()) return false;

            if (root.GetBranches().IsSingle())
            {
                if (root.GetBranches().Single().Side != null) return false;
            }
            else
            {
                // A root with several branches needs at least one debit branch and at least one
                // credit branch.
                if (root.GetBranches().None(b => b.Side == AccountingSide.Debit)) return false;
                if (root.GetBranches().None(b => b.Side == AccountingSide.Credit)) return false;
            }

            // If both sides have several non-optional branches, only the exact double-split layout
            // checked by IsValidDoubleSplit is allowed.
            if (root.GetBranchesDebit().Where(b => !IsOptionalEqualization(b)).AreMultiple())
            {
                if (root.GetBranchesCredit().Where(b => !IsOptionalEqualization(b)).AreMultiple())
                {
                    if (!IsValidDoubleSplit(root)) return false;
                }
            }

            AccountingSide? accountingUnitDivisionSide = GetDivisionSide(root);
            if (accountingUnitDivisionSide != null)
            {
                // Leaves on the side opposite the division side must be completely free of unit,
                // factor and quantity.
                if (root.GetLeaves().Where(l => l.Side != accountingUnitDivisionSide).Any(l => l.AccountingUnit != null || l.Factor != decimal.Zero || l.Quantity != decimal.Zero))
                {
                    return false;
                }
            }

            return root.GetBranches().All(IsValid);
        }

        /// <summary>
        /// Turns a divided leaf into a branch of its own. The part of the branch amount beyond this
        /// leaf moves into a new branch inserted after it (and after its split, if any). The leaf's
        /// branch keeps exactly the leaf's amount, and the other leaves are moved or divided so
        /// that each branch again adds up per account type. The leaf must be divided, and the root
        /// must be valid afterwards.
        /// </summary>
        public static BookingStructureManipulationResult PullDivisionFromLeavesToBranches(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(leaf, l => l.Divided, "leaf", "");
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            Branch branch = leaf.Branch;
            Root root = branch.Root;
            // The minuend is what the original branch keeps beyond this leaf. For example, branch
            // Round 100 and leaf amount 60 give a minuend of 40.
            decimal minuend = leaf.Branch.Round - leaf.Amount;
            bool io = branch.IgnoreOpenItems;
            Branch newBranch = new Branch(root) { Side = branch.Side, Raw = minuend, Round = root.AccountingUnit.Round(minuend), IgnoreOpenItems = io };
            root.InsertAfter(branch.Split ?? branch, newBranch);


            Branch contraSplitBranch = null;
            if (branch.Split != null)
            {
                // A percent split gets a matching split branch for the new part, in proportion to
                // the original. For example, split Raw 19, branch Raw 100 and minuend 40 give 7.6.
                // A zero branch Raw yields 0 instead of a division by zero.
                decimal contraSplitMinuend = branch.Raw == decimal.Zero ? decimal.Zero : branch.Split.Raw * minuend / branch.Raw;
                Leaf splitLeaf = branch.Split.GetLeaves().Single(l => l.AccountDegree == AccountDegree.Double);
                contraSplitBranch = new Branch(root) { Side = branch.Side, Raw = contraSplitMinuend, Round = root.AccountingUnit.Round(contraSplitMinuend), IgnoreOpenItems = io };
                newBranch.Split = contraSplitBranch;
                contraSplitBranch.Source = newBranch;
                Leaf contraSplitLeaf = new Leaf(contraSplitBranch) { AccountDegree = splitLeaf.AccountDegree, AccountType = splitLeaf.AccountType, Account = splitLeaf.Account, Amount = contraSplitBranch.Round, AccountingUnit = splitLeaf.AccountingUnit, Factor = splitLeaf.Factor, Quantity = splitLeaf.AccountingUnit != null && splitLeaf.Factor != decimal.Zero ? splitLeaf.AccountingUnit.Round(contraSplitBranch.Round / splitLeaf.Factor) : decimal.Zero };
                // The original split branch is reduced by the amount that moved to the new split
                // branch, so the two split parts still add up to the old split total.
                result += SetAmountQuantityAndFactor(branch.Split, branch.Split.Raw - contraSplitLeaf.Amount, branch.Split.Round - contraSplitLeaf.Amount);
                root.InsertAfter(newBranch, contraSplitBranch);
            }
            // The original branch shrinks to Raw minus the minuend, which leaves it with the
            // amount of the divided leaf.
            result += SetAmountQuantityAndFactor(branch, branch.Raw - minuend, root.AccountingUnit.Round(branch.Raw - minuend));
            result.AddCreated(newBranch);
            if (contraSplitBranch != null) result.AddCreated(contraSplitBranch);

            // Leaves are handled in reverse order and re-inserted at index 0 of the new branch, so
            // that moved leaves keep their original relative order.
            List<Leaf> aff = branch.GetLeaves().Reverse().ToList();
            List<IAccountType> dividedAccountTypes = aff.Where(l => l.Divided).Select(l => l.AccountType).Distinct().ToList();
            foreach (Leaf divLeaf in aff)
            {
                IAccountType accountType = divLeaf.AccountType;
                // Types without any divided leaf get a copy in the new branch carrying the full
                // new amount. Its quantity is recomputed from the factor when the copied quantity
                // no longer fits the amount.
                if (!dividedAccountTypes.Contains(accountType))
                {
                    Leaf newLeaf = new Leaf(newBranch) { AccountType = divLeaf.AccountType, Account = divLeaf.Account, AccountingUnit = divLeaf.AccountingUnit, Amount = newBranch.Round, Factor = divLeaf.Factor, Quantity = divLeaf.Quantity };
                    if (newLeaf.AccountingUnit != null && newLeaf.Quantity != newLeaf.Amount / newLeaf.Factor)
                    {
                        newLeaf.Quantity = newBranch.Round / divLeaf.Factor;
                    }
                    result.AddCreated(newLeaf);
                }

                // Other leaves of the divided leaf's own type move entirely to the new branch, and
                // the given leaf stays behind.
                if (accountType == leaf.AccountType)
                {
                    if (divLeaf != leaf)
                    {
                        divLeaf.Branch.Remove(divLeaf);
                        divLeaf.Branch = newBranch;
                        divLeaf.Branch.Insert(0, divLeaf);
                        result.AddMoved(divLeaf);
                    }
                }
                else
                {
                    // For other divided types, dif is what the new branch still lacks for that
                    // type. A leaf that fits into dif, or whose sign differs, moves as a whole.
                    // Otherwise it is split: with dif 30 and a leaf of 50, a new leaf of 30 goes
                    // to the new branch and the old leaf keeps 20.
                    decimal sum = newBranch.GetLeaves().Where(l => l.AccountType == accountType).Sum(l => l.Amount);
                    decimal dif = newBranch.Round - sum;
                    if (dif != decimal.Zero)
                    {
                        if (Math.Sign(dif) != Math.Sign(divLeaf.Amount) || (Math.Sign(dif - divLeaf.Amount) + Math.Sign(dif) != 0))
                        {
                            divLeaf.Branch.Remove(divLeaf);
                            divLeaf.Branch = newBranch;
                            divLeaf.Branch.Insert(0, divLeaf);
                            result.AddMoved(divLeaf);
                        }
                        else
                        {
                            Leaf newLeaf = new Leaf(newBranch) { AccountType = divLeaf.AccountType, Account = divLeaf.Account, AccountingUnit = divLeaf.AccountingUnit, Factor = divLeaf.Factor, Quantity = divLeaf.Quantity };
                            SetAmountQuantityAndFactor(newLeaf, dif);
                            result.AddCreated(newLeaf);
                            SetAmountQuantityAndFactor(divLeaf, divLeaf.Amount - dif);
                            result.AddUpdated(divLeaf);
                        }
                    }
                }
            }
            // A branch that is no longer divided gets the unit, factor and quantity of its only
            // leaf with a unit. Single requires exactly one such leaf.
            if (!branch.IsDevided)
            {
                result += SetAccountingUnitToBranch(branch.GetLeaves().Single(l => l.AccountingUnit != null));
            }
            if (!newBranch.IsDevided)
            {
                result += SetAccountingUnitToBranch(newBranch.GetLeaves().Single(l => l.AccountingUnit != null));
            }
            result.AddUpdated(leaf);

            Condition.IsTrue(IsValid(root));
            return result;
        }

        /// <summary>
        /// Strips unit, factor and quantity from every leaf of the branch. The changes are not
        /// reported, so callers must report them themselves.
        /// </summary>
        public static void SetAccountingUnitNull(Branch branch)
        {
            foreach (Leaf leaf in branch.GetLeaves())
            {
                leaf.AccountingUnit = null;
                leaf.Factor = decimal.Zero;
                leaf.Quantity = decimal.Zero;
            }
        }

        /// <summary>
        /// Clears the unit from the non-divided leaves of a divided branch, as IsValid(Branch)
        /// requires. Leaves that already have no unit and the same quantity as the given leaf are
        /// left alone and not reported.
        /// </summary>
        public static BookingStructureManipulationResult SetAccountingUnitNullNotDivided(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(leaf, l => l.Branch.IsDevided, "leaf", "");

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            foreach (Leaf l in leaf.Branch.GetLeaves().Where(l => !l.Divided))
            {
                if (l.AccountingUnit != null || l.Quantity != leaf.Quantity)
                {
                    l.AccountingUnit = null;
                    l.Factor = decimal.Zero;
                    l.Quantity = decimal.Zero;
                    result.AddUpdated(l);
                }
            }

            return result;
        }

        /// <summary>
        /// Spreads the leaf's unit, factor and quantity over its whole branch. This is valid only
        /// for an undivided branch, where all leaves share these values.
        /// </summary>
        public static BookingStructureManipulationResult SetAccountingUnitToBranch(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(leaf, l => !l.Branch.IsDevided, "leaf", "");
            return SetAccountingUnitToBranch(leaf.Branch, leaf.AccountingUnit, leaf.Factor, leaf.Quantity);
        }

        /// <summary>
        /// Sets unit, factor and quantity on every leaf of the branch, and reports only the leaves
        /// whose values actually differed.
        /// </summary>
        public static BookingStructureManipulationResult SetAccountingUnitToBranch(Branch branch, IAccountingUnit accountingUnit, decimal factor, decimal quantity)
        {
            Condition.ArgumentIsNotNull(branch, "branch");

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            foreach (Leaf leaf in branch.GetLeaves())
            {
                if (leaf.AccountingUnit != accountingUnit || leaf.Factor != factor || leaf.Quantity != quantity)
                {
                    leaf.AccountingUnit = accountingUnit;
                    leaf.Quantity = quantity;
                    leaf.Factor = factor;
                    result.AddUpdated(leaf);
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the amounts of the non-divided leaves to the rounded value, then stores both the
        /// unrounded Raw (used in percent calculations) and the rounded Round on the branch.
        /// Divided leaves keep their own amounts.
        /// </summary>
        public static BookingStructureManipulationResult SetAmountQuantityAndFactor(Branch branch, decimal raw, decimal round)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            result += SetAmountQuantityAndFactorNotDividedLeaves(branch, round);
            branch.Raw = raw;
            branch.Round = round;
            result.AddUpdated(branch);
            return result;
        }

        /// <summary>
        /// Sets a leaf amount, rounded by the root's unit, and keeps factor × quantity consistent.
        /// For a non-default unit the quantity stays and the factor is derived: quantity 4 at
        /// factor 2.5 with a new amount of 12 gives factor 3. A default or divided unit recomputes
        /// the quantity from the factor instead.
        /// </summary>
        public static BookingStructureManipulationResult SetAmountQuantityAndFactor(Leaf leaf, decimal amount)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            bool isDivided = leaf.Divided;
            leaf.Amount = leaf.Root.AccountingUnit.Round(amount);
            result.AddUpdated(leaf);

            if (leaf.AccountingUnit != null)
            {
                if (leaf.Factor != decimal.Zero)
                {
                    // Default units and divided leaves derive the quantity from the amount, so
                    // their factor stays put. The non-short-circuit | still evaluates both
                    // operands.
                    if (leaf.AccountingUnit.IsDefault | isDivided)
                    {
                        leaf.Quantity = leaf.AccountingUnit.Round(leaf.Amount / leaf.Factor);
                    }
                    // A zero quantity is also derived from the amount, so that the factor computed
                    // below has a divisor.
                    if (leaf.Quantity == decimal.Zero)
                    {
                        leaf.Quantity = leaf.AccountingUnit.Round(leaf.Amount / leaf.Factor);
                    }

                    if (leaf.Quantity != decimal.Zero)
                    {
                        // The factor is stored as the exact amount / quantity, matching the strict
                        // equality checked in IsValid(Leaf).
                        leaf.Factor = leaf.Amount / leaf.Quantity;
                        return result;
                    }
                }
                else
                {
                    // With no factor yet, a known quantity yields one, and a default unit always
                    // falls back to its own factor.
                    if (leaf.Quantity != decimal.Zero)
                    {
                        leaf.Factor = leaf.Amount / leaf.Quantity;
                    }
                    if (leaf.AccountingUnit.IsDefault)
                    {
                        leaf.Factor = leaf.AccountingUnit.Factor;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rescales each group of divided leaves with the same account type so that the group adds
        /// up to the branch's rounded amount. Allocation is proportional, and the last leaf
        /// receives the remainder so the total is exact. For example, Round 100 and leaves of 30
        /// and 30 become 50 and 50. The branch must have no split.
        /// </summary>
        public static BookingStructureManipulationResult SetAmountQuantityAndFactorDividedLeaves(Branch branch)
        {
            Condition.IsValidOperationIf(branch.Split.IsNull());
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            foreach (var grouped in branch.GetLeaves().Where(l => l.Divided).GroupBy(l => l.AccountType).ToList())
            {
                decimal sum = branch.Round;
                decimal total = grouped.Sum(l => l.Amount);
                foreach (Leaf leaf in grouped)
                {
                    decimal amount = leaf == grouped.Last() ? sum : branch.Round * leaf.Amount / total;
                    result += SetAmountQuantityAndFactor(leaf, amount);
                    sum -= amount;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the amount, quantity and factor of all none-Divided Leaves
        /// </summary>
        /// <param name="round">Used for setting amount</param>
        public static BookingStructureManipulationResult SetAmountQuantityAndFactorNotDividedLeaves(Branch branch, decimal round)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            // The leaves are copied to a list first, so updating them cannot disturb the
            // enumeration.
            foreach (Leaf leaf in branch.GetLeaves().Where(l => !l.Divided).ToList())
            {
                result += SetAmountQuantityAndFactor(leaf, round);
            }
            return result;
        }

        /// <summary>
        /// Runs completion over the whole structure. The given branch, if any, is completed first
        /// and pinned. Then the first unpinned branch across all roots is picked repeatedly and
        /// passed to Pin; when Pin returns true, that branch is completed and added to pinned. The
        /// branch list is queried again after each step because completion can add or remove
        /// branches. The order matters: CompleteSource uses pinned to decide whether a split
        /// follows its source or the reverse.
        /// </summary>
        public BookingStructureManipulationResult Validate(List<Root> roots, Branch branch, PercentHandling percentHandling)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            List<Branch> pinned = new List<Branch>();
            if (branch != null)
            {
                pinned.Add(branch);
                result += Complete(branch, pinned, _ignoreOpenItems, percentHandling, _decidePercentHandling);
            }
            Branch current = roots.SelectMany(r => r.GetBranches()).Except(pinned).FirstOrDefault();
            while (current != null)
            {
                if (Pin(current, pinned))
                {
                    result += Complete(current, pinned, _ignoreOpenItems, percentHandling, _decidePercentHandling);
                    pinned.Add(current);
                }
                current = roots.SelectMany(r => r.GetBranches()).Except(pinned).FirstOrDefault();
            }

            // After completion, ensures an empty root exists and removes roots that are zero on
            // both sides.
            result += AssureSingleEmptyRoot(roots, _mandatoryClient, _defaultAccountingUnit);
            return result;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Creates an empty root when none exists, then removes every root whose debit and credit
        /// sides each consist of a single blank zero leaf.
        /// </summary>
        private BookingStructureManipulationResult AssureSingleEmptyRoot(List<Root> roots, IMandatoryClient mandatoryClient, IAccountingUnit defaultAccountingUnit)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            Root[] emptyRoots = roots.Where(r => r.IsEmpty).ToArray();
            if (emptyRoots.None())
            {
                result += CreateEmptyRoot(roots, mandatoryClient, defaultAccountingUnit);
            }

            foreach (Root zeroRoot in roots.Where(IsZero).ToList())
            {
                Remove(result, roots, zeroRoot);
            }
            return result;
        }

        /// <summary>
        /// Runs the completion steps in a fixed left-to-right order: differences, account type,
        /// account, split, source, balancing line, accounting unit. Each step relies on the earlier
        /// ones; for example, the split branch must exist before CompleteSource can compute percent
        /// amounts, and the balancing line is built from the amounts already settled.
        /// </summary>
        private BookingStructureManipulationResult Complete(Branch branch, ICollection<Branch> pinned, bool ignoreOpenItems, PercentHandling handling, Func<IMainAccount, IMainAccount, PercentCalculation, bool> decisionPercentHandling)
        {
            return new BookingStructureManipulationResult() + CompleteDifferences(branch) + CompleteAccountType(branch, ignoreOpenItems) + CompleteAccount(branch, handling, decisionPercentHandling) + CompleteSplit(branch) + CompleteSource(branch, pinned) + CompleteDouble(branch) + CompleteAccountingUnit(branch);
        }

        /// <summary>
        /// Assigns accounts that are the only possible choice. The loop repeats until a pass
        /// changes nothing, because each assignment can narrow the choices of other leaves.
        /// Optional balancing lines are skipped so they stay empty.
        /// </summary>
        private BookingStructureManipulationResult CompleteAccount(Branch branch, PercentHandling handling, Func<IMainAccount, IMainAccount, PercentCalculation, bool> decisionPercentHandling)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            if (IsOptionalEqualization(branch))
            {
                return result;
            }
            bool changed;
            do
            {
                changed = false;
                // Only leaves without an account, below open-item degree and flagged
                // EnforceAccountAssignmentIfUnique are candidates.
                foreach (Leaf currentLeaf in branch.GetLeaves().Where(l => l.Account == null && (l.AccountDegree != AccountDegree.OpenItem && l.EnforceAccountAssignmentIfUnique)))
                {
                    List<IAccount> accounts = currentLeaf.GetPossibleAccounts(_dynamicBranchRules).ToList();
                    // The single candidate account is used only if no other branch on the same
                    // side and no sibling leaf already uses it.
                    if (accounts.Count == 1 && !currentLeaf.Branch.GetSiblings().Any(b => b.Account == accounts.Single() && b.Side == currentLeaf.Side) && !currentLeaf.GetSiblings().Any(b => b.Account == accounts.Single()))
                    {
                        // On a percent line the account is applied through CompletePercent, which
                        // also sets the amounts. A source with a zero rounded amount is skipped,
                        // since no percentage can be derived from it.
                        if (currentLeaf.Branch.Source != null)
                        {
                            if (currentLeaf.Branch.Source.Round == decimal.Zero) continue;
                            IMainAccount splitAccount = (IMainAccount)accounts.Single();
                            result += CompletePercent(currentLeaf, splitAccount, currentLeaf.Account != null ? PercentHandling.Clear : handling, decisionPercentHandling);
                        }
                        else
                        {
                            currentLeaf.Account = accounts.Single();
                        }
                        changed = true;
                        result.AddUpdated(currentLeaf);
                    }
                }
            } while (changed);
            return result;
        }


        /// <summary>
        /// Strips accounting units from branches that must not carry them. Divided branches and
        /// optional balancing lines are left as they are.
        /// </summary>
        private static BookingStructureManipulationResult CompleteAccountingUnit(Branch branch)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            if (branch.IsDevided) return result;

            if (IsOptionalEqualization(branch))
            {
                return result;
            }

            AccountingSide? divisionalSide = GetDivisionSide(branch.Root);
            if (divisionalSide != null)
            {
                // A branch on the side opposite the division side loses its units, in line with
                // the root rule in IsValid(Root).
                if (branch.Side != divisionalSide.Value)
                    SetAccountingUnitNull(branch);
            }

            if (branch.Source == null && branch.Split == null)
            {
                // A plain branch facing several non-optional contra branches loses its units,
                // since only the single-line side may carry them.
                if (branch.GetContras().Where(c => !IsOptionalEqualization(c)).AreMultiple())
                {
                    SetAccountingUnitNull(branch);
                }
            }
            return result;
        }

        /// <summary>
        /// Applies only to percent lines, meaning branches that have a Source. A leaf without a
        /// type gets the only possible type, and its missing hierarchy siblings are added.
        /// </summary>
        private BookingStructureManipulationResult CompleteAccountType(Branch branch, bool ignoreOpenItems)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            if (branch.Source == null)
            {
                return result;
            }
            foreach (Leaf leaf in branch.GetLeaves().Where(l => l.AccountType == null).ToList())
            {
                List<IAccountType> accountTypes = leaf.GetPossibleAccountTypes(_dynamicBranchRules).ToList();
                if (accountTypes.Count == 1)
                {
                    leaf.AccountType = accountTypes.Single();
                    result += CompleteLeafWithMissingSiblings(leaf, ignoreOpenItems);
                    result.AddUpdated(leaf);
                }
            }
            return result;
        }

        /// <summary>
        /// Balances divided leaves against their branch totals, then breaks up branches where
        /// leaves of more than one account type are divided.
        /// </summary>
        private static BookingStructureManipulationResult CompleteDifferences(Branch branch)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            // The Where(branch.Contains) runs lazily after the ToList snapshot, so leaves removed
            // by an earlier ResolveDifferenceByLeaf call are skipped.
            foreach (Leaf dividedLeaf in branch.GetLeaves().Where(l => l.Divided).ToList().Where(branch.Contains))
            {
                result += ResolveDifferenceByLeaf(dividedLeaf);
            }

            List<IAccountType> dividedAccountTypes = branch.GetLeaves().Where(s => s.IsComplete && s.Divided).Select(s => s.AccountType).Distinct().ToList();

            // Leaves of several different types divided within one branch cannot coexist
            // (IsValid(Branch)), so the division is moved up to branch level, starting from the
            // last complete divided leaf of those types that has no unit.
            if (dividedAccountTypes.AreMultiple())
            {
                Leaf splitLeaf = branch.GetLeaves().Last(l => l.IsComplete && l.Divided && dividedAccountTypes.Contains(l.AccountType) && l.AccountingUnit == null);
                result += PullDivisionFromLeavesToBranches(splitLeaf);
            }
            return result;
        }

        /// <summary>
        /// Maintains the balancing line on the side opposite the given branch. The line's amount is
        /// the difference of the two sides' rounded totals, and its unit, factor and quantity
        /// follow the division rules. Depending on the difference and the division side, the line
        /// is created, updated or removed.
        /// </summary>
        private static BookingStructureManipulationResult CompleteDouble(Branch branch)
        {
            Condition.ArgumentIsNotNull(branch, "branch");

            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            if (!branch.Side.HasValue) return result;
            // The balancing line lives on the opposite side, so side is the switched side of the
            // given branch.
            AccountingSide side = branch.Side.Value.Switch();

            List<Branch> current1 = branch.GetSiblings().Where(b => b.Side == side).ToList();
            // diff1 is the last empty line on that side that is not part of a percent pair; diff2
            // is the same for the branch's own side.
            Branch diff1 = GetDiffBranch(branch.Root, side);
            List<Branch> current2 = branch.GetSiblings().Where(b => b.Side == side.Switch()).ToList();
            Branch diff2 = GetDiffBranch(branch.Root, side.Switch());

            var affected1 = current1.Skip(diff1).ToList();
            var affected2 = current2.Skip(diff2).ToList();

            // The two side totals are taken from the lists produced by Skip with the respective
            // balancing branch, and diffAmount is their difference.
            decimal sum1 = affected1.Sum(b => b.Round);
            decimal sum2 = affected2.Sum(b => b.Round);
            decimal diffAmount = sum1 - sum2;

            bool ignoreOpenItems = branch.IgnoreOpenItems;

            List<IAccountingUnit> diffAccountingUnits1 = branch.Root.GetBranches().Skip(diff2).Skip(diff1).SelectMany(b => b.GetLeaves()).Where(l => l.AccountingUnit != null).Select(l => l.AccountingUnit).Distinct().ToList();
            List<IAccountingUnit> diffAccountingUnits2 = branch.Root.GetBranches().Where(b => b.Side != side).SelectMany(b => b.GetLeaves()).Where(l => l.AccountingUnit != null).Select(l => l.AccountingUnit).Distinct().ToList();
            // The line's unit is the only unit used in the relevant branches, if there is exactly
            // one; otherwise it is the only unit used on the other side; otherwise none.
            IAccountingUnit diffAccountingUnit = diffAccountingUnits1.IsSingle() ? diffAccountingUnits1.Single() : diffAccountingUnits2.IsSingle() ? diffAccountingUnits2.SingleOrDefault() : null;
            AccountingSide? divisionSide = GetDivisionSide(branch.Root);
            // With a division side, the balancing line takes the root's unit only when it sits on
            // the division side; on the other side it gets no unit.
            IAccountingUnit currentAccountingUnit = !divisionSide.HasValue ? diffAccountingUnit : divisionSide.Value == side ? branch.Root.AccountingUnit : null;
            // A default unit uses its own factor. Any other unit borrows the factor of the first
            // non-optional leaf that has a unit, so the balancing quantity uses the same exchange
            // as the existing lines.
            decimal currentFactor = currentAccountingUnit == null ? decimal.Zero : currentAccountingUnit.IsDefault ? currentAccountingUnit.Factor : branch.Root.GetBranches().Where(b => !IsOptionalEqualization(b)).SelectMany(b => b.GetLeaves()).First(l => l.AccountingUnit != null).Factor;
            // The quantity equals the amount for a default unit, or is round(amount / factor)
            // otherwise. With no unit or a zero factor it is zero.
            decimal diffQuantity = currentFactor == decimal.Zero ? decimal.Zero : currentAccountingUnit == null ? decimal.Zero : currentAccountingUnit.IsDefault ? diffAmount : currentAccountingUnit.Round(diffAmount / currentFactor);

            Root root = branch.Root;

            // When the two sides balance, a superfluous balancing branch is removed if the side
            // still has other branches (current1 holds the balancing branch itself). A side with
            // no branches at all still gets an empty balancing line.
            if (diffAmount == decimal.Zero)
            {
                if (diff1 != null)
                {
                    if (current1.Count > 1)
                    {
                        Remove(result, diff1);
                    }
                    else
                    {
                        UpdateDiff(root, diff1, diffAmount, currentAccountingUnit, currentFactor, diffQuantity);
                        result.AddUpdated(diff1);
                    }
                }
                if (!branch.GetSiblings().Any(b => b.Side == side) && branch.GetSiblings().Any(b => b.Side == side.Switch()))
                {
                    result.AddCreated(CreateDiff(root, side, diffAmount, currentAccountingUnit, currentFactor, diffQuantity, ignoreOpenItems));
                }
            }
            else
            {
                AccountingSide? divSide = GetDivisionSide(branch.Root);
                // When the balancing side is the division side, it may hold any number of lines,
                // so the balancing line is updated or created.
                if (divSide.HasValue && divSide.Value == side)
                {
                    if (diff1 != null)
                    {
                        UpdateDiff(root, diff1, diffAmount, currentAccountingUnit, currentFactor, diffQuantity);
                        result.AddUpdated(diff1);
                    }
                    else
                    {
                        result.AddCreated(CreateDiff(root, side, diffAmount, currentAccountingUnit, currentFactor, diffQuantity, ignoreOpenItems));
                    }
                }
                else if (divSide.HasValue && divSide.Value == side.Switch())
                {
                    if (diff1 != null && affected2.Any())
                    {
                        Remove(result, diff1);
                    }
                    else if (diff1 == null && affected2.None())
                    {
                        result.AddCreated(CreateDiff(root, side, diffAmount, currentAccountingUnit, currentFactor, diffQuantity, ignoreOpenItems));
                    }
                    else if (diff1 != null)
                    {
                        UpdateDiff(root, diff1, diffAmount, currentAccountingUnit, currentFactor, diffQuantity);
                        result.AddUpdated(diff1);
                    }
                }
                else if (diff1 != null)
                {
                    UpdateDiff(root, diff1, diffAmount, currentAccountingUnit, currentFactor, diffQuantity);
                    result.AddUpdated(diff1);
                }
                else
                {
                    result.AddCreated(CreateDiff(root, side, diffAmount, currentAccountingUnit, currentFactor, diffQuantity, ignoreOpenItems));
                }
            }

            return result;
        }

        /// <summary>
        /// Applies a factor to the leaf or its branch and recomputes quantities. The leaf must have
        /// a unit. For example, amount 10 and factor 4 give a quantity of 2.5, rounded by the unit
        /// in the undivided case.
        /// </summary>
        private static BookingStructureManipulationResult CompleteFactor(Leaf leaf, decimal factor)
        {
            Condition.ArgumentIs(leaf, l => l.AccountingUnit != null, "leaf", "");
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            // A divided leaf keeps its own factor and an unrounded quantity, and its non-divided
            // siblings lose their unit, as in EditAccountingUnit.
            if (leaf.Divided)
            {
                leaf.Factor = factor;
                leaf.Quantity = leaf.Amount / factor;
                foreach (Leaf parallelLeaf in leaf.GetSiblings().Where(s => !s.Divided))
                {
                    parallelLeaf.AccountingUnit = null;
                    parallelLeaf.Factor = decimal.Zero;
                    parallelLeaf.Quantity = decimal.Zero;
                    result.AddUpdated(parallelLeaf);
                }
            }
            else
            {
                // In an undivided branch, every leaf that has a unit shares the factor and gets
                // its quantity re-rounded.
                foreach (Leaf parallelLeaf in leaf.Branch.GetLeaves().Where(l => l.AccountingUnit != null))
                {
                    parallelLeaf.Factor = factor;
                    parallelLeaf.Quantity = parallelLeaf.AccountingUnit.Round(parallelLeaf.Amount / factor);
                    result.AddUpdated(parallelLeaf);
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the amounts of a percent line and its source from the split account's percentages,
        /// then assigns the split account to the leaf.
        /// </summary>
        private static BookingStructureManipulationResult CompletePercent(Leaf leaf, IMainAccount splitAccount, PercentHandling handling, Func<IMainAccount, IMainAccount, PercentCalculation, bool> decisionPercentHandling)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            PercentCalculation calculation = GetCalculation(leaf, splitAccount);
            // Clear handling, a zero source, or an account with zero percentages changes only the
            // split branch. The source keeps its amount and the split amount is added on top.
            if (handling == PercentHandling.Clear || leaf.Branch.Source.Round == decimal.Zero || splitAccount.PercentBook == decimal.Zero && splitAccount.PercentCalc == decimal.Zero)
            {
                result += SetAmountQuantityAndFactor(leaf.Branch, calculation.SplitClear, calculation.SplitClearRound);
            }
            else if (handling == PercentHandling.Gross)
            {
                result += SetAmountQuantityAndFactor(leaf.Branch, calculation.SplitGross, calculation.SplitGrossRound);
                result += SetAmountQuantityAndFactor(leaf.Branch.Source, calculation.SourceGross, calculation.SourceGrossRound);
            }
            else
            {
                // Without a fixed handling, the delegate decides: true applies the clear amounts
                // to both branches, false applies the gross amounts.
                IMainAccount sourceAccount = leaf.Branch.Source.Account;
                if (decisionPercentHandling(sourceAccount, splitAccount, calculation))
                {
                    result += SetAmountQuantityAndFactor(leaf.Branch, calculation.SplitClear, calculation.SplitClearRound);
                    result += SetAmountQuantityAndFactor(leaf.Branch.Source, calculation.SourceClear, calculation.SourceClearRound);
                }
                else
                {
                    result += SetAmountQuantityAndFactor(leaf.Branch, calculation.SplitGross, calculation.SplitGrossRound);
                    result += SetAmountQuantityAndFactor(leaf.Branch.Source, calculation.SourceGross, calculation.SourceGrossRound);
                }
            }
            leaf.Account = splitAccount;
            return result;
        }

        /// <summary>
        /// For a percent line whose account is a Split account, computes one side of the pair from
        /// the other. If the source is pinned, the split follows it: source Raw 200 at PercentBook
        /// 19 gives 38. Otherwise the source is derived back from the split: 38 / 19 × 100 = 200,
        /// but only when PercentBook is not zero.
        /// </summary>
        private static BookingStructureManipulationResult CompleteSource(Branch branch, ICollection<Branch> pinned)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            if (branch.Account == null || branch.Account.Split)
            {
                if (branch.Account != null && branch.Source != null)
                {
                    if (pinned.Contains(branch.Source))
                    {
                        decimal amount = branch.Source.Raw / new decimal(100) * branch.Account.PercentBook;
                        decimal round = Round(branch, branch.Account, amount);
                        result += SetAmountQuantityAndFactor(branch, amount, round);
                    }
                    else if (branch.Account.PercentBook != decimal.Zero)
                    {
                        decimal amount = branch.Raw / branch.Account.PercentBook * new decimal(100);
                        decimal round = Round(branch.Source, branch.Source.Account, amount);
                        result += SetAmountQuantityAndFactor(branch.Source, amount, round);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps a branch's percent split in line with its account. A split that the account no
        /// longer uses is merged back into the source branch and removed; a missing split that the
        /// account requires is created.
        /// </summary>
        private static BookingStructureManipulationResult CompleteSplit(Branch branch)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            if (branch.Account == null || branch.Side == null || !branch.Account.UseSplits(branch.Side.Value))
            {
                if (branch.Split != null)
                {
                    // Merging adds the split's Raw back into the branch, so that amount is
                    // preserved as a single line.
                    result += SetAmountQuantityAndFactor(branch, branch.Raw + branch.Split.Raw, branch.Root.AccountingUnit.Round(branch.Raw + branch.Split.Raw));
                    Remove(result, branch.Split);
                    branch.Split.Source = null;
                    branch.Split = null;
                    SetAmountQuantityAndFactorDividedLeaves(branch);
                }
            }

            else
            {
                if (branch.Split == null)
                {
                    // The new split branch is inserted directly after its source and linked to it
                    // in both directions, which is the adjacent layout IsValidDoubleSplit expects.
                    // It starts with one Double leaf in the root's unit.
                    Branch split = new Branch(branch.Root) { Side = branch.Side, IgnoreOpenItems = branch.IgnoreOpenItems };
                    branch.Root.InsertAfter(branch, split);
                    branch.Split = split;
                    split.Source = branch;
                    Leaf leaf = new Leaf(split) { AccountDegree = AccountDegree.Double, AccountingUnit = branch.Root.AccountingUnit, Factor = branch.Root.AccountingUnit.Factor };
                    AccountingSide? divisionSide = GetDivisionSide(branch.Root);
                    // If a division side exists and it is not the new leaf's side, the leaf's unit
                    // and factor are cleared, since only the division side carries units.
                    if (divisionSide != null && divisionSide.Value != leaf.Side)
                    {
                        {
                            leaf.AccountingUnit = null;
                            leaf.Factor = decimal.Zero;
                        }
                    }
                    result.AddCreated(split);
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a balancing branch on the given side. Raw is stored as -diffAmount and Round as
        /// its rounded negation, so a difference of 20 yields a line of -20. The branch is placed
        /// after the last branch of that side, or appended if the side is empty. Its Double leaf
        /// gets the unit, the negated quantity and the exact factor.
        /// </summary>
        public static Branch CreateDiff(Root root, AccountingSide side, decimal diffAmount, IAccountingUnit diffAccountingUnit, decimal diffFactor, decimal diffQuantity, bool ignoreOpenItems)
        {
            Branch branch = new Branch(root) { Side = side };
            SetAmountQuantityAndFactor(branch, -diffAmount, -root.AccountingUnit.Round(diffAmount));
            List<Branch> branches = root.GetBranches().Where(b => b.Side == side).ToList();
            if (branches.Any())
            {
                root.InsertAfter(branches.Last(), branch);
            }
            else
            {
                root.Add(branch);
            }
            Leaf leafNew = new Leaf(branch);
            leafNew.AccountDegree = AccountDegree.Double;
            leafNew.AccountingUnit = diffAccountingUnit;
            leafNew.Factor = GetExactDiffFactor(diffAmount, diffFactor, diffQuantity);
            leafNew.Quantity = -diffQuantity;
            return branch;
        }

        /// <summary>
        /// Queues rules that the new account still lacks. For each sibling leaf whose type expects
        /// rules to the leaf's type, a branch rule from the leaf's account to the sibling's account
        /// is queued, unless the sibling's account set already contains the account or a dynamic
        /// rule links both. Open-item accounts only produce a trace message.
        /// </summary>
        private BookingStructureManipulationResult CreateMissingRules(Leaf leaf)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            List<IIdObject> unsavedRules = new List<IIdObject>();
            foreach (Leaf siblingLeaf in leaf.GetSiblings().Where(s => s.Account != null))
            {
                Leaf l = siblingLeaf;
                if (siblingLeaf.Account.GetSet().Contains(leaf.Account)) continue;
                if (_dynamicBranchRules.Any(r => r.IsRuleTo(l.Account) && r.IsRuleTo(leaf.Account))) continue;
                if (l.AccountType.GetRuleAccountTypes().Contains(leaf.AccountType))
                {
                    if (leaf.Account.Degree == AccountDegree.OpenItem)
                    {
                        Trace.WriteLine("Fehler");
                    }
                    else
                    {
                        unsavedRules.Add(new Rule(RuleType.Branch, leaf.Account, l.Account));
                    }
                }
            }
            // A Double leaf on a percent line also needs a Split rule from the source account,
            // unless the account already lists that source.
            if (leaf.AccountDegree == AccountDegree.Double)
            {
                if (leaf.Branch.Source?.Account != null && !((IMainAccount)leaf.Account).GetSources().Contains(leaf.Branch.Source.Account))
                {
                    unsavedRules.Add(new Rule(RuleType.Split, leaf.Branch.Source.Account, leaf.Account));
                }
            }

            // Rules are only returned as unsaved objects; they are not applied to the accounts
            // here.
            if (unsavedRules.Any())
            {
                result.UnsavedObjects.AddRange(unsavedRules);
            }
            return result;
        }

        /// <summary>
        /// Computes clear and gross percent amounts from the source's Raw value. Example: source
        /// 119 with PercentCalc 19 gives SplitClear 22.61. With PercentBook 19, SplitGross = 119 -
        /// 119 / 1.19 = 19 and SourceGross = 100. Rounded gross values keep the source's rounded
        /// total intact.
        /// </summary>
        private static PercentCalculation GetCalculation(Leaf splitLeaf, IMainAccount splitAccount)
        {
            Condition.ArgumentIsNotNull(splitLeaf, "splitLeaf");
            Condition.ArgumentIsNotNull(splitAccount, "splitAccount");

            decimal sourceRaw = splitLeaf.Branch.Source.Raw;
            PercentCalculation calc = new PercentCalculation { SourceClear = sourceRaw };

            calc.SplitClear = calc.SourceClear * splitAccount.PercentCalc / 100;
            calc.SplitClearRound = Round(splitLeaf.Branch, splitAccount, calc.SplitClear);
            calc.SourceClearRound = splitLeaf.Branch.Source.Round;
            // If the account does not allow booking the percentage, the clear split amount is
            // folded into the source and the split's rounded amount becomes zero.
            if (!splitAccount.PercentAllowBook)
            {
                calc.SourceClearRound = calc.SourceClearRound + calc.SplitClearRound;
                calc.SplitClearRound = 0;
            }
            calc.SplitGross = sourceRaw - sourceRaw / (1 + splitAccount.PercentBook / 100);
            calc.SplitGrossRound = Round(splitLeaf.Branch, splitAccount, calc.SplitGross);
            calc.SourceGross = sourceRaw - calc.SplitGross;
            calc.SourceGrossRound = splitLeaf.Branch.Source.Round - calc.SplitGrossRound;
            return calc;
        }

        /// <summary>
        /// The balancing line of a side is its last empty branch outside any percent pair, or null
        /// if there is none.
        /// </summary>
        private static Branch GetDiffBranch(Root root, AccountingSide accountingSide)
        {
            return root.GetBranches().Where(b => b.Side == accountingSide).LastOrDefault(b => b.IsEmpty && b.Source == null && b.Split == null);
        }

        /// <summary>
        /// Uses amount / quantity whenever a quantity exists, so the balancing leaf meets the exact
        /// factor rule of IsValid(Leaf). For example, 20 / 8 gives 2.5. Otherwise the given factor
        /// is used.
        /// </summary>
        private static decimal GetExactDiffFactor(decimal diffAmount, decimal diffFactor, decimal diffQuantity)
        {
            return diffQuantity == decimal.Zero ? diffFactor : diffAmount / diffQuantity;
        }

        private List<IAccount> GetPossibleAccounts(Leaf leaf)
        {
            return leaf.GetPossibleAccounts(_dynamicBranchRules).ToList();
        }

        /// <summary>
        /// Lists siblings with the same account type as the leaf; ResolveDifferenceByLeaf uses them
        /// to balance divided leaves.
        /// </summary>
        private static IEnumerable<Leaf> GetSiblingsWithSameAccountType(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            return leaf.GetSiblings().Where(s => s.AccountType == leaf.AccountType);
        }

        private static bool IsAccountingUnitEditable(Leaf leaf)
        {
            if (leaf.AccountType == null)
            {
                return false;
            }
            if (leaf.Account == null)
            {
                return false;
            }
            if (leaf.AccountingUnit == null)
            {
                return false;
            }
            if (leaf.Root.IsFixedOnlyCompletion)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// An optional balancing line is the last branch on its side, not part of a percent line,
        /// with exactly one Double leaf and no account, on a side that also has other branches.
        /// Such lines are left out of most counts and completion steps.
        /// </summary>
        private static bool IsOptionalEqualization(Branch branch)
        {
            if (branch.Source != null) return false;
            if (!branch.GetLeaves().IsSingle()) return false;
            if (branch.Root.GetBranches().LastOrDefault(b => b.Side == branch.Side) != branch) return false;
            Leaf leaf = branch.GetLeaves().Single();
            if (leaf.AccountDegree != AccountDegree.Double) return false;
            if (leaf.Account != null) return false;
            return leaf.Branch.GetSiblings().Any(b => b != leaf.Branch && b.Side == leaf.Side);
        }

        /// <summary>
        /// Checks one branch. It must have leaves, and a branch with a side must have exactly one
        /// Double leaf whose amount equals Round; Single throws if there is not exactly one Double
        /// leaf.
        /// </summary>
        private static bool IsValid(Branch branch)
        {
            Condition.ArgumentIsNotNull(branch, "branch");
            if (branch.GetLeaves().None()) return false;
            if (branch.Side != null)
            {
                if (branch.GetLeaves().Single(l => l.AccountDegree == AccountDegree.Double).Amount != branch.Round) return false;
            }
            // A divided branch may divide only one account type, its divided leaves must have a
            // unit, and its other leaves must not.
            if (branch.IsDevided)
            {
                if (branch.GetLeaves().Where(l => l.Divided).Select(l => l.AccountType).Distinct().AreMultiple()) return false;
                if (branch.GetLeaves().Any(l => l.Divided && l.AccountingUnit == null)) return false;
                if (branch.GetLeaves().Any(l => !l.Divided && l.AccountingUnit != null)) return false;
            }
            // A branch that carries units may face only one contra of its kind: plain branches
            // count non-optional contras without Source, split sources count contras with Split,
            // and percent lines count contras with Source.
            if (branch.GetLeaves().Any(l => l.AccountingUnit != null))
            {
                if (branch.Split == null && branch.Source == null)
                {
                    if (branch.GetContras().Where(c => !IsOptionalEqualization(c) && c.Source == null).AreMultiple()) return false;
                }
                else if (branch.Split != null)
                {
                    if (branch.GetContras().Where(c => c.Split != null).AreMultiple()) return false;
                }
                if (branch.Source != null)
                {
                    if (branch.GetContras().Where(c => c.Source != null).AreMultiple()) return false;
                }
            }
            return branch.GetLeaves().All(IsValid);
        }

        private static bool IsValid(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            // The factor must equal amount / quantity exactly, and a default unit with a nonzero
            // amount must use the unit's own factor. Double leaves are never divided.
            if (leaf.AccountingUnit != null && leaf.Quantity != decimal.Zero && leaf.Factor != leaf.Amount / leaf.Quantity) return false;
            if (leaf.AccountingUnit != null && leaf.AccountingUnit.IsDefault && leaf.Amount != decimal.Zero && leaf.Factor != leaf.AccountingUnit.Factor) return false;
            if (leaf.AccountDegree == AccountDegree.Double && leaf.Divided) return false;
            return true;
        }

        /// <summary>
        /// The only layout allowed with several lines on both sides is two split-affair branches
        /// per side, where each side's first branch has the second one as its split.
        /// </summary>
        private static bool IsValidDoubleSplit(Root root)
        {
            if (root.GetBranchesDebitSplitAffair().Count() != 2 || root.GetBranchesCreditSplitAffair().Count() != 2) return false;
            if (root.GetBranchesDebit().First().Split != root.GetBranchesDebit().Skip(1).First()) return false;
            if (root.GetBranchesCredit().First().Split != root.GetBranchesCredit().Skip(1).First()) return false;
            return true;
        }

        /// <summary>
        /// A root is zero when both sides are zero. A root without sided branches is never zero,
        /// because each side needs exactly one branch.
        /// </summary>
        private bool IsZero(Root root)
        {
            return IsZero(root, AccountingSide.Debit) && IsZero(root, AccountingSide.Credit);
        }

        /// <summary>
        /// A side is zero if it has exactly one branch with exactly one leaf, and that leaf has no
        /// type, no account and a zero amount.
        /// </summary>
        private static bool IsZero(Root root, AccountingSide accountingSide)
        {
            List<Branch> debitBranches = root.GetBranches().Where(b => b.Side == accountingSide).ToList();
            if (!debitBranches.IsSingle()) return false;
            Branch branch = debitBranches.Single();
            if (!branch.GetLeaves().IsSingle()) return false;
            Leaf leaf = branch.GetLeaves().Single();
            return leaf.AccountType == null && leaf.Account == null && leaf.Amount == decimal.Zero;
        }

        /// <summary>
        /// Marks the result as failed when the structure is invalid after an edit. The changes
        /// already made are not undone.
        /// </summary>
        private static void PostValidate(List<Root> roots, BookingStructureManipulationResult result)
        {
            if (!IsValid(roots))
            {
                result.Success = false;
                result.PostValidationFailed = true;
            }
        }

        /// <summary>
        /// Applies a new leaf amount according to the leaf's role. Nothing happens when the amount
        /// is unchanged.
        /// </summary>
        private BookingStructureManipulationResult ProcessAmount(Leaf leaf, decimal amount, PercentHandling handling)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            if (amount != leaf.Amount)
            {
                // A first amount on an undivided leaf, or any amount on a Double leaf, sets the
                // whole branch, because all of its undivided leaves share the branch amount. The
                // split is then recomputed if the branch has one.
                if (leaf.Amount == decimal.Zero && !leaf.Divided)
                {
                    result += SetAmountQuantityAndFactor(leaf.Branch, amount, leaf.Branch.Root.AccountingUnit.Round(amount));
                    if (leaf.Branch.Split != null)
                    {
                        result += ProcessPercentSource(leaf, handling, _decidePercentHandling);
                    }
                }

                else if (leaf.AccountDegree == AccountDegree.Double)
                {
                    result += SetAmountQuantityAndFactor(leaf.Branch, amount, leaf.Branch.Root.AccountingUnit.Round(amount));
                    if (leaf.Branch.Split != null)
                    {
                        result += ProcessPercentSource(leaf, handling, _decidePercentHandling);
                    }
                }

                else
                {
                    // For lower degrees the division side decides. On the other side the amount
                    // goes to the whole branch, and a divided leaf on the division side changes
                    // only itself.
                    AccountingSide? divisionSide = GetDivisionSide(leaf.Root);
                    if (divisionSide != leaf.Side && divisionSide != null)
                    {
                        result += SetAmountQuantityAndFactor(leaf.Branch, amount, leaf.Branch.Root.AccountingUnit.Round(amount));
                    }
                    else if (divisionSide == leaf.Side && divisionSide != null && leaf.Divided)
                    {
                        result += SetAmountQuantityAndFactor(leaf, amount);
                    }
                    else if (divisionSide == leaf.Side && divisionSide != null && !leaf.Divided || divisionSide == null)
                    {
                        // The contra side is the opposite of the division side. Contra branches
                        // are looked up only when contraSide differs from the enum's default
                        // value.
                        AccountingSide contraSide = divisionSide ?? default(AccountingSide);
                        if (contraSide != default(AccountingSide)) contraSide = contraSide.Switch();
                        Branch[] contras = new Branch[0];
                        if (contraSide != default(AccountingSide)) contras = leaf.Branch.GetSiblings().Where(b => b.Side == contraSide && b.UseSplits).ToArray();
                        // If the contra side has split branches, the user is informed, the branch
                        // takes the amount, and the contra's leaf holding its main account is
                        // recursively set to the same amount.
                        if (contras.Any())
                        {
                            MessageBox.Show(Resources.MessageSwitchToMultipleText, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            result += SetAmountQuantityAndFactor(leaf.Branch, amount, leaf.Branch.Root.AccountingUnit.Round(amount));
                            IMainAccount mainAccountContra = contras.First().Account;
                            Leaf contraLeaf = contras.First().GetLeaves().FirstOrDefault(l => l.Account == mainAccountContra);
                            if (contraLeaf != null)
                            {
                                result += ProcessAmount(contraLeaf, amount, handling);
                            }
                        }
                        else if (_decideDevideAmount())
                        {
                            decimal quantity = leaf.Quantity;
                            result += SetAmountQuantityAndFactor(leaf, amount);
                            Condition.IsTrue(leaf.Divided);
                            Leaf newSplitLeaf = new Leaf(leaf.Branch) { AccountType = leaf.AccountType, Account = null, AccountingUnit = leaf.AccountingUnit, Quantity = quantity - leaf.Quantity, Factor = leaf.Factor };
                            Condition.IsTrue(newSplitLeaf.Divided);
                            result += SetAccountingUnitNullNotDivided(newSplitLeaf);
                            result.AddCreated(newSplitLeaf);
                            result.AddUpdated(leaf);
                        }
                        else
                        {
                            // If the user declines, the whole branch takes the amount.
                            result += SetAmountQuantityAndFactor(leaf.Branch, amount, leaf.Branch.Root.AccountingUnit.Round(amount));
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Assigns an internal account; a null account lets the leaf absorb an incomplete sibling
        /// of the same type.
        /// </summary>
        private static BookingStructureManipulationResult ProcessInternalAccount(Leaf leaf, IInternalAccount account)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            leaf.Account = account;
            result.AddUpdated(leaf);

            if (leaf.Account == null)
            {
                result += TryToCombine(leaf);
            }

            return result;
        }

        /// <summary>
        /// Assigns a main account and handles the effects. If the account uses splits on the leaf's
        /// side while the root divides on the other side, the user must agree to split, and a
        /// refusal returns without assigning. Then divided contras are pulled to branch level,
        /// extra lines are pulled into their own roots, and the leaf's branch takes the amount of
        /// the single remaining plain contra.
        /// </summary>
        private BookingStructureManipulationResult ProcessMainAccount(List<Root> roots, Leaf leaf, IMainAccount mainAccount, PercentHandling handling, Func<IMainAccount, IMainAccount, PercentCalculation, bool> decisionPercentHandling, Func<bool> decisionDevideAmount, DateTime termStart, Dictionary<IAccount, decimal> subtotals)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            if (mainAccount != null && leaf.Side != null && mainAccount.UseSplits(leaf.Side.Value) && leaf.Root.DivisionSide == leaf.Side.Value.Switch())
            {
                if (!decisionDevideAmount()) return result;
                Branch[] divided = leaf.Branch.GetContras().Where(b => b.IsDevided).ToArray();
                if (divided.IsSingle())
                {
                    result = PullDivisionFromLeavesToBranches(divided.Single().GetLeaves().First(l => l.Divided));
                }
                result += PullDivisionFromBranchesToRoots(roots, leaf.Root);
                Branch contraBranch = leaf.Branch.GetContras().Single(b => b.Source.IsNull() && !IsOptionalEqualization(b));
                result += SetAmountQuantityAndFactor(leaf.Branch, contraBranch.Raw, contraBranch.Round);
            }

            // On a percent line the account goes through CompletePercent. Clear handling is forced
            // when an account was already set, so that changing the account does not ask again.
            if (mainAccount != null && leaf.Branch.Source != null)
            {
                result += CompletePercent(leaf, mainAccount, leaf.Account != null ? PercentHandling.Clear : handling, decisionPercentHandling);
            }
            else
            {
                leaf.Account = mainAccount;
                result.AddUpdated(leaf);
            }

            // Open-item siblings that belong to another main account are re-created under the new
            // account.
            if (leaf.HasOpenItemSibling())
            {
                result += ProcessOpenItemsIfMainAccountChanged(leaf, termStart, subtotals);
            }

            return result;
        }

        /// <summary>
        /// Assigns an open item. A set account is checked against its subtotal for clearing, and
        /// unresolved non-blank input may create a new open item. A leaf still without an account
        /// merges with an incomplete same-type sibling.
        /// </summary>
        private BookingStructureManipulationResult ProcessOpenItem(Leaf leaf, IOpenItemAccount openItem, string input, Func<IMainAccount, string, bool> decideCreateOpenItem, string openItemName, DateTime termStart, Dictionary<IAccount, decimal> subtotals)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            leaf.Account = openItem;
            if (leaf.Account != null)
            {
                result += TryToClear(leaf, subtotals);
            }
            else if (!string.IsNullOrWhiteSpace(input))
            {
                result += TryToCreate(input, leaf, decideCreateOpenItem, openItemName, termStart);
            }

            if (leaf.Account == null)
            {
                result += TryToCombine(leaf);
            }

            return result;
        }

        /// <summary>
        /// Re-creates an open item under the new main account by passing its number and name as
        /// input with a null account. This routes the leaf through TryToCreate and its creation
        /// prompt.
        /// </summary>
        private BookingStructureManipulationResult ProcessOpenItemIfMainAccountChanged(Leaf openItemLeaf, IMainAccount mainAccount, DateTime termStart, Dictionary<IAccount, decimal> subtotals)
        {
            if (((IOpenItemAccount)openItemLeaf.Account).MainAccount != mainAccount)
            {
                return ProcessOpenItem(openItemLeaf, null, openItemLeaf.Account.Number, _decideCreateOpenItem, openItemLeaf.Account.Name, termStart, subtotals);
            }
            else
            {
                return new BookingStructureManipulationResult();
            }
        }

        private BookingStructureManipulationResult ProcessOpenItemsIfMainAccountChanged(Leaf mainAccountLeaf, DateTime termStart, Dictionary<IAccount, decimal> subtotals)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            foreach (Leaf openItemLeaf in mainAccountLeaf.GetOpenItemSiblings())
            {
                result += ProcessOpenItemIfMainAccountChanged(openItemLeaf, (IMainAccount)mainAccountLeaf.Account, termStart, subtotals);
            }
            return result;
        }

        /// <summary>
        /// Recomputes the split of a source branch from the split branch's Double leaf. Nothing
        /// happens while the split has no account.
        /// </summary>
        private static BookingStructureManipulationResult ProcessPercentSource(Leaf sourceleaf, PercentHandling handling, Func<IMainAccount, IMainAccount, PercentCalculation, bool> decisionPercentHandling)
        {
            IMainAccount splitAccount = sourceleaf.Branch.Split.Account;
            if (splitAccount == null) return new BookingStructureManipulationResult();

            Leaf splitLeaf = sourceleaf.Branch.Split.GetLeaves().Single(l => l.AccountDegree == AccountDegree.Double);
            return CompletePercent(splitLeaf, splitAccount, handling, decisionPercentHandling);
        }

        /// <summary>
        /// Moves a branch, together with its split, into a new root inserted directly after its
        /// current root, with the same client and unit.
        /// </summary>
        private static BookingStructureManipulationResult PullBranchToNewRoot(List<Root> roots, Branch branch)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            Root newRoot = new Root(branch.MandatoryClient, branch.Root.AccountingUnit);
            roots.Insert(roots.IndexOf(branch.Root) + 1, newRoot);
            result.AddCreated(newRoot);
            branch.Root.Remove(branch);
            branch.Root = newRoot;
            newRoot.Add(branch);
            if (branch.Split != null)
            {
                branch.Split.Root.Remove(branch.Split);
                branch.Split.Root = newRoot;
                newRoot.Add(branch.Split);
                result.AddMoved(branch.Split);
            }
            result.AddMoved(branch);
            return result;
        }

        /// <summary>
        /// Leaves only the first of the side's several plain lines in the root and moves each other
        /// line into a root of its own. Processing in reverse makes the insertions right after the
        /// root end up in the original order: for A, B, C, C is inserted first and B before it.
        /// First throws if neither side has several lines.
        /// </summary>
        private static BookingStructureManipulationResult PullDivisionFromBranchesToRoots(List<Root> roots, Root root)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            List<Branch> debits = root.GetBranchesDebit().Where(b => !IsOptionalEqualization(b) && b.Source == null).ToList();
            List<Branch> credits = root.GetBranchesCredit().Where(b => !IsOptionalEqualization(b) && b.Source == null).ToList();
            var noneDividedSide = debits.AreMultiple() ? debits : credits.AreMultiple() ? credits : new List<Branch>();
            Branch firstDebit = noneDividedSide.First();
            IEnumerable<Branch> contras = firstDebit.GetContras();
            // The single remaining contra takes the unit, factor and quantity of the first line's
            // first leaf, unless that contra is divided.
            if (contras.IsSingle() && !contras.Single().IsDevided)
            {
                Leaf firstLeaf = firstDebit.GetLeaves().First();
                SetAccountingUnitToBranch(contras.Single(), firstLeaf.AccountingUnit, firstLeaf.Factor, firstLeaf.Quantity);
            }
            foreach (Branch branch in noneDividedSide.Skip(1).Reverse().ToList())
            {
                result += PullBranchToNewRoot(roots, branch);
            }
            return result;
        }

        /// <summary>
        /// Removes a root from the list together with all its branches and leaves, and reports each
        /// one.
        /// </summary>
        private void Remove(BookingStructureManipulationResult result, List<Root> roots, Root root)
        {
            roots.Remove(root);
            foreach (Branch branch in root.GetBranches().ToList())
            {
                Remove(result, branch);
            }
            result.AddRemoved(root);
        }

        /// <summary>
        /// Detaches the branch from its root and clears the back reference, then removes each leaf
        /// from a snapshot list.
        /// </summary>
        private static void Remove(BookingStructureManipulationResult result, Branch branch)
        {
            branch.Root.Remove(branch);
            branch.Root = null;
            result.AddRemoved(branch);
            foreach (Leaf leaf in branch.GetLeaves().ToList())
            {
                Remove(result, leaf);
            }
        }

        private static void Remove(BookingStructureManipulationResult result, Leaf leaf)
        {
            leaf.Branch.Remove(leaf);
            leaf.Branch = null;
            result.AddRemoved(leaf);
        }

        /// <summary>
        /// Makes the same-type siblings of a divided leaf add up to the branch amount by adding,
        /// updating or removing an incomplete remainder leaf. For example, with branch Round 100
        /// and complete leaves of 70, a remainder leaf of 30 is created. Double leaves are not
        /// allowed here.
        /// </summary>
        private static BookingStructureManipulationResult ResolveDifferenceByLeaf(Leaf leaf)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(leaf, l => l.AccountDegree != AccountDegree.Double, "leaf");
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            List<Leaf> similarLeaves = GetSiblingsWithSameAccountType(leaf).ToList();
            decimal sum = similarLeaves.Where(s => s.IsComplete).Sum(l => l.Amount);
            decimal difference = leaf.Branch.Round - sum;
            Leaf secondLeaf = similarLeaves.FirstOrDefault(s => !s.IsComplete);
            if (difference != decimal.Zero && secondLeaf == null)
            {
                // The new remainder leaf copies side, degree and type. If the divided leaf has a
                // unit, the remainder gets the root's unit with quantity equal to the difference.
                Leaf tertiaryLeaf = new Leaf(leaf.Branch) { Side = leaf.Side, AccountDegree = leaf.AccountDegree };
                tertiaryLeaf.AccountType = leaf.AccountDegree == AccountDegree.Double ? null : leaf.AccountType;
                tertiaryLeaf.Amount = difference;
                tertiaryLeaf.AccountingUnit = leaf.AccountingUnit != null ? leaf.Root.AccountingUnit : null;
                tertiaryLeaf.Factor = leaf.AccountingUnit != null ? leaf.Root.AccountingUnit.Factor : decimal.Zero;
                tertiaryLeaf.Quantity = leaf.AccountingUnit != null ? difference : decimal.Zero;
                secondLeaf = tertiaryLeaf;
                result += SetAccountingUnitNullNotDivided(leaf);
                result.AddCreated(secondLeaf);
            }
            else if (difference == decimal.Zero && secondLeaf != null)
            {
                Remove(result, secondLeaf);
                if (!leaf.Branch.IsDevided)
                {
                    result += SetAccountingUnitToBranch(leaf);
                }
            }
            else if (difference != decimal.Zero && secondLeaf != null)
            {
                result += SetAmountQuantityAndFactor(secondLeaf, difference);
                if (!secondLeaf.Divided)
                {
                    if (secondLeaf.AccountingUnit != null)
                    {
                        SetAccountingUnitToBranch(leaf);
                    }
                }
                result.AddUpdated(secondLeaf);
            }
            return result;
        }

        /// <summary>
        /// Rounds a percent amount so that sibling split branches with the same account stay
        /// accurate in total. The rounding error of those siblings is added before rounding, but
        /// the result never leaves one rounding step around the amount. Already rounded amounts are
        /// returned unchanged.
        /// </summary>
        private static decimal Round(Branch branch, IMainAccount splitAccount, decimal amount)
        {
            if (amount == branch.Root.AccountingUnit.Round(amount)) return amount;

            Branch[] siblings = branch.GetSiblings().Where(b => b.Account == splitAccount && b != branch && b.Side == branch.Side && b.Source != null).ToArray();
            // The expected total percent part of the siblings is their Raw plus their sources'
            // Raw, divided by (PercentBook + 100) and multiplied by PercentBook; their rounded sum
            // is subtracted from it.
            decimal sumTotal = (siblings.Sum(b => b.Raw) + siblings.Sum(b => b.Source.Raw)) / (splitAccount.PercentBook + 100) * splitAccount.PercentBook;
            decimal sumRoundAmounts = siblings.Sum(b => b.Round);

            decimal siblingsDifference = sumTotal - sumRoundAmounts;
            decimal potentialmin = branch.Root.AccountingUnit.Round(amount + branch.Root.AccountingUnit.MinStep / 2);
            decimal potentialmax = branch.Root.AccountingUnit.Round(amount - branch.Root.AccountingUnit.MinStep / 2);
            decimal rawValue = amount + siblingsDifference;
            decimal roundedValue = branch.Root.AccountingUnit.Round(rawValue);
            // The clamp limits the result to between round(amount - MinStep/2) and round(amount +
            // MinStep/2). For example, with MinStep 0.01 and amount 1.005 the result lies between
            // 1.00 and 1.01.
            return Math.Max(potentialmax, Math.Min(potentialmin, roundedValue));
        }

        private static BookingStructureManipulationResult SetAccountDegree(Leaf leaf, AccountDegree accountDegree)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            leaf.AccountDegree = accountDegree;
            result.AddUpdated(leaf);
            return result;
        }

        private static BookingStructureManipulationResult SetAccountingSide(Leaf leaf, AccountingSide accountingSide)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            leaf.Side = accountingSide;
            result.AddUpdated(leaf);
            return result;
        }

        /// <summary>
        /// Sets the degree derived from the type, then the type itself. A leaf without a side takes
        /// the given side and gets its missing hierarchy siblings, as does a leaf that is its
        /// branch's only leaf.
        /// </summary>
        private BookingStructureManipulationResult SetAccountType(Leaf leaf, AccountingSide accountingSide, IAccountType accountType)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            result += SetAccountDegree(leaf, accountType.ToAccountDegree());
            leaf.AccountType = accountType;

            if (leaf.Side == null)
            {
                result += SetAccountingSide(leaf, accountingSide);
                result += CompleteLeafWithMissingSiblings(leaf, _ignoreOpenItems);
            }
            else if (leaf.GetSiblings().All(s => s == leaf))
            {
                result += CompleteLeafWithMissingSiblings(leaf, _ignoreOpenItems);
            }

            return result;
        }

        /// <summary>
        /// Compares an open-item leaf with the item's subtotal. A missing or zero subtotal does
        /// nothing.
        /// </summary>
        private BookingStructureManipulationResult TryToClear(Leaf leaf, IDictionary<IAccount, decimal> subtotals)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();

            decimal subtotal = subtotals.ContainsKey(leaf.Account) ? subtotals[leaf.Account] : decimal.Zero;
            if (subtotal == decimal.Zero)
            {
                return result;
            }
            else if (!leaf.Divided && leaf.Amount == decimal.Zero)
            {
                // An undivided leaf without an amount takes the negated subtotal as its branch
                // amount when the side's StepDown of the subtotal is negative.
                if (leaf.Side.GetValueOrDefault().StepDown(subtotal) < decimal.Zero)
                {
                    result += SetAmountQuantityAndFactor(leaf.Branch, -subtotal, leaf.Root.AccountingUnit.Round(-subtotal));
                }
            }
            else
            {
                // Only opposite signs mean the leaf would reduce the open item; larger and smaller
                // amounts are handled differently.
                if (Math.Sign(subtotal) != Math.Sign(leaf.Side.GetValueOrDefault().StepDown(leaf.Amount)))
                {
                    if (Math.Abs(subtotal) > Math.Abs(leaf.Amount))
                    {
                        // If the subtotal exceeds the amount, the user may clear it fully. The
                        // leaf then takes the subtotal, negated on debit, and the branch grows by
                        // the extra, so subtotal 150 against 100 adds 50.
                        if (_decideClearOpenItem((IOpenItemAccount)leaf.Account))
                        {
                            decimal raw = Math.Abs(subtotal) - Math.Abs(leaf.Amount);
                            result += SetAmountQuantityAndFactor(leaf, leaf.Side == AccountingSide.Debit ? -subtotal : subtotal);
                            result += SetAmountQuantityAndFactor(leaf.Branch, leaf.Branch.Raw + raw, leaf.Branch.Round + raw);
                        }
                    }
                    else if (Math.Abs(subtotal) < Math.Abs(leaf.Amount))
                    {
                        // If the amount exceeds the subtotal, the leaf is cut down to the
                        // subtotal, but only on the division side or when no division exists.
                        AccountingSide? divisionSide = GetDivisionSide(leaf.Root);
                        if (divisionSide == null || divisionSide == leaf.Side)
                        {
                            result += SetAmountQuantityAndFactor(leaf, leaf.Side == AccountingSide.Debit ? -subtotal : subtotal);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Merges the leaf with the first incomplete same-type sibling. The leaf takes the
        /// difference between the branch amount and the complete siblings' sum, and the incomplete
        /// sibling is removed. Without such a sibling nothing changes.
        /// </summary>
        private static BookingStructureManipulationResult TryToCombine(Leaf leaf)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            List<Leaf> similarLeaves = leaf.GetSiblings().Where(s => s.AccountType == leaf.AccountType && s != leaf).ToList();
            decimal difference = leaf.Branch.Round - similarLeaves.Where(s => s.IsComplete).Sum(l => l.Amount);
            Leaf completableLeaf = similarLeaves.FirstOrDefault(s => !s.IsComplete);
            if (completableLeaf != null)
            {
                result += SetAmountQuantityAndFactor(leaf, leaf.Amount + difference);
                Remove(result, completableLeaf);
            }
            return result;
        }

        /// <summary>
        /// Creates an open item under the branch's main account after the delegate agrees; a
        /// refusal sets Success to false. Everything created is returned as unsaved objects: an
        /// open-item account class if the main account has none, the open item, its AccountData
        /// using the input as number, a branch rule linking it to the main account, and terms
        /// copied from the account's templates. A branch without an account returns an empty
        /// result.
        /// </summary>
        private static BookingStructureManipulationResult TryToCreate(string input, Leaf leaf, Func<IMainAccount, string, bool> decideCreateOpenItem, string openItemName, DateTime termStart)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            IMainAccount account = leaf.Branch.Account;
            if (account == null) return result;
            if (decideCreateOpenItem(account, input))
            {
                List<IIdObject> newObjects = new List<IIdObject>();
                AccountClass openItemClass = account.OpenItemClass;
                if (openItemClass == null)
                {
                    openItemClass = new AccountClass(account.OpenItemAccountType);
                    newObjects.Add(openItemClass);
                }
                OpenItemAccount openItem = new OpenItemAccount(openItemClass);
                newObjects.Add(openItem);
                AccountData data = new AccountData(openItem, input, openItemName, string.Empty, termStart, AccountCategory.Asset, SubtotalCondition.Normal, false, true, true);
                newObjects.Add(data);
                Rule rule = new Rule(RuleType.Branch, account, openItem);
                newObjects.Add(rule);
                openItem.Add(rule);
                newObjects.AddRange(account.GetAvailableTerms().Select(termTemplate => new TermOfPayment(openItem, termTemplate.Days, termTemplate.Percent)).Cast<IIdObject>());
                result.UnsavedObjects.AddRange(newObjects);
                leaf.Account = openItem;
                leaf.ShowPersistedsOpenItemsWithBalanceZero = true;
            }
            else
            {
                result.Success = false;
            }
            return result;
        }

        /// <summary>
        /// Updates an existing balancing line the same way CreateDiff builds a new one, with
        /// negated amounts and quantity and the exact factor.
        /// </summary>
        private static void UpdateDiff(Root root, Branch contraDiff, decimal diffAmount, IAccountingUnit diffAccountingUnit, decimal diffFactor, decimal diffQuantity)
        {
            SetAmountQuantityAndFactor(contraDiff, -diffAmount, -root.AccountingUnit.Round(diffAmount));
            foreach (Leaf diffLeaf in contraDiff.GetLeaves())
            {
                diffLeaf.AccountingUnit = diffAccountingUnit;
                diffLeaf.Factor = GetExactDiffFactor(diffAmount, diffFactor, diffQuantity);
                diffLeaf.Quantity = -diffQuantity;
            }
        }

        /// <summary>
        /// Recomputes each factor as amount / quantity for leaves that have a unit and a quantity,
        /// and reports changed leaves. The local named quantity holds that ratio.
        /// </summary>
        private static BookingStructureManipulationResult UpdateFactor(Branch branch)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            foreach (Leaf leaf in branch.GetLeaves())
            {
                if (leaf.AccountingUnit != null && leaf.Quantity != decimal.Zero)
                {
                    decimal quantity = leaf.Amount / leaf.Quantity;
                    if (leaf.Factor != quantity)
                    {
                        leaf.Factor = quantity;
                        result.AddUpdated(leaf);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sets a quantity. A divided leaf sets only its own quantity and zeroes the quantity of
        /// non-divided siblings that have a unit; an undivided branch gives every leaf the same
        /// quantity. Leaves without a unit are left alone, and no change is reported.
        /// </summary>
        private static BookingStructureManipulationResult UpdateQuantity(Leaf leaf, decimal quantity)
        {
            BookingStructureManipulationResult result = new BookingStructureManipulationResult();
            if (leaf.AccountingUnit != null)
            {
                if (leaf.Divided)
                {
                    leaf.Quantity = quantity;
                    foreach (Leaf siblingLeaf in leaf.GetSiblings().Where(s => s.AccountingUnit != null && !s.Divided))
                    {
                        siblingLeaf.Quantity = decimal.Zero;
                    }
                }
                else
                {
                    foreach (Leaf divLeaf in leaf.Branch.GetLeaves())
                    {
                        divLeaf.Quantity = quantity;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Asks whether a quantity change should change the amount or the factor. The current and
        /// the new factor (amount / quantity) are shown with four decimals in root-unit/leaf-unit
        /// terms. Yes means change the amount, No means change the factor, and any other answer
        /// discards the input. The quantity must not be zero, because it is the divisor.
        /// </summary>
        public static ChangeAmountOnQuantityDialogResult AskByDialogChangeAmountOrFactorOnQuantityChange(Leaf leaf, decimal quantity, decimal amount)
        {
            Condition.ArgumentIsNotNull(leaf, "leaf");
            Condition.ArgumentIs(quantity, q => q != 0m, "quantity", "");
            string caption = Resources.QuestionChangeAmountOnQuantityChangeCaption;
            string factorQuantityUnits = leaf.Root.AccountingUnit.Abbreviation + "/" + leaf.AccountingUnit.Abbreviation;
            string factor = leaf.Factor.ToString("F4") + " " + factorQuantityUnits;
            string factorNew = (leaf.Amount / quantity).ToString("F4") + " " + factorQuantityUnits;
            var result = MessageBoxEx.Show(string.Format(Resources.QuestionChangeAmountOnQuantityChangeText, leaf.AccountingUnit, leaf.AccountingUnit.ToString(quantity), factor, leaf.Root.AccountingUnit.ToString(amount), factorNew), caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (result == DialogResult.Yes)
            {
                return ChangeAmountOnQuantityDialogResult.ChangeAmount;
            }
            else if (result == DialogResult.No)
            {
                return ChangeAmountOnQuantityDialogResult.ChangeFactor;
            }
            else
            {
                return ChangeAmountOnQuantityDialogResult.DiscardInput;
            }
        }

        /// <summary>
        /// Asks whether to clear the open item. The default button is No, so confirming by key
        /// press alone does not clear.
        /// </summary>
        public static bool AskByDialogClearOpenItem(IOpenItemAccount openItem)
        {
            Condition.ArgumentIsNotNull(openItem, "openItem");
            string text = string.Format(Resources.QuestionClearText, openItem);
            string caption = Resources.QuestionClearCaption;
            var result = MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Asks whether to create an open item. A "*" number uses the text for an automatically
        /// numbered item, and any other number is formatted into the question.
        /// </summary>
        public static bool AskByDialogCreateOpenItem(IMainAccount mainAccount, string openItemNumber)
        {
            Condition.ArgumentIsNotNull(mainAccount, "mainAccount");
            Condition.ArgumentIs(mainAccount, a => a.UseOpenItems, "mainAccount", "Das Hauptkonto führt keine Offenen Posten.");
            Condition.ArgumentIs(openItemNumber, n => !string.IsNullOrWhiteSpace(n), "openItemNumber", "");
            string caption = Resources.QuestionCreateOpenItemCaption;
            var result = MessageBoxEx.Show(openItemNumber == "*" ? Resources.QuestionCreateOpenItemTextAuto : string.Format(Resources.QuestionCreateOpenItemText, openItemNumber), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Shows a Yes/No/Cancel prompt in which only Yes counts as agreement; No and Cancel both
        /// return false.
        /// </summary>
        public static bool AskByDialogDevideAmount()
        {
            string caption = Resources.QuestionDevideCaption;
            var result = MessageBoxEx.Show(Resources.QuestionDevideText, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Asks whether to switch to multiple lines; only Yes returns true.
        /// </summary>
        public static bool AskByDialogSwitchToMultiple()
        {
            string caption = Resources.QuestionSwitchToMultipleCaption;
            var result = MessageBoxEx.Show(Resources.QuestionSwitchToMultipleText, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            return result == DialogResult.Yes;
        }
        #endregion

        #region fields

        /// <summary>
        /// Callbacks that make the user decisions; the AskByDialog methods show prompts for the
        /// same questions.
        /// </summary>
        private readonly Func<Leaf, decimal, decimal, ChangeAmountOnQuantityDialogResult> _decideChangeAmountOrFactor;
        private readonly Func<IOpenItemAccount, bool> _decideClearOpenItem;
        private readonly Func<IMainAccount, string, bool> _decideCreateOpenItem;
        private readonly Func<bool> _decideDevideAmount;
        private readonly Func<IMainAccount, IMainAccount, PercentCalculation, bool> _decidePercentHandling;
        /// <summary>
        /// Used in EditAccount as the divide-amount decision handed to ProcessMainAccount.
        /// </summary>
        private readonly Func<bool> _decideSwitchToMultiple;
        private readonly IAccountingUnit _defaultAccountingUnit;
        /// <summary>
        /// Additional rules passed to the possible type and account lookups and checked in
        /// CreateMissingRules before a branch rule is queued.
        /// </summary>
        private readonly Rule[] _dynamicBranchRules;
        /// <summary>
        /// Percent handling for account and amount edits; factor, quantity and "~" amount edits
        /// always use Clear.
        /// </summary>
        private readonly PercentHandling _handling;
        /// <summary>
        /// Controls whether open-item types are left out when sibling leaves are completed and new
        /// branches are created.
        /// </summary>
        private readonly bool _ignoreOpenItems;
        private readonly IMandatoryClient _mandatoryClient;

        #endregion

        #region constructors

        /// <summary>
        /// Stores the client, the default unit, the percent handling, the open-item setting, the
        /// dynamic rules and the decision callbacks. The default unit must be a default unit,
        /// because new roots are created with it.
        /// </summary>
        public BookingStructureManipulator(IMandatoryClient mandatoryClient, IAccountingUnit defaultAccountingUnit, PercentHandling handling, bool ignoreOpenItems, Rule[] dynamicBranchRules, Func<IMainAccount, IMainAccount, PercentCalculation, bool> decidePercentHandling, Func<IMainAccount, string, bool> decideCreateOpenItem, Func<Leaf, decimal, decimal, ChangeAmountOnQuantityDialogResult> decideChangeAmountOrFactor, Func<bool> decideDevideAmount, Func<IOpenItemAccount, bool> decideClearOpenItem, Func<bool> decideSwitchToMultiple)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");
            Condition.ArgumentIsNotNull(defaultAccountingUnit, "defaultAccountingUnit");
            Condition.ArgumentIs(defaultAccountingUnit, u => u.IsDefault, "defaultAccountingUnit");
            Condition.ArgumentIsNotNull(decidePercentHandling, "decidePercentHandling", "Es muss eine Funktion zum Entscheiden, welche Prozentsatzbehandlung angewendet werden soll, übergeben werden.");
            Condition.ArgumentIsNotNull(decideChangeAmountOrFactor, "decideChangeAmount", "Es muss eine Funktion zum Entscheiden, ob der Betrag einer Eingabezeile nach der Änderung der Quantität angepasst werden soll, übergeben werden.");
            Condition.ArgumentIsNotNull(decideChangeAmountOrFactor, "decideCreateOpenItem", "Es muss eine Funktion zum Entscheiden, ob ein neuer Offener Posten angelegt werden soll, übergeben werden.");
            Condition.ArgumentIsNotNull(decideClearOpenItem, "decideClearOpenItem", "Es muss eine Funktion zum Entscheiden, ob ein Offener Posten ausgeglichen werden soll, übergeben werden.");
            Condition.ArgumentIsNotNull(decideSwitchToMultiple, "decideSwitchToMultiple", "Es muss eine Funktion zum Entscheiden, ob zur Weiterbuchung gewechselt werden soll, übergeben werden.");

            _mandatoryClient = mandatoryClient;
            _defaultAccountingUnit = defaultAccountingUnit;
            _handling = handling;
            _ignoreOpenItems = ignoreOpenItems;
            _dynamicBranchRules = dynamicBranchRules;

            _decidePercentHandling = decidePercentHandling;
            _decideCreateOpenItem = decideCreateOpenItem;
            _decideChangeAmountOrFactor = decideChangeAmountOrFactor;
            _decideDevideAmount = decideDevideAmount;
            _decideClearOpenItem = decideClearOpenItem;
            _decideSwitchToMultiple = decideSwitchToMultiple;
        }

        #endregion
    }
}
