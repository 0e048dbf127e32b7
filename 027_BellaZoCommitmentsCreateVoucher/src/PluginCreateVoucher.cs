/*
 * Offers voucher creation as a context function on a commitment: the commitment is turned into an
 * accounting circle and handed to an invoice-creation worker. Handle and Call build the circle the
 * same way, from the default accounting unit resolver with the builder's second argument set to
 * true. Handle decides whether the function applies, and Call performs the creation. The three
 * required plugin properties are used without null checks, so they must be set before either
 * method runs.
 */
using MelnoFen.Kernel.Attributes;

using BellaZo.Commitments.CreateVoucher.Properties;
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.ZennoVel.Lib;
using BellaZo.Base.Lib;

namespace BellaZo.Commitments.CreateVoucher
{
    ///<summary>
    /// Implementiert eine Vorgangsfunktion, welche Rechnungsbelege erstellt.
    /// </summary>
    public sealed class PluginCreateVoucher : TemplatePluginContextFunction<ICommitment>
    {
        ///<summary>
        /// Konstruktor
        ///</summary>
        public PluginCreateVoucher()
        {
            // The singular and plural captions use the same resource text.
            this.CaptionSingular = Resources.Caption;
            this.CaptionPlural = Resources.Caption;
            this.Image = Resources.Voucher;
        }

        [RequirementAttribute]
        public IPluginCreateInvoice PluginCreateInvoiceWorker { get; set; }

        [RequirementAttribute]
        public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }

        [RequirementAttribute]
        public IPluginModelFacade PluginModelFacade { get; set; }

        protected override void Call(ICommitment commitment)
        {
            // The circle is built again here instead of being reused from Handle, and is passed to
            // the worker as a one-element array.
            PluginCreateInvoiceWorker.CreateInvoice(new AccountingCircle[] { new AccountingCircleBuilder(PluginDefaultAccountingUnitResolver.AccountingUnit, true).CreateAccountingCircle(commitment) });
        }

        protected override bool Handle(ICommitment commitment)
        {
            // Deleted commitments, and commitments whose accounting templates are not all
            // sufficient, are refused before a circle is built. The cast assumes the commitment
            // implements IUserDeletableObject.
            if (((IUserDeletableObject)commitment).IsDeleted || !commitment.AreAllAccountingTemplatesSufficient)
                return false;

            AccountingCircle accountingCircle = new AccountingCircleBuilder(PluginDefaultAccountingUnitResolver.AccountingUnit, true).CreateAccountingCircle(commitment);

            // If the builder returns null, the method returns false without asking the worker.
            // Otherwise the worker's own Handle gives the answer.
            return accountingCircle != null && PluginCreateInvoiceWorker.Handle(accountingCircle);
        }

    }
}
