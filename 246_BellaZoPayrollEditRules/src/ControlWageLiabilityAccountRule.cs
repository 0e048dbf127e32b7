/*
 * Lets the user pick the one wage element that is used as the wage liability account, from a
 * single-column combo box that shows element names. Elements fills the list, Selected reads or
 * sets the choice, and each selection change raises Changed through OnChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Payroll.Lib;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.EditRules
{
    /// <summary>
    /// Zuordnung der Pflichtverwendung Lohnverbindlichkeiten zu einem Lohnbestandteil
    /// </summary>
    public class ControlWageLiabilityAccountRule : ControlStandard
    {
        #region --- private fields ----------

        private System.ComponentModel.IContainer components;
        private GroupBox _groupBox;
        private ComboBoxMelnoFen _comboBox;
        private Label _label;

        #endregion

        #region --- constructors ----------

        public ControlWageLiabilityAccountRule()
        {
            InitializeComponent();
        }

        #endregion

        #region --- public properties ----------

        /// <summary>
        /// die wählbaren Lohnbestandteile
        /// </summary>
        public IEnumerable<WageElement> Elements
        {
            get
            {
                return _comboBox.GetValues<WageElement>();
            }
            set
            {
                // SetValues takes one list of display texts per column; with one caption, a single
                // list of names is passed. A null value throws ArgumentNullException from Select
                // before SetValues runs.
                _comboBox.SetValues(value, new List<string>[]
                {
                    value.Select(e => e.Name).ToList()
                });
            }
        }

        /// <summary>
        /// der ausgewählte Lohnbestandteil
        /// </summary>
        public WageElement Selected
        {
            get
            {
                // The as cast yields null instead of throwing when the selection is not a
                // WageElement.
                return _comboBox.Selected as WageElement;
            }
            set
            {
                _comboBox.Selected = value;
            }
        }

        #endregion

        #region --- events ----------

        private void ComboBox_SelectedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        #endregion

        #region --- private methods ----------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._groupBox = new System.Windows.Forms.GroupBox();
            this._comboBox = new BellaZo.MelnoFen.Lib.ComboBoxMelnoFen();
            this._label = new System.Windows.Forms.Label();
            this._groupBox.SuspendLayout();
            this.SuspendLayout();
            this._groupBox.Controls.Add(this._comboBox);
            this._groupBox.Controls.Add(this._label);
            this._groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBox.Location = new System.Drawing.Point(0, 0);
            this._groupBox.Name = "_groupBox";
            this._groupBox.Size = new System.Drawing.Size(412, 66);
            this._groupBox.TabIndex = 0;
            this._groupBox.TabStop = false;
            this._groupBox.Text = "Verwendung als Lohnverbindlichkeitskonto";
            this._comboBox.Alignments = new C1.Win.C1List.AlignHorzEnum[] { C1.Win.C1List.AlignHorzEnum.Near };
            this._comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBox.Captions = new string[] { "Name" };
            this._comboBox.Location = new System.Drawing.Point(132, 34);
            this._comboBox.Name = "_comboBox";
            this._comboBox.SelectedIndex = -1;
            this._comboBox.Size = new System.Drawing.Size(274, 21);
            this._comboBox.TabIndex = 1;
            this._comboBox.Widths = new int[] { 100 };
            this._comboBox.SelectedChanged += new System.EventHandler(this.ComboBox_SelectedChanged);
            this._label.Location = new System.Drawing.Point(6, 32);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(120, 23);
            this._label.TabIndex = 0;
            this._label.Text = "Lohnbestandteil";
            this._label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._groupBox);
            this.Name = "ControlWageLiabilityAccountRule";
            this.Size = new System.Drawing.Size(412, 66);
            this._groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
