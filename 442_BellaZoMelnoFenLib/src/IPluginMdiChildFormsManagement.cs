using System.Collections.Generic;
using System.Windows.Forms;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Finds and closes the open child windows of the main window by their type.
    /// </summary>
    public interface IPluginMdiChildFormsManagement : IPlugin
    {
        IEnumerable<T> GetAll<T>() where T : Form;

        void CloseAll<T>() where T : Form;
    }
}
