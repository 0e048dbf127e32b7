namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A control that can search its entries for a text (e.g. selecting the next match).
    /// </summary>
    public interface ISimpleSearch
    {
        /// <summary>
        /// Selects the next entry that contains the text; false when there is none.
        /// </summary>
        bool Search(string text);
    }
}
