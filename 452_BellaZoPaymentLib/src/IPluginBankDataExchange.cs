using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The exchange of payments and statements with the bank for the banking accounts of one
    /// banking type. An export is prepared (checked and built) first, then executed or canceled;
    /// one export at a time.
    /// </summary>
    public interface IPluginBankDataExchange : IPlugin
    {
        BankingType BankingType { get; }

        void CancelPreparedExport();

        ExportResult ExecutePreparedExport();

        /// <summary>
        /// The movements the bank reports for the account (not yet stored).
        /// </summary>
        IEnumerable<BankMovement> GetMovements(BankingAccount bankingAccount);

        bool HasPreparedExport();

        ExportResult PrepareExport(IEnumerable<Instruction> instructions);
    }
}
