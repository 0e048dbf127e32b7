namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// How a banking account exchanges its data with the bank: by files (SEPA XML, DTA, DTAZV,
    /// statements read from MT940 or camt.053) or by FinTS.
    /// </summary>
    public enum BankingType
    {
        Dta,
        FinTs
    }
}
