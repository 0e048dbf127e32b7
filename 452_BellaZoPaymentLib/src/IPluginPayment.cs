using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Payment.Lib
{
    public interface IPluginPayment : IPlugin
    {
        /// <summary>
        /// Records that the instruction was executed in the bank movement.
        /// </summary>
        void CreateExecution(Instruction instruction, BankMovement movement);
    }
}
