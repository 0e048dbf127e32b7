using System;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A plugin that may veto the deletion of objects of the types it handles (for example
    /// because other objects still use them).
    /// </summary>
    public interface IPluginDeletionConfirmer : IPlugin
    {
        DeletionConfirmationResult CanDelete(params object[] objects);

        bool Handle(Type type);
    }
}
