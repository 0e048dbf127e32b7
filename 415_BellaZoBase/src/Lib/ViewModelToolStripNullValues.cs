/*
 * Mirrors the null-value visibility of an ISettingNullValues object in both directions. Setting
 * the property raises PropertyChanged and forwards the value to the control. The control's
 * PropertyChanged copies its value back. Because the setter ignores equal values, a value echoed
 * back from the control ends the round trip.
 */
using System.ComponentModel;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class ViewModelToolStripNullValues : TemplateModel
    {
        private NullValueVisibility _visibility;
        private ISettingNullValues _control;

        public NullValueVisibility NullValueVisibility
        {
            get { return _visibility; }
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    OnPropertyChanged("NullValueVisibility");

                    if (_control != null)
                    {
                        // The value is written without comparing to the control's current one.
                        // When the control reports the change back, the view model already holds
                        // that value, so nothing repeats.
                        _control.NullValueVisibility = NullValueVisibility;
                    }
                }
            }
        }

        public ISettingNullValues Control
        {
            get { return _control; }
            set
            {
                // Assigning the same control again does nothing, which avoids attaching the
                // handler twice.
                if (_control != value)
                {
                    if (_control != null)
                    {
                        _control.PropertyChanged -= _control_PropertyChanged;
                    }
                    _control = value;
                    OnPropertyChanged("Control");

                    // Takes the control's value first and only then subscribes. Replacing the
                    // control unsubscribes from the old one first, so its changes no longer arrive.
                    if (_control != null)
                    {
                        NullValueVisibility = _control.NullValueVisibility;
                        _control.PropertyChanged += _control_PropertyChanged;
                    }
                }
            }
        }

        private void _control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the visibility property is handled; other notifications from the control are
            // ignored.
            if (e.PropertyName == "NullValueVisibility")
            {
                NullValueVisibility = _control.NullValueVisibility;
            }
        }
    }
}
