namespace BellaZo.Base.Lib
{
    /// <summary>
    /// The order in which reports list circles and rows. Default keeps the order of the source
    /// (the journal).
    /// </summary>
    public enum AccountingCircleOrdering
    {
        Default,
        OrderById,
        OrderByIdDescending,
        OrderByAccountingDate,
        OrderByDocumentDate,
        OrderByCreationDate,
        OrderByCreationDateDescending,
        CreatedDocumentDateDocumentNumber,
        ValidUntilDescending
    }
}
