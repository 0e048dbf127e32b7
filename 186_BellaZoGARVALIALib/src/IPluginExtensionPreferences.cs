using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// A plugin whose pages edit the objects of a preferences page (its extensions are shown
    /// beside the page's tree and edit the object selected there).
    /// </summary>
    public interface IPluginExtensionPreferences : IPluginControl
    {
    }
}
