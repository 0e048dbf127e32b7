using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that are one page (of type TControl) of a window listing pages, such as
    /// the import and export window: caption, group and rank in the list, a status text and a
    /// progress in percent that the window shows. The control is made at its first use and then
    /// prepared (Prepare); UnPrepare runs when the program stops.
    /// </summary>
    public abstract class TemplatePluginControl<TControl> : Plugin, IExtensionStatus, IComparable
        where TControl : Control, new()
    {
        private TControl _control;
        private int _progress;
        private string _status = string.Empty;

        public event EventHandler ProgressChanged;

        public event EventHandler StatusChanged;

        /// <summary>
        /// False keeps the page out of its window.
        /// </summary>
        public bool Available { get; protected set; } = true;

        /// <summary>
        /// The page's control, made at the first use and again after the window that showed it
        /// closed.
        /// </summary>
        public TControl BaseControl
        {
            get
            {
                if (_control == null || _control.IsDisposed)
                {
                    _control = new TControl();
                    Prepare();
                }
                return _control;
            }
        }

        public string Caption { get; protected set; }

        Control IExtension.Control => BaseControl;

        public string Group { get; protected set; }

        public string HelpTopic { get; protected set; }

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

        public override void Stop()
        {
            if (_control != null && !_control.IsDisposed)
            {
                UnPrepare();
            }
        }

        protected virtual void Prepare()
        {
        }

        protected virtual void UnPrepare()
        {
        }
    }
}
