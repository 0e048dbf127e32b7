using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Interfaces
{
    /// <summary>
    /// A panel of the commitments window for the selected commitment type or commitment; the
    /// window takes each such plugin's pages.
    /// </summary>
    public interface IPluginCommitmentControl : IPluginControl
    {
    }
}
