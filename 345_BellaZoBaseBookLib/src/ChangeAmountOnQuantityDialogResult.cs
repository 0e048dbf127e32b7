/*
 * Lists the three outcomes of a dialog about changing an amount on quantity.
 */
namespace BellaZo.Base.BookLib
{
    public enum ChangeAmountOnQuantityDialogResult
    {
        ChangeFactor,
        ChangeAmount,
        DiscardInput,
    }
}
