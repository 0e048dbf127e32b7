/*
 * Finishes a single position by the quantity entered in the dialog. Call checks the position's
 * templates, shows the dialog with both the commitment and the position, and signs the entered
 * quantity to match the resolvable quantity. Process builds and verifies a circle for that
 * quantity, and TryBook then books it and saves the position with its resolved quantity raised by
 * the same amount.
 */
using System.Windows.Forms;
using BellaZo.Commitments.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Finishing
{
    public sealed class PluginFinishPosition : TemplatePluginFinish<IPosition>
    {
        public PluginFinishPosition()
        {
            CaptionSingular         = Properties.Resources.CaptionFinishPosition;
            RestrictToSingleObject  = true;
            AccessPath              = "accounting/commitments/finish_commitment_position";
            AccessCaption           = Properties.Resources.AccessCaptionFinishPosition;
            AccessDescription       = Properties.Resources.AccessDescriptionFinishPosition;
            Rank                    = "commitment-20_finish_position";
        }

        [Requirement]         public IPluginTransactionRepeater           PluginTransactionRepeater { get; set; }

        protected override void Call(IPosition position)
        {
            if (TestAreAccountingTemplatesComplete(position))
            {
                var formDialogAccountingCircleData = new FormDialogAccountingCircleData { Text = Properties.Resources.FormTextFinishPosition };
                formDialogAccountingCircleData.AddRange(PluginModelFacade.GetAvailable<IDocumentType>());
                formDialogAccountingCircleData.Commitment = position.Commitment;
                formDialogAccountingCircleData.Position = position;
                PluginHelpFile.ApplyHelp(formDialogAccountingCircleData, "373.html#c1646");
                if (formDialogAccountingCircleData.ShowDialog(PluginMdi.MdiParent) == DialogResult.OK)
                {
                    // The entered quantity keeps its sign when QuantityResolvable is zero or
                    // positive and is negated otherwise: with -5 resolvable and 3 entered, -3 is
                    // resolved.
                    var quantityToResolve = position.QuantityResolvable >= 0 ? formDialogAccountingCircleData.QuantityToResolveExplicit : -1 * formDialogAccountingCircleData.QuantityToResolveExplicit;
                    var bookingParameter = new BookingParameter(formDialogAccountingCircleData.DocumentType, formDialogAccountingCircleData.CreateAccountingCircleData(PluginAuth.Current));
                    Process(position ,bookingParameter, quantityToResolve);
                }
            }
        }

        protected override bool Handle(IPosition position)
        {
            // Returns true only for a position that is neither deleted nor resolved and where both
            // its own templates and its commitment's templates are sufficient.
            return !position.IsDeleted && !position.IsResolved && position.Commitment.IsAccountingTemplateSufficient && position.IsAccountingTemplateSufficient;
        }

        private void Book(AccountingCircle accountingCircle, IPosition position, int quantityResolved)
        {
            // Same order as the commitment flow: book the circle, then save the one updated
            // position.
            PluginTransactionDataFacade.Book(accountingCircle);
            PluginModelFacade.Save(new IPositionData[] { GetFinishData(position, quantityResolved) });
        }

        private AccountingCircle CreateAccountingCircle(IPosition position, int quantityToResolve, BookingParameter bookingParameter)
        {
            // The builder receives the document type, the commitment, the position and the signed
            // quantity; a null result is returned as is, and Process then skips booking.
            var accountingCircle = new AccountingCircleBuilder(PluginDefaultAccountingUnitResolver.AccountingUnit, false).CreateAccountingCircle(bookingParameter.DocumentType, position.Commitment, position, quantityToResolve);
            if (accountingCircle != null) { accountingCircle.UserCreation = PluginAuth.Current; accountingCircle.Add(bookingParameter.AccountingCircleData);  }
            return accountingCircle;
        }

        private static PositionData GetFinishData(IPosition position, int quantityResolved)
        {
            // The new quantity is added to what is already resolved, not substituted for it: 2
            // resolved plus 3 now gives 5, while Quantity, amount, type and text pass through
            // unchanged.
            return new PositionData(position, position.Quantity, position.QuantityResolved + quantityResolved, position.Amount, position.AmountType, position.Text);
        }

        private void Process(IPosition position, BookingParameter bookingParameter, int quantityToResolve)
        {
            var accountingCircle = CreateAccountingCircle(position, quantityToResolve, bookingParameter);
            if (accountingCircle != null && VerifyIsWellFormed(accountingCircle)) { TryBook(accountingCircle, position, quantityToResolve); }
        }

        private static bool TestAreAccountingTemplatesComplete(IPosition position)
        {
            // Checks only the position's AreAccountingTemplatesComplete; declining the prompt,
            // whose default is No, ends Call before the dialog opens.
            return (position.AreAccountingTemplatesComplete || MessageBox.Show(string.Format(Properties.Resources.QuestionAccountingTemplateNotComplete, System.Environment.NewLine, Properties.Resources.CaptionPosition), Properties.Resources.CaptionFinishPosition, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes);
        }

        private void TryBook(AccountingCircle accountingCircle, IPosition position, int quantityResolved)
        {
            // The same signed quantity given to the builder is passed to Book, so the circle and
            // the saved position use one value; if Start returns false, the failure message with
            // the position caption is shown.
            if (!PluginTransactionRepeater.Clone(Properties.Resources.CaptionFinishPosition).Start(() => { Book(accountingCircle, position, quantityResolved); })) { MessageBox.Show(PluginMdi.MdiParent, string.Format(Properties.Resources.MessageFinishFailure, Properties.Resources.CaptionPosition), Properties.Resources.CaptionFinishFailure); }
        }
    }
}
