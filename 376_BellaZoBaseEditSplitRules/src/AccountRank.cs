namespace BellaZo.Base.EditSplitRules
{
    /// <summary>
    /// The rank of the split rule pages among the pages of an account in the management window,
    /// after the account (1) and its contra rules (2).
    /// </summary>
    internal enum AccountRank
    {
        Split = 3,
    }
}
