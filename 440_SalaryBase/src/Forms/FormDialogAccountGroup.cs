/*
 * Dialog that hosts ControlAccountGroup for editing one account group. While a group is set, the
 * dialog listens to its Changed event and re-checks through IsComplete whether the dialog may be
 * accepted. When Value is replaced, the subscription moves to the new group, and it is dropped
 * when the form closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

using Salary.Base.Classes;
using Salary.Base.Controls;

namespace Salary.Base.Forms {
	public class FormDialogAccountGroup : FormDialog {
        private Salary.Base.Controls.ControlAccountGroup _controlAccountGroup;
        private System.ComponentModel.IContainer components;

		#region Constructors (1)

		public FormDialogAccountGroup() {
            InitializeComponent();
        }

		#endregion Constructors

		#region Properties (1)

        public AccountGroup Value {
            get { return _controlAccountGroup.Value; }
            set {
                // Null is rejected because SetEvents and UpdateCanAccept dereference the group.
                if (value == null) throw new ArgumentNullException("value");
                // Must run before the control's value changes, since SetEvents works on whatever
                // group the control currently holds.
                if (_controlAccountGroup.Value != null) SetEvents(false);
                _controlAccountGroup.Value = value;
                SetEvents(true);
            }
        }

		#endregion Properties

		#region Methods (6)

		// Protected Methods (2) 

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        protected override void UpdateCanAccept() {
            // Acceptance follows the group's own completeness check, re-run on every Changed
            // event.
            if (!_controlAccountGroup.Value.IsComplete()) {
                CanNotAccept(String.Empty);
            }
            else {
                CanAccept(String.Empty);
            }
        }

		// Private Methods (4) 

        private void InitializeComponent() {
            this._controlAccountGroup = new Salary.Base.Controls.ControlAccountGroup();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 156);
            this._panelButtons.Size = new System.Drawing.Size(494, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlAccountGroup);
            this._panelContent.Size = new System.Drawing.Size(494, 156);
            // 
            // _controlAccountGroup
            // 
            this._controlAccountGroup.ContextMain = null;
            this._controlAccountGroup.DefaultContextMenuStrip = null;
            this._controlAccountGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAccountGroup.Location = new System.Drawing.Point(8, 16);
            this._controlAccountGroup.Name = "_controlAccountGroup";
            this._controlAccountGroup.Size = new System.Drawing.Size(478, 132);
            this._controlAccountGroup.TabIndex = 0;
            this._controlAccountGroup.Value = null;
            // 
            // FormDialogAccountGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 218);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "FormDialogAccountGroup";
            this.Text = "Konten festlegen";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormDialogAccountGroup_FormClosed);
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void FormDialogAccountGroup_FormClosed(object sender, FormClosedEventArgs e) {
            // Removes the handler so the group stops calling into the closed dialog.
            if (_controlAccountGroup.Value != null) SetEvents(false);
        }

        private void Value_Changed(object sender, EventArgs e) {
            UpdateCanAccept();
        }

        private void SetEvents(bool listen) {
            if (listen) _controlAccountGroup.Value.Changed += new EventHandler(Value_Changed);
            else _controlAccountGroup.Value.Changed -= new EventHandler(Value_Changed);
        }

		#endregion Methods
	}
}
