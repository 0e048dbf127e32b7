using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The bank movement in which an instruction was executed.
    /// </summary>
    public sealed class InstructionExecution : UserCreatedObject
    {
        public InstructionExecution(BankMovement bankMovement, Instruction instruction)
        {
            BankMovement = bankMovement;
            Instruction = instruction;
        }

        public BankMovement BankMovement { get; }

        public Instruction Instruction { get; }
    }
}
