using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the deletion confirmers: a part that uses objects of type T refuses their deletion.
    /// </summary>
    public abstract class TemplatePluginDeletionConfirmer<T> : Plugin, IPluginDeletionConfirmer<T>
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public abstract DeletionConfirmationResult CanDelete(params T[] objects);
    }
}
