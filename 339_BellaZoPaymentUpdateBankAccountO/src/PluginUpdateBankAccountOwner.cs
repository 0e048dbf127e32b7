/*
 * Offers an action on a payee-verification result that renames the owner of a stored bank account
 * to the creditor name the bank reported as correct. CanExecute decides whether the action is
 * offered. Execute then finds the one contact and the one bank account holding the checked IBAN,
 * asks the user to confirm, and saves the changed contact through the contact adapter. If no match
 * or more than one is found at either level, a warning is shown and nothing changes.
 */
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Attributes;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using Subsembly.Sepa.VerificationOfPayee;
using System;
using System.Linq;
using System.Windows.Forms;
namespace BellaZo.Payment.UpdateBankAccountOwner
{
    [ContextFunction(typeof(VopTransactionResult), Resources = typeof(Properties.Resources), Caption = @"Caption", Rank = @"payment-update_bank_account_owner")]
    public class PluginUpdateBankAccountOwner : Plugin
    {
        /// <summary>
        /// Execute reads all contacts from this adapter and writes the edited contact back through
        /// its Update method.
        /// </summary>
        [Requirement]
        public IPluginContactAdapter PluginContactAdapter { get; set; }

        public bool CanExecute(VopTransactionResult vopTransactionResult)
        {
            // Offered only for a close match that carries a non-blank corrected name and an IBAN
            // that is not null-valued; any other status returns false.
            if (vopTransactionResult.StatusCode == VopStatusCode.CloseMatch && !vopTransactionResult.CorrectCreditorName.IsNullOrWhiteSpace())
                return !vopTransactionResult.OriginalCreditorAccountIBAN.IsNull;
            return false;
        }

        public void Execute(VopTransactionResult vopTransactionResult)
        {
            // Matches by equality of the IBAN values, so the stored IBAN must be written exactly
            // as the verified one for a contact to be found.
            var contacts = PluginContactAdapter.GetContacts().Where(c => c.BankContacts.Any(bc => bc.Iban == vopTransactionResult.OriginalCreditorAccountIBAN.IBAN)).ToArray();

            if (contacts.None())
            {
                MessageBox.Show(
            GetMessageTextNoneOrMultipleBankAccounts(vopTransactionResult.OriginalCreditorAccountIBAN.IBAN),
            Properties.Resources.MessageCaptionNoneOrMultipleContactOrBankAccountsForIBAN,
            MessageBoxButtons.OK,
            MessageBoxIcon.Exclamation);
                return;
            }
            // Several contacts sharing the IBAN get the same warning as none, since there is no
            // way to tell which contact to edit.
            if (contacts.AreMultiple())
            {
                MessageBox.Show(
            GetMessageTextNoneOrMultipleBankAccounts(vopTransactionResult.OriginalCreditorAccountIBAN.IBAN),
            Properties.Resources.MessageCaptionNoneOrMultipleContactOrBankAccountsForIBAN,
            MessageBoxButtons.OK,
            MessageBoxIcon.Exclamation);
                return;
            }

            var contactSingle = contacts.Single();

            // Filters again inside the chosen contact, because one contact may hold the same IBAN
            // in several bank entries, and that case is also rejected.
            var bankAccounts = contactSingle.BankContacts.Where(bc => bc.Iban == vopTransactionResult.OriginalCreditorAccountIBAN.IBAN).ToArray();

            if (bankAccounts.None())
            {
                MessageBox.Show(
            GetMessageTextNoneOrMultipleBankAccounts(vopTransactionResult.OriginalCreditorAccountIBAN.IBAN),
            Properties.Resources.MessageCaptionNoneOrMultipleContactOrBankAccountsForIBAN,
            MessageBoxButtons.OK,
            MessageBoxIcon.Exclamation);
                return;
            }

            if (bankAccounts.AreMultiple())
            {
                MessageBox.Show(
            GetMessageTextNoneOrMultipleBankAccounts(vopTransactionResult.OriginalCreditorAccountIBAN.IBAN),
            Properties.Resources.MessageCaptionNoneOrMultipleContactOrBankAccountsForIBAN,
            MessageBoxButtons.OK,
            MessageBoxIcon.Exclamation);
                return;
            }

            var bankAccount = bankAccounts.Single();

            var ownerOld = bankAccount.Owner;
            var ownerNew = vopTransactionResult.CorrectCreditorName;

            if (MessageBox.Show(
                GetQuestionText(vopTransactionResult.OriginalCreditorAccountIBAN.IBAN, ownerOld, ownerNew),
                Properties.Resources.QuestionCaption,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {

                // The owner is changed only after a Yes answer; Update then persists the whole
                // contact, and No leaves it untouched.
                bankAccount.Owner = ownerNew;
                PluginContactAdapter.Update(contactSingle);
            }

        }

        /// <summary>
        /// All four failure branches share this text, with the IBAN filling placeholder {0}.
        /// </summary>
        private string GetMessageTextNoneOrMultipleBankAccounts(string iban)
        {
            return string.Format(Properties.Resources.MessageTextNoneOrMultipleContactsOrBankAccountsForIBAN,
                iban);
        }

        /// <summary>
        /// Fills placeholders {0}, {1} and {2} with the IBAN, current owner and new owner, in that
        /// order.
        /// </summary>
        private static string GetQuestionText(string iban, string ownerCurrent, string ownerNew)
        {
            return string.Format(Properties.Resources.QuestionTextUpdateBankAccountOwner,
                iban,
                ownerCurrent,
                ownerNew);
        }
    }
}
