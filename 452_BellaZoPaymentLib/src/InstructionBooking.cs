using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The circle booked from an instruction, with the contra open item it was booked against.
    /// </summary>
    public sealed class InstructionBooking : UserCreatedObject
    {
        public InstructionBooking(Instruction instruction, IOpenItemAccount contra, int idAccountingCircle)
        {
            Instruction = instruction;
            Contra = contra;
            IdAccountingCircle = idAccountingCircle;
        }

        public IOpenItemAccount Contra { get; }

        public int IdAccountingCircle { get; }

        public Instruction Instruction { get; }
    }
}
