using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The progress of the jobs running in the background.
    /// </summary>
    public interface IPluginProgress : IPlugin
    {
        void Add(IJob job);
    }
}
