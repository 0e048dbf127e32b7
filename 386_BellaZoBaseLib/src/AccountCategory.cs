using System.ComponentModel.DataAnnotations;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Kontenkategorie: Bestandskonto (Aktiv) oder Erfolgskonto (Wertung). Der Name wird
    /// gespeichert.
    /// </summary>
    public enum AccountCategory
    {
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameUndefined")]
        Undefined,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAccountCategoryAsset")]
        Asset,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAccountCategoryNominal")]
        Nominal
    }
}
