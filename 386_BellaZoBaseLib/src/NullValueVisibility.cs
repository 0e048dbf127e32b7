using System.ComponentModel.DataAnnotations;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Which values a report shows: All of them, all but the empty ones (no value), or all but the
    /// empty and the zero ones.
    /// </summary>
    public enum NullValueVisibility
    {
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameNullValueVisibilityAll")]
        All,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameNullValueVisibilityHideEmpty")]
        HideEmpty,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameNullValueVisibilityHideZero")]
        HideZero
    }
}
