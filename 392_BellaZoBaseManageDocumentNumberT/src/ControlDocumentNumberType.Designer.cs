using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ManageDocumentNumberTypes
{
    partial class ControlDocumentNumberType
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ControlNumberNameDescription _controlNumberNameDescription;
        private System.Windows.Forms.TextBox _textBoxPattern;
        private System.Windows.Forms.Label _labelPattern;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._controlNumberNameDescription = new ControlNumberNameDescription();
            this._textBoxPattern = new System.Windows.Forms.TextBox();
            this._labelPattern = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AllowTags = true;
            this._controlNumberNameDescription.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._controlNumberNameDescription.Size = new System.Drawing.Size(398, 94);
            this._controlNumberNameDescription.TabIndex = 1;
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlNumberNameDescription_Changed);
            // 
            // _textBoxPattern
            // 
            this._textBoxPattern.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this._textBoxPattern.BackColor = System.Drawing.SystemColors.Window;
            this._textBoxPattern.Location = new System.Drawing.Point(104, 96);
            this._textBoxPattern.MaxLength = 100;
            this._textBoxPattern.Name = "_textBoxPattern";
            this._textBoxPattern.Size = new System.Drawing.Size(294, 20);
            this._textBoxPattern.TabIndex = 3;
            this._textBoxPattern.TextChanged += new System.EventHandler(this._textBoxPattern_TextChanged);
            // 
            // _labelPattern
            // 
            this._labelPattern.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelPattern.Location = new System.Drawing.Point(0, 95);
            this._labelPattern.Name = "_labelPattern";
            this._labelPattern.Size = new System.Drawing.Size(104, 20);
            this._labelPattern.TabIndex = 2;
            this._labelPattern.Text = "&Muster:";
            this._labelPattern.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ControlDocumentNumberType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._textBoxPattern);
            this.Controls.Add(this._labelPattern);
            this.Controls.Add(this._controlNumberNameDescription);
            this.Name = "ControlDocumentNumberType";
            this.Size = new System.Drawing.Size(400, 116);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
