using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The payment settings of a client: the accounts of payment differences, of payments and of
    /// the tax office, the SEPA creditor id, the account type of the mandates, the four-eyes
    /// principle and the dialogs (with their templates) offered after booking.
    /// </summary>
    public sealed class PaymentSetting : UserDeletableObject
    {
        public PaymentSetting(IMandatoryClient mandatoryClient, IMainAccount difference, IMainAccount payment, IMainAccount taxOffice, string creditorId, IInternalAccountType mandates, bool isFourEyesPrinciple, bool isDialogInstructionAfterBooking, bool isDialogPayoutAfterBooking, string dialogPayoutAfterBookingTemplateNumber, bool isDialogAcceptanceAfterBooking, string dialogAcceptanceAfterBookingTemplateNumber)
        {
            MandatoryClient = mandatoryClient;
            Difference = difference;
            Payment = payment;
            TaxOffice = taxOffice;
            CreditorId = creditorId ?? string.Empty;
            Mandates = mandates;
            FourEyesPrinciple = isFourEyesPrinciple;
            DialogInstructionAfterBooking = isDialogInstructionAfterBooking;
            DialogPayoutAfterBooking = isDialogPayoutAfterBooking;
            TemplatePayoutReceipt = dialogPayoutAfterBookingTemplateNumber ?? string.Empty;
            DialogAcceptanceAfterBooking = isDialogAcceptanceAfterBooking;
            TemplateAcceptanceReceipt = dialogAcceptanceAfterBookingTemplateNumber ?? string.Empty;
        }

        public string CreditorId { get; }

        public bool DialogAcceptanceAfterBooking { get; }

        public bool DialogInstructionAfterBooking { get; }

        public bool DialogPayoutAfterBooking { get; }

        public IMainAccount Difference { get; }

        public bool FourEyesPrinciple { get; }

        public IMandatoryClient MandatoryClient { get; }

        public IInternalAccountType Mandates { get; }

        public IMainAccount Payment { get; }

        public IMainAccount TaxOffice { get; }

        public string TemplateAcceptanceReceipt { get; }

        public string TemplatePayoutReceipt { get; }
    }
}
