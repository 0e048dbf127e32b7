using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Asked before objects of type T are deleted: another part that still uses them refuses.
    /// </summary>
    public interface IPluginDeletionConfirmer<T> : IPlugin
    {
        DeletionConfirmationResult CanDelete(params T[] objects);
    }
}
