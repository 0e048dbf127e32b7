/*
 * Holds the consolidated flag and keeps it in step with an ISettingConsolidated object. Setting
 * the flag raises PropertyChanged and then writes it to Control. Assigning a control copies its
 * ShowConsolidated into the flag. No handler is attached to the control, so later changes made
 * directly on it are not picked up unless Control is assigned again.
 */
using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class ViewModelToolStripConsolidated : TemplateModel
    {
        private Boolean _consolidated;
        private ISettingConsolidated _control;

        public Boolean Consolidated
        {
            get { return _consolidated; }
            set
            {
                if (_consolidated != value)
                {
                    _consolidated = value;
                    OnPropertyChanged("Consolidated");
                    // The event is raised before the value reaches Control.
                    SetConsolidatedToControl();
                }
            }
        }

        public ISettingConsolidated Control
        {
            get { return _control; }
            set
            {
                if (_control != value)
                {
                    _control = value;
                    OnPropertyChanged("Control");
                    // If the pulled value differs, the Consolidated setter writes that same value
                    // straight back to the control.
                    SetConsolidatedLikeControl();
                }
            }
        }

        private void SetConsolidatedToControl()
        {
            if (Control != null)
            {
                // The write happens without comparing to the control's current value.
                Control.ShowConsolidated = Consolidated;
            }
        }

        private void SetConsolidatedLikeControl()
        {
            if (_control != null)
            {
                Consolidated = _control.ShowConsolidated;
            }
        }
    }
}
