/*
 * Finishes a whole commitment in one step. Call checks the templates and gets a document type and
 * circle data from a dialog. Process builds an accounting circle, verifies it, and only then has
 * TryBook book it and save every resolvable position as fully resolved. A declined prompt, a
 * cancelled dialog, a null circle or a failed verification each ends the flow before anything is
 * booked.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Commitments.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Finishing
{
    public sealed class PluginFinishCommitment : TemplatePluginFinish<ICommitment>
    {
        public PluginFinishCommitment()
        {
            CaptionSingular         = Properties.Resources.CaptionFinishCommitment;
            RestrictToSingleObject  = true;
            AccessPath              = "accounting/commitments/finish_commitment";
            AccessCaption           = Properties.Resources.AccessCaptionFinishCommitment;
            AccessDescription       = Properties.Resources.AccessDescriptionFinishCommitment;
            Rank                    = "commitment-20_finish_commitment";
        }

        /// <summary>
        /// Used only by TryBook, where each booking runs on a fresh clone captioned for this
        /// action.
        /// </summary>
        [Requirement]         public IPluginTransactionRepeater           PluginTransactionRepeater { get; set; }

        protected override void Call(ICommitment commitment)
        {
            // Incomplete templates do not block finishing: the user may confirm and continue.
            if (TestAreAccountingTemplatesComplete(commitment))
            {
                var formDialogAccountingCircleData = new FormDialogAccountingCircleData { Text = Properties.Resources.FormTextFinishCommitment };
                formDialogAccountingCircleData.AddRange(PluginModelFacade.GetAvailable<IDocumentType>());
                formDialogAccountingCircleData.Commitment = commitment;
                PluginHelpFile.ApplyHelp(formDialogAccountingCircleData, "372.html#c1651");
                if (formDialogAccountingCircleData.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
                {
                    // The circle data is created with the current user only after OK, so a
                    // cancelled dialog creates nothing.
                    var bookingParameter = new BookingParameter(formDialogAccountingCircleData.DocumentType, formDialogAccountingCircleData.CreateAccountingCircleData(PluginAuth.Current));
                    Process(commitment, bookingParameter);
                }
            }
        }

        protected override Boolean Handle(ICommitment commitment)
        {
            // Excludes deleted or resolved commitments and those whose templates are not all
            // sufficient; sufficiency is a separate property from the completeness that Call only
            // prompts about.
            return !commitment.IsDeleted && !commitment.IsResolved && commitment.AreAllAccountingTemplatesSufficient;
        }

        private void Book(ICommitment commitment, AccountingCircle accountingCircle)
        {
            // The circle is booked before the positions are saved, and both run inside the one
            // action started in TryBook.
            PluginTransactionDataFacade.Book(accountingCircle);
            PluginModelFacade.Save(GetFinishData(commitment));
        }

        private AccountingCircle CreateAccountingCircle(ICommitment commitment, BookingParameter bookingParameter)
        {
            var accountingCircle = new AccountingCircleBuilder(PluginDefaultAccountingUnitResolver.AccountingUnit, false).CreateAccountingCircle(commitment, bookingParameter.DocumentType);
            // A null circle from the builder is returned unchanged, and Process then books nothing
            // and shows no message.
            if (accountingCircle != null) { accountingCircle.UserCreation = PluginAuth.Current; accountingCircle.Add(bookingParameter.AccountingCircleData); }
            return accountingCircle;
        }

        private static IPositionData[] GetFinishData(ICommitment commitment)
        {
            // Only positions from GetResolvablePositions are saved; each goes through the
            // PositionData overload and is cast to the interface array that Save takes.
            return commitment.GetResolvablePositions().Select(t => GetFinishData(t)).Cast<IPositionData>().ToArray();
        }

        private static PositionData GetFinishData(IPosition position)
        {
            // Resolved quantity is set to the full Quantity, so a position of 10 is saved with 10
            // resolved; amount, type and text pass through unchanged.
            return new PositionData(position, position.Quantity, position.Quantity, position.Amount, position.AmountType, position.Text);
        }

        private void Process(ICommitment commitment, BookingParameter bookingParameter)
        {
            var accountingCircle = CreateAccountingCircle(commitment, bookingParameter);
            if (accountingCircle != null && VerifyIsWellFormed(accountingCircle)) { TryBook(commitment, accountingCircle); }
        }

        private static bool TestAreAccountingTemplatesComplete(ICommitment commitment)
        {
            // Short-circuits: the Yes/No prompt only appears when templates are incomplete, and
            // its default button is No, so pressing Enter cancels.
            return (commitment.AreAllAccountingTemplatesComplete || MessageBox.Show(string.Format(Properties.Resources.QuestionAccountingTemplateNotComplete, Environment.NewLine, Properties.Resources.CaptionCommitment), Properties.Resources.CaptionFinishCommitment, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes);
        }

        private void TryBook(ICommitment commitment, AccountingCircle accountingCircle)
        {
            // When Start returns false, the finish failure message with the commitment caption is
            // shown; nothing is returned to the caller.
            if (!PluginTransactionRepeater.Clone(Properties.Resources.CaptionFinishCommitment).Start(() => { Book(commitment, accountingCircle); })) { MessageBox.Show(PluginMdi.MdiParent, string.Format(Properties.Resources.MessageFinishFailure, Properties.Resources.CaptionCommitment), Properties.Resources.CaptionFinishFailure); }
        }
    }
}
