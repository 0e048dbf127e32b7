using System;
using System.Collections;
using System.Drawing;
using MelnoFen.Kernel.Classes;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Base of a plugin that is a function, for example of a menu item: its caption, image and
    /// whether it can be called now.
    /// </summary>
    public abstract class PluginFunction : Plugin, IPluginFunction
    {
        /// <summary>
        /// A function is enabled until it says otherwise; set without the (overridable) setter,
        /// which a function whose Enabled is derived refuses (275).
        /// </summary>
        private bool _enabled = true;

        /// <summary>
        /// Asks for the object (e.g. the one the function worked on) to be shown.
        /// </summary>
        public event EventHandler<TypedEventArgs<object>> Demand;

        public event EventHandler EnabledChanged;

        public string Caption { get; protected set; }

        public Image Image { get; protected set; }

        public virtual bool Enabled
        {
            get { return _enabled; }
            protected set { _enabled = value; }
        }

        public virtual void Call(ArrayList context)
        {
        }

        protected void OnDemand(object o)
        {
            Demand?.Invoke(this, new TypedEventArgs<object>(o));
        }

        protected void OnEnabledChanged()
        {
            EnabledChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
