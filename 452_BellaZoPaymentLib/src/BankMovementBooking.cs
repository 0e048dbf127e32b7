using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The link of a bank movement to the circle booked for it.
    /// </summary>
    public sealed class BankMovementBooking : UserDeletableObject
    {
        public BankMovementBooking(BankMovement bankMovement, int idAccountingCircle)
        {
            BankMovement = bankMovement;
            IdAccountingCircle = idAccountingCircle;
        }

        public BankMovement BankMovement { get; }

        public int IdAccountingCircle { get; }
    }
}
