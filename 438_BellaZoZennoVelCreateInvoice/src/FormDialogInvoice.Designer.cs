using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Connectors.Lib;

namespace BellaZo.ZennoVel.CreateInvoice
{
	partial class FormDialogInvoice : FormDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private GroupBox _groupBox;
		private Label _labelAddress;
		private ComboBoxMelnoFen _comboBoxAddress;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._groupBox = new GroupBox();
			this._labelAddress = new Label();
			this._comboBoxAddress = new ComboBoxMelnoFen();
			this._groupBox.SuspendLayout();
			base.SuspendLayout();
			// _groupBox
			this._groupBox.Controls.Add(this._labelAddress);
			this._groupBox.Controls.Add(this._comboBoxAddress);
			this._groupBox.Dock = DockStyle.Fill;
			this._groupBox.Location = new System.Drawing.Point(6, 86);
			this._groupBox.Name = "_groupBox";
			this._groupBox.Size = new System.Drawing.Size(432, 189);
			this._groupBox.TabIndex = 2;
			this._groupBox.TabStop = false;
			this._groupBox.Text = "groupBox1";
			// _labelAddress
			this._labelAddress.Location = new System.Drawing.Point(24, 29);
			this._labelAddress.Name = "_labelAddress";
			this._labelAddress.Size = new System.Drawing.Size(97, 16);
			this._labelAddress.TabIndex = 1;
			this._labelAddress.Text = "labelAddress";
			// _comboBoxAddress
			this._comboBoxAddress.BorderStyle = BorderStyle.FixedSingle;
			this._comboBoxAddress.DrawMode = DrawModeEnum.OwnerDrawFixed;
			this._comboBoxAddress.ItemHeight = 20;
			this._comboBoxAddress.Location = new System.Drawing.Point(24, 48);
			this._comboBoxAddress.Name = "_comboBoxAddress";
			this._comboBoxAddress.Size = new System.Drawing.Size(381, 27);
			this._comboBoxAddress.DropDownHeight = 120;
			this._comboBoxAddress.TabIndex = 1;
			this._comboBoxAddress.Changed += ComboBoxAddress_Changed;
			// FormDialogInvoice
			this.AcceptButton = base._buttonOK;
			this.CancelButton = base._buttonCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(444, 376);
			this.Controls.Add(this._groupBox);
			this.Name = "FormDialogInvoice";
			this.Padding = new Padding(6);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "FormDialogInvoice";
			this.Controls.SetChildIndex(this._groupBox, 0);
			this._groupBox.ResumeLayout(false);
			base.ResumeLayout(false);
		}
		#endregion
	}
}
