using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ManageDocumentNumberTypes
{
    partial class FormCreateDocumentNumberType
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ControlDocumentNumberType _controlDocumentNumberType;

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
            this._controlDocumentNumberType = new ControlDocumentNumberType();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 143);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlDocumentNumberType);
            this._panelContent.Size = new System.Drawing.Size(434, 143);
            // 
            // _controlDocumentNumberType
            // 
            this._controlDocumentNumberType.ContextMain = null;
            this._controlDocumentNumberType.DefaultContextMenuStrip = null;
            this._controlDocumentNumberType.DisplayDescription = "";
            this._controlDocumentNumberType.DisplayName = "";
            this._controlDocumentNumberType.DisplayNumber = "";
            this._controlDocumentNumberType.DisplayPattern = "";
            this._controlDocumentNumberType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlDocumentNumberType.Location = new System.Drawing.Point(8, 16);
            this._controlDocumentNumberType.Name = "_controlDocumentNumberType";
            this._controlDocumentNumberType.ReadOnly = false;
            this._controlDocumentNumberType.Size = new System.Drawing.Size(418, 119);
            this._controlDocumentNumberType.TabIndex = 0;
            this._controlDocumentNumberType.Changed += new System.EventHandler(this._controlDocumentNumberType_Changed);
            // 
            // FormCreateDocumentNumberType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(434, 205);
            this.Name = "FormCreateDocumentNumberType";
            this.Text = "Belegart anlegen";
            this._panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
