using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Shows the statement of a banking account (its movements, booked circles and open
    /// instructions), the movement selected where one is given.
    /// </summary>
    public interface IPluginReportBankingAccount : IPlugin
    {
        void Show(BankingAccount bankingAccount);

        void Show(BankingAccount bankingAccount, BankMovement bankMovement);
    }
}
