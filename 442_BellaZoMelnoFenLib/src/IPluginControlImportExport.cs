namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A plugin whose pages belong to the import and export window; Available tells whether it can
    /// be used now.
    /// </summary>
    public interface IPluginControlImportExport : IPluginControl<IExtension>
    {
        bool Available { get; }
    }
}
