namespace BellaZo.Payroll.FinishPayroll
{
    /// <summary>
    /// The outcome of booking payrolls: booked, refused by the booking validator (with its
    /// text), cancelled by the user, or failed in the transaction repeater.
    /// </summary>
    public class PayrollBookingResult
    {
        public bool Success { get; set; }

        public bool Canceled { get; set; }

        public bool ErrorAccountingCircleBookingValidator { get; set; }

        public string ErrorTextAccountingCircleBookingValidator { get; set; }

        public bool ErrorTransactionRepeater => !Success && !Canceled && !ErrorAccountingCircleBookingValidator;
    }
}
