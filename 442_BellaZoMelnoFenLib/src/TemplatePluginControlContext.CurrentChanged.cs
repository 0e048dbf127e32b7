using System;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class TemplatePluginControlContext<TObject, TControl>
        where TObject : class
        where TControl : Control, new()
    {
        private IChangeableObject _observed;

        /// <summary>
        /// Runs when the current object tells of a change while the page's control is shown.
        /// </summary>
        protected virtual void CurrentChanged()
        {
        }

        /// <summary>
        /// Fills the page's control anew from the current object.
        /// </summary>
        protected void Reset()
        {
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

        private void Observe(TObject current)
        {
            if (_observed != null)
            {
                _observed.Changed -= Current_Changed;
            }
            _observed = current as IChangeableObject;
            if (_observed != null)
            {
                _observed.Changed += Current_Changed;
            }
        }

        private void Current_Changed(object sender, EventArgs e)
        {
            if (_control != null && !_control.IsDisposed)
            {
                CurrentChanged();
            }
        }
    }
}
