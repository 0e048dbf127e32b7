/*
 * Builds the list of account choices for booking a position or a commitment and keeps them
 * consistent as accounts are selected. A constructor derives choices from an account type,
 * preloads them from existing assignments, aligns the split choice with the main choice, and only
 * then subscribes to each choice's SelectedChanged. Later changes flow through
 * Choice_SelectedChanged into UpdateDependendChoices, which either narrows the split choice or
 * applies branch rules to the other choices. Dispose detaches the handlers again.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Commitments.Lib
{
    public class SimpleAssignmentStrategy
    {
        /// <summary>
        /// Built once by GetChoices; it holds at most one split choice, which comes after the
        /// choices from the type set.
        /// </summary>
        private readonly List<AccountingAssignmentChoice> _choices;



        /// <summary>
        /// Position variant: choices come from the commitment type's AccountTypePositions, and the
        /// accounting unit must be the default one or Condition.ArgumentIs rejects it.
        /// </summary>
        public SimpleAssignmentStrategy(Position position, IAccountingUnit defAccountingUnit)
        {
            Condition.ArgumentIsNotNull(position, "position");
            Condition.ArgumentIsNotNull(defAccountingUnit, "defAccountingUnit");
            Condition.ArgumentIs(defAccountingUnit, au => au.IsDefault, "defAccountingUnit");

            _choices = GetChoices(position.Commitment.Type.AccountTypePositions, defAccountingUnit);
            Apply(position.GetAssignments());

            Validate();

            // Handlers are attached last, so selections made by Apply and Validate do not reach
            // Choice_SelectedChanged.
            foreach (var c in _choices)
            {
                SetEvents(c, true);
            }
        }

        /// <summary>
        /// Commitment variant with the same steps, starting from the commitment type's AccountType.
        /// </summary>
        public SimpleAssignmentStrategy(ICommitment commitment, IAccountingUnit defAccountingUnit)
        {
            Condition.ArgumentIsNotNull(commitment, "commitment");
            Condition.ArgumentIsNotNull(defAccountingUnit, "defAccountingUnit");
            Condition.ArgumentIs(defAccountingUnit, au => au.IsDefault, "defAccountingUnit");

            _choices = GetChoices(commitment.Type.AccountType, defAccountingUnit);
            Apply(commitment.GetAssignments());

            Validate();

            foreach (var c in _choices)
            {
                SetEvents(c, true);
            }
        }



        public List<AccountingAssignmentChoice> Choices
        {
            // Returns a shallow copy: callers can reorder or drop entries without touching
            // _choices, but the choice objects themselves are shared.
            get { return new List<AccountingAssignmentChoice>(_choices); }
        }



        private void Choice_SelectedChanged(object sender, System.EventArgs e)
        {
            // SetEvents is only called with entries of _choices, so the sender is one of them.
            var ch = (AccountingAssignmentChoice)sender;
            UpdateDependendChoices(ch);
        }

        /// <summary>
        /// Each assignment goes to the first choice matching MatchType&lt;T&gt;; assignments with
        /// no matching choice, or whose account is not among that choice's options, are skipped.
        /// After construction handlers are attached, so setting Selected here may update dependent
        /// choices.
        /// </summary>
        public void Apply<T>(List<AccountingAssignment<T>> assignments) where T : class
        {
            foreach (var assignment in assignments)
            {
                var choice = _choices.Find(AccountingAssignmentChoice.MatchType<T>(assignment));
                if (choice == null) continue;

                if (choice.Options.Contains(assignment.Account))
                {
                    choice.Selected = assignment.Account;
                    choice.Text = assignment.AccountingText;
                }
            }
        }

        /// <summary>
        /// Detaches the handler from every choice so they stop calling back into this instance.
        /// </summary>
        public void Dispose()
        {
            foreach (var c in _choices)
            {
                SetEvents(c, false);
            }
        }

        /// <summary>
        /// True unless some choice with an omitted selection is a main choice; other choices may
        /// stay empty, and an empty list counts as valid.
        /// </summary>
        public static bool IsValid(List<AccountingAssignmentChoice> choices)
        {
            return !choices.Where(AccountingAssignmentChoice.OmittedSelection).Any(AccountingAssignmentChoice.IsMain);
        }

        /// <summary>
        /// Open-item account types are skipped, split accounts are kept out of per-type choices,
        /// and a type with no remaining accounts gets no choice. Example: a main type with accounts
        /// M1 and split S1 plus an open-item type yields one choice offering M1; a split choice is
        /// added only if an account of start.Main has UseAnySplits and the mandatory client has
        /// split accounts.
        /// </summary>
        private static List<AccountingAssignmentChoice> GetChoices(IAccountType start, IAccountingUnit accountingUnit)
        {
            var result = new List<AccountingAssignmentChoice>();

            foreach (var at in start.GetSet().Where(t => !(t is IOpenItemAccountType)))
            {
                var options = at.GetAvailableAccounts().Where(IsNotSplit).ToList();
                if (options.Count > 0)
                {
                    result.Add(new AccountingAssignmentChoice(accountingUnit, at, options));
                }
            }

            var main = start.Main;
            if (main != null && main.GetAvailableAccounts().Any(UseAnySplits))
            {
                // Split options come from the whole mandatory client, not from the type set, and
                // UpdateSplits narrows them later.
                var options = start.MandatoryClient.GetAvailableAccounts().Where(IsSplit).ToList();
                if (options.Count > 0)
                {
                    result.Add(new AccountingAssignmentChoice(accountingUnit, options));
                }
            }

            return result;
        }

        private static bool IsNotSplit(IAccount account)
        {
            return !IsSplit(account);
        }

        private static bool IsSplit(IAccount account)
        {
            return account is IMainAccount && ((IMainAccount)account).Split;
        }

        private void ProcessDependenciesFromBranchRules(AccountingAssignmentChoice choice)
        {
            // Iterates a copy and detaches each target's handler around ProcessBranchTo, so a
            // changed target does not re-enter UpdateDependendChoices and cascade.
            foreach (var ch in Choices.Where(ch => !ch.Equals(choice)))
            {
                SetEvents(ch, false);
                ch.ProcessBranchTo(choice.Selected);
                SetEvents(ch, true);
            }
        }

        private void SetEvents(SingleChoice<IAccount> choice, bool enabled)
        {
            if (enabled)
            {
                choice.SelectedChanged += Choice_SelectedChanged;
            }
            else
            {
                choice.SelectedChanged -= Choice_SelectedChanged;
            }
        }

        /// <summary>
        /// Changes to the split choice itself trigger nothing; a main-type choice drives the split
        /// choice, and any other choice drives the branch rules.
        /// </summary>
        private void UpdateDependendChoices(AccountingAssignmentChoice choice)
        {
            if (!choice.Split && choice.AccountType is IMainAccountType)
            {
                UpdateSplits(choice);
            }
            else if (!choice.Split)
            {
                ProcessDependenciesFromBranchRules(choice);
            }
        }

        private void UpdateSplits(AccountingAssignmentChoice choice)
        {
            // Only the first split choice is considered; GetChoices creates at most one.
            var split = _choices.FirstOrDefault(AccountingAssignmentChoice.MatchSplit);
            if (split != null)
            {
                // Detached while it is rewritten so the changes below do not call
                // Choice_SelectedChanged.
                SetEvents(split, false);

                // The cast holds because split options were filtered with IsSplit, which requires
                // IMainAccount.
                var options = split.Options.Cast<IMainAccount>().ToList();

                // With no main selection every split option stays. Otherwise a main account not
                // using splits empties the list, and one that does keeps only its AccountsSplit.
                // Example: options A, B, C with AccountsSplit {B} leave B; a previous selection A
                // is cleared and B is selected below.
                if (choice.Selected != null)
                {
                    if (!AccountingAssignmentChoice.MatchUsingSplit(choice))
                    {
                        options.Clear();
                    }
                    else 
                    {
                        var sourceAccount = ((IMainAccount)choice.Selected);
                        options.RemoveAll(a => !sourceAccount.AccountsSplit.Contains(a));
                    }                        
                }

                // A selection outside the narrowed options is cleared before the new options are
                // applied.
                var selected = (IMainAccount)split.Selected;
                if (selected != null && !options.Contains(selected))
                {
                    split.Selected = null;
                }

                split.SetEnabled(options.Cast<IAccount>().ToList(), true);

                // Exactly one remaining option is selected automatically; with none or several the
                // selection is left as it is.
                if (options.Count() == 1)
                {
                    split.Selected = options[0];
                }

                SetEvents(split, true);
            }
        }

        private static bool UseAnySplits(IAccount account)
        {
            return account is IMainAccount && ((IMainAccount)account).UseAnySplits;
        }

        /// <summary>
        /// Only the first non-split choice with a main account type aligns the split choice; the
        /// break skips any later ones.
        /// </summary>
        private void Validate()
        {
            foreach (var ch in _choices)
            {
                if (!ch.Split && ch.AccountType is IMainAccountType)
                {
                    UpdateSplits(ch);
                    break;
                }
            }
        }
    }
}
