using System.Collections.Generic;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Suggests where bank movements belong: to open instructions, else to open items or main
    /// accounts of the client.
    /// </summary>
    public interface IPluginSuggestBankMovementAllocation : IPlugin
    {
        IEnumerable<Instruction> GetInstructionsAllocatedToBankMovement(IMandatoryClient mandatoryClient, params BankMovement[] bankMovements);

        IEnumerable<BankMovementAllocation> Suggest(IMandatoryClient mandatoryClient, IEnumerable<SimpleBalance> openItemBalances, params BankMovement[] bankMovements);
    }
}
