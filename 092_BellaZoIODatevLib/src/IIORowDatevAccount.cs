/*
 * Import row that describes a single account and exposes its account number and its IDatevAccount.
 */
namespace BellaZo.IO.Datev.Lib
{
    public interface IIORowDatevAccount : IIORowDatev
    {
        IDatevAccountNumber AccountNumber { get; }
        IDatevAccount DatevAccount { get; }

    }
}
