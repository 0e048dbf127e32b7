using System;

using System.Windows.Forms;

using BellaZo.Base.Lib;

namespace BellaZo.Base.EditAccountTypeRules
{
	partial class ControlEditAccountTypeRules
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._controlAccountTypeList = new BellaZo.MelnoFen.Lib.ControlUserDeletableObjectList();
			this.SuspendLayout();
			// 
			// _controlAccountTypeList
			// 
			this._controlAccountTypeList.CheckBoxes = true;
			this._controlAccountTypeList.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[] {
        System.Windows.Forms.HorizontalAlignment.Left,
        System.Windows.Forms.HorizontalAlignment.Left,
        System.Windows.Forms.HorizontalAlignment.Left};
			this._controlAccountTypeList.ColumnCaptions = new string[] {
        "Nummer",
        "Name",
        "Beschreibung"};
			this._controlAccountTypeList.ColumnCount = 3;
			this._controlAccountTypeList.ColumnFormats = new string[] {
        "fNumber",
        "fName",
        "fDescription"};
			this._controlAccountTypeList.ColumnNames = new string[] {
        "Number",
        "Name",
        "Description"};
			this._controlAccountTypeList.ColumnWidths = new int[] {
        84,
        240,
        340};
			this._controlAccountTypeList.ContextMain = null;
			this._controlAccountTypeList.DefaultContextMenuStrip = null;
			this._controlAccountTypeList.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlAccountTypeList.Formatter = null;
			this._controlAccountTypeList.ImageList = null;
			this._controlAccountTypeList.Location = new System.Drawing.Point(0, 0);
			this._controlAccountTypeList.Name = "_controlAccountTypeList";
			this._controlAccountTypeList.OrderingColumn = "Number";
			this._controlAccountTypeList.Selected = null;
			this._controlAccountTypeList.Size = new System.Drawing.Size(705, 242);
			this._controlAccountTypeList.TabIndex = 0;
			this._controlAccountTypeList.Changed += new System.EventHandler(this._controlAccountTypeList_Changed);
			// 
			// ControlEditAccountTypeRules
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._controlAccountTypeList);
			this.Name = "ControlEditAccountTypeRules";
			this.Size = new System.Drawing.Size(705, 242);
			this.ResumeLayout(false);

		}

		#endregion

		private BellaZo.MelnoFen.Lib.ControlUserDeletableObjectList _controlAccountTypeList;
	}
}
