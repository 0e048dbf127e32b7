using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.History.Properties;
using BellaZo.Base.Lib;
using MelnoFen.History.Classes;

namespace BellaZo.Base.History;

/// <summary>
/// Plugin zur Verlaufsanzeige für Änderungen an Kontoartregeln
/// </summary>
public sealed class PluginHistoryAccountTypeRule : PluginHistoryDeletable<AccountTypeRule>
{
    /// <summary>
    /// Konstruktor
    /// </summary>
    public PluginHistoryAccountTypeRule()
    {
        Caption = Resources.CaptionAccountTypeRule;
        Description = Resources.DescriptionAccountTypeRule;
        AccessPath = "history/account_type_rule";
        AccessName = Resources.AccessCaptionAccountTypeRule;
    }

    /// <inheritdoc />
    protected override List<AccountTypeRule> GetHandles(object related)
    {
        if (related is IAccountType accountType)
        {
            // Narrows all rules to those that name this type on either side, as AccountType1 or
            // AccountType2.
            return base.GetHandles()
                   .Where(r => r.AccountType1 == accountType || r.AccountType2 == accountType)
                   .ToList();
        }

        // Any other related object gets the base result unfiltered.
        return base.GetHandles(related);
    }
}
