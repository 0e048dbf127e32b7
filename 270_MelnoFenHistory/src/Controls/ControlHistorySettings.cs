/*
 * Filter panel that exposes two date-time pickers and a user selection as properties, and raises
 * this control's Changed notification whenever any of them changes.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Windows.Forms;

namespace MelnoFen.History.Controls
{
    public sealed partial class ControlHistorySettings : ControlStandard
    {
        public ControlHistorySettings()
        {
            InitializeComponent();
        }

        public DateTime? End
        {
            get { return _controlDatePickerEnd.Date; }

            set { _controlDatePickerEnd.Date = value; }
        }

        public DateTime? Start
        {
            get { return _controlDatePickerStart.Date; }

            set { _controlDatePickerStart.Date = value; }
        }

        public User User => (User)_comboBoxUser.Selected;

        public System.Collections.Generic.List<User> Users
        {
            set
            {
                // Clearing first makes assignment replace the list rather than append to it;
                // assigning null leaves the combo empty.
                _comboBoxUser.Clear();

                if (value != null)
                {
                    _comboBoxUser.Add(value);
                }
            }
        }

        private void setting_Changed(object sender, EventArgs e)
        {
            // Receives the Changed events wired up in InitializeComponent for both pickers and the
            // combo, and turns them into a single notification.
            OnChanged();
        }
    }
}
