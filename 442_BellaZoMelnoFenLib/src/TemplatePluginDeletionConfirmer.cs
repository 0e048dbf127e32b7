using System;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the deletion confirmers of the objects of type T: CanDelete tells whether the
    /// objects may be deleted, and if not, why.
    /// </summary>
    public abstract class TemplatePluginDeletionConfirmer<T> : Plugin, IPluginDeletionConfirmer
        where T : class
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public abstract DeletionConfirmationResult CanDelete(params T[] objects);

        DeletionConfirmationResult IPluginDeletionConfirmer.CanDelete(params object[] objects) => CanDelete(objects.OfType<T>().ToArray());

        public bool Handle(Type type) => type != null && (typeof(T).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(T)));
    }
}
