namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// Type of limitation
    /// </summary>
    public enum LimitationEnum
    {
        /// <summary>
        /// Declared order fixes underlying values: Greater is 0, Less is 1.
        /// </summary>
        Greater, Less
    }
    /// <summary>
    /// Type of period bounds
    /// </summary>
    public enum PeriodsBounds
    {
        /// <summary>
        /// Closed is the default value (0) of this enum.
        /// </summary>
        Closed,Open
    }



}
