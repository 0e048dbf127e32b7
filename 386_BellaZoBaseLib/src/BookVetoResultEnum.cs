namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Antwort eines Buchungs-Vetos: keine Einwände, Veto (nicht buchen) oder Rückfrage, ob
    /// trotzdem gebucht werden soll.
    /// </summary>
    public enum BookVetoResultEnum
    {
        Ok,
        Veto,
        AskToContinue
    }
}
