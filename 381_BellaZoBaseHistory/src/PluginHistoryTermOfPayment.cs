/*
 * Shows the change history of payment terms. When the related object is an ITermOfPaymentAccount,
 * the history is limited to that account's terms, and any other object is handled by the base
 * class. The constructor sets texts from resources and a fixed access path.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.History.Properties;
using BellaZo.Base.Lib;
using MelnoFen.History.Classes;

namespace BellaZo.Base.History;

/// <summary>
/// Plugin zur Verlaufsanzeige von Änderungen an Zahlungsbedingungen
/// </summary>
public sealed class PluginHistoryTermOfPayment : PluginHistoryDeletable<TermOfPayment>
{
    /// <summary>
    /// Konstruktor
    /// </summary>
    public PluginHistoryTermOfPayment()
    {
        Caption = Resources.CaptionTermOfPayment;
        Description = Resources.DescriptionTermOfPayment;
        AccessPath = "history/term_of_payment";
        AccessName = Resources.AccessCaptionTermOfPayment;
    }

    /// <inheritdoc />
    protected override List<TermOfPayment> GetHandles(object related)
    {
        // GetTerms supplies the account's own terms, which are copied into a new list.
        if (related is ITermOfPaymentAccount)
            return (related as ITermOfPaymentAccount)!.GetTerms().ToList();

        return base.GetHandles(related);
    }
}
