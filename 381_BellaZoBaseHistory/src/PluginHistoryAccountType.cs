/*
 * Picks the account types whose change history is shown for a related object. A mandatory client
 * yields all of its types. An account class or an account yields the single type it belongs to.
 * Any other object goes to the base class, and the checks run in the order shown.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.History.Properties;
using BellaZo.Base.Lib;
using MelnoFen.History.Classes;

namespace BellaZo.Base.History;

/// <summary>
/// Plugin zur Verlaufsanzeige von Änderungen an Kontoarten
/// </summary>
public sealed class PluginHistoryAccountType : PluginHistoryDataDeletable<IAccountType, AccountTypeData>
{
    /// <summary>
    /// Konstruktor
    /// </summary>
    public PluginHistoryAccountType()
    {
        Caption = Resources.CaptionAccountType;
        Description = Resources.DescriptionAccountType;
        AccessPath = "history/account_type";
        AccessName = Resources.AccessCaptionAccountType;
    }

    /// <inheritdoc />
    protected override List<IAccountType> GetHandles(object related)
    {
        if (related is IMandatoryClient)
            return (related as IMandatoryClient)!.GetAccountTypes().ToList();
        // Both this branch and the account branch below return a one-element list.
        if (related is AccountClass)
            return new List<IAccountType> { (related as AccountClass)!.Type };
        if (related is IAccount)
            return new List<IAccountType> { (related as IAccount)!.Type };

        return base.GetHandles(related);
    }
}
