/*
 * Import row for an impersonal account, which Set fills with an account number, a name and the
 * client.
 */
namespace BellaZo.IO.Datev.Lib
{
    public interface IIORowDatevImpersonalAccount : IIORowDatevAccount
    {
        void Set(IDatevAccountNumber accountNumber, string name, Base.Lib.IMandatoryClient mandatoryClient);
        bool IsImpersonalAccountAssigned { get; }
    }
}
