using System.Collections.Specialized;
using System.IO;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Fills an office document template with the values given by name.
    /// </summary>
    public interface IPluginOfficeExport : IPlugin
    {
        void Export(StringDictionary dictionary, FileInfo template);
    }
}
