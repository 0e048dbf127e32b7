/*
 * Lists payment mandates in a sortable table and shows the selected one in a detail editor below
 * it. A change of selection in the list copies that mandate into the editor, and also sets the
 * editor's visibility and read-only state. IsModified compares the editor's current values against
 * the selected mandate. GrantedEditMandate is read only inside the selection handler, so it must
 * be set before the selection changes for it to take effect.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;

namespace BellaZo.Payment.ManageMandates
{
  /// <summary>
  /// Userinterface-Element für die Verwaltung von Mandaten des Zahlungswesens,
  /// allgemeine Version.
  /// </summary>
  public class ControlMandates : ControlStandard
  {
    private IContainer components;

    private Panel _panelContent;
    private TableLayoutPanel _tableLayoutPanelContent;
    /// <summary>
    /// Three-column list of number, name and description; its selection drives the editor.
    /// </summary>
    private ControlListNumberNameDescriptionObject _controlList;
    private ControlMandate _controlMandate;

    #region // Initialisierung

    /// <summary>Default-Konstruktor</summary>
    public ControlMandates()
    {
      InitializeComponent();
      _controlList.Changed += ControlList_Changed;
      // Edits made in the editor are forwarded as this control's own Changed notification.
      _controlMandate.Changed += delegate { OnChanged(); };
      // The editor stays hidden until the list selection handler finds a mandate.
      _controlMandate.Visible = false;
    }

    #endregion
    /// <summary>
    /// Ob die Berechtigung besteht Mandatedaten zu ändern.
    /// </summary>
    public bool GrantedEditMandate { get; set; }

    /// <summary>
    /// Die Beschreibung des aktuell selektierten Mandats.
    /// </summary>
    public string MandateDescription
    {
      get { return _controlMandate.MandateDescription; }
    }

    /// <summary>
    /// Der Name des aktuell selektierten Mandats.
    /// </summary>
    public string MandateName
    {
      get { return _controlMandate.MandateName; }
    }

    /// <summary>
    /// Die Nummer des aktuell selektierten Mandats.
    /// </summary>
    public string MandateNumber
    {
      get { return _controlMandate.MandateNumber; }
    }

    /// <summary>
    /// Liefert die Startdatum des aktuell selektierten Mandats.
    /// </summary>
    public DateTime MandateStart
    {
      get { return _controlMandate.MandateStart; }
    }

    /// <summary>
    /// Das aktuell selektierte Zahlungsmandat.
    /// </summary>
    /// <returns>
    /// Das für die Zahlung verwendete Mandat.
    /// Bei Fehler null.
    /// </returns>
    public IInternalAccount SelectedMandate
    {
      get
      {
        // A selection that is not an IInternalAccount yields null here, the same as no selection.
        return _controlList.Selected as IInternalAccount;
      }
    }

    /// <summary>
    /// Verwaltete Mandate im Userinterface belegen.
    /// </summary>
    /// <param name="mandates">Die Mandate, die angezeigt werden sollen.</param>
    public void AddRange(IInternalAccount[] mandates)
    {
      Condition.ArgumentIsNotNull(mandates, "mandates");
      _controlList.AddRange(mandates);

      // Only this case hides the editor; for a non-empty range, visibility is left to the
      // selection handler.
      if (mandates.None())
      {
        _controlMandate.Visible = false;
      }
    }

    /// <summary>
    /// Leert das Userinterface-Element.
    /// </summary>
    public void Clear()
    {
      _controlList.Clear();
      // Passing null empties the editor; its Visible flag is not changed here.
      _controlMandate.Set(null);
    }

    /// <summary>
    /// Prüft, ob die verwalteten Mandatsdaten gegenüber der Datenbank geändert wurden.
    /// </summary>
    /// <returns>
    /// Ob die Daten vom Benutzer geändert wurden.
    /// </returns>
    public bool IsModified()
    {
      // With no selection, nothing can be compared, so the data counts as unchanged.
      if (SelectedMandate == null)
      {
        return false;
      }

      // The start date is compared with the start of the mandate's last term, as returned by
      // GetLast.
      return SelectedMandate.Number != MandateNumber
        || SelectedMandate.Name != MandateName
        || MandateDescriptionIsDifferent()
        || SelectedMandate.GetLast().TermStart != MandateStart;
    }

    /// <summary>
    /// Reaktion auf die Änderung der Selektion in der Liste der Zahlungsmandate.
    /// </summary>
    private void ControlList_Changed(object sender, EventArgs e)
    {
      _controlMandate.Set(SelectedMandate);
      _controlMandate.Visible = SelectedMandate != null;
      // The editor is read-only if edit rights are missing or the description contains the
      // deregistration token. With no selection, ?? true also makes it read-only.
      _controlMandate.ReadOnly = !GrantedEditMandate || (SelectedMandate?.Description.Contains(Payment.Lib.Properties.Resources.TextTokenDeRegistered) ?? true);
    }

    /// <summary>
    /// Example: a stored description of "Rent" followed by the token, with "Rent" in the editor,
    /// returns false even though the strings differ.
    /// </summary>
    private bool MandateDescriptionIsDifferent()
    {
      //Abgemeldete Mandate besitzen eine Beschreibung, die mit dem Abmelde-Kennzeichen endet
      if (SelectedMandate.Description.EndsWith(Payment.Lib.Properties.Resources.TextTokenDeRegistered)
        && SelectedMandate.Description.Contains(MandateDescription))
      {
        return false;
      }

      // Any other mandate needs an exact, case-sensitive match to count as unchanged.
      return SelectedMandate.Description != MandateDescription;
    }

    #region // Komponenten-Designer
    /// <summary>
    /// Clean up all resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this._panelContent = new System.Windows.Forms.Panel();
      this._tableLayoutPanelContent = new System.Windows.Forms.TableLayoutPanel();
      this._controlList = new BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject();
      this._controlMandate = new BellaZo.Payment.Lib.ControlMandate();
      this._panelContent.SuspendLayout();
      this._tableLayoutPanelContent.SuspendLayout();
      this.SuspendLayout();
      this._panelContent.Controls.Add(this._tableLayoutPanelContent);
      this._panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
      this._panelContent.Location = new System.Drawing.Point(0, 0);
      this._panelContent.Name = "_panelContent";
      this._panelContent.Size = new System.Drawing.Size(730, 296);
      this._panelContent.TabIndex = 0;
      this._tableLayoutPanelContent.ColumnCount = 4;
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 312F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 312F));
      this._tableLayoutPanelContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanelContent.Controls.Add(this._controlList, 0, 0);
      this._tableLayoutPanelContent.Controls.Add(this._controlMandate, 0, 2);
      this._tableLayoutPanelContent.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanelContent.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanelContent.Name = "_tableLayoutPanelContent";
      this._tableLayoutPanelContent.RowCount = 4;
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 98F));
      this._tableLayoutPanelContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanelContent.Size = new System.Drawing.Size(730, 296);
      this._tableLayoutPanelContent.TabIndex = 0;
      this._controlList.AllowSort = true;
      this._controlList.CheckBoxes = false;
      this._controlList.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[] {
        System.Windows.Forms.HorizontalAlignment.Left,
        System.Windows.Forms.HorizontalAlignment.Left,
        System.Windows.Forms.HorizontalAlignment.Left};
      this._controlList.ColumnCaptions = new string[] {
        "Nummer",
        "Name",
        "Beschreibung"};
      this._controlList.ColumnCount = 3;
      this._controlList.ColumnFormats = new string[] {
        "number",
        "name",
        "description"};
      this._controlList.ColumnNames = new string[] {
        "number",
        "name",
        "description"};
      this._tableLayoutPanelContent.SetColumnSpan(this._controlList, 3);
      this._controlList.ColumnWidths = new int[] {
        104,
        312,
        312};
      this._controlList.ContextMain = null;
      this._controlList.DefaultContextMenuStrip = null;
      this._controlList.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlList.Formatter = this._controlList;
      this._controlList.ImageList = null;
      this._controlList.Location = new System.Drawing.Point(3, 3);
      this._controlList.Name = "_controlList";
      this._controlList.Selected = null;
      this._controlList.Size = new System.Drawing.Size(722, 114);
      this._controlList.TabIndex = 1;
      this._tableLayoutPanelContent.SetColumnSpan(this._controlMandate, 2);
      this._controlMandate.ContextMain = null;
      this._controlMandate.DefaultContextMenuStrip = null;
      this._controlMandate.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlMandate.LabelWidth = 112;
      this._controlMandate.Location = new System.Drawing.Point(3, 127);
      this._controlMandate.MandateDescription = "";
      this._controlMandate.MandateName = "";
      this._controlMandate.MandateNumber = "";
      this._controlMandate.MandateStart = new System.DateTime(2015, 6, 3, 16, 6, 2, 159);
      this._controlMandate.Name = "_controlMandate";
      this._controlMandate.ReadOnly = false;
      this._controlMandate.Size = new System.Drawing.Size(410, 92);
      this._controlMandate.TabIndex = 2;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._panelContent);
      this.Name = "ControlMandates";
      this.Size = new System.Drawing.Size(730, 296);
      this._panelContent.ResumeLayout(false);
      this._tableLayoutPanelContent.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
