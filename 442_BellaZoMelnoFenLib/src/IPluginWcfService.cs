using System;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A plugin that is offered as a WCF service: Contract names its service contract interface,
    /// which the plugin implements.
    /// </summary>
    public interface IPluginWcfService : IPlugin
    {
        Type Contract { get; }
    }
}
