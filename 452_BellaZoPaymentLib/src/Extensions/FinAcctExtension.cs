using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using Subsembly.FinTS;
using Subsembly.Sepa;

namespace BellaZo.Payment.Lib.Extensions
{
    public static class FinAcctExtension
    {
        /// <summary>
        /// A SEPA direct debit document (pain.008) collecting the instructions to the account, one
        /// payment block per requested collection date; each instruction's mandate gives the mandate
        /// reference (its number) and the day of signature (its start).
        /// </summary>
        public static SepaDocument CreateSepaDocumentDirDebit(this FinAcct account, SepaWellKnownMessageInfos format, string creditorId, bool batchBooking, params Instruction[] instructions)
        {
            var document = new SepaDocument(SepaMessageInfo.Create(format));
            foreach (var group in instructions.GroupBy(UtilSubsembly.GetRequestedCollectionDate).OrderBy(g => g.Key))
            {
                var paymentInfo = document.AddPaymentInfo(account.HolderName, account.IBAN, account.BIC, group.Key, batchBooking);
                paymentInfo.CreditorSchemeId = creditorId;
                foreach (var instruction in group)
                {
                    var mandate = instruction.Mandate;
                    paymentInfo.AddTransaction(new SepaTransaction(instruction.PayingAmount, UtilSubsembly.GetTargetName(instruction), instruction.TargetIban, instruction.TargetBic, instruction.Purpose)
                    {
                        EndToEndId = instruction.Uid,
                        MandateId = mandate?.Number,
                        MandateDateOfSignature = mandate != null && mandate.HasData ? mandate.GetLast().TermStart : default
                    });
                }
            }
            return document;
        }
    }
}
