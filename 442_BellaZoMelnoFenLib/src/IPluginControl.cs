namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A plugin that supplies pages showing the object of their window.
    /// </summary>
    public interface IPluginControl : IPluginControl<IExtensionContext>
    {
    }
}
