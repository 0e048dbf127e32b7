using System.ComponentModel.DataAnnotations;

namespace BellaZo.Base.ReportsLib
{
    /// <summary>
    /// How a filter compares a text of a circle with the value entered; the values run 0, 1, 2…
    /// in the order of the list the user picks from.
    /// </summary>
    public enum OperatorTextComparison
    {
        [Display(Name = "ist gleich")]
        IsEqual,
        [Display(Name = "enthält")]
        Contains,
        [Display(Name = "enthält nicht")]
        NotContains,
        [Display(Name = "beginnt mit")]
        BeginsWith,
        [Display(Name = "endet mit")]
        EndsWith
    }
}
