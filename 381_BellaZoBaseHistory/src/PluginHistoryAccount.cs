/*
 * Picks the accounts whose change history is shown for a related object. A mandatory client,
 * account type or account class yields all of its accounts, and a rule yields the accounts on both
 * of its sides. Any other object goes to the base class. The checks run in order, so the first
 * type that matches decides.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.History.Properties;
using BellaZo.Base.Lib;
using MelnoFen.History.Classes;

namespace BellaZo.Base.History;

/// <summary>
/// Plugin zur Verlaufsanzeige von Änderungen an Konten
/// </summary>
public sealed class PluginHistoryAccount : PluginHistoryDataDeletable<IAccount, AccountData>
{
    /// <summary>
    /// Konstruktor
    /// </summary>
    public PluginHistoryAccount()
    {
        Caption = Resources.CaptionAccount;
        Description = Resources.DescriptionAccount;
        AccessPath = "history/account";
        AccessName = Resources.AccessCaptionAccount;
    }

    /// <inheritdoc />
    protected override List<IAccount> GetHandles(object related)
    {
        if (related is IMandatoryClient)
            return (related as IMandatoryClient)!.GetAccounts().ToList();
        if (related is IAccountType)
            return (related as IAccountType)!.GetAccounts().ToList();
        if (related is AccountClass)
            return (related as AccountClass)!.GetAccounts().ToList();
        // Distinct leaves a single entry when Account1 and Account2 are the same account.
        if (related is Rule rule)
            return new IAccount[] { rule.Account1, rule.Account2 }.Distinct().ToList();

        // Objects of any other type fall through to the base class lookup.
        return base.GetHandles(related);
    }
}
