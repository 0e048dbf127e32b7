/*
 * Lets the user pick one accounting side from three radio buttons laid out left to right in a
 * non-wrapping flow panel: debit, credit, then undefined. Selected maps the checked button to an
 * AccountingSide value and back. Any change to a button's checked state calls the inherited
 * OnChanged. Programmatic changes are wrapped in BeginUpdate/EndUpdate.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
    public partial class ControlAccountingSide : MelnoFen.Lib.ControlStandard
    {
        public ControlAccountingSide()
        {
            InitializeComponent();
        }

        public AccountingSide Selected
        {
            get
            {
                AccountingSide selectedAccountingSide;
                // Undefined is tested first. When no button is checked, the result also falls back
                // to Undefined.
                if (_radioButtonNone.Checked)
                    selectedAccountingSide = AccountingSide.Undefined;
                else if (_radioButtonDebit.Checked)
                    selectedAccountingSide = AccountingSide.Debit;
                else if (_radioButtonCredit.Checked)
                    selectedAccountingSide = AccountingSide.Credit;
                else
                    selectedAccountingSide = AccountingSide.Undefined;

                return selectedAccountingSide;
            }

            set
            {
                // Assigning the current value does nothing, so no CheckedChanged events fire.
                if (value != Selected)
                {
                    // An update already in progress is left for its outer caller to end, so nested
                    // assignments do not call EndUpdate early.
                    bool updating = Updating;
                    if (!updating)
                        BeginUpdate();

                    // All three buttons are set from the same value, so exactly one ends up
                    // checked.
                    _radioButtonNone.Checked = value == AccountingSide.Undefined;
                    _radioButtonDebit.Checked = AccountingSide.Debit == value;
                    _radioButtonCredit.Checked = AccountingSide.Credit == value;

                    if (!updating)
                        EndUpdate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowCredit
        {
            get { return _radioButtonCredit.Visible; }
            set
            {
                _radioButtonCredit.Visible = value;
                // Restoring visibility puts back the 104-pixel width the designer gives every
                // button.
                _radioButtonCredit.Width = value ? 104 : 0;
            }
        }
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowDebit
        {
            get { return _radioButtonDebit.Visible; }
            set
            {
                _radioButtonDebit.Visible = value;
                _radioButtonDebit.Width = value ? 104 : 0;
            }
        }
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowNone
        {
            get { return _radioButtonNone.Visible; }
            set
            {
                _radioButtonNone.Visible = value;
                _radioButtonNone.Width = value ? 104 : 0;
            }
        }

        /// <summary>
        /// One selection change unchecks one button and checks another, so OnChanged is usually
        /// called twice.
        /// </summary>
        private void _radioButtonCredit_CheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _radioButtonDebit_CheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void _radioButtonNone_CheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }
    }
}
