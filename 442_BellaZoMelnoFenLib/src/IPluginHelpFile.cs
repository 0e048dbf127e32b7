using System.Windows.Forms;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The help service: the address of the help and the context help of single controls.
    /// </summary>
    public interface IPluginHelpFile : IPlugin
    {
        string PathHelpFile { get; }

        void ApplyHelp(Control control, string helpTopic);
    }
}
