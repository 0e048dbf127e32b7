namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A plugin whose pages belong to the program's settings dialog.
    /// </summary>
    public interface IPluginControlExtensionPreference : IPluginControl
    {
    }
}
