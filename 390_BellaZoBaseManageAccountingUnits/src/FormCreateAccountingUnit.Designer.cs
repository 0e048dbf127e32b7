namespace BellaZo.Base.ManageAccountingUnits
{
    partial class FormCreateAccountingUnit
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
        private System.Windows.Forms.Label _labelAbbreviation;
        private System.Windows.Forms.TextBox _textBoxAbbreviation;
        private System.Windows.Forms.Label _labelFactor;
        private System.Windows.Forms.TextBox _textBoxFactor;
        private System.Windows.Forms.Label _labelExponent;
        private System.Windows.Forms.TextBox _textBoxExponent;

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
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._labelAbbreviation = new System.Windows.Forms.Label();
            this._textBoxAbbreviation = new System.Windows.Forms.TextBox();
            this._labelFactor = new System.Windows.Forms.Label();
            this._textBoxFactor = new System.Windows.Forms.TextBox();
            this._labelExponent = new System.Windows.Forms.Label();
            this._textBoxExponent = new System.Windows.Forms.TextBox();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Size = new System.Drawing.Size(434, 208);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._labelAbbreviation, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._textBoxAbbreviation, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelFactor, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._textBoxFactor, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._labelExponent, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._textBoxExponent, 1, 3);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 112F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(418, 184);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _controlNumberNameDescription
            // 
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 2);
            this._controlNumberNameDescription.AllowTags = false;
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.DisplayDescription = "";
            this._controlNumberNameDescription.DisplayName = "";
            this._controlNumberNameDescription.DisplayNumber = "";
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._controlNumberNameDescription.ReadOnly = false;
            this._controlNumberNameDescription.TabIndex = 0;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._control_Changed);
            // 
            // _labelAbbreviation
            // 
            this._labelAbbreviation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAbbreviation.Name = "_labelAbbreviation";
            this._labelAbbreviation.TabIndex = 1;
            this._labelAbbreviation.Text = "&Kürzel:";
            this._labelAbbreviation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxAbbreviation
            // 
            this._textBoxAbbreviation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxAbbreviation.Name = "_textBoxAbbreviation";
            this._textBoxAbbreviation.TabIndex = 2;
            this._textBoxAbbreviation.TextChanged += new System.EventHandler(this._control_Changed);
            // 
            // _labelFactor
            // 
            this._labelFactor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelFactor.Name = "_labelFactor";
            this._labelFactor.TabIndex = 3;
            this._labelFactor.Text = "&Faktor:";
            this._labelFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxFactor
            // 
            this._textBoxFactor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxFactor.Name = "_textBoxFactor";
            this._textBoxFactor.TabIndex = 4;
            this._textBoxFactor.Text = "1";
            this._textBoxFactor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._textBoxFactor.TextChanged += new System.EventHandler(this._control_Changed);
            // 
            // _labelExponent
            // 
            this._labelExponent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelExponent.Name = "_labelExponent";
            this._labelExponent.TabIndex = 5;
            this._labelExponent.Text = "&Nachkommastellen:";
            this._labelExponent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxExponent
            // 
            this._textBoxExponent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxExponent.Name = "_textBoxExponent";
            this._textBoxExponent.TabIndex = 6;
            this._textBoxExponent.Text = "2";
            this._textBoxExponent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._textBoxExponent.TextChanged += new System.EventHandler(this._control_Changed);
            // 
            // FormCreateAccountingUnit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(434, 270);
            this.Name = "FormCreateAccountingUnit";
            this.Text = "Einheit anlegen";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
