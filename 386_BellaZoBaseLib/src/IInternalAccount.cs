namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Internes Konto (z. B. Kostenstelle), das neben dem Hauptkonto auf einer Buchungsseite
    /// gebucht wird.
    /// </summary>
    public interface IInternalAccount : IAccount
    {
    }
}
