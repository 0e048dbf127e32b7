/*
 * Implements the delete action for mandate accounts. Call refuses while unbooked instructions
 * still reference the mandate. Otherwise it deletes only after the delete predicate, the extended
 * confirmations and the user's confirmation all pass. When the predicate or the extended
 * confirmations fail, it offers instead to mark the mandate de-registered by saving its account
 * data with a tagged description. Handle limits the action to accounts of the client's configured
 * mandate type that are not already tagged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.DeleteMandate
{
    public sealed class PluginDeleteMandate : TemplatePluginContextFunctionDelete<IAccount>
    {
        /// <summary>
        /// Fills the inherited access, caption, rank, question and error properties from resources
        /// and sets the permission path.
        /// </summary>
        public PluginDeleteMandate()
        {
            AccessCaption = Lib.Properties.Resources.AccessCaptionManageMandates;
            AccessDescription = Lib.Properties.Resources.AccessDescriptionManageMandates;
            AccessPath = "payment/manage_mandates";

            CaptionSingular = DeleteMandate.Properties.Resources.Caption;
            Rank = "payment_delete_mandate";

            QuestionCaption = DeleteMandate.Properties.Resources.QuestionCaption;
            QuestionText = DeleteMandate.Properties.Resources.QuestionText;

            ErrorCaption = DeleteMandate.Properties.Resources.ErrorCaption;
            ErrorText = DeleteMandate.Properties.Resources.ErrorText;
        }

        /// <summary>
        /// Filters every available instruction down to those whose Mandate equals the given account
        /// and that are still pending.
        /// </summary>
        private IEnumerable<Instruction> CheckPendingInstructions(IAccount mandate)
        {
            return PluginModelFacade.GetAvailable<Instruction>().Where(i => i.Mandate == mandate && IsPending(i));
        }

        private static bool IsPending(Instruction instruction)
        {
            // An instruction is pending when it has no bank movement or its movement's Booked is
            // not true. A null movement gives null here, so it counts as pending.
            return instruction.BankMovement?.Booked != true;
        }

        protected override void Call(IAccount mandate)
        {
            // Materialised once so the query runs a single time and its Length can feed the
            // warning text.
            var instructions = CheckPendingInstructions(mandate).ToArray();

            if (instructions.Any())
            {
                System.Windows.Forms.MessageBox.Show(String.Format(
                                                         DeleteMandate.Properties.Resources.
                                                             MessageTextOpenInstruction, mandate.ToString(), instructions.Length),
                                                     DeleteMandate.Properties.Resources.
                                                         MessageCaptionDeRegistered,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // A failed predicate or failed extended confirmation leads to the de-register offer. A
            // declined ConfirmDeletion does nothing at all.
            if (PluginModelFacade.ExecuteAllowDeletePredicate(mandate))
            {
                if (CheckExtendedDeletionConfirmations(mandate))
                {
                    if (ConfirmDeletion(mandate))
                    {
                        Delete(mandate);
                    }
                }
                else
                {
                    LockMandate(mandate);
                }
            }
            else
            {
                LockMandate(mandate);
            }
        }

        protected override bool Handle(IAccount account)
        {
            // Takes the last setting for the account's client. When there is none, paymentSetting
            // stays null and Handle returns false.
            var paymentSetting = PluginModelFacade.GetAvailable<PaymentSetting>().LastOrDefault(
                s => s.MandatoryClient == account.MandatoryClient);

            if (base.Handle(account))
            {
                if (paymentSetting?.Mandates != null && account.Type == paymentSetting.Mandates)
                {
                    // Hides accounts already carrying the de-registered token, so a mandate cannot
                    // be tagged twice.
                    return !account.Description.Contains(Lib.Properties.Resources.TextTokenDeRegistered);
                }
            }

            return false;
        }

        private void LockMandate(IAccount mandate)
        {
            if (System.Windows.Forms.MessageBox.Show(
                    String.Format(DeleteMandate.Properties.Resources.QuestionTextNotPossibleToDeleteDeRegister, mandate.ToString()),
                    DeleteMandate.Properties.Resources.MessageCaptionNotPossibleToDeleteDeRegister,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Warning,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1) ==
                System.Windows.Forms.DialogResult.Yes)
            {
                // Keeps number, name and category, and takes term start and split side from
                // GetLast. Only the description changes to the tagged one.
                var accountData = new AccountData(
                    mandate,
                    mandate.Number,
                    mandate.Name,
                    GetDescriptionDeRegistered(mandate),
                    mandate.GetLast().TermStart,
                    mandate.Category,
                    mandate.GetLast().SplitSide,
                    true,
                    true,
                    true
                );

                // Runs only after the user answers Yes. The confirmation message follows the save.
                PluginModelFacade.Save(accountData);
                System.Windows.Forms.MessageBox.Show(
                    String.Format(DeleteMandate.Properties.Resources.MessageTextDeRegistered, mandate),
                    DeleteMandate.Properties.Resources.MessageCaptionDeRegistered,
                    System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        private static string GetDescriptionDeRegistered(IAccount mandate)
        {
            // For example, a blank description yields the token alone, while "Rent" yields "Rent"
            // followed by a space and the token.
            if (mandate.Description.IsNullOrWhiteSpace())
            {
                return Lib.Properties.Resources.TextTokenDeRegistered;
            }

            return mandate.Description + " " + Lib.Properties.Resources.TextTokenDeRegistered;
        }
    }
}
