namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// How the budget report adjusts the limits of the periods: not at all (the planned limits),
    /// expiring (an expired period's limit is what was booked) or rolling (the difference of the
    /// expired periods carries on).
    /// </summary>
    public enum AdjustmentType
    {
        None,

        Expiring,

        Rolling
    }
}
