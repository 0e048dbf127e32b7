namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Gegenstand einer Veto-Prüfung: ein Buchungssatz (CALC) oder eine Auswahl von Konten
    /// (ACCOUNTS).
    /// </summary>
    public enum BookVetoCheckEnum
    {
        CALC,
        ACCOUNTS
    }
}
