/*
 * Shared base for rule history plugins. Each instance is fixed to one rule type, and every query
 * and the Handle check keep only rules of that type. GetHandles(related) reads all rules through
 * the model facade and narrows them by client, account type, account class, account or the rule
 * itself. Subclasses pass the type in and set their texts.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.History.Classes;

namespace BellaZo.Base.History;

/// <summary>
///     Basisklasse für Buchungsregeländerungen
/// </summary>
public abstract class PluginHistoryRules : PluginHistoryDeletable<Rule>
{
    /// <summary>
    ///     Typ für den das Plugin
    /// </summary>
    private readonly RuleType _type;

    /// <summary>
    ///     Konstruktor
    /// </summary>
    /// <param name="type">Typ für den verwendet wird</param>
    protected PluginHistoryRules(RuleType type)
    {
        // The type is read-only after construction and filters every result.
        _type = type;
    }

    /// <inheritdoc />
    protected override List<Rule> GetHandles()
    {
        // Narrows the unfiltered base result to rules of this plugin's type.
        return base.GetHandles().Where(r => r.Type == _type).ToList();
    }

    /// <inheritdoc />
    protected override List<Rule> GetHandles(object related)
    {
        // Rules are read directly from the facade, so this overload never uses the base lookup.
        var handles = ((IPluginModelFacadeBase)PluginModelFacade).Select<Rule>().Where(r => r.Type == _type);
        if (related is IMandatoryClient)
        {
            var mandatory = (related as IMandatoryClient)!;
            // Only Account1 is compared here. The other branches test both sides.
            return handles.Where(r => r.Account1.MandatoryClient == mandatory).ToList();
        }

        if (related is IAccountType)
        {
            var type = (related as IAccountType)!;
            return handles.Where(r => r.Account1.Type == type || r.Account2.Type == type).ToList();
        }

        if (related is AccountClass)
        {
            var accountClass = (related as AccountClass)!;
            return handles.Where(r => r.Account1.Class == accountClass || r.Account2.Class == accountClass).ToList();
        }

        if (related is IAccount)
        {
            var account = (related as IAccount)!;
            return handles.Where(r => r.Account1 == account || r.Account2 == account).ToList();
        }

        if (related is Rule)
        {
            var rule = (related as Rule)!;
            return handles.Where(r => r == rule).ToList();
        }

        // An unmatched related object yields every rule of this type, not an empty list.
        return handles.ToList();
    }

    /// <inheritdoc />
    public override bool Handle(object related)
    {
        // This plugin claims only rules of its own type. Any other object, including null, gives
        // false.
        return related is Rule r && r.Type == _type;
    }
}
