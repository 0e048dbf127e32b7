using System.Linq;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Base.Lib
{
  /// <summary>
  /// Die Klasse ControlAssistant stellt ein Benutzerdefiniertes Control
  /// für die Auswahl von Rechtsform und Kontenplan zur Verfügung.
  /// </summary>
  public partial class ControlAssistant : ControlStandard
  {
    #region CTOR
    /// <summary>
    /// Default Konstruktor. Befüllt die Kombinationsfelder für Rechtsform und Kontenplan.
    /// </summary>
    public ControlAssistant()
    {
      // The designer fields must exist before either combo box is filled, so InitializeComponent
      // has to run first.
      InitializeComponent();
      // Legal forms are filled before the charts of accounts; both lists start with no selection,
      // so the Is...Selected properties stay false until the user picks an entry.
      SetupControlLegalForm();
      SetupControlChartsOfAccounts();
    }
    #endregion

    #region Methoden
    /// <summary>
    /// Transferiert die verfügbaren Kontenpläne in das Kombinationsfeld
    /// "_comboBoxChartsOfAccounts".
    /// </summary>
    private void SetupControlChartsOfAccounts()
    {
      // Only one chart of accounts is offered, with an empty description and no number, only the
      // short and full display names.
      _comboBoxChartsOfAccounts.Add(new NumberNameDescriptionData(Properties.Resources.DisplayNameShortChartOfAccountsDatevSKR04,
        Properties.Resources.DisplayNameChartOfAccountsDatevSKR04,
        string.Empty,
        allowTags: true,
        createTags: true));
    }

    /// <summary>
    /// Transferiert die Einträge des Enums "LegalForm" in das Kombinationsfeld
    /// "_comboBoxLegalForm".
    /// </summary>
    private void SetupControlLegalForm()
    {
      // Every LegalForm value becomes an entry, so a value added to the enum shows up here without
      // changes, provided ToNumber and ToDisplayName handle it.
      foreach (LegalForm legalForm in System.Enum.GetValues(typeof(LegalForm)).Cast<LegalForm>())
      {
        // The entry stores the enum's number, which the LegalForm property converts back with
        // ToLegalForm on the selected entry.
        _comboBoxLegalForm.Add(new NumberNameDescriptionData(
                                  legalForm.ToNumber(),
                                  legalForm.ToDisplayName(),
                                  string.Empty,
                                  allowTags: true,
                                  createTags: true));
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Rückgabe des Eintrags des Kombinationsfeldes "_comboBoxLegalForm" als Enum "LegalForm".
    /// </summary>
    /// <returns>Wert aus dem Enum "LegalForm"</returns>
    public LegalForm LegalForm => _comboBoxLegalForm.Selected.ToLegalForm();

    /// <summary>
    /// Prüft ob im Kombinatonsfeld "_comboBoxLegalForm" ein Eintrag ausgewählt ist.
    /// </summary>
    /// <value>true, wenn ein Eintrag ausgewählt ist</value>
    public bool IsLegalFormSelected => (_comboBoxLegalForm.Selected != null);

    /// <summary>
    /// Prüft ob im Kombinatonsfeld "_comboBoxChartsOfAccounts" ein Eintrag ausgewählt ist.
    /// </summary>
    /// <value>true, wenn ein Eintrag ausgewählt ist</value>
    public bool IsCharOfAccountsSelected => (_comboBoxChartsOfAccounts.Selected != null);

    #endregion
  }
}
