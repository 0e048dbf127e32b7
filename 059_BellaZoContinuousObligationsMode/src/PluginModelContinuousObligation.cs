using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.ModelContinuousObligationData.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.ModelContinuousObligationData;

/// <summary>
/// The continuous obligations themselves (id, creation, deletion). Their data and links are
/// loaded after them, so that every obligation reads with its latest data and booked dates.
/// </summary>
public sealed class PluginModelContinuousObligation : PluginModelDeletable<ContinuousObligation>
{
    public PluginModelContinuousObligation()
    {
        Config = Resources.ConfigContinuousObligation;
        AutoLoad = true;
    }

    protected override ContinuousObligation RowToObject() => new();

    protected override void UpdateDependedData()
    {
        Load<ContinuousObligationData>();
        Load<Link>();
    }
}
