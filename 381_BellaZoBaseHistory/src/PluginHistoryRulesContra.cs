/*
 * Rule history plugin fixed to Contra rules. The base class does all the filtering, and the
 * constructor only sets German texts and the access path.
 */
using BellaZo.Base.Lib;

namespace BellaZo.Base.History;

/// <summary>
///     Plugin zur Anzeige von Gegenbuchungsregel-Änderungen
/// </summary>
public sealed class PluginHistoryRulesContra : PluginHistoryRules
{
    /// <summary>
    ///     Konstruktor
    /// </summary>
    public PluginHistoryRulesContra() : base(RuleType.Contra)
    {
        Caption = "Gegenbuchungsregeln";
        Description = "Änderungen an Gegenbuchungsregeln";
        AccessPath = "history/rules_contra";
        AccessName = "Änderungsprotokoll für Gegenbuchungsregeln";
    }
}
