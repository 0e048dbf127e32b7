using System.Collections.Generic;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Prints a label from a label file, its fields filled by name.
    /// </summary>
    public interface IPluginServicePrintLabel : IPlugin
    {
        void Print(byte[] file, IDictionary<string, string> mapping);
    }
}
