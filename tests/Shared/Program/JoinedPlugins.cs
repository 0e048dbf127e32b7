using System;
using System.Linq;
using System.Reflection;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Tests.Shared
{
    /// <summary>
    /// The program's plugins joined as the kernel joins them at the start: each requirement set
    /// to the first plugin that meets it, then Init in the given order.
    /// </summary>
    internal sealed class JoinedPlugins
    {
        public JoinedPlugins(params IPlugin[] plugins)
        {
            MicroKernel.Singleton = null;
            Kernel = new MicroKernel(plugins);
            // Not finalized: a kernel's finalizer clears MicroKernel.Singleton, whichever kernel it
            // holds, also the program's that a test starts later.
            GC.SuppressFinalize(Kernel);
            foreach (var plugin in plugins)
            {
                foreach (var property in plugin.GetType().GetProperties().Where(p => p.IsDefined(typeof(RequirementAttribute)) && p.PropertyType.IsInterface))
                {
                    property.SetValue(plugin, plugins.First(property.PropertyType.IsInstanceOfType));
                }
            }
            foreach (var plugin in plugins)
            {
                plugin.Init();
            }
        }

        public MicroKernel Kernel { get; }

        public T Get<T>() where T : class, IPlugin => Kernel.GetPlugin<T>();
    }
}
