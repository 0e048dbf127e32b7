using System;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// A payment instruction: an open item is to be cleared on a date through the source bank
    /// account, paying to (negative amount, credit transfer) or collecting from (positive amount,
    /// direct debit) the target bank contact. It is transmitted once an order is stored, executed
    /// once a bank movement is linked and booked once a circle is booked from it.
    /// </summary>
    public sealed class Instruction : UserDeletableObject
    {
        private string _purpose;

        public Instruction(IOpenItemAccount openItem, IInternalAccount mandate, DateTime date, decimal clearing, decimal paying, BankContact target, IMainAccount source, string uid, bool readyToExecute)
        {
            OpenItem = openItem;
            Mandate = mandate;
            Date = date;
            Clearing = clearing;
            Paying = paying;
            Target = target ?? new BankContact();
            Source = source;
            Uid = uid;
            ReadyToExecute = readyToExecute;
        }

        public bool Booked => Booking != null;

        public InstructionBooking Booking { get; set; }

        public BankMovement BankMovement => Execution?.BankMovement;

        /// <summary>
        /// The amount of the open item cleared.
        /// </summary>
        public decimal Clearing { get; }

        public DateTime Date { get; }

        /// <summary>
        /// What is cleared but not paid (e.g. a discount).
        /// </summary>
        public decimal Difference => Clearing - Paying;

        public decimal DifferencePercentage => Clearing == 0m ? 0m : Math.Round(Difference / Clearing * 100m, 2);

        public bool Executed => Execution != null;

        public InstructionExecution Execution { get; set; }

        /// <summary>
        /// A direct debit: the money is collected from the target.
        /// </summary>
        public bool IsCorrespondentDebit => Paying > 0m;

        /// <summary>
        /// Transmitted to the bank and neither executed nor booked yet.
        /// </summary>
        public bool IsOpen => !IsDeleted && Transmitted && !Executed && !Booked;

        public IInternalAccount Mandate { get; }

        public IOpenItemAccount OpenItem { get; }

        public InstructionOrder Order { get; set; }

        /// <summary>
        /// Signed: negative for a credit transfer, positive for a direct debit.
        /// </summary>
        public decimal Paying { get; }

        public decimal PayingAmount => Math.Abs(Paying);

        /// <summary>
        /// The remittance text; the open item's number and name unless set.
        /// </summary>
        public string Purpose
        {
            get => _purpose ?? (OpenItem == null ? string.Empty : (OpenItem.Number + " " + OpenItem.Name).Trim());
            set => _purpose = value;
        }

        public bool ReadyToExecute { get; }

        public IMainAccount Source { get; }

        public BankContact Target { get; }

        public string TargetAccountNumber => Target.Number ?? string.Empty;

        public string TargetBank => Target.Bank ?? string.Empty;

        public string TargetBankCodeNumber => Target.BankCodeNumber ?? string.Empty;

        public string TargetBic => Target.Bic ?? string.Empty;

        public string TargetIban => Target.Iban ?? string.Empty;

        public string TargetName => Target.Name ?? string.Empty;

        public string TargetOwner => Target.Owner ?? string.Empty;

        public DateTime? TransmissionTimestamp => Order?.TransmissionTime;

        public bool Transmitted => Order != null;

        public string Uid { get; }

        public override string ToString()
        {
            return string.Format("{0:d} {1} {2:N2} {3}", Date, OpenItem, Paying, TargetOwner ?? TargetName).Trim();
        }

        public string ToStringShort()
        {
            return string.Format("{0:d} {1:N2}", Date, Paying);
        }
    }
}
