using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A page that belongs to a group of pages and tells its state (a status text and a progress
    /// in percent), as a window listing pages (ControlExtensionContainerExplorer) shows them.
    /// </summary>
    public interface IExtensionStatus : IExtension
    {
        event EventHandler ProgressChanged;

        event EventHandler StatusChanged;

        string Group { get; }

        int Progress { get; }

        string Status { get; }
    }
}
