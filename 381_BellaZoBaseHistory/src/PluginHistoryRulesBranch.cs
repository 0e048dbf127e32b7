/*
 * Rule history plugin fixed to Branch rules. The base class does all the filtering, and the
 * constructor only sets German texts and the access path.
 */
using BellaZo.Base.Lib;

namespace BellaZo.Base.History;

/// <summary>
///     Plugin zur Anzeige von Kombinationsregel-Änderungen
/// </summary>
public sealed class PluginHistoryRulesBranch : PluginHistoryRules
{
    /// <summary>
    ///     Konstruktor
    /// </summary>
    public PluginHistoryRulesBranch() : base(RuleType.Branch)
    {
        Caption = "Kombinationsregeln";
        Description = "Änderungen an Kombinationsregeln";
        AccessPath = "history/rules_branch";
        AccessName = "Änderungsprotokoll für Kombinationsregeln";
    }
}
