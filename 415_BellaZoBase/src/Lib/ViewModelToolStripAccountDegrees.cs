/*
 * Keeps three account-degree flags in step, in both directions, between the toolbar and an
 * ISettingAccountDegrees object. Setting a flag raises PropertyChanged and writes the value to
 * Control when the two differ. Control's own PropertyChanged writes its value back into the flag.
 * The equality checks on both sides end the round trip: an echoed value finds both sides equal,
 * and nothing further is written or raised.
 */
using System.ComponentModel;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class ViewModelToolStripAccountDegrees : TemplateModel
    {
        private ISettingAccountDegrees _control;
        private bool _showDegreeInternal;
        private bool _showDegreeMain;
        private bool _showDegreeOpenItem;

        public ISettingAccountDegrees Control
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
                        // Detaching the old control first means its later changes no longer reach
                        // this view model.
                        _control.PropertyChanged -= _control_PropertyChanged;
                    }
                    _control = value;
                    // Raised before the flags are copied, so listeners briefly see the new control
                    // alongside the old flag values.
                    OnPropertyChanged("Control");

                    if (_control != null)
                    {
                        // The flags are copied before subscribing. Because _control already holds
                        // the new object, each setter finds Control equal and writes nothing back.
                        // Example: the view model has false and the control has true; the setter
                        // stores true and raises its event, then sees Control.ShowDegreeMain is
                        // true and skips the write.
                        ShowDegreeMain = _control.ShowDegreeMain;
                        ShowDegreeInternal = _control.ShowDegreeInternal;
                        ShowDegreeOpenItem = _control.ShowDegreeOpenItem;
                        _control.PropertyChanged += _control_PropertyChanged;
                    }
                }
            }
        }

        public bool ShowDegreeInternal
        {
            get { return _showDegreeInternal; }
            set
            {
                if (_showDegreeInternal != value)
                {
                    _showDegreeInternal = value;
                    OnPropertyChanged("ShowDegreeInternal");

                    // This comparison stops the view model from writing back a value that just
                    // arrived from the control.
                    if (Control != null && Control.ShowDegreeInternal != ShowDegreeInternal)
                    {
                        Control.ShowDegreeInternal = ShowDegreeInternal;
                    }
                }
            }
        }

        public bool ShowDegreeMain
        {
            get { return _showDegreeMain; }
            set
            {
                if (_showDegreeMain != value)
                {
                    _showDegreeMain = value;
                    OnPropertyChanged("ShowDegreeMain");

                    if (Control != null && Control.ShowDegreeMain != ShowDegreeMain)
                    {
                        Control.ShowDegreeMain = ShowDegreeMain;
                    }
                }
            }
        }

        public bool ShowDegreeOpenItem
        {
            get { return _showDegreeOpenItem; }
            set
            {
                if (_showDegreeOpenItem != value)
                {
                    _showDegreeOpenItem = value;
                    OnPropertyChanged("ShowDegreeOpenItem");

                    if (Control != null && Control.ShowDegreeOpenItem != ShowDegreeOpenItem)
                    {
                        Control.ShowDegreeOpenItem = ShowDegreeOpenItem;
                    }
                }
            }
        }


        /// <summary>
        /// The handler reads from _control rather than from sender, and ignores any property other
        /// than the three flags.
        /// </summary>
        private void _control_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ShowDegreeMain":
                    ShowDegreeMain = _control.ShowDegreeMain;
                    break;

                case "ShowDegreeInternal":
                    ShowDegreeInternal = _control.ShowDegreeInternal;
                    break;

                case "ShowDegreeOpenItem":
                    ShowDegreeOpenItem = _control.ShowDegreeOpenItem;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The Switch methods go through the setters, so a toggle both notifies and reaches
        /// Control.
        /// </summary>
        public void SwitchShowDegreeInternal()
        {
            ShowDegreeInternal = !ShowDegreeInternal;
        }

        public void SwitchShowDegreeMain()
        {
            ShowDegreeMain = !ShowDegreeMain;
        }

        public void SwitchShowDegreeOpenItem()
        {
            ShowDegreeOpenItem = !ShowDegreeOpenItem;
        }
    }
}
