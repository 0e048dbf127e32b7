using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class PluginModel<T>
    {
        /// <summary>
        /// The objects read or stored so far by their ids.
        /// </summary>
        protected IReadOnlyDictionary<int, T> BaseDictionary => _objects;

        /// <summary>
        /// The program's authorisation (the logged-in user), for models that depend on the user.
        /// </summary>
        protected IPluginAuth PluginAuth => Kernel?.GetPlugins<IPluginAuth>().FirstOrDefault();
    }
}
