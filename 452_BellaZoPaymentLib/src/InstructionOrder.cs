using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The transmission of an instruction to the bank: when it was sent, the execution date and a
    /// note (the file written or the bank access used).
    /// </summary>
    public sealed class InstructionOrder : UserCreatedObject
    {
        public InstructionOrder(Instruction instruction, DateTime transmissionTime, DateTime executionDate, string note)
        {
            Instruction = instruction;
            TransmissionTime = transmissionTime;
            ExecutionDate = executionDate;
            Note = note;
        }

        public DateTime ExecutionDate { get; }

        public Instruction Instruction { get; }

        public string Note { get; }

        public DateTime TransmissionTime { get; }
    }
}
