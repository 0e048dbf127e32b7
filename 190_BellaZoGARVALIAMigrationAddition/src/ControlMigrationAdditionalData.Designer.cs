using BellaZo.GARVALIA.MigrationAdditionalData.Properties;
using System.Windows.Forms;

namespace BellaZo.GARVALIA.MigrationAdditionalData
{
    partial class ControlMigrationAdditionalData
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this._panelData = new System.Windows.Forms.Panel();
            this._listViewData = new System.Windows.Forms.ListView();
            this.columnCaption = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderValue = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this._panelData.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelData
            // 
            this._panelData.Controls.Add(this._listViewData);
            this._panelData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelData.Location = new System.Drawing.Point(0, 0);
            this._panelData.Name = "_panelData";
            this._panelData.Size = new System.Drawing.Size(472, 393);
            this._panelData.TabIndex = 0;
            // 
            // _listViewData
            // 
            this._listViewData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { (this.columnCaption),
            (this.columnHeaderValue)});
            this._listViewData.Dock = System.Windows.Forms.DockStyle.Fill ;
            this._listViewData.GridLines = true;
            this._listViewData.Location = new System.Drawing.Point(0, 0);
            this._listViewData.Name = "_listViewData";
            this._listViewData.Size = new System.Drawing.Size(472, 393);
            this._listViewData.TabIndex = 0;
            this._listViewData.UseCompatibleStateImageBehavior = false;
            this._listViewData.View = System.Windows.Forms.View.Details;
            // 
            // columnCaption
            // 
            this.columnCaption.Text = "Information";
            this.columnCaption.Width = 200;
            // 
            // columnHeaderValue
            // 
            this.columnHeaderValue.Text = "Wert";
            this.columnHeaderValue.Width = 266;
            // 
            // ControlMigrationAdditionalData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panelData);
            this.Name = "ControlMigrationAdditionalData";
            this.Size = new System.Drawing.Size(472, 393);
            this._panelData.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Panel _panelData;
        private ListView _listViewData;
        private ColumnHeader columnCaption;
        private ColumnHeader columnHeaderValue;
    }
}
