/*
 * A dialog for copying a plan: the user picks an existing plan as the template, enters a number,
 * name and description for the copy, and chooses whether its limits are copied. The caller fills
 * the combo box through Add, shows the dialog, then reads Template, NumberNameDescriptionData and
 * CopyLimits. Any change in the combo box, the number/name control or the check box re-runs
 * UpdateCanAccept.
 */
namespace BellaZo.Budget.CopyPlan;

using BellaZo.Budget.Lib;
using BellaZo.Budget.CopyPlan.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;


public class FormCopyPlan : FormDialog {
  public FormCopyPlan() {
    InitializeComponent();
    // A new input control needs its own subscription like these, or edits to it will not re-check
    // whether the dialog can be accepted.
    _comboBoxTemplate.SelectedChanged += (o, p) => UpdateCanAccept();
    _controlNumberNameDescription.Changed += (o, p) => UpdateCanAccept();
    _checkBoxLimits.CheckedChanged += (o, p) => UpdateCanAccept();
  }// constructor


  public bool CopyLimits => _checkBoxLimits.Checked;


  /// <summary>
  /// Each read builds a new object from the control's current texts, so later edits are not
  /// reflected in an earlier result.
  /// </summary>
  public INumberNameDescriptionObject NumberNameDescriptionData => 
    new NumberNameDescriptionData(
      _controlNumberNameDescription.DisplayNumber,
      _controlNumberNameDescription.DisplayName,
      _controlNumberNameDescription.DisplayDescription,
      true,
      true);


  public IPlan Template {
    get => _comboBoxTemplate.Selected as IPlan;
    set => _comboBoxTemplate.Selected = value;
  }


  /// <summary>Checks whether method AcceptDialog may close the dialog.</summary>
  /// <inheritdoc />
  protected override void UpdateCanAccept() {
    var data = NumberNameDescriptionData;
    // Checks run in a fixed order and stop at the first failure: template, number, free number,
    // then name. The description is never checked.
    if (Template == null) {
      CanNotAccept(Resources.StatusSelectTemplate);
      return;
    }
    if (string.IsNullOrWhiteSpace(data.Number)) {
      CanNotAccept(Resources.StatusEnterNumber);
      return;
    }
    if (!CanAcceptNumber()) {
      string number = _controlNumberNameDescription.DisplayNumber;
      // The message shows the entered number together with the template that ByNumber finds for
      // it.
      CanNotAccept(string.Format(
        Resources.StatusNumberConflict,
        number,
        GetTemplates().ByNumber(number)));
      return;
    }
    if (string.IsNullOrWhiteSpace(data.Name)) {
      CanNotAccept(Resources.StatusEnterName);
      return;
    }
    CanAccept(Resources.StatusReady);
  }// UpdateCanAccept


  /// <summary>Adds the templates to the combo box for templates.</summary>
  [AddData(AddDataEnum.Values)]
  public void Add(IEnumerable<IPlan> templates) {
    if (templates == null)
      throw new ArgumentNullException(nameof(templates));
    _comboBoxTemplate.Add<IPlan>(templates);
    return;
  }// Add


  /// <summary>
  /// Checks whether the entered number is still free.
  /// </summary>
  /// <returns>Returns true if no template has this number.</returns>
  private bool CanAcceptNumber() =>
    GetTemplates().None(o => o.Number == _controlNumberNameDescription.DisplayNumber);


  /// <summary>
  /// Copies the combo box entries into a new list on every call. CanAcceptNumber compares numbers
  /// with ==, which is exact, so a number that differs only in case or spacing counts as free.
  /// </summary>
  private IEnumerable<INumberNameDescriptionObject> GetTemplates() {
    var values = new List<INumberNameDescriptionObject>();
    return _comboBoxTemplate.CopyValues(values);
  }// GetTemplates


  #region Windows Form Designer generated code

  private System.ComponentModel.IContainer components;

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing) {
    if (disposing && (components != null)) {
      components.Dispose();
    }
    base.Dispose(disposing);
  }


  private void InitializeComponent() {
    _tableLayoutPanel0 = new TableLayoutPanel();
    _controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
    _labelTemplate = new Label();
    _comboBoxTemplate = new ComboBoxVisibleUniqueObjectExtended();
    _labelLimits = new Label();
    _checkBoxLimits = new CheckBox();
    _panelContent.SuspendLayout();
    _tableLayoutPanel0.SuspendLayout();
    SuspendLayout();
    // 
    // _panelButtons
    // 
    _panelButtons.Location = new System.Drawing.Point(0, 145);
    _panelButtons.TabIndex = 3;
    // 
    // _panelContent
    // 
    _panelContent.Controls.Add(_tableLayoutPanel0);
    _panelContent.Size = new System.Drawing.Size(434, 145);
    // 
    // _tableLayoutPanel0
    // 
    _tableLayoutPanel0.ColumnCount = 2;
    _tableLayoutPanel0.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
    _tableLayoutPanel0.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
    _tableLayoutPanel0.Controls.Add(_labelLimits, 0, 4);
    _tableLayoutPanel0.Controls.Add(_controlNumberNameDescription, 0, 1);
    _tableLayoutPanel0.Controls.Add(_labelTemplate, 0, 0);
    _tableLayoutPanel0.Controls.Add(_comboBoxTemplate, 1, 0);
    _tableLayoutPanel0.Controls.Add(_checkBoxLimits, 1, 4);
    _tableLayoutPanel0.Dock = DockStyle.Fill;
    _tableLayoutPanel0.Location = new System.Drawing.Point(8, 16);
    _tableLayoutPanel0.Name = "_tableLayoutPanel0";
    _tableLayoutPanel0.RowCount = 6;
    _tableLayoutPanel0.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
    _tableLayoutPanel0.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
    _tableLayoutPanel0.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
    _tableLayoutPanel0.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
    _tableLayoutPanel0.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
    _tableLayoutPanel0.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
    _tableLayoutPanel0.Size = new System.Drawing.Size(418, 121);
    _tableLayoutPanel0.TabIndex = 4;
    // 
    // _controlNumberNameDescription
    // 
    _controlNumberNameDescription.AutoCreateMenuForContext = false;
    _controlNumberNameDescription.CaptionNumber = "&Nummer:";
    _tableLayoutPanel0.SetColumnSpan(_controlNumberNameDescription, 2);
    _controlNumberNameDescription.ContextMain = null;
    _controlNumberNameDescription.DefaultContextMenuStrip = null;
    _controlNumberNameDescription.Dock = DockStyle.Fill;
    _controlNumberNameDescription.Location = new System.Drawing.Point(0, 24);
    _controlNumberNameDescription.Margin = new Padding(0);
    _controlNumberNameDescription.Name = "_controlNumberNameDescription";
    _tableLayoutPanel0.SetRowSpan(_controlNumberNameDescription, 3);
    _controlNumberNameDescription.Size = new System.Drawing.Size(418, 72);
    _controlNumberNameDescription.TabIndex = 2;
    _controlNumberNameDescription.UseEnterAsTab = false;
    // 
    // _labelTemplate
    // 
    _labelTemplate.AutoSize = true;
    _labelTemplate.Dock = DockStyle.Fill;
    _labelTemplate.Location = new System.Drawing.Point(0, 0);
    _labelTemplate.Margin = new Padding(0, 0, 0, 4);
    _labelTemplate.Name = "_labelTemplate";
    _labelTemplate.Size = new System.Drawing.Size(104, 20);
    _labelTemplate.TabIndex = 0;
    _labelTemplate.Text = "Vorlage:";
    _labelTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // _comboBoxTemplate
    // 
    _comboBoxTemplate.Dock = DockStyle.Fill;
    _comboBoxTemplate.Location = new System.Drawing.Point(104, 0);
    _comboBoxTemplate.Margin = new Padding(0);
    _comboBoxTemplate.MinDropDownWidth = 200;
    _comboBoxTemplate.Name = "_comboBoxTemplate";
    _comboBoxTemplate.SelectedIndex = -1;
    _comboBoxTemplate.Size = new System.Drawing.Size(314, 24);
    _comboBoxTemplate.TabIndex = 1;
    // 
    // _labelLimits
    // 
    _labelLimits.AutoSize = true;
    _labelLimits.Dock = DockStyle.Fill;
    _labelLimits.Location = new System.Drawing.Point(0, 96);
    _labelLimits.Margin = new Padding(0, 0, 0, 4);
    _labelLimits.Name = "_labelLimits";
    _labelLimits.Size = new System.Drawing.Size(104, 20);
    _labelLimits.TabIndex = 3;
    _labelLimits.Text = "Vorgaben kopieren:";
    _labelLimits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // _checkBoxLimits
    // 
    _checkBoxLimits.AutoSize = true;
    _checkBoxLimits.Checked = true;
    _checkBoxLimits.CheckState = CheckState.Checked;
    _checkBoxLimits.Dock = DockStyle.Fill;
    _checkBoxLimits.Location = new System.Drawing.Point(107, 99);
    _checkBoxLimits.Name = "_checkBoxLimits";
    _checkBoxLimits.Size = new System.Drawing.Size(308, 18);
    _checkBoxLimits.TabIndex = 4;
    _checkBoxLimits.UseVisualStyleBackColor = true;
    // 
    // FormCopyPlan
    // 
    AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    AutoScaleMode = AutoScaleMode.Font;
    CanAcceptDialog = true;
    ClientSize = new System.Drawing.Size(434, 207);
    Name = "FormCopyPlan";
    Text = "Plan kopieren";
    _panelContent.ResumeLayout(false);
    _tableLayoutPanel0.ResumeLayout(false);
    _tableLayoutPanel0.PerformLayout();
    ResumeLayout(false);
  }// InitializeComponent

  private TableLayoutPanel _tableLayoutPanel0;
  private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
  private System.Windows.Forms.Label _labelTemplate;
  private ComboBoxVisibleUniqueObjectExtended _comboBoxTemplate;
  private System.Windows.Forms.Label _labelLimits;
  private System.Windows.Forms.CheckBox _checkBoxLimits;

  #endregion

} // FormCopyPlan
