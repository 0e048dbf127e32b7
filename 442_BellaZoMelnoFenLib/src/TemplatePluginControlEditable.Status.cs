using System;
using System.Collections.Generic;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The page as one of a group of pages (IExtensionEditable), as the import and export window
    /// lists them: group, description, status text and progress.
    /// </summary>
    public abstract partial class TemplatePluginControlEditable<TControl> : IExtensionEditable, IPluginControl<IExtensionEditable>, IPluginControl<IExtension>
    {
        private int _progress;
        private string _status = string.Empty;

        public event EventHandler ProgressChanged;

        public event EventHandler StatusChanged;

        public string Description { get; protected set; }

        public string Group { get; protected set; }

        /// <summary>
        /// The progress of the page's work in percent; may be set from any thread.
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            protected set
            {
                _progress = value;
                ProgressChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The status text of the page; may be set from any thread.
        /// </summary>
        public string Status
        {
            get { return _status; }
            protected set
            {
                _status = value ?? string.Empty;
                StatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        IEnumerable<IExtensionEditable> IPluginControl<IExtensionEditable>.GetExtensions()
        {
            yield return this;
        }

        IEnumerable<IExtension> IPluginControl<IExtension>.GetExtensions()
        {
            yield return this;
        }
    }
}
