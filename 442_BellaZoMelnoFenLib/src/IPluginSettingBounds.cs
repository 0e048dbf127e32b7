using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The service that keeps the bounds of the windows between starts.
    /// </summary>
    public interface IPluginSettingBounds : IPlugin
    {
    }
}
