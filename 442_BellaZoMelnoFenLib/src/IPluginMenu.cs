/*
 * Contract of the main menu plugin. Entries are addressed by slash-separated paths and can be
 * defined with a caption, description, image and shortcut. Functions are registered under a path
 * with a rank. Callers can hook the forms shown for a path, switch entries on or off and pass
 * information to the main form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The main menu: entries are defined by path ("/a/b"), functions registered at paths.
    /// </summary>
    public interface IPluginMenu : IPlugin, IPluginFunctionExtensible
    {
        Form MdiParent { get; }

        void Define(string path, string caption, string description);

        void Define(string path, string caption, string description, Image image, Keys shortcutKeys);

        IEnumerable<Form> GetShownForms(string path);

        /// <summary>
        /// The rank string is passed along with the function and the path; how it orders entries is
        /// left to the implementation.
        /// </summary>
        void Register(string path, string rank, IPluginFunction function);

        void RegisterBeforeShow(string path, Action<Form> beforeShow);

        void SetEnabled(string path, bool enabled);

        void SetMainFormInfo(KeyValuePair<string, string> info);
    }
}
