using System.ComponentModel.DataAnnotations;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Buchungsseite: Soll oder Haben; Undefined ist der nicht zugewiesene Wert.
    /// </summary>
    public enum AccountingSide
    {
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameUndefined")]
        Undefined,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAccountingSideDebit")]
        Debit,
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAccountingSideCredit")]
        Credit
    }
}
