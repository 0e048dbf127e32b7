/*
 * Adds a context function for payment instructions, open-item wrappers and bank movements that
 * opens the documents linked to related accounting circles. Each entry point gathers accounting
 * circles, keeps only those with a linked document, shows a message box when none remain and
 * otherwise passes each circle to the documents plugin for display. Open items find their circles
 * through a date-bounded query on the item's account. Bank movements use their own circle id and,
 * when the end-to-end id matches exactly one available instruction, that instruction's open item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

using BellaZo.Base.Lib;
using BellaZo.Documents.Lib;
using BellaZo.Payment.Lib;

using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

using System.Windows.Forms;

namespace BellaZo.Payment.ShowDocument
{
    [ContextFunction(typeof(Instruction), Resources = typeof(Properties.Resources), Caption = "CaptionForInstruction", Rank = "payment-show -document")]
    [ContextFunction(typeof(OpenItemWrapper), Resources = typeof(Properties.Resources), Caption = "CaptionForOpenItemWrapper", Rank = "payment-show -document")]
    [ContextFunction(typeof(BankMovement), Resources = typeof(Properties.Resources), Caption = "CaptionForBankMovement", Rank = "payment-show -document")]
    public sealed class PluginShowDocument : Plugin
    {
        [Requirement]
        public IPluginShowDocument PluginDocumentsShowDocument { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        public bool CanExecute(Instruction instruction) => true;

        /// <summary>
        /// Execute checks CircleId, not Booking, so a movement enabled only by its booking can
        /// still end with the no-documents message.
        /// </summary>
        public bool CanExecute(BankMovement bankMovement) => bankMovement.Booking != null || bankMovement.EndToEndId.IsNullOrWhiteSpace() == false;

        public void Execute(BankMovement bankMovement)
        {
            List<AccountingCircle> accountingCircles = new List<AccountingCircle>();
            
            if (bankMovement.CircleId.HasValue)
            {
                // Only the first circle returned for the id is used, and only if it has a linked
                // document.
                AccountingCircle accountingCircle = PluginTransactionDataFacade.GetAccountingCircles(bankMovement.CircleId.Value).FirstOrDefault();

                if (accountingCircle != null && PluginDocumentsShowDocument.HasLinkedDocument(accountingCircle))
                {
                    accountingCircles.Add(accountingCircle);
                }
            }

            if (bankMovement.EndToEndId.IsNullOrWhiteSpace() == false)
            {
                Instruction[] singleInstruction = this.PluginModelFacade.GetAvailable<Instruction>()
                    .Where(i => i.Uid == bankMovement.EndToEndId).ToArray();

                // Zero or several instructions with this uid add nothing, so an ambiguous match is
                // skipped rather than guessed.
                if (singleInstruction.IsSingle())
                {
                    accountingCircles.AddRange(this.GetLinkedAccountingCircles(singleInstruction.Single().OpenItem));
                }
            }

            // This message uses the Information icon, while the open-item path warns.
            if (accountingCircles.None())
            {
                MessageBox.Show(Properties.Resources.MessageTextNoneDocumentsForBankMovement,
                    Properties.Resources.MessageCaptionShowDocuments, MessageBoxButtons.OK, MessageBoxIcon.Information);

                return;
            }

            this.ShowDocuments(accountingCircles.ToArray());
        }

        public void Execute(Instruction instruction) => this.ExecuteOnOpenItem(instruction.OpenItem);

        public void Execute(OpenItemWrapper openItemWrapper) => this.ExecuteOnOpenItem(openItemWrapper.OpenItem);

        private void ExecuteOnOpenItem(IOpenItemAccount openItem)
        {
            AccountingCircle[] accountingCircles = this.GetLinkedAccountingCircles(openItem).ToArray();

            if (accountingCircles.None())
            {
                MessageBox.Show(Properties.Resources.MessageTextNoneDocumentForInstruction,
                    Properties.Resources.MessageCaptionShowDocument, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            // When several circles match, the warning is shown first and all of them are still
            // opened once it is dismissed.
            if (accountingCircles.AreMultiple())
            {
                MessageBox.Show(Properties.Resources.MessageTextShowAllPosibleReleatedDocuments,
                    Properties.Resources.MessageCaptionShowDocument, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            this.ShowDocuments(accountingCircles);
        }

        private IEnumerable<AccountingCircle> GetAccountingCircles(IOpenItemAccount openItem)
        {
            // The open item is cast to IAccount for its client, type and filter, so an item that
            // does not implement IAccount throws InvalidCastException here.
            QueryByDateFieldParameter queryByDateFieldParameter =
                new QueryByDateFieldParameter(((IAccount)openItem).MandatoryClient);

            // The period runs from 365 days before today to 30 days after, a 395-day window around
            // the current date.
            queryByDateFieldParameter.SetPeriod(DateTime.Today.AddDays(-365), DateTime.Today.AddDays(30));
            queryByDateFieldParameter.Add(new AccountFilter(((IAccount)openItem).Type, ((IAccount)openItem)));

            return this.PluginTransactionDataFacade.GetAccountingCircles(queryByDateFieldParameter);
        }

        private IEnumerable<AccountingCircle> GetLinkedAccountingCircles(IOpenItemAccount openItem)
        {
            // The filter is lazy: HasLinkedDocument runs once per circle only when the result is
            // enumerated by ToArray or AddRange.
            return this.GetAccountingCircles(openItem).Where(ac => this.PluginDocumentsShowDocument.HasLinkedDocument(ac));
        }

        private void ShowDocuments(AccountingCircle[] accountingCircles)
        {
            // Circles are shown in the order collected, with one ShowDocument call each.
            foreach (AccountingCircle accountingCircle in accountingCircles)
            {
                this.PluginDocumentsShowDocument.ShowDocument(accountingCircle);
            }
        }
    }
}
