/*
 * Picks the account classes whose change history is shown for a related object. A mandatory client
 * yields the classes of all its account types, an account type yields its own classes, and an
 * account yields its one class. Any other object goes to the base class, and the first type that
 * matches decides.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.History.Properties;
using BellaZo.Base.Lib;
using MelnoFen.History.Classes;

namespace BellaZo.Base.History;

/// <summary>
/// Plugin zur Verlaufsansicht von Änderungen an Kontoklassen
/// </summary>
public sealed class PluginHistoryAccountClass : PluginHistoryDataDeletable<AccountClass, AccountClassData>
{
    /// <summary>
    /// Konstruktor
    /// </summary>
    public PluginHistoryAccountClass()
    {
        Caption = Resources.CaptionAccountClass;
        Description = Resources.DescriptionAccountClass;
        AccessPath = "history/account_class";
        AccessName = Resources.AccessCaptionAccountClass;
    }

    /// <inheritdoc />
    protected override List<AccountClass> GetHandles(object related)
    {
        if (related is IMandatoryClient)
            return (related as IMandatoryClient)!.GetAccountTypes().SelectMany(t => t.GetAccountClasses()).ToList();
        if (related is IAccountType)
            return (related as IAccountType)!.GetAccountClasses().ToList();
        if (related is IAccount)
            return new List<AccountClass> { (related as IAccount)!.Class };

        return base.GetHandles(related);
    }
}
