using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// A movement on a bank account as the bank reports it (statement line): dates, the own and the
    /// other party's account, amount, purpose and SEPA references, and the balance after it. It is
    /// booked once a circle is linked to it.
    /// </summary>
    public sealed class BankMovement : UserCreatedObject
    {
        public BankMovement(IMainAccount account, string sortCode, string bankAccountNumber, string correspondentSortCode, string correspondentBankAccountNumber, string correspondentName, string primaNotaNumber, string transactionType, decimal amount, string currency, DateTime entryDate, DateTime valueDate, string endToEndId, string mandate, string creditor, string[] purposeLines)
        {
            Account = account;
            SortCode = sortCode ?? string.Empty;
            BankAccountNumber = bankAccountNumber ?? string.Empty;
            CorrespondentSortCode = correspondentSortCode ?? string.Empty;
            CorrespondentBankAccountNumber = correspondentBankAccountNumber ?? string.Empty;
            CorrespondentName = correspondentName ?? string.Empty;
            PrimaNotaNumber = primaNotaNumber ?? string.Empty;
            TransactionType = transactionType ?? string.Empty;
            Amount = amount;
            Currency = currency ?? string.Empty;
            EntryDate = entryDate;
            ValueDate = valueDate;
            EndToEndId = endToEndId ?? string.Empty;
            Mandate = mandate ?? string.Empty;
            Creditor = creditor ?? string.Empty;
            PurposeLines = purposeLines ?? new string[0];
        }

        public IMainAccount Account { get; }

        public decimal Amount { get; }

        /// <summary>
        /// The balance of the account after this movement.
        /// </summary>
        public decimal Balance { get; set; }

        public string BankAccountNumber { get; }

        public bool Booked => Booking != null && !Booking.IsDeleted;

        public BankMovementBooking Booking { get; set; }

        /// <summary>
        /// The id of the circle booked for this movement; null while it is not booked.
        /// </summary>
        public int? CircleId => Booked ? Booking.IdAccountingCircle : (int?)null;

        public string CorrespondentBankAccountNumber { get; }

        public string CorrespondentName { get; }

        public string CorrespondentSortCode { get; }

        public string Creditor { get; }

        public string Currency { get; }

        public string EndToEndId { get; }

        public DateTime EntryDate { get; }

        public string Mandate { get; }

        /// <summary>
        /// The balance of the account before this movement.
        /// </summary>
        public decimal PreBalance => Balance - Amount;

        public string PrimaNotaNumber { get; }

        /// <summary>
        /// The purpose lines joined by line breaks.
        /// </summary>
        public string Purpose => string.Join("\n", PurposeLines.Where(l => !string.IsNullOrEmpty(l)));

        public string[] PurposeLines { get; }

        public string SortCode { get; }

        public string TransactionType { get; }

        public DateTime ValueDate { get; }

        public override string ToString()
        {
            return string.Format("{0:d} {1:N2} {2} {3}", EntryDate, Amount, CorrespondentName, Purpose.Replace("\n", " ")).Trim();
        }
    }
}
