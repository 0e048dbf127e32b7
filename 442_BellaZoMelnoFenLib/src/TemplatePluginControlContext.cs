using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of the plugins that are a page (of type TControl) for objects of type TObject in a
    /// window: the window sets the object (<see cref="Set"/>), the page shows it (FillControl),
    /// tells whether it was edited (IsModified, IsSavable) and stores the edits (Save). The
    /// control is made at its first use (PrepareControl). Rights are defined in DefineAccess and
    /// applied in UpdateAccess whenever they change.
    /// </summary>
    public abstract partial class TemplatePluginControlContext<TObject, TControl> : Plugin, IPluginControl, IExtensionContext
        where TObject : class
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
                    if (_control is ControlStandard standard)
                    {
                        standard.Changed += BaseControl_Changed;
                        standard.Context.Demand += (sender, e) => OnDemand(e.Argument);
                    }
                    PrepareControl();
                    UpdateAccess();
                    if (Current != null)
                    {
                        FillControl();
                    }
                }
                return _control;
            }
        }

        public string Caption { get; protected set; }

        Control IExtension.Control => BaseControl;

        /// <summary>
        /// The object shown; null while none is set.
        /// </summary>
        public TObject Current { get; private set; }

        public string HelpTopic { get; protected set; }

        /// <summary>
        /// The access to a right that is open (null) counts as this value.
        /// </summary>
        public bool Intermediate { get; protected set; }

        public bool Modified => _control != null && !_control.IsDisposed && Current != null && IsModified();

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        /// <summary>
        /// Gives the dialogs the control opens their help topic.
        /// </summary>
        [Requirement]
        public IPluginHelpFile PluginHelpFile { get; set; }

        public int Rank { get; protected set; }

        public bool Savable => Modified && IsSavable();

        public IEnumerable<IExtensionContext> GetExtensions()
        {
            yield return this;
        }

        public virtual bool Handle(object context) => context is TObject obj && Handle(obj);

        public override void Init()
        {
            DefineAccess();
        }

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
            if (Current != null)
            {
                Unregister();
            }
            Current = context as TObject;
            Observe(Current);
            if (Current != null)
            {
                Register();
            }
            if (_control == null || _control.IsDisposed)
            {
                return;
            }
            ClearControl();
            UpdateAccess();
            if (Current != null)
            {
                FillControl();
            }
            OnChanged();
        }

        protected bool Access(string path) => PluginAuth.Access(path, Intermediate);

        protected virtual void ClearControl()
        {
        }

        protected virtual void DefineAccess()
        {
        }

        /// <summary>
        /// Defines the right at path; UpdateAccess runs whenever its access changes.
        /// </summary>
        /// <summary>
        /// Defines a right that only groups the rights below it (no description of its own).
        /// </summary>
        protected void DefineAccess(string path, string caption)
        {
            PluginAuth.Define(path, caption, string.Empty);
        }

        protected void DefineAccess(string path, string caption, string description)
        {
            PluginAuth.Define(path, caption, description, (sender, e) => AccessChanged());
        }

        protected abstract void FillControl();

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

        protected virtual void PrepareControl()
        {
        }

        protected abstract void Save();

        protected virtual void UnPrepareControl()
        {
        }

        protected virtual void UpdateAccess()
        {
        }

        public override void Stop()
        {
            if (_control != null && !_control.IsDisposed)
            {
                UnPrepareControl();
            }
        }

        private void AccessChanged()
        {
            if (_control == null || _control.IsDisposed)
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

        private void BaseControl_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }
    }
}
