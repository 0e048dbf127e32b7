/*
 * Stores the transmission of an instruction, with its transmission time, execution date and note.
 * On insert or select, it hands the order to its instruction when that instruction is not yet
 * transmitted. The column order is instruction, transmission time, execution date, then note,
 * which matches the insert array.
 */
using System;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Plugins
{
    public sealed class PluginModelInstructionOrder : PluginModel<InstructionOrder>
    {
        public PluginModelInstructionOrder()
        {
            Config = ModelInstruction.Properties.Resources.ConfigTransmission;
            AutoLoad = true;
        }

        protected override void AfterInsert(InstructionOrder order)
        {
            AssureInstructionIsTransmitted(order);
        }

        protected override void AfterSelect(InstructionOrder order)
        {
            AssureInstructionIsTransmitted(order);
        }

        protected override object[] ObjectToInsertParams(InstructionOrder order)
        {
            return new Object[] { 
                order.Instruction,
                order.TransmissionTime,
                order.ExecutionDate,
                order.Note
            };
        }

        protected override InstructionOrder RowToObject()
        {
            var transmissionTime = ReadDateTime(2);
            // The stored execution date is passed through Minimal with only the calendar day of
            // the transmission time, so the time of day plays no part.
            var executionDate = ReadDateTime(3).Minimal(transmissionTime.Date);
            var instruction = new InstructionOrder(
                Read<Instruction>(1), 
                transmissionTime,
                executionDate,
                ReadString(4));
            return instruction;
        }

        private static void AssureInstructionIsTransmitted(InstructionOrder order)
        {
            // An instruction that already reports Transmitted keeps its current Order.
            if (!order.Instruction.Transmitted)
            {
                order.Instruction.Order = order;
            }
        }

    }
}
