/*
 * Maps bank movement bookings to and from stored rows, rebuilding a booking from the movement and
 * accounting-circle id on read. After every insert or select, the movement's Booking
 * back-reference is pointed at the booking so both objects refer to each other.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;

namespace BellaZo.Payment.Plugins
{
    public class PluginModelBankMovementBooking : PluginModelDeletable<BankMovementBooking>
    {
        public PluginModelBankMovementBooking()
        {
            Config = BellaZo.Payment.ModelBankMovementBooking.Properties.Resources.Config;
            AutoLoad = true;
        }

        protected override void AfterInsert(BankMovementBooking booking)
        {
            AssureBankMovementIsBooked(booking);
        }

        protected override void AfterSelect(BankMovementBooking booking)
        {
            AssureBankMovementIsBooked(booking);
        }

        protected override object[] ObjectToInsertParams(BankMovementBooking booking)
        {
            // Parameter order is movement then accounting-circle id, the same order RowToObject
            // reads them.
            return new object[] { booking.BankMovement, booking.IdAccountingCircle };
        }

        protected override BankMovementBooking RowToObject()
        {
            return new BankMovementBooking(Read<BankMovement>(1), 
                                           ReadInt(2));
        }

        private static void AssureBankMovementIsBooked(BankMovementBooking booking)
        {
            // Casting to object forces a reference comparison, bypassing any overloaded == on
            // BankMovementBooking, so only a different instance gets reassigned.
            if ((object)booking.BankMovement.Booking != booking)
            {
                booking.BankMovement.Booking = booking;
            }
        }
    }
}
