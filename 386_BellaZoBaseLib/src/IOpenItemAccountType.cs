namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Kontenart der Offenen Posten eines Hauptkontotyps.
    /// </summary>
    public interface IOpenItemAccountType : ISecondaryAccountType, IAccountType
    {
    }
}
