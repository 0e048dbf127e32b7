using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    partial class ControlAccount
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label _labelTermOfPaymentTemplate;
        private System.Windows.Forms.TextBox _textBoxTermOfPaymentTemplate;
        private System.Windows.Forms.Label _labelPercent;
        private System.Windows.Forms.CheckBox _checkBoxPercent;
        private System.Windows.Forms.NumericUpDown _numericUpDownPercentCalc;
        private System.Windows.Forms.Label _labelCategory;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private ControlAccountCategory _controlAccountCategory;
        private ControlPercent _controlPercent;
        private ControlSubtotalCondition _controlSplitSide;
        private ControlNumberNameDescription _controlNumberNameDescription;
        private System.Windows.Forms.Label _labelLocked;
        private System.Windows.Forms.CheckBox _checkBoxLocked;
        private System.Windows.Forms.Panel _panelPercentControls;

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
            components = new System.ComponentModel.Container();
            _labelTermOfPaymentTemplate = new System.Windows.Forms.Label();
            _textBoxTermOfPaymentTemplate = new System.Windows.Forms.TextBox();
            _labelPercent = new System.Windows.Forms.Label();
            _checkBoxPercent = new System.Windows.Forms.CheckBox();
            _numericUpDownPercentCalc = new System.Windows.Forms.NumericUpDown();
            _labelCategory = new System.Windows.Forms.Label();
            _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _controlAccountCategory = new BellaZo.Base.Lib.ControlAccountCategory();
            _controlPercent = new ControlPercent();
            _controlSplitSide = new ControlSubtotalCondition();
            _labelLocked = new System.Windows.Forms.Label();
            _panelPercentControls = new System.Windows.Forms.Panel();
            _controlNumberNameDescription = new ControlNumberNameDescription();
            _checkBoxLocked = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)_numericUpDownPercentCalc).BeginInit();
            _tableLayoutPanel.SuspendLayout();
            _panelPercentControls.SuspendLayout();
            SuspendLayout();
            // 
            // _labelTermOfPaymentTemplate
            // 
            _labelTermOfPaymentTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            _labelTermOfPaymentTemplate.Location = new System.Drawing.Point(0, 192);
            _labelTermOfPaymentTemplate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _labelTermOfPaymentTemplate.Name = "_labelTermOfPaymentTemplate";
            _labelTermOfPaymentTemplate.Size = new System.Drawing.Size(104, 20);
            _labelTermOfPaymentTemplate.TabIndex = 16;
            _labelTermOfPaymentTemplate.Text = "Zahlungskondition:";
            _labelTermOfPaymentTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _textBoxTermOfPaymentTemplate
            // 
            _textBoxTermOfPaymentTemplate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _textBoxTermOfPaymentTemplate.Location = new System.Drawing.Point(104, 192);
            _textBoxTermOfPaymentTemplate.Margin = new System.Windows.Forms.Padding(0);
            _textBoxTermOfPaymentTemplate.Name = "_textBoxTermOfPaymentTemplate";
            _textBoxTermOfPaymentTemplate.Size = new System.Drawing.Size(296, 20);
            _textBoxTermOfPaymentTemplate.TabIndex = 17;
            // 
            // _labelPercent
            // 
            _labelPercent.Dock = System.Windows.Forms.DockStyle.Fill;
            _labelPercent.Location = new System.Drawing.Point(0, 120);
            _labelPercent.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _labelPercent.Name = "_labelPercent";
            _labelPercent.Size = new System.Drawing.Size(104, 20);
            _labelPercent.TabIndex = 12;
            _labelPercent.Text = "Prozentuierung:";
            _labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _checkBoxPercent
            // 
            _checkBoxPercent.Location = new System.Drawing.Point(104, 0);
            _checkBoxPercent.Margin = new System.Windows.Forms.Padding(0);
            _checkBoxPercent.Name = "_checkBoxPercent";
            _checkBoxPercent.Size = new System.Drawing.Size(109, 20);
            _checkBoxPercent.TabIndex = 15;
            _checkBoxPercent.Text = "Nicht berechnen";
            _checkBoxPercent.UseVisualStyleBackColor = true;
            // 
            // _numericUpDownPercentCalc
            // 
            _numericUpDownPercentCalc.DecimalPlaces = 2;
            _numericUpDownPercentCalc.Location = new System.Drawing.Point(0, 0);
            _numericUpDownPercentCalc.Margin = new System.Windows.Forms.Padding(0);
            _numericUpDownPercentCalc.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            _numericUpDownPercentCalc.Name = "_numericUpDownPercentCalc";
            _numericUpDownPercentCalc.Size = new System.Drawing.Size(64, 20);
            _numericUpDownPercentCalc.TabIndex = 14;
            _numericUpDownPercentCalc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _labelCategory
            // 
            _labelCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            _labelCategory.Location = new System.Drawing.Point(0, 96);
            _labelCategory.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _labelCategory.Name = "_labelCategory";
            _labelCategory.Size = new System.Drawing.Size(104, 20);
            _labelCategory.TabIndex = 10;
            _labelCategory.Text = "Kategorie:";
            _labelCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_controlAccountCategory, 1, 4);
            _tableLayoutPanel.Controls.Add(_controlPercent, 1, 5);
            _tableLayoutPanel.Controls.Add(_controlSplitSide, 1, 6);
            _tableLayoutPanel.Controls.Add(_labelLocked, 0, 9);
            _tableLayoutPanel.Controls.Add(_panelPercentControls, 1, 7);
            _tableLayoutPanel.Controls.Add(_labelTermOfPaymentTemplate, 0, 8);
            _tableLayoutPanel.Controls.Add(_controlNumberNameDescription, 0, 0);
            _tableLayoutPanel.Controls.Add(_textBoxTermOfPaymentTemplate, 1, 8);
            _tableLayoutPanel.Controls.Add(_labelCategory, 0, 4);
            _tableLayoutPanel.Controls.Add(_labelPercent, 0, 5);
            _tableLayoutPanel.Controls.Add(_checkBoxLocked, 1, 9);
            _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 11;
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new System.Drawing.Size(400, 243);
            _tableLayoutPanel.TabIndex = 19;
            // 
            // _controlAccountCategory
            // 
            _controlAccountCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlAccountCategory.Location = new System.Drawing.Point(104, 96);
            _controlAccountCategory.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _controlAccountCategory.Name = "_controlAccountCategory";
            _controlAccountCategory.ReadOnly = false;
            _controlAccountCategory.Size = new System.Drawing.Size(296, 20);
            _controlAccountCategory.TabIndex = 11;
            // 
            // _controlPercent
            // 
            _controlPercent.ContextMain = null;
            _controlPercent.DefaultContextMenuStrip = null;
            _controlPercent.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlPercent.Location = new System.Drawing.Point(104, 120);
            _controlPercent.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _controlPercent.Name = "_controlPercent";
            _controlPercent.Selected = false;
            _controlPercent.Size = new System.Drawing.Size(296, 20);
            _controlPercent.TabIndex = 13;
            // 
            // _controlSplitSide
            // 
            _controlSplitSide.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlSplitSide.Location = new System.Drawing.Point(104, 144);
            _controlSplitSide.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _controlSplitSide.Name = "_controlSplitSide";
            _controlSplitSide.ReadOnly = false;
            _controlSplitSide.Selected = SubtotalCondition.Normal;
            _controlSplitSide.Size = new System.Drawing.Size(296, 20);
            _controlSplitSide.TabIndex = 14;
            // 
            // _labelLocked
            // 
            _labelLocked.Dock = System.Windows.Forms.DockStyle.Fill;
            _labelLocked.Location = new System.Drawing.Point(0, 216);
            _labelLocked.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _labelLocked.Name = "_labelLocked";
            _labelLocked.Size = new System.Drawing.Size(104, 20);
            _labelLocked.TabIndex = 18;
            _labelLocked.Text = "Gesperrt:";
            _labelLocked.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _panelPercentControls
            // 
            _panelPercentControls.Controls.Add(_checkBoxPercent);
            _panelPercentControls.Controls.Add(_numericUpDownPercentCalc);
            _panelPercentControls.Dock = System.Windows.Forms.DockStyle.Fill;
            _panelPercentControls.Location = new System.Drawing.Point(104, 168);
            _panelPercentControls.Margin = new System.Windows.Forms.Padding(0);
            _panelPercentControls.Name = "_panelPercentControls";
            _panelPercentControls.Size = new System.Drawing.Size(296, 24);
            _panelPercentControls.TabIndex = 15;
            // 
            // _controlNumberNameDescription
            // 
            _controlNumberNameDescription.AllowTags = true;
            _controlNumberNameDescription.AutoCreateMenuForContext = false;
            _controlNumberNameDescription.CaptionNumber = "Nummer:";
            _tableLayoutPanel.SetColumnSpan(_controlNumberNameDescription, 2);
            _controlNumberNameDescription.ContextMain = null;
            _controlNumberNameDescription.DefaultContextMenuStrip = null;
            _controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            _controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
            _controlNumberNameDescription.Name = "_controlNumberNameDescription";
            _tableLayoutPanel.SetRowSpan(_controlNumberNameDescription, 4);
            _controlNumberNameDescription.Size = new System.Drawing.Size(400, 96);
            _controlNumberNameDescription.TabIndex = 1;
            _controlNumberNameDescription.UseEnterAsTab = false;
            // 
            // _checkBoxLocked
            // 
            _checkBoxLocked.AutoSize = true;
            _checkBoxLocked.Dock = System.Windows.Forms.DockStyle.Fill;
            _checkBoxLocked.Location = new System.Drawing.Point(104, 216);
            _checkBoxLocked.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _checkBoxLocked.Name = "_checkBoxLocked";
            _checkBoxLocked.Size = new System.Drawing.Size(296, 20);
            _checkBoxLocked.TabIndex = 19;
            _checkBoxLocked.Text = "(Gesperrte Konten können nicht bebucht werden.)";
            _checkBoxLocked.UseVisualStyleBackColor = true;
            // 
            // ControlAccount
            // 
            AutoCreateMenuForContext = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Controls.Add(_tableLayoutPanel);
            Name = "ControlAccount";
            Size = new System.Drawing.Size(400, 243);
            ((System.ComponentModel.ISupportInitialize)_numericUpDownPercentCalc).EndInit();
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            _panelPercentControls.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

    }
}
