using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that are one page (of type TControl) of a window listing pages, such as
    /// the import and export window: group, caption and description of the page, its status text
    /// and progress. The control is made at its first use and again after the window that showed
    /// it closed; Prepare equips each new control, UnPrepare runs when it is disposed. Rights are
    /// defined in DefineAccess at Init.
    /// </summary>
    public abstract class TemplatePluginControl<TControl> : Plugin, IPluginControl<IExtension>, IExtensionStatus, IComparable
        where TControl : Control, new()
    {
        private TControl _control;
        private TControl _disposed;
        private int _progress;
        private string _status = string.Empty;

        public event EventHandler ProgressChanged;

        public event EventHandler StatusChanged;

        /// <summary>
        /// The page's control, made (and prepared) at the first use and again after the last one
        /// was disposed; while UnPrepare runs, the control being disposed.
        /// </summary>
        public TControl BaseControl
        {
            get
            {
                if (_disposed != null)
                {
                    return _disposed;
                }
                if (_control == null || _control.IsDisposed)
                {
                    var control = new TControl();
                    _control = control;
                    control.Disposed += (sender, e) => Control_Disposed(control);
                    Prepare();
                    UpdateAccess();
                }
                return _control;
            }
        }

        public string Caption { get; protected set; }

        /// <summary>
        /// False keeps the page out of its window.
        /// </summary>
        public bool Available { get; protected set; } = true;

        public Control Control => BaseControl;

        public string Description { get; protected set; }

        public string Group { get; protected set; }

        public string HelpTopic { get; protected set; }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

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

        public int Rank { get; protected set; }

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

        /// <summary>
        /// Orders the pages by rank, then by caption.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is IExtension other))
            {
                return 1;
            }
            var byRank = Rank.CompareTo(other.Rank);
            return byRank != 0 ? byRank : string.Compare(Caption, other.Caption, StringComparison.CurrentCulture);
        }

        public IEnumerable<IExtension> GetExtensions()
        {
            yield return this;
        }

        public override void Init()
        {
            DefineAccess();
        }

        protected virtual void DefineAccess()
        {
        }

        /// <summary>
        /// Defines the right at path with its caption and description.
        /// </summary>
        protected void DefineAccess(string path, string caption, string description)
        {
            PluginAuth.Define(path, caption, description);
        }

        /// <summary>
        /// Defines the right at path with its caption only (a node of the rights' tree).
        /// </summary>
        protected void DefineAccess(string path, string caption)
        {
            PluginAuth.Define(path, caption, string.Empty);
        }

        /// <summary>
        /// Whether the current user has the right at path.
        /// </summary>
        protected bool Access(string path) => PluginAuth.Access(path);

        protected abstract void Prepare();

        /// <summary>
        /// Applies the user's rights to the prepared control.
        /// </summary>
        protected virtual void UpdateAccess()
        {
        }

        protected abstract void UnPrepare();

        private void Control_Disposed(TControl control)
        {
            _disposed = control;
            try
            {
                UnPrepare();
            }
            finally
            {
                _disposed = null;
            }
        }
    }
}
