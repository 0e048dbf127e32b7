/*
 * Maps a related object to its mandatory client so that the client's change history can be shown.
 * An account type, an account class or an account each yields a one-element list holding its
 * client. Any other object goes to the base class. The constructor takes its texts from resources.
 */
using System.Collections.Generic;
using BellaZo.Base.History.Properties;
using BellaZo.Base.Lib;
using MelnoFen.History.Classes;

namespace BellaZo.Base.History;

/// <summary>
/// Plugin zur Verlaufsanzeige von Änderungen an Mandanten
/// </summary>
public sealed class PluginHistoryMandatoryClient : PluginHistoryDataDeletable<IMandatoryClient, MandatoryClientData>
{
    /// <summary>
    /// Konstruktor
    /// </summary>
    public PluginHistoryMandatoryClient()
    {
        Caption = Resources.CaptionMandatoryClient;
        Description = Resources.DescriptionMandatoryClient;
        AccessPath = "history/mandatory_client";
        AccessName = Resources.AccessCaptionMandatoryClient;
    }

    /// <inheritdoc />
    protected override List<IMandatoryClient> GetHandles(object related)
    {
        // The checks run in order, so an object that matches several of these types is handled by
        // the first match.
        if (related is IAccountType)
            return new List<IMandatoryClient> { (related as IAccountType)!.MandatoryClient };
        if (related is AccountClass)
            return new List<IMandatoryClient> { (related as AccountClass)!.MandatoryClient };
        if (related is IAccount)
            return new List<IMandatoryClient> { (related as IAccount)!.MandatoryClient };

        return base.GetHandles(related);
    }
}
