/*
 * Persists bookings that tie an instruction to a contra open-item account and an accounting
 * circle. After each insert or select, it links the booking back onto its instruction unless that
 * instruction already reports itself as booked. The three insert values and the three columns read
 * in RowToObject share one order.
 */
using System;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Plugins
{
    public class PluginModelInstructionBooking : PluginModel<InstructionBooking>
    {
        public PluginModelInstructionBooking()
        {
            Config = ModelInstruction.Properties.Resources.ConfigBooking;
            AutoLoad = true;
        }

        protected override void AfterInsert(InstructionBooking booking)
        {
            AssureInstructionIsExecuted(booking);
        }

        protected override void AfterSelect(InstructionBooking booking)
        {
            AssureInstructionIsExecuted(booking);
        }

        /// <summary>
        /// The contra account is stored by its Id and read back as an account object from column 2.
        /// </summary>
        protected override object[] ObjectToInsertParams(InstructionBooking booking)
        {
            return new Object[]
            {
                booking.Instruction,
                booking.Contra.Id,
                booking.IdAccountingCircle
            };
        }

        protected override InstructionBooking RowToObject()
        {
            var booking = new InstructionBooking(
                Read<Instruction>(1),
                Read<BellaZo.Base.Lib.IOpenItemAccount>(2),
                ReadInt(3)
                );
            return booking;
        }

        /// <summary>
        /// Booking is set only when Booked is false, so a link that already exists is left in
        /// place.
        /// </summary>
        private static void AssureInstructionIsExecuted(InstructionBooking booking)
        {
            if (!booking.Instruction.Booked)
            {
                booking.Instruction.Booking = booking;
            }
        }
    }
}
