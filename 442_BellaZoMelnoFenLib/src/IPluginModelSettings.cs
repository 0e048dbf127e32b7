namespace BellaZo.MelnoFen.Lib.Plugins
{
    /// <summary>
    /// The model of the <see cref="BellaZo.MelnoFen.Lib.Setting"/> objects.
    /// </summary>
    public interface IPluginModelSettings : BellaZo.MelnoFen.Lib.IPluginModel<BellaZo.MelnoFen.Lib.Setting>
    {
    }
}
