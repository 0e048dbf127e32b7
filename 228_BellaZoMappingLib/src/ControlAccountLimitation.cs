/*
 * Lets the user pick one of three account limitations with radio buttons. Selected maps the
 * checked button to an AccountLimitation value and back. The base OnChanged is raised once
 * whenever a different option becomes checked.
 */
using System;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
    /// <summary>
    /// Control to select an option limitation for accounts.
    /// </summary>
    public partial class ControlAccountLimitation : ControlStandard
    {
        /// <inheritdoc />
        public ControlAccountLimitation()
        {
            InitializeComponent();

            // Handlers are attached after InitializeComponent, so the designer's initial check of
            // the not-used option raises no change.
            _radioButtonAllAccounts.CheckedChanged += RadioButton_CheckedChanged;
            _radioButtonNotUsed.CheckedChanged += RadioButton_CheckedChanged;
            _radioButtonNotUsedAndBooked.CheckedChanged += RadioButton_CheckedChanged;
        }

        /// <summary>
        /// Returns the currently selected option limitation.
        /// </summary>
        public AccountLimitation Selected
        {
            get
            {
                if (_radioButtonNotUsed.Checked)
                {
                    return AccountLimitation.LimitationNotUsed;
                }

                if (_radioButtonNotUsedAndBooked.Checked)
                {
                    return AccountLimitation.LimitationNotUsedAndBooked;
                }

                // Reached when the all-accounts button is checked, and also when no button is
                // checked.
                return AccountLimitation.LimitationNone;
            }
            set
            {
                if (value == AccountLimitation.LimitationNotUsed)
                {
                    _radioButtonNotUsed.Checked = true;
                }
                else if (value == AccountLimitation.LimitationNotUsedAndBooked)
                {
                    _radioButtonNotUsedAndBooked.Checked = true;
                }
                else
                {
                    // Any other value, including LimitationNone, selects all accounts.
                    _radioButtonAllAccounts.Checked = true;
                }
            }
        }

        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // A switch fires CheckedChanged on both the cleared button and the newly checked one.
            // Reacting only to the checked one raises OnChanged once per switch.
            if (((RadioButton)sender).Checked)
            {
                OnChanged();
            }
        }
    }
}
