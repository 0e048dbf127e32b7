using System.ComponentModel.DataAnnotations;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Kontenstufe: Hauptkonto (doppelte Buchführung), Offener Posten oder internes Konto. Der Name
    /// wird gespeichert.
    /// </summary>
    public enum AccountDegree
    {
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameUndefined")]
        Undefined,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAccountDegreeDouble")]
        Double,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameOpenItem")]
        OpenItem,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAccountDegreeInternal")]
        Internal
    }
}
