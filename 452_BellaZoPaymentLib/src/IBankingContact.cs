using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// An access of a client to a bank (e.g. a FinTS contact) whose data is kept in versions.
    /// </summary>
    public interface IBankingContact : IUserDeletableObject, IIdObject
    {
        BankingContactData Current { get; }

        IMandatoryClient MandatoryClient { get; }

        string Name { get; }
    }
}
