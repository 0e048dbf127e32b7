namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// How the budget report groups the balances by the plan's group accounts: not at all, each
    /// group separately, or a single group.
    /// </summary>
    public enum GroupingType
    {
        None,

        Separate,

        Single
    }
}
