using System;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The logged-in user and the rights.
    /// </summary>
    public interface IPluginAuth : IPlugin
    {
        event EventHandler CurrentChanged;

        User Current { get; }

        /// <summary>
        /// True when the current user has the right of the path.
        /// </summary>
        bool Access(string path);

        /// <summary>
        /// With intermediate, also true when the user has any right below the path.
        /// </summary>
        bool Access(string path, bool intermediate);

        /// <summary>
        /// Makes the right of the path known, with its caption and description.
        /// </summary>
        void Define(string path, string caption, string description);
    }
}
