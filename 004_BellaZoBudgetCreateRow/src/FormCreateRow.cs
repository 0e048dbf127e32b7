/*
 * Dialog that collects a plan, an optional parent row, and a number, name and description for a
 * new budget row. The plans to choose from are passed to AddRange before the form is shown.
 * Choosing a plan refills the parent-row list with that plan's available rows and proposes a
 * number. Choosing a parent proposes the next child number. Every selection or text change reruns
 * UpdateCanAccept, which sets the status text and whether the dialog may be accepted.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Budget.CreateRow.Properties;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.CreateRow
{
  public class FormCreateRow : FormDialog
  {
    #region Constructor
    public FormCreateRow()
    {
      InitializeComponent();
    }
    #endregion
    #region Row Data
    public IRow ParentRow
    {
      get { return (IRow) _comboBoxParentRow.Selected; }
      set { _comboBoxParentRow.Selected = value; }
    }

    public string RowDescription
    {
      get { return _controlNumberNameDescription.DisplayDescription; }
      set { _controlNumberNameDescription.DisplayDescription = value; }
    }

    public string RowName
    {
      get { return _controlNumberNameDescription.DisplayName; }
      set { _controlNumberNameDescription.DisplayName = value; }
    }

    public string RowNumber
    {
      get { return _controlNumberNameDescription.DisplayNumber; }
      set { _controlNumberNameDescription.DisplayNumber = value; }
    }

    public IPlan RowPlan
    {
      get { return (IPlan) _comboBoxPlan.Selected; }
      set { _comboBoxPlan.Selected = value; }
    }
    #endregion
    #region Helper
    /// <summary>
    /// Checks run in this order: a plan is selected, the number is not blank, the number is not
    /// already used by a sibling, and the name is not blank. Only the first failing check is
    /// reported. Siblings are the plan's rows whose ParentRow equals the selected parent, so with
    /// no parent they are the rows whose ParentRow is null. The conflict message names the number
    /// and the existing row that ByNumber finds.
    /// </summary>
    protected override void UpdateCanAccept()
    {
      if (RowPlan == null)
      {
        CanNotAccept(Resources.StatusSelectPlan);
      }
      else if (string.IsNullOrWhiteSpace(RowNumber))
      {
        CanNotAccept(Resources.StatusEnterNumber);
      }
      else
      {
        if (RowPlan.GetAvailableRows().Where(r => r.ParentRow == ParentRow).IsOccupied(RowNumber))
        {
          CanNotAccept(
            string.Format(
              Resources.StatusNumberConflict,
              RowNumber,
              RowPlan.GetAvailableRows()
                .Where(r => r.ParentRow == ParentRow)
                .ByNumber(RowNumber)));
        }
        else if (string.IsNullOrWhiteSpace(RowName))
        {
          CanNotAccept(Resources.StatusEnterName);
        }
        else
        {
          CanAccept(Resources.StatusReady);
        }
      }
    }
    private void _comboBoxParentRow_SelectedChanged(object sender, System.EventArgs e)
    {
      SuggestNumber();
      UpdateCanAccept();
    }
    /// <summary>
    /// UpdateRows clears and refills the parent list for the new plan. Validation runs last so that
    /// it sees the suggested number.
    /// </summary>
    private void _comboBoxPlan_SelectedChanged(object sender, System.EventArgs e)
    {
      SuggestNumber();
      UpdateRows();
      UpdateCanAccept();
    }
    private void _controlNumberNameDescription_Changed(object sender, System.EventArgs e)
    {
      UpdateCanAccept();
    }
    #endregion
    #region AddRange Functions for Reflection
    /// <summary>
    /// The AddData attribute marks this method to receive the plans at the BeforeShown stage.
    /// </summary>
    [AddData(AddDataEnum.BeforeShown)]
    public void AddRange(IEnumerable<IPlan> plans)
    {
      _comboBoxPlan.Add(plans);
    }
    #endregion
    #region Methods
    /// <summary>
    /// With a parent that has no next-level children, the number is the parent's number plus "-01",
    /// so parent "3" gives "3-01". Otherwise Util.NextNumber derives it from the existing children.
    /// With no parent, the number comes from all the plan's rows. With neither a parent nor a plan,
    /// RowNumber is left unchanged.
    /// </summary>
    private void SuggestNumber()
    {
      if (ParentRow != null)
      {
        var childRows = ParentRow.GetAvailableChildRowsNextLevel().ToList();

        if (childRows.None())
        {
          RowNumber = ParentRow.Number + "-01";
        }
        else
        {
          RowNumber = Util.NextNumber(childRows);
        }
      }
      else if (RowPlan != null)
      {
        RowNumber = Util.NextNumber(RowPlan.GetAvailableRows());
      }
    }

    /// <summary>
    /// Clearing first ensures rows from a previously selected plan never remain. With no plan, the
    /// list stays empty.
    /// </summary>
    private void UpdateRows()
    {
      _comboBoxParentRow.Clear();

      if (RowPlan != null)
      {
        _comboBoxParentRow.Add(RowPlan.GetAvailableRows());
      }
    }
    #endregion
    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._tableLayoutPanel0 = new System.Windows.Forms.TableLayoutPanel();
      this._comboBoxParentRow = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      this._labelParentRow = new System.Windows.Forms.Label();
      this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
      this._labelPlan = new System.Windows.Forms.Label();
      this._comboBoxPlan = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      this._panelContent.SuspendLayout();
      this._tableLayoutPanel0.SuspendLayout();
      this.SuspendLayout();
      // 
      // _panelButtons
      // 
      this._panelButtons.Location = new System.Drawing.Point(0, 145);
      // 
      // _panelContent
      // 
      this._panelContent.Controls.Add(this._tableLayoutPanel0);
      this._panelContent.Size = new System.Drawing.Size(434, 145);
      this._panelContent.TabIndex = 0;
      // 
      // _tableLayoutPanel0
      // 
      this._tableLayoutPanel0.ColumnCount = 2;
      this._tableLayoutPanel0.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 112F));
      this._tableLayoutPanel0.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel0.Controls.Add(this._comboBoxParentRow, 1, 1);
      this._tableLayoutPanel0.Controls.Add(this._labelParentRow, 0, 1);
      this._tableLayoutPanel0.Controls.Add(this._controlNumberNameDescription, 0, 2);
      this._tableLayoutPanel0.Controls.Add(this._labelPlan, 0, 0);
      this._tableLayoutPanel0.Controls.Add(this._comboBoxPlan, 1, 0);
      this._tableLayoutPanel0.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanel0.Location = new System.Drawing.Point(8, 16);
      this._tableLayoutPanel0.Name = "_tableLayoutPanel0";
      this._tableLayoutPanel0.RowCount = 6;
      this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanel0.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel0.Size = new System.Drawing.Size(418, 121);
      this._tableLayoutPanel0.TabIndex = 3;
      // 
      // _comboBoxParentRow
      // 
      this._comboBoxParentRow.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxParentRow.Location = new System.Drawing.Point(112, 24);
      this._comboBoxParentRow.Margin = new System.Windows.Forms.Padding(0);
      this._comboBoxParentRow.MinDropDownWidth = 200;
      this._comboBoxParentRow.Name = "_comboBoxParentRow";
      this._comboBoxParentRow.SelectedIndex = -1;
      this._comboBoxParentRow.Size = new System.Drawing.Size(306, 24);
      this._comboBoxParentRow.TabIndex = 3;
      this._comboBoxParentRow.SelectedChanged += new System.EventHandler(this._comboBoxParentRow_SelectedChanged);
      // 
      // _labelParentRow
      // 
      this._labelParentRow.AutoSize = true;
      this._labelParentRow.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelParentRow.Location = new System.Drawing.Point(0, 24);
      this._labelParentRow.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelParentRow.Name = "_labelParentRow";
      this._labelParentRow.Size = new System.Drawing.Size(112, 20);
      this._labelParentRow.TabIndex = 2;
      this._labelParentRow.Text = "Übergeordnete Zeile:";
      this._labelParentRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _controlNumberNameDescription
      // 
      this._controlNumberNameDescription.AutoCreateMenuForContext = false;
      this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
      this._tableLayoutPanel0.SetColumnSpan(this._controlNumberNameDescription, 2);
      this._controlNumberNameDescription.ContextMain = null;
      this._controlNumberNameDescription.DefaultContextMenuStrip = null;
      this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlNumberNameDescription.LabelWidth = 112;
      this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 48);
      this._controlNumberNameDescription.Margin = new System.Windows.Forms.Padding(0);
      this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
      this._tableLayoutPanel0.SetRowSpan(this._controlNumberNameDescription, 3);
      this._controlNumberNameDescription.Size = new System.Drawing.Size(418, 72);
      this._controlNumberNameDescription.TabIndex = 4;
      this._controlNumberNameDescription.UseEnterAsTab = true;
      this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlNumberNameDescription_Changed);
      // 
      // _labelPlan
      // 
      this._labelPlan.AutoSize = true;
      this._labelPlan.Dock = System.Windows.Forms.DockStyle.Fill;
      this._labelPlan.Location = new System.Drawing.Point(0, 0);
      this._labelPlan.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelPlan.Name = "_labelPlan";
      this._labelPlan.Size = new System.Drawing.Size(112, 20);
      this._labelPlan.TabIndex = 0;
      this._labelPlan.Text = "Plan:";
      this._labelPlan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _comboBoxPlan
      // 
      this._comboBoxPlan.Dock = System.Windows.Forms.DockStyle.Fill;
      this._comboBoxPlan.Location = new System.Drawing.Point(112, 0);
      this._comboBoxPlan.Margin = new System.Windows.Forms.Padding(0);
      this._comboBoxPlan.MinDropDownWidth = 200;
      this._comboBoxPlan.Name = "_comboBoxPlan";
      this._comboBoxPlan.SelectedIndex = -1;
      this._comboBoxPlan.Size = new System.Drawing.Size(306, 24);
      this._comboBoxPlan.TabIndex = 1;
      this._comboBoxPlan.SelectedChanged += new System.EventHandler(this._comboBoxPlan_SelectedChanged);
      // 
      // FormCreateRow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CanAcceptDialog = true;
      this.ClientSize = new System.Drawing.Size(434, 207);
      this.Name = "FormCreateRow";
      this.Text = "Zeile anlegen";
      this._panelContent.ResumeLayout(false);
      this._tableLayoutPanel0.ResumeLayout(false);
      this._tableLayoutPanel0.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel0;
    private System.Windows.Forms.Label _labelPlan;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxPlan;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxParentRow;
    private System.Windows.Forms.Label _labelParentRow;
    private ControlNumberNameDescription _controlNumberNameDescription;
    #endregion Component Designer generated code
  }
}
