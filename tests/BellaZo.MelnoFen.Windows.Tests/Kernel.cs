using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Windows.Tests
{
    internal static class Kernel
    {
        /// <summary>
        /// A kernel (one per process) holding just the plugins a test needs.
        /// </summary>
        public static MicroKernel With(params IPlugin[] plugins)
        {
            MicroKernel.Singleton = null;
            return new MicroKernel(plugins);
        }
    }
}
