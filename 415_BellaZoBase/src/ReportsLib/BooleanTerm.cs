using System.ComponentModel.DataAnnotations;

namespace BellaZo.Base.ReportsLib
{
    /// <summary>
    /// How a filter part joins the one before it; NotAssigned for the first part.
    /// </summary>
    public enum BooleanTerm
    {
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameEnumBooleanTermAnd")]
        And,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameEnumBooleanTermOr")]
        Or,
        NotAssigned
    }
}
