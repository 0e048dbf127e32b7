using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib {
  public class ControlReport : ControlStandard {
    #region Fields
    #region Design
    IContainer components = null;
    ComboBoxVisibleUniqueObjectExtended _comboBoxColumnSchema;
    ComboBoxVisibleUniqueObjectExtended _comboBoxRowSchema;
    Label _labelColumnSchema;
    Label _labelRowSchema;
    ControlNumberNameDescription _controlNumberNameDescription;
    TableLayoutPanel _tableLayoutPanel;
    #endregion
    #endregion

    #region Constructor
    public ControlReport() {
      InitializeComponent();
    }
    #endregion

    #region Properties
    #region Public

    #region Kontrol
    #region ReadOnlyData
    [Category("Behavior")]
    [DefaultValue(false)]
    [Description("Legt fest, ob veränderliche Daten nur lesbar sind")]
    public Boolean ReadOnlyData {
      get { return _controlNumberNameDescription.ReadOnly; }
      set {
        _controlNumberNameDescription.ReadOnly = value;
        _comboBoxRowSchema.ReadOnly = value;
        _comboBoxColumnSchema.ReadOnly = value;
      }
    }
    #endregion
    #region ReportColumnSchema
    [DefaultValue(null)]
    public IColumnSchema ReportColumnSchema {
      get {
        return (IColumnSchema)(Object)_comboBoxColumnSchema.Selected;
      }
      set {
        _comboBoxColumnSchema.Selected = (INumberNameDescriptionObject)value;
      }
    }
    #endregion
    #region ReportDescription
    [Category("Data")]
    [DefaultValue("")]
    [Description("Legt die Beschreibung fest.")]
    public String ReportDescription {
      get { return _controlNumberNameDescription.DisplayDescription; }
      set { _controlNumberNameDescription.DisplayDescription = value; }
    }
    #endregion
    #region ReportName
    [Category("Data")]
    [DefaultValue("")]
    [Description("Legt den Namen fest.")]
    public String ReportName {
      get { return _controlNumberNameDescription.DisplayName; }
      set { _controlNumberNameDescription.DisplayName = value; }
    }
    #endregion
    #region ReportNumber
    [Category("Data")]
    [DefaultValue("")]
    [Description("Legt die Nummer fest.")]
    public String ReportNumber {
      get { return _controlNumberNameDescription.DisplayNumber; }
      set { _controlNumberNameDescription.DisplayNumber = value; }
    }
    #endregion
    #region ReportRowSchema
    [DefaultValue(null)]
    public IRowSchema ReportRowSchema {
      get {
        return (IRowSchema)(Object)_comboBoxRowSchema.Selected;
      }
      set {
        _comboBoxRowSchema.Selected = (INumberNameDescriptionObject)value;
      }
    }
    #endregion
    #endregion

    #region Ereignisse
    private void _controlNumberNameDescription_Changed(Object sender, EventArgs e) {
      OnChanged();
    }

    private void _comboBoxColumnSchema_Changed(Object sender, EventArgs e) {
      OnChanged();
    }

    private void _comboBoxRowSchema_Changed(Object sender, EventArgs e) {
      OnChanged();
    }
    #endregion
    #endregion
    #endregion

    #region Methoden
    #region Public
    public void AddRange(IEnumerable<IColumnSchema> schemas) {
      Condition.ArgumentIsNotNull(schemas, "schemas");
      _comboBoxColumnSchema.Add(schemas);
    }

    public void AddRange(IEnumerable<IRowSchema> schemas) {
      Condition.ArgumentIsNotNull(schemas, "schemas");
      _comboBoxRowSchema.Add(schemas);
    }

    public void Clear() {
      _controlNumberNameDescription.Clear();
      _comboBoxRowSchema.Clear();
      _comboBoxColumnSchema.Clear();
    }
    #endregion

    #region Unverändert        
    protected override void Dispose(Boolean disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      _controlNumberNameDescription = new ControlNumberNameDescription();
      _comboBoxColumnSchema = new ComboBoxVisibleUniqueObjectExtended();
      _labelRowSchema = new System.Windows.Forms.Label();
      _comboBoxRowSchema = new ComboBoxVisibleUniqueObjectExtended();
      _labelColumnSchema = new System.Windows.Forms.Label();
      _tableLayoutPanel.SuspendLayout();
      SuspendLayout();
      // _tableLayoutPanel
      _tableLayoutPanel.ColumnCount = 2;
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tableLayoutPanel.Controls.Add(_controlNumberNameDescription, 0, 0);
      _tableLayoutPanel.Controls.Add(_comboBoxColumnSchema, 1, 4);
      _tableLayoutPanel.Controls.Add(_labelRowSchema, 0, 3);
      _tableLayoutPanel.Controls.Add(_comboBoxRowSchema, 1, 3);
      _tableLayoutPanel.Controls.Add(_labelColumnSchema, 0, 4);
      _tableLayoutPanel.Dock = DockStyle.Fill;
      _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      _tableLayoutPanel.Name = "_tableLayoutPanel";
      _tableLayoutPanel.RowCount = 6;
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      _tableLayoutPanel.Size = new System.Drawing.Size(400, 120);
      _tableLayoutPanel.TabIndex = 7;
      // _controlNumberNameDescription
      _controlNumberNameDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      _controlNumberNameDescription.AutoCreateMenuForContext = false;
      _controlNumberNameDescription.CaptionNumber = "&Nummer:";
      _tableLayoutPanel.SetColumnSpan(_controlNumberNameDescription, 2);
      _controlNumberNameDescription.ContextMain = null;
      _controlNumberNameDescription.DefaultContextMenuStrip = null;
      _controlNumberNameDescription.DisplayNumber = "";
      _controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
      _controlNumberNameDescription.Margin = new Padding(0);
      _controlNumberNameDescription.Name = "_controlNumberNameDescription";
      _tableLayoutPanel.SetRowSpan(_controlNumberNameDescription, 3);
      _controlNumberNameDescription.Size = new System.Drawing.Size(400, 68);
      _controlNumberNameDescription.TabIndex = 1;
      _controlNumberNameDescription.UseEnterAsTab = false;
      _controlNumberNameDescription.Changed += new System.EventHandler(_controlNumberNameDescription_Changed);
      // _comboBoxColumnSchema
      _comboBoxColumnSchema.Dock = DockStyle.Fill;
      _comboBoxColumnSchema.Location = new System.Drawing.Point(104, 96);
      _comboBoxColumnSchema.Margin = new Padding(0);
      _comboBoxColumnSchema.MinDropDownWidth = 200;
      _comboBoxColumnSchema.Name = "_comboBoxColumnSchema";
      _comboBoxColumnSchema.SelectedIndex = -1;
      _comboBoxColumnSchema.Size = new System.Drawing.Size(296, 24);
      _comboBoxColumnSchema.TabIndex = 5;
      _comboBoxColumnSchema.Changed += new EventHandler(_comboBoxColumnSchema_Changed);
      // _labelRowSchema
      _labelRowSchema.Dock = DockStyle.Fill;
      _labelRowSchema.Location = new System.Drawing.Point(0, 72);
      _labelRowSchema.Margin = new Padding(0, 0, 0, 4);
      _labelRowSchema.Name = "_labelRowSchema";
      _labelRowSchema.Size = new System.Drawing.Size(104, 20);
      _labelRowSchema.TabIndex = 2;
      _labelRowSchema.Text = "&Zeilen-Schema:";
      _labelRowSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // _comboBoxRowSchema
      _comboBoxRowSchema.Dock = DockStyle.Fill;
      _comboBoxRowSchema.Location = new System.Drawing.Point(104, 72);
      _comboBoxRowSchema.Margin = new Padding(0);
      _comboBoxRowSchema.MinDropDownWidth = 200;
      _comboBoxRowSchema.Name = "_comboBoxRowSchema";
      _comboBoxRowSchema.SelectedIndex = -1;
      _comboBoxRowSchema.Size = new System.Drawing.Size(296, 24);
      _comboBoxRowSchema.TabIndex = 3;
      _comboBoxRowSchema.Changed += new EventHandler(_comboBoxRowSchema_Changed);
      // _labelColumnSchema
      _labelColumnSchema.Dock = DockStyle.Fill;
      _labelColumnSchema.Location = new System.Drawing.Point(0, 96);
      _labelColumnSchema.Margin = new Padding(0, 0, 0, 4);
      _labelColumnSchema.Name = "_labelColumnSchema";
      _labelColumnSchema.Size = new System.Drawing.Size(104, 20);
      _labelColumnSchema.TabIndex = 4;
      _labelColumnSchema.Text = "&Spalten-Schema:";
      _labelColumnSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // ControlReport
      AutoCreateMenuForContext = false;
#if (!PocketPC)
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
#endif
      Controls.Add(_tableLayoutPanel);
      Name = "ControlReport";
      Size = new System.Drawing.Size(400, 120);
      _tableLayoutPanel.ResumeLayout(false);
      ResumeLayout(false);

    }
    #endregion
    #endregion
  }
}
