namespace BellaZo.Budget.Lib
  {
  partial class ControlGrouping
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
      _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      _comboBoxGroup = new MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      _radioButtonNone = new System.Windows.Forms.RadioButton();
      _radioButtonSeparate = new System.Windows.Forms.RadioButton();
      _radioButtonSingle = new System.Windows.Forms.RadioButton();
      _tableLayoutPanel.SuspendLayout();
      SuspendLayout();
      // 
      // _tableLayoutPanel
      // 
      _tableLayoutPanel.ColumnCount = 4;
      _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
      _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
      _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
      _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      _tableLayoutPanel.Controls.Add(_comboBoxGroup, 3, 0);
      _tableLayoutPanel.Controls.Add(_radioButtonNone, 0, 0);
      _tableLayoutPanel.Controls.Add(_radioButtonSeparate, 1, 0);
      _tableLayoutPanel.Controls.Add(_radioButtonSingle, 2, 0);
      _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      _tableLayoutPanel.Name = "_tableLayoutPanel";
      _tableLayoutPanel.RowCount = 2;
      _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      _tableLayoutPanel.Size = new System.Drawing.Size(600, 24);
      _tableLayoutPanel.TabIndex = 0;
      // 
      // _comboBoxGroup
      // 
      _comboBoxGroup.Dock = System.Windows.Forms.DockStyle.Fill;
      _comboBoxGroup.Location = new System.Drawing.Point(312, 0);
      _comboBoxGroup.Margin = new System.Windows.Forms.Padding(0);
      _comboBoxGroup.MinDropDownWidth = 200;
      _comboBoxGroup.Name = "_comboBoxGroup";
      _comboBoxGroup.SelectedIndex = -1;
      _comboBoxGroup.Size = new System.Drawing.Size(288, 24);
      _comboBoxGroup.TabIndex = 4;
      // 
      // _radioButtonNone
      // 
      _radioButtonNone.AutoSize = true;
      _radioButtonNone.Checked = true;
      _radioButtonNone.Dock = System.Windows.Forms.DockStyle.Fill;
      _radioButtonNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
      _radioButtonNone.Location = new System.Drawing.Point(0, 0);
      _radioButtonNone.Margin = new System.Windows.Forms.Padding(0);
      _radioButtonNone.Name = "_radioButtonNone";
      _radioButtonNone.Size = new System.Drawing.Size(104, 24);
      _radioButtonNone.TabIndex = 0;
      _radioButtonNone.TabStop = true;
      _radioButtonNone.Text = "Keine";
      _radioButtonNone.UseVisualStyleBackColor = true;
      // 
      // _radioButtonSeparate
      // 
      _radioButtonSeparate.AutoSize = true;
      _radioButtonSeparate.Dock = System.Windows.Forms.DockStyle.Fill;
      _radioButtonSeparate.FlatStyle = System.Windows.Forms.FlatStyle.System;
      _radioButtonSeparate.Location = new System.Drawing.Point(104, 0);
      _radioButtonSeparate.Margin = new System.Windows.Forms.Padding(0);
      _radioButtonSeparate.Name = "_radioButtonSeparate";
      _radioButtonSeparate.Size = new System.Drawing.Size(104, 24);
      _radioButtonSeparate.TabIndex = 1;
      _radioButtonSeparate.TabStop = true;
      _radioButtonSeparate.Text = "Einzeln";
      _radioButtonSeparate.UseVisualStyleBackColor = true;
      // 
      // _radioButtonSingle
      // 
      _radioButtonSingle.AutoSize = true;
      _radioButtonSingle.Dock = System.Windows.Forms.DockStyle.Fill;
      _radioButtonSingle.FlatStyle = System.Windows.Forms.FlatStyle.System;
      _radioButtonSingle.Location = new System.Drawing.Point(208, 0);
      _radioButtonSingle.Margin = new System.Windows.Forms.Padding(0);
      _radioButtonSingle.Name = "_radioButtonSingle";
      _radioButtonSingle.Size = new System.Drawing.Size(104, 24);
      _radioButtonSingle.TabIndex = 2;
      _radioButtonSingle.TabStop = true;
      _radioButtonSingle.Text = "Ausgewählt:";
      _radioButtonSingle.UseVisualStyleBackColor = true;
      // 
      // ControlGrouping
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Controls.Add(_tableLayoutPanel);
      Name = "ControlGrouping";
      Size = new System.Drawing.Size(600, 24);
      _tableLayoutPanel.ResumeLayout(false);
      _tableLayoutPanel.PerformLayout();
      ResumeLayout(false);
      }

    #endregion

    private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
    private System.Windows.Forms.RadioButton _radioButtonNone;
    private System.Windows.Forms.RadioButton _radioButtonSeparate;
    private System.Windows.Forms.RadioButton _radioButtonSingle;
    private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxGroup;
    }
  }
