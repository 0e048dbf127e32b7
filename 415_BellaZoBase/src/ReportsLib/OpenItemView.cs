namespace BellaZo.Base.ReportsLib
{
    /// <summary>
    /// Which open items the open item list shows (ToolStripOpenItemViewSelection).
    /// </summary>
    public enum OpenItemView
    {
        Both,
        OnlyClear,
        OnlyNotClear,
        OnlySuggestions,
        BalanceDifferentZero,
        BalanceDifferentZeroOrNotClear
    }
}
