using System;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The page as one of a group of pages (IExtensionEditable), as the preferences and the
    /// explorer windows list them: its status tells why its edits can't be stored, Reset
    /// discards its edits.
    /// </summary>
    public abstract partial class TemplatePluginControlContext<TObject, TControl> : IExtensionEditable
    {
        public event EventHandler ProgressChanged
        {
            add { }
            remove { }
        }

        public event EventHandler StatusChanged
        {
            add { Changed += value; }
            remove { Changed -= value; }
        }

        public string Group { get; protected set; }

        public int Progress => 0;

        /// <summary>
        /// Why the page's edits can't be stored; empty while they can (or there are none).
        /// </summary>
        public string Status => Modified && !Savable && _control is ControlStandard standard ? standard.StatusNotSavable : string.Empty;

        /// <summary>
        /// Discards the edits: the page shows its object again.
        /// </summary>
        void IExtensionEditable.Reset() => Reset();
    }
}
