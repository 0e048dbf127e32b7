/*
 * A horizontal row of three radio buttons picks one AdjustmentType, exposed as a readable and
 * writable property. Each button's CheckedChanged event goes to one handler, which calls the
 * inherited OnChanged only for the button that became checked. As a result, switching the
 * selection produces one notification rather than two.
 */
using System;
using System.Windows.Forms;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
namespace BellaZo.Budget.Lib
{
    public class ControlAdjustmentType : ControlStandard
    {
        private System.ComponentModel.IContainer components = null;
        public AdjustmentType AdjustmentType
        {
            get
            {
                // The buttons are tested in order None, Expiring, Rolling, and the first checked
                // one decides the result.
                if (_radioButtonNone.Checked)
                    return AdjustmentType.None;

                if (_radioButtonExpire.Checked)
                    return AdjustmentType.Expiring;

                if (_radioButtonRolling.Checked)
                    return AdjustmentType.Rolling;

                // This is reached only when no button is checked, for example after the setter got
                // a value other than the three handled ones, so the getter then reports None.
                return AdjustmentType.None;
            }
            set
            {
                // Each button is compared against the value. If the value matches none of the
                // three, every button ends up unchecked.
                _radioButtonNone.Checked = value == AdjustmentType.None;
                _radioButtonExpire.Checked = value == AdjustmentType.Expiring;
                _radioButtonRolling.Checked = value == AdjustmentType.Rolling;
            }
        }

        public ControlAdjustmentType()
        {
            InitializeComponent();
            _radioButtonNone.CheckedChanged += new EventHandler(RadioButtonAdjustment_CheckedChanged);
            _radioButtonExpire.CheckedChanged += new EventHandler(RadioButtonAdjustment_CheckedChanged);
            _radioButtonRolling.CheckedChanged += new EventHandler(RadioButtonAdjustment_CheckedChanged);
        }

        private void RadioButtonAdjustment_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unchecking a button also raises CheckedChanged. Filtering on Checked keeps a switch
            // between buttons from calling OnChanged twice.
            if (((RadioButton)sender).Checked)
                OnChanged();
        }

        #region Vom Component-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._radioButtonRolling = new System.Windows.Forms.RadioButton();
            this._radioButtonExpire = new System.Windows.Forms.RadioButton();
            this._radioButtonNone = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // _radioButtonRolling
            // 
            this._radioButtonRolling.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonRolling.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._radioButtonRolling.Location = new System.Drawing.Point(208, 0);
            this._radioButtonRolling.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonRolling.Name = "_radioButtonRolling";
            this._radioButtonRolling.Size = new System.Drawing.Size(104, 24);
            this._radioButtonRolling.TabIndex = 17;
            this._radioButtonRolling.Text = "Rollieren";
            // 
            // _radioButtonExpire
            // 
            this._radioButtonExpire.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonExpire.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._radioButtonExpire.Location = new System.Drawing.Point(104, 0);
            this._radioButtonExpire.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonExpire.Name = "_radioButtonExpire";
            this._radioButtonExpire.Size = new System.Drawing.Size(104, 24);
            this._radioButtonExpire.TabIndex = 16;
            this._radioButtonExpire.Text = "Verfallen";
            // 
            // _radioButtonNone
            // 
            this._radioButtonNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonNone.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._radioButtonNone.Location = new System.Drawing.Point(0, 0);
            this._radioButtonNone.Margin = new System.Windows.Forms.Padding(0);
            this._radioButtonNone.Name = "_radioButtonNone";
            this._radioButtonNone.Size = new System.Drawing.Size(104, 24);
            this._radioButtonNone.TabIndex = 15;
            this._radioButtonNone.Text = "Keine";
            // 
            // ControlAdjustmentType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._radioButtonRolling);
            this.Controls.Add(this._radioButtonExpire);
            this.Controls.Add(this._radioButtonNone);
            this.Name = "ControlAdjustmentType";
            this.Size = new System.Drawing.Size(312, 24);
            this.ResumeLayout(false);

        }
        #endregion
        #region Vom Component-Designer deklarierte Variablen

        private RadioButton _radioButtonRolling;
        private RadioButton _radioButtonExpire;
        private RadioButton _radioButtonNone;

        #endregion
        #region Disposing

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
