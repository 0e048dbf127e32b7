using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that are one editable page (of type TControl) of a window, such as the
    /// program's settings dialog: the page shows for whatever the window sets, tells whether it
    /// was edited (IsModified, IsSavable) and stores the edits (Save); setting the window's object
    /// again discards them (Reset). The control is made at its first use and then prepared
    /// (Prepare). Rights are defined in DefineAccess and applied in UpdateAccess whenever they
    /// change.
    /// </summary>
    public abstract partial class TemplatePluginControlEditable<TControl> : Plugin, IPluginControl, IExtensionContext
        where TControl : Control, new()
    {
        private TControl _control;

        public event EventHandler Changed;

        public event EventHandler<TypedEventArgs<object>> Demand;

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
                    UpdateAccess();
                }
                return _control;
            }
        }

        public string Caption { get; protected set; }

        Control IExtension.Control => BaseControl;

        public string HelpTopic { get; protected set; }

        public bool Modified => IsPrepared && IsModified();

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        public int Rank { get; protected set; }

        public bool Savable => Modified && IsSavable();

        private bool IsPrepared => _control != null && !_control.IsDisposed;

        public IEnumerable<IExtensionContext> GetExtensions()
        {
            yield return this;
        }

        /// <summary>
        /// The page shows for every object its window sets.
        /// </summary>
        public virtual bool Handle(object context) => context != null;

        public override void Init()
        {
            DefineAccess();
        }

        /// <summary>
        /// Shows the stored values again, dropping the edits.
        /// </summary>
        public abstract void Reset();

        void IExtensionContext.Save()
        {
            if (Savable)
            {
                Save();
                OnChanged();
            }
        }

        public void Set(object context)
        {
            if (!IsPrepared)
            {
                return;
            }
            Reset();
            UpdateAccess();
            OnChanged();
        }

        public override void Stop()
        {
            if (IsPrepared)
            {
                UnPrepare();
            }
        }

        protected bool Access(string path) => PluginAuth.Access(path);

        /// <summary>
        /// Asks whether the edits described by the text are to be saved; if so they are stored,
        /// else dropped.
        /// </summary>
        protected void AskSaveOrDiscard(string text)
        {
            if (MessageBox.Show(text + "\n\nSollen die Änderungen gespeichert werden?", Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
                && IsSavable())
            {
                Save();
            }
            OnChanged();
        }

        protected virtual void DefineAccess()
        {
        }

        /// <summary>
        /// Defines the right at path; UpdateAccess runs whenever its access changes.
        /// </summary>
        protected void DefineAccess(string path, string caption, string description)
        {
            PluginAuth.Define(path, caption, description, (sender, e) => AccessChanged());
        }

        protected abstract bool IsModified();

        protected virtual bool IsSavable() => true;

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected void OnDemand(object o)
        {
            Demand?.Invoke(this, new TypedEventArgs<object>(o));
        }

        protected virtual void Prepare()
        {
        }

        protected abstract void Save();

        protected virtual void UnPrepare()
        {
        }

        protected virtual void UpdateAccess()
        {
        }

        private void AccessChanged()
        {
            if (!IsPrepared)
            {
                return;
            }
            if (_control.InvokeRequired)
            {
                _control.BeginInvoke(new MethodInvoker(UpdateAccess));
            }
            else
            {
                UpdateAccess();
            }
        }
    }
}
