using System.ComponentModel.DataAnnotations;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Enumeration für mögliche Saldenumkehrtypen
  /// </summary>
  public enum Switch
  {
    /// <summary>
    /// Niemals
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameSwitchNever")]
    Never = 0,

    /// <summary>
    /// Saldo-Soll
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameSwitchDebit")]
    Debit = 1,

    /// <summary>
    /// Saldo-Haben
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameSwitchCredit")]
    Credit = 2,

    /// <summary>
    /// Vortrag
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameSwitchForward")]
    Forward = 3,

    /// <summary>
    /// Verlauf
    /// </summary>
    [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameSwitchProgression")]
    Progression = 4
  }
}
