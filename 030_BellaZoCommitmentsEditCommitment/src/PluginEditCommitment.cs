/*
 * Edits a single commitment through a control. The control is filled from the current commitment,
 * compared against it to detect edits, checked before saving, and written back as commitment data
 * plus any changed or new accounting assignments. GetChangedOrNewChoices does the assignment
 * comparison: IsModified counts its result, and GetAssignments turns it into assignments to save.
 * Save reads the data and assignments from the control first, then runs both model writes inside a
 * cloned transaction repeater. Access rights switch the control to read-only, and then IsModified
 * reports no changes.
 */
namespace BellaZo.Commitments.EditCommitment {
    using System.Collections.Generic;
    using System.Linq;
    using BellaZo.Base.Lib;
    using BellaZo.Commitments.Interfaces;
    using BellaZo.Commitments.Lib;
    using BellaZo.MelnoFen.Lib;
    using global::MelnoFen.Kernel.Attributes;

	public sealed class PluginEditCommitment : TemplatePluginControlContext<ICommitment, ControlCommitment>, IPluginCommitmentControl
	{
	    public PluginEditCommitment()
		{
			Caption = Properties.Resources.Caption;
			Rank = 1;
			HelpTopic = "372.html#c1639";
		}

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Raises OnChanged after clearing so listeners re-check the now empty control.
        /// </summary>
        protected override void ClearControl() {
            BaseControl.Clear();
            OnChanged();
        }

        protected override void DefineAccess() {
            // Registers a base area right and an edit right, but UpdateAccess only checks the edit
            // right.
            DefineAccess("accounting/commitments", Properties.Resources.AccessCaptionBase, Properties.Resources.AccessDescriptionBase);
            DefineAccess("accounting/commitments/edit_commitment", Properties.Resources.AccessCaption, Properties.Resources.AccessDescription);
        }

        protected override void FillControl() {
            // Clears first so values from a previously shown commitment are not left behind.
            BaseControl.Clear();
            BaseControl.Commitment = Current;
        }

        protected override bool IsModified() {
            // A read-only control never counts as modified, because the user cannot have edited
            // it.
            if (BaseControl.ReadOnly) {
                return false;
            }
            return
                BaseControl.CommitmentNumber != Current.Number
                || BaseControl.CommitmentName != Current.Name
                || BaseControl.CommitmentDescription != Current.Description
                || BaseControl.AccountingDate != Current.AccountingDate
                || BaseControl.AccountingText != Current.AccountingText
                || BaseControl.Memo != Current.AccountingMemo
                || !ReferenceEquals(BaseControl.DocumentType, Current.DocumentType)
                || BaseControl.DocumentDate != Current.DocumentDate
                || BaseControl.DocumentNumber != Current.DocumentNumber
                || GetChangedOrNewChoices().Count > 0;
        }

        protected override bool IsSavable() {
            // Both dates must be set and the number must pass Util.IsValidNumber before choices
            // are examined.
            if (
                (BaseControl.AccountingDate == null) || (BaseControl.DocumentDate == null) || !Util.IsValidNumber(BaseControl.CommitmentNumber)
            ) {
                return false;
            }
            var choices = BaseControl.GetChoices();
            // When every choice is empty, saving is allowed only if the commitment has no stored
            // assignments, so existing assignments cannot be cleared this way; otherwise the
            // simple strategy validates the choices.
            return NoChoicesWereMade(choices) ? Current.GetAssignments().Count == 0 : SimpleAssignmentStrategy.IsValid(choices);
        }

        protected override void PrepareControl() {
            BaseControl.AddRange(PluginModelFacade.GetAvailable<IDocumentType>());
            // Text templates are optional and are set only when that plugin is loaded.
            if(Kernel.GetPlugin<IPluginAccountingCircleTextTemplates>() != null) {
                BaseControl.AccountingTextTemplates = Kernel.GetPlugin<IPluginAccountingCircleTextTemplates>().AccountingCircleTextTemplates;
            }
        }

        protected override void Save() {
            // Data is read from the control here, so the repeated action works on fixed values
            // instead of reading the control again.
            var commitmentData = GetCommitmentData();
            var assignments = GetAssignments();
            PluginTransactionRepeater.Clone(Properties.Resources.SaveActionName).Start(() => Save(commitmentData, assignments));
        }

        protected override void UpdateAccess() {
            if (HasControl()) {
                // The control is editable only with the edit right.
                BaseControl.ReadOnly = !Access("accounting/commitments/edit_commitment");
                OnChanged();
            }
        }

        public List<AccountingAssignment<ICommitment>> GetAssignments() {
            var assignments = new List<AccountingAssignment<ICommitment>>();
            foreach (var choice in GetChangedOrNewChoices()) {
                assignments.Add(AssignmentFor(choice));
            }
            return assignments;
        }

        public ICommitmentData GetCommitmentData() {
            return new CommitmentData(
                Current,
                BaseControl.CommitmentNumber,
                BaseControl.CommitmentName,
                BaseControl.CommitmentDescription,
                BaseControl.AccountingDate.GetValueOrDefault(),
                BaseControl.AccountingText,
                BaseControl.Memo,
                BaseControl.DocumentType,
                BaseControl.DocumentDate.GetValueOrDefault(),
                BaseControl.DocumentNumber
            );
        }

        private AccountingAssignment<ICommitment> AssignmentFor(AccountingAssignmentChoice choice) {
            // Without a selection, the account type is used via an as cast, which gives null if it
            // is not an IInternalAccountType.
            if (choice.Selected == null) {
                return new AccountingAssignment<ICommitment>(Current, choice.AccountType as IInternalAccountType, choice.Text);
            }
            return new AccountingAssignment<ICommitment>(Current, choice.Selected, choice.Text);
        }

        private List<AccountingAssignmentChoice> GetChangedOrNewChoices() {
            var choices = new List<AccountingAssignmentChoice>();
            var assignments = Current.GetAssignments();
            foreach (var choice in BaseControl.GetChoices()) {
                // If stored assignments of the choice's type exist but none matches the choice
                // exactly, the choice has changed. If none of that type exist, the choice counts
                // only when something is selected; for example, an empty choice for a type with no
                // assignments is skipped.
                var matchingAssignments = assignments.Where(choice.MatchesType<ICommitment>);
                if (matchingAssignments.Any()) {
                    if (matchingAssignments.FirstOrDefault(choice.Match<ICommitment>) == null) {
                        choices.Add(choice);
                    }
                }
                else if(choice.Selected != null) {
                    choices.Add(choice);
                }
            }
            return choices;
        }

        private static bool NoChoicesWereMade(IEnumerable<AccountingAssignmentChoice> choices) {
            return choices.All(AccountingAssignmentChoice.EmptySelection);
        }

        private void Save(ICommitmentData commitmentData, IEnumerable<AccountingAssignment<ICommitment>> assignments) {
            PluginModelFacade.Save(new[] { commitmentData });
            // Assignments are saved only when there are any, and always after the commitment data.
            if(assignments.Any()) {
                PluginModelFacade.Save(assignments.ToArray());
            }
        }
	}
}
