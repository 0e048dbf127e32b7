/*
 * Offers three mutually exclusive radio buttons that map to SubtotalCondition values Normal,
 * DebitOnly and CreditOnly, with Undefined when none is checked. Selected reads and writes that
 * state. Changed fires once per effective change even though every toggle produces two
 * CheckedChanged notifications. ReadOnly enables or disables all three buttons together.
 */
using System;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
    public class ControlSubtotalCondition : UserControl
    {
		private System.Windows.Forms.RadioButton _radioButtonCredit;
		private System.Windows.Forms.RadioButton _radioButtonDebit;
		private System.Windows.Forms.RadioButton _radioButtonNormal;
		private System.ComponentModel.Container components = null;

        public ControlSubtotalCondition()
        {
            // This call is required by the Windows.Forms Designer.
            this.InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		private void InitializeComponent()
		{
			this._radioButtonCredit = new System.Windows.Forms.RadioButton();
			this._radioButtonDebit = new System.Windows.Forms.RadioButton();
			this._radioButtonNormal = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// _radioButtonCredit
			// 
			this._radioButtonCredit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._radioButtonCredit.Location = new System.Drawing.Point(208, 0);
			this._radioButtonCredit.Name = "_radioButtonCredit";
			this._radioButtonCredit.Size = new System.Drawing.Size(104, 24);
			this._radioButtonCredit.TabIndex = 12;
			this._radioButtonCredit.Text = "Nur Haben";
			this._radioButtonCredit.CheckedChanged += new System.EventHandler(this.radioButtonDegreeX_CheckedChanged);
			// 
			// _radioButtonDebit
			// 
			this._radioButtonDebit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._radioButtonDebit.Location = new System.Drawing.Point(104, 0);
			this._radioButtonDebit.Name = "_radioButtonDebit";
			this._radioButtonDebit.Size = new System.Drawing.Size(104, 24);
			this._radioButtonDebit.TabIndex = 11;
			this._radioButtonDebit.Text = "Nur Soll";
			this._radioButtonDebit.CheckedChanged += new System.EventHandler(this.radioButtonDegreeX_CheckedChanged);
			// 
			// _radioButtonNormal
			// 
			this._radioButtonNormal.Checked = true;
			this._radioButtonNormal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._radioButtonNormal.Location = new System.Drawing.Point(0, 0);
			this._radioButtonNormal.Name = "_radioButtonNormal";
			this._radioButtonNormal.Size = new System.Drawing.Size(104, 24);
			this._radioButtonNormal.TabIndex = 10;
			this._radioButtonNormal.TabStop = true;
			this._radioButtonNormal.Text = "Normal";
			this._radioButtonNormal.CheckedChanged += new System.EventHandler(this.radioButtonDegreeX_CheckedChanged);
			// 
			// ControlSubtotalCondition
			// 
			this.Controls.Add(this._radioButtonCredit);
			this.Controls.Add(this._radioButtonDebit);
			this.Controls.Add(this._radioButtonNormal);
			this.Name = "ControlSubtotalCondition";
			this.Size = new System.Drawing.Size(312, 24);
			this.ResumeLayout(false);

		}

		public event EventHandler Changed;

        private void OnChanged()
        {
            if (this.Changed != null)
                this.Changed.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Switching buttons fires for both the unchecked and the newly checked one, so only the
        /// checked sender counts. When everything ends up unchecked (as after Clear), the Undefined
        /// case still reports the change.
        /// </summary>
        private void radioButtonDegreeX_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked || this.Selected == SubtotalCondition.Undefined)
                this.OnChanged();
        }

        [System.ComponentModel.DefaultValue(SubtotalCondition.Undefined)]
        public SubtotalCondition Selected
        {
            get
            {
                if (_radioButtonNormal.Checked)
                    return SubtotalCondition.Normal;

                if (_radioButtonDebit.Checked)
                    return SubtotalCondition.DebitOnly;

                if (_radioButtonCredit.Checked)
                    return SubtotalCondition.CreditOnly;

                return SubtotalCondition.Undefined;
            }
            // Setting Undefined unchecks all three, because no comparison matches.
            set
            {
                _radioButtonNormal.Checked = value == SubtotalCondition.Normal;
                _radioButtonDebit.Checked = value == SubtotalCondition.DebitOnly;
                _radioButtonCredit.Checked = value == SubtotalCondition.CreditOnly;
            }
        }

        [System.ComponentModel.DefaultValue("false")]
        public bool ReadOnly
        {
            // Only the Normal button is consulted, since the setter always keeps all three in
            // step.
            get
            {
                return !_radioButtonNormal.Enabled;
            }
            set
            {
                _radioButtonNormal.Enabled = !value;
                _radioButtonDebit.Enabled = !value;
                _radioButtonCredit.Enabled = !value;
            }
        }

        public void Clear()
        {
            // Unchecking the active button leaves Selected as Undefined, which raises Changed
            // once. The other assignments are already false and cause no further event.
            _radioButtonNormal.Checked = false;
            _radioButtonDebit.Checked = false;
            _radioButtonCredit.Checked = false;
        }
    }
}
