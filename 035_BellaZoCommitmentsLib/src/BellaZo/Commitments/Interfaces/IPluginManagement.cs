/*
 * Plugin interface extending IPluginFunctionExtensible and IPlugin whose one added member shows a
 * commitment.
 */
using BellaZo.Commitments.Lib;
using MelnoFen.Kernel.Interfaces;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Interfaces
{
    public interface IPluginManagement : IPluginFunctionExtensible, IPlugin
    {
        void Show(ICommitment commitment);
    }
}
