/*
 * Holds the compact-mode flag and syncs it both ways with an ISettingCompressed control, whose
 * property is named ShowCompressed rather than Compressed. The setters act only on a real change,
 * which stops updates from echoing back and forth between the two.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Viewmodel für <see cref="ToolStripCompressed"/>
    /// </summary>
    public sealed class ViewModelToolStripCompressed : TemplateModel
    {
        private bool _compressed;
        private ISettingCompressed _control;

        /// <summary>
        /// Gibt an ob die Daten kompakt angezeigt werden sollen.
        /// </summary>
        public bool Compressed
        {
            get { return _compressed; }
            set
            {
                if (_compressed != value)
                {
                    _compressed = value;
                    OnPropertyChanged("Compressed");
                    if (_control != null)
                    {
                        // Without a control the flag changes only locally.
                        _control.ShowCompressed = this.Compressed;
                    }
                }
            }
        }

        /// <summary>
        /// Das steuernde Control
        /// </summary>
        public ISettingCompressed Control
        {
            get { return _control; }
            set
            {
                if (_control != value)
                {
                    if (_control != null)
                    {
                        // Detaches from the previous control so that it no longer drives this
                        // model.
                        _control.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(_control_PropertyChanged);
                    }
                    _control = value;
                    OnPropertyChanged("Control");
                    if (_control != null)
                    {
                        // Taken over before subscribing, so an event raised by writing the value
                        // back to the control is not handled here.
                        this.Compressed = _control.ShowCompressed;
                        _control.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_control_PropertyChanged);
                    }
                }
            }
        }

        private void _control_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Listens for ShowCompressed, the control's name for the flag, not for Compressed.
            if (e.PropertyName == "ShowCompressed")
            {
                this.Compressed = _control.ShowCompressed;
            }
        }
    }
}
