using BellaZo.Base.Lib;

namespace BellaZo.Base.History;

/// <summary>
///     Plugin zur Anzeige von Änderungen an Splittbuchungsregeln
/// </summary>
public sealed class PluginHistoryRulesSplit : PluginHistoryRules
{
    /// <summary>
    ///     Konstruktor
    /// </summary>
    public PluginHistoryRulesSplit() : base(RuleType.Split)
    {
        // Captions here are literal strings, not resources, so the resource file does not localize
        // them.
        Caption = "Splittbuchungsregeln";
        Description = "Änderungen an Splittbuchungsregeln";
        AccessPath = "history/rules_split";
        AccessName = "Änderungsprotokoll für Splittbuchungsregeln";
    }
}
