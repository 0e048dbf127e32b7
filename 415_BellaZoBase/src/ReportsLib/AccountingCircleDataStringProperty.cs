using System.ComponentModel.DataAnnotations;

namespace BellaZo.Base.ReportsLib
{
    /// <summary>
    /// The text of a circle that a filter part compares; the values run 0, 1, 2… in the order of
    /// the list the user picks from, Tag being the fourth (ControlAccountingCircleDataStringProperty).
    /// </summary>
    public enum AccountingCircleDataStringProperty
    {
        [Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameDocumentNumber")]
        DocumentNumber,
        [Display(ResourceType = typeof(BellaZo.Base.Lib.Properties.Resources), Name = "DisplayNameAccountingText")]
        AccountingText,
        [Display(Name = "Memo")]
        Memo,
        [Display(Name = "Markierung")]
        Tag
    }
}
