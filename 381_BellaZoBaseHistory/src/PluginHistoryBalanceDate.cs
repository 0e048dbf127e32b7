/*
 * Limits the history of balance dates to those of a mandatory client when the related object is
 * one, and passes any other object to the base class. The constructor fills the caption,
 * description and access name from resources and sets a fixed access path.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.History.Properties;
using BellaZo.Base.Lib;
using MelnoFen.History.Classes;

namespace BellaZo.Base.History;

/// <summary>
/// Plugin zur Verlaufsanzeige von Änderungen an Bilanzstichtagen
/// </summary>
public sealed class PluginHistoryBalanceDate : PluginHistoryDeletable<BalanceDate>
{
    /// <summary>
    /// Konstruktor
    /// </summary>
    public PluginHistoryBalanceDate()
    {
        Caption = Resources.CaptionBalanceDate;
        Description = Resources.DescriptionBalanceDate;
        AccessPath = "history/balance_date";
        AccessName = Resources.AccessCaptionBalanceDate;
    }

    /// <inheritdoc />
    protected override List<BalanceDate> GetHandles(object related)
    {
        // The client's balance dates are copied into a new list.
        if (related is IMandatoryClient)
            return (related as IMandatoryClient)!.GetBalanceDates().ToList();

        return base.GetHandles(related);
    }
}
