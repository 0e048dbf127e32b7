using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The exchange with the banks: exports instructions through the exchange of each source
    /// account's banking type and fetches the new movements of a banking account.
    /// </summary>
    public interface IPluginBankingFacade : IPlugin
    {
        ExportResult Export(IEnumerable<Instruction> instructions);

        /// <summary>
        /// Reads the account's movements from the bank and stores the new ones.
        /// </summary>
        /// <returns>The movements stored</returns>
        IEnumerable<BankMovement> UpdateMovements(BankingAccount bankingAccount);
    }
}
