/*
 * Dialog for choosing one internal account from a combo box, accepting only while a selection
 * exists. Add checks the list and fills the combo box, each selection change re-runs
 * UpdateCanAccept, and Mandate returns the current choice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.CompleteMandate.Properties;

namespace BellaZo.Payment.CompleteMandate
{
    public class FormSelectMandate : FormDialog
    {
        public FormSelectMandate()
        {
            InitializeComponent();
            // Every selection change re-evaluates whether the dialog can be accepted, keeping the
            // accept state in step with the combo box.
            _comboBoxManadates.Changed += _comboBoxManadates_Changed;
        }

        private void _comboBoxManadates_Changed(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        public void Add(List<IInternalAccount> mandates)
        {
            Condition.ArgumentIsNotNull(mandates, nameof(mandates));
            Condition.ArgumentsAre(mandates, m => !m.IsLocked, nameof(mandates), "");

            _comboBoxManadates.Add(mandates);
        }

        protected override void UpdateCanAccept()
        {
            // Null when nothing is selected or the selected item is not an IInternalAccount.
            if (Mandate.IsNull())
            {
                CanNotAccept(Resources.StatusSelectMandate);
                return;
            }
            CanAccept(Resources.StatusReady);
        }

        public IInternalAccount Mandate
        {
            get
            {
                // The 'as' cast yields null instead of throwing for items of another type.
                return _comboBoxManadates.Selected as IInternalAccount;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxManadates;
        private Label _labelMandate;

        /// <summary>
        /// The label sits in a fixed 104-pixel column and the combo box fills the remaining width;
        /// the second row takes any extra height.
        /// </summary>
        private void InitializeComponent()
        {
            _tableLayoutPanel = new TableLayoutPanel();
            _comboBoxManadates = new ComboBoxVisibleUniqueObjectExtended();
            _labelMandate = new Label();
            _panelContent.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _panelButtons
            // 
            _panelButtons.Size = new System.Drawing.Size(462, 40);
            // 
            // _panelContent
            // 
            _panelContent.Controls.Add(_tableLayoutPanel);
            _panelContent.Size = new System.Drawing.Size(462, 124);
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_comboBoxManadates, 1, 0);
            _tableLayoutPanel.Controls.Add(_labelMandate, 0, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new System.Drawing.Size(446, 100);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _comboBoxManadates
            // 
            _comboBoxManadates.Dock = DockStyle.Fill;
            _comboBoxManadates.Location = new System.Drawing.Point(104, 0);
            _comboBoxManadates.Margin = new Padding(0);
            _comboBoxManadates.MinDropDownWidth = 200;
            _comboBoxManadates.Name = "_comboBoxManadates";
            _comboBoxManadates.SelectedIndex = -1;
            _comboBoxManadates.Size = new System.Drawing.Size(342, 24);
            _comboBoxManadates.TabIndex = 4;
            // 
            // _labelMandate
            // 
            _labelMandate.AutoEllipsis = true;
            _labelMandate.AutoSize = true;
            _labelMandate.Dock = DockStyle.Fill;
            _labelMandate.Location = new System.Drawing.Point(0, 0);
            _labelMandate.Margin = new Padding(0, 0, 0, 4);
            _labelMandate.Name = "_labelMandate";
            _labelMandate.Size = new System.Drawing.Size(104, 20);
            _labelMandate.TabIndex = 2;
            _labelMandate.Text = "SEPA-Mandate:";
            _labelMandate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormSelectMandate
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CanAcceptDialog = true;
            ClientSize = new System.Drawing.Size(462, 186);
            Name = "FormSelectMandate";
            Text = "SEPA-Mandat festlegen";
            _panelContent.ResumeLayout(false);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
