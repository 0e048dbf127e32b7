/*
 * A two-button user control that holds a yes, no or unset choice, read and written through
 * UseOpenItems. It raises OnChanged whenever either button becomes checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
    public class ControlUseOpenItem : BellaZo.MelnoFen.Lib.ControlStandard
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton _radioButtonDontUse;
        private System.Windows.Forms.RadioButton _radioButtonUse;

        public ControlUseOpenItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null means neither button is checked, as after setting null.
        /// </summary>
        public Boolean? UseOpenItems
        {
            get
            {
                if (_radioButtonUse.Checked)
                    return true;
                if (_radioButtonDontUse.Checked)
                    return false;
                return null;
            }
            set
            {
                // Null clears both buttons, so the getter yields null again; true checks Use and
                // unchecks DontUse.
                _radioButtonUse.Checked = value == null ? false : ((Boolean)value);
                _radioButtonDontUse.Checked = value == null ? false : !((Boolean)value);

            }
        }

        /// <summary>
        /// The button losing its check also raises CheckedChanged, so only the newly checked one
        /// calls OnChanged, giving one notification per switch.
        /// </summary>
        private void _radioButtonDontUse_CheckedChanged(object sender, EventArgs e)
        {
            if (_radioButtonDontUse.Checked)
                OnChanged();
        }

        private void _radioButtonUse_CheckedChanged(object sender, EventArgs e)
        {
            if (_radioButtonUse.Checked)
                OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._radioButtonDontUse = new System.Windows.Forms.RadioButton();
            this._radioButtonUse = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // _radioButtonDontUse
            // 
            this._radioButtonDontUse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonDontUse.Location = new System.Drawing.Point(104, 0);
            this._radioButtonDontUse.Name = "_radioButtonDontUse";
            this._radioButtonDontUse.Size = new System.Drawing.Size(104, 20);
            this._radioButtonDontUse.TabIndex = 3;
            this._radioButtonDontUse.Text = "Nicht führen";
            this._radioButtonDontUse.CheckedChanged += new System.EventHandler(this._radioButtonDontUse_CheckedChanged);
            // 
            // _radioButtonUse
            // 
            this._radioButtonUse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonUse.Location = new System.Drawing.Point(0, 0);
            this._radioButtonUse.Name = "_radioButtonUse";
            this._radioButtonUse.Size = new System.Drawing.Size(104, 20);
            this._radioButtonUse.TabIndex = 2;
            this._radioButtonUse.Text = "Führen";
            this._radioButtonUse.CheckedChanged += new System.EventHandler(this._radioButtonUse_CheckedChanged);
            // 
            // ControlUseOpenItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._radioButtonDontUse);
            this.Controls.Add(this._radioButtonUse);
            this.Name = "ControlUseOpenItem";
            this.Size = new System.Drawing.Size(208, 20);
            this.ResumeLayout(false);
        }
    }
}
