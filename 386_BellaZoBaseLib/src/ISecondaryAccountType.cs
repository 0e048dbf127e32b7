namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Kontenart, die einem Hauptkontotyp nachgeordnet ist: interne und Offene-Posten-Kontenarten.
    /// </summary>
    public interface ISecondaryAccountType : IAccountType
    {
    }
}
