/*
 * Keeps three text colors, for negative, positive and zero values, in step with an
 * ISettingValueColors object in both directions. The view model's Negative, Positive and Zero
 * correspond to the control's TextColorNegative, TextColorPositive and TextColorZero. Each setter
 * raises PropertyChanged and writes to Control only when the colors differ. The control's
 * PropertyChanged copies its colors back. The equality checks on both sides end any echo.
 */
using System.ComponentModel;
using System.Drawing;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class ViewModelToolStripValueColors : TemplateModel
    {
        private ISettingValueColors _control;
        private Color _negative;
        private Color _positive;
        private Color _zero;

        public ISettingValueColors Control
        {
            get { return _control; }
            set
            {
                // Assigning the same control again does nothing, so the handler is never attached
                // twice.
                if (_control != value)
                {
                    if (_control != null)
                    {
                        // Detaching the old control stops its color changes from overwriting
                        // values taken from the new one.
                        _control.PropertyChanged -= _control_PropertyChanged;
                    }

                    _control = value;
                    // Raised before the colors are copied, so listeners briefly see the new
                    // control alongside the old colors.
                    OnPropertyChanged("Control");

                    if (_control != null)
                    {
                        // The colors are copied before subscribing. Since _control is already the
                        // new object, each setter finds the control's color equal and writes
                        // nothing back.
                        Negative = _control.TextColorNegative;
                        Positive = _control.TextColorPositive;
                        Zero = _control.TextColorZero;
                        _control.PropertyChanged += _control_PropertyChanged;
                    }
                }
            }
        }

        public Color Negative
        {
            get { return _negative; }
            set
            {
                if (_negative != value)
                {
                    _negative = value;
                    OnPropertyChanged("Negative");

                    // Color equality compares more than the ARGB value: a named color and an
                    // unnamed color with the same ARGB count as different. Either setter check can
                    // therefore see a change even when the visible color is the same.
                    if (Control != null && Control.TextColorNegative != Negative)
                    {
                        Control.TextColorNegative = Negative;
                    }
                }
            }
        }

        public Color Positive
        {
            get { return _positive; }
            set
            {
                if (_positive != value)
                {
                    _positive = value;
                    OnPropertyChanged("Positive");

                    if (Control != null && Control.TextColorPositive != Positive)
                    {
                        Control.TextColorPositive = Positive;
                    }
                }
            }
        }

        public Color Zero
        {
            get { return _zero; }
            set
            {
                if (_zero != value)
                {
                    _zero = value;
                    OnPropertyChanged("Zero");

                    if (Control != null && Control.TextColorZero != Zero)
                    {
                        Control.TextColorZero = Zero;
                    }
                }
            }
        }

        private void _control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Maps each of the control's property names onto the matching view model property.
            // Other names are ignored.
            switch (e.PropertyName)
            {
                case "TextColorNegative":
                    Negative = _control.TextColorNegative;
                    break;

                case "TextColorPositive":
                    Positive = _control.TextColorPositive;
                    break;

                case "TextColorZero":
                    Zero = _control.TextColorZero;
                    break;

                default:
                    break;
            }
        }
    }
}
