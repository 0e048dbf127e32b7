/*
 * Holds the two cancellation display flags and keeps them in two-way sync with an
 * ISettingCancelation control. Each setter stores the value, raises PropertyChanged and pushes the
 * value to the control. The control's own PropertyChanged feeds values back through the same
 * setters. The equality check at the top of each setter ends this loop, because an echo of an
 * unchanged value does nothing.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Viewmodel für <see cref="ToolStripCancelation"/>
    /// </summary>
    public sealed class ViewModelToolStripCancelation : TemplateModel
    {
        private ISettingCancelation _control;
        private bool _showCancelation;
        private bool _strikeoutCancelation;

        /// <summary>
        /// Das steuernde Control
        /// </summary>
        public ISettingCancelation Control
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
                        // Removing a new delegate for the same method and instance detaches the
                        // one added earlier, so the old control stops driving this model.
                        _control.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(_control_PropertyChanged);
                    }
                    _control = value;
                    OnPropertyChanged("Control");
                    if (_control != null)
                    {
                        // The values are copied before subscribing, so any change event the
                        // control raises while receiving its own values back is not handled here.
                        // Setting the control to null keeps the last flags.
                        this.ShowCancelation = _control.ShowCancelation;
                        this.StrikeoutCancelation = _control.StrikeoutCancelation;
                        // The handler is removed from a control again when it is replaced.
                        _control.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_control_PropertyChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Storno anzeigen?
        /// </summary>
        public bool ShowCancelation
        {
            get { return _showCancelation; }
            set
            {
                if (_showCancelation != value)
                {
                    _showCancelation = value;
                    OnPropertyChanged("ShowCancelation");
                    // Written after the event is raised. Without a control the flag is kept only
                    // in this model.
                    if (Control != null)
                    {
                        Control.ShowCancelation = this.ShowCancelation;
                    }
                }
            }
        }

        /// <summary>
        /// Stornierungen anstreichen?
        /// </summary>
        public bool StrikeoutCancelation
        {
            get { return _strikeoutCancelation; }
            set
            {
                if (_strikeoutCancelation != value)
                {
                    _strikeoutCancelation = value;
                    OnPropertyChanged("StrikeoutCancelation");
                    if (Control != null)
                    {
                        Control.StrikeoutCancelation = this.StrikeoutCancelation;
                    }
                }
            }
        }

        private void _control_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ShowCancelation":
                    {
                        // Goes through the setter, which skips the write back to the control when
                        // the value already matches.
                        this.ShowCancelation = _control.ShowCancelation;
                        break;
                    }
                case "StrikeoutCancelation":
                    {
                        this.StrikeoutCancelation = _control.StrikeoutCancelation;
                        break;
                    }
            }
        }

        /// <summary>
        /// Schaltet die Anzeige der Stornierungen.
        /// </summary>
        public void SwitchShowCancelation()
        {
            ShowCancelation = !ShowCancelation;
        }

        /// <summary>
        /// Schaltet das Anstreichen der Stornierungen.
        /// </summary>
        public void SwitchStrikeoutCancelation()
        {
            StrikeoutCancelation = !StrikeoutCancelation;
        }
    }
}
