using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.ChangeInValuePersistence
{
  partial class FormChangeInValuePersistence
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Lib.ControlNavigatorProceedingAssessmentSchema _controlNavigator;
    private Panel _panelDetermination;
    private GARVALIA.Lib.ControlDatePersistence _controlDatePersistence;
    private ToolStripContainer _toolStripContainer;
    private ToolStrip _toolStripSelection;
    private ToolStripDropDownButton _toolStripMenuItemSelection;
    private ToolStripMenuItem _toolStripMenuItemCheckAll;
    private ToolStripMenuItem _toolStripMenuItemUncheckAll;
    private ToolStripMenuItem _toolStripMenuItemCheckSelected;
    private ToolStripMenuItem _toolStripMenuItemUncheckSelected;
    private ControlList _controlListAssessmentItems;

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

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this._panelDetermination = new System.Windows.Forms.Panel();
      this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this._controlListAssessmentItems = new BellaZo.MelnoFen.Lib.ControlList();
      this._toolStripSelection = new System.Windows.Forms.ToolStrip();
      this._toolStripMenuItemSelection = new System.Windows.Forms.ToolStripDropDownButton();
      this._toolStripMenuItemCheckAll = new System.Windows.Forms.ToolStripMenuItem();
      this._toolStripMenuItemUncheckAll = new System.Windows.Forms.ToolStripMenuItem();
      this._toolStripMenuItemCheckSelected = new System.Windows.Forms.ToolStripMenuItem();
      this._toolStripMenuItemUncheckSelected = new System.Windows.Forms.ToolStripMenuItem();
      this._controlDatePersistence = new BellaZo.GARVALIA.Lib.ControlDatePersistence();
      this._controlNavigator = new BellaZo.GARVALIA.Lib.ControlNavigatorProceedingAssessmentSchema();
      this._panelContent.SuspendLayout();
      this._panelDetermination.SuspendLayout();
      this._toolStripContainer.ContentPanel.SuspendLayout();
      this._toolStripContainer.TopToolStripPanel.SuspendLayout();
      this._toolStripContainer.SuspendLayout();
      this._toolStripSelection.SuspendLayout();
      this.SuspendLayout();
      // 
      // _panelButtons
      // 
      this._panelButtons.Location = new System.Drawing.Point(0, 713);
      this._panelButtons.Size = new System.Drawing.Size(794, 40);
      // 
      // _panelContent
      // 
      this._panelContent.Controls.Add(this._panelDetermination);
      this._panelContent.Controls.Add(this._controlNavigator);
      this._panelContent.Size = new System.Drawing.Size(794, 713);
      // 
      // _panelDetermination
      // 
      this._panelDetermination.Controls.Add(this._toolStripContainer);
      this._panelDetermination.Controls.Add(this._controlDatePersistence);
      this._panelDetermination.Dock = System.Windows.Forms.DockStyle.Fill;
      this._panelDetermination.Location = new System.Drawing.Point(8, 64);
      this._panelDetermination.Margin = new System.Windows.Forms.Padding(0);
      this._panelDetermination.Name = "_panelDetermination";
      this._panelDetermination.Size = new System.Drawing.Size(778, 641);
      this._panelDetermination.TabIndex = 1;
      // 
      // _toolStripContainer
      // 
      // 
      // _toolStripContainer.ContentPanel
      // 
      this._toolStripContainer.ContentPanel.Controls.Add(this._controlListAssessmentItems);
      this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(778, 568);
      this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this._toolStripContainer.Location = new System.Drawing.Point(0, 48);
      this._toolStripContainer.Name = "_toolStripContainer";
      this._toolStripContainer.Size = new System.Drawing.Size(778, 593);
      this._toolStripContainer.TabIndex = 1;
      this._toolStripContainer.Text = "toolStripContainer1";
      // 
      // _toolStripContainer.TopToolStripPanel
      // 
      this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripSelection);
      // 
      // _controlListAssessmentItems
      // 
      this._controlListAssessmentItems.AllowSort = true;
      this._controlListAssessmentItems.CheckBoxes = true;
      this._controlListAssessmentItems.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[] {
        System.Windows.Forms.HorizontalAlignment.Left,
        System.Windows.Forms.HorizontalAlignment.Left,
        System.Windows.Forms.HorizontalAlignment.Left,
        System.Windows.Forms.HorizontalAlignment.Right};
      this._controlListAssessmentItems.ColumnCaptions = new string[] {
        "Nummer",
        "Bewertungsposten",
        "gebucht bis",
        "Saldo (Zeitwert)"};
      this._controlListAssessmentItems.ColumnCount = 4;
      this._controlListAssessmentItems.ColumnFormats = new string[] {
        "fNumber",
        "fName",
        "fChangeInValueLastDate",
        "fBalance"};
      this._controlListAssessmentItems.ColumnNames = new string[] {
        "Number",
        "Name",
        "ChangeInValueLastDate",
        "Balance"};
      this._controlListAssessmentItems.ColumnWidths = new int[] {
        100,
        300,
        100,
        100};
      this._controlListAssessmentItems.ContextMain = null;
      this._controlListAssessmentItems.DefaultContextMenuStrip = null;
      this._controlListAssessmentItems.Dock = System.Windows.Forms.DockStyle.Fill;
      this._controlListAssessmentItems.Formatter = null;
      this._controlListAssessmentItems.ImageList = null;
      this._controlListAssessmentItems.Location = new System.Drawing.Point(0, 0);
      this._controlListAssessmentItems.MultiSelect = true;
      this._controlListAssessmentItems.Name = "_controlListAssessmentItems";
      this._controlListAssessmentItems.OrderingColumn = "Number";
      this._controlListAssessmentItems.Selected = null;
      this._controlListAssessmentItems.Size = new System.Drawing.Size(778, 568);
      this._controlListAssessmentItems.TabIndex = 1;
      // 
      // _toolStripSelection
      // 
      this._toolStripSelection.Dock = System.Windows.Forms.DockStyle.None;
      this._toolStripSelection.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._toolStripSelection.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this._toolStripSelection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this._toolStripMenuItemSelection});
      this._toolStripSelection.Location = new System.Drawing.Point(12, 0);
      this._toolStripSelection.Name = "_toolStripSelection";
      this._toolStripSelection.Size = new System.Drawing.Size(63, 25);
      this._toolStripSelection.TabIndex = 3;
      // 
      // _toolStripMenuItemSelection
      // 
      this._toolStripMenuItemSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this._toolStripMenuItemSelection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this._toolStripMenuItemCheckAll,
        this._toolStripMenuItemUncheckAll,
        this._toolStripMenuItemCheckSelected,
        this._toolStripMenuItemUncheckSelected});
      this._toolStripMenuItemSelection.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._toolStripMenuItemSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
      this._toolStripMenuItemSelection.Name = "_toolStripMenuItemSelection";
      this._toolStripMenuItemSelection.Size = new System.Drawing.Size(60, 22);
      this._toolStripMenuItemSelection.Text = "Auswahl";
      this._toolStripMenuItemSelection.ToolTipText = "Bewertungsposten auswählen / abwählen";
      // 
      // _toolStripMenuItemCheckAll
      // 
      this._toolStripMenuItemCheckAll.Name = "_toolStripMenuItemCheckAll";
      this._toolStripMenuItemCheckAll.Size = new System.Drawing.Size(173, 22);
      this._toolStripMenuItemCheckAll.Text = "alle auswählen";
      // 
      // _toolStripMenuItemUncheckAll
      // 
      this._toolStripMenuItemUncheckAll.Name = "_toolStripMenuItemUncheckAll";
      this._toolStripMenuItemUncheckAll.Size = new System.Drawing.Size(173, 22);
      this._toolStripMenuItemUncheckAll.Text = "alle abwählen";
      // 
      // _toolStripMenuItemCheckSelected
      // 
      this._toolStripMenuItemCheckSelected.Name = "_toolStripMenuItemCheckSelected";
      this._toolStripMenuItemCheckSelected.Size = new System.Drawing.Size(173, 22);
      this._toolStripMenuItemCheckSelected.Text = "markierte auswählen";
      // 
      // _toolStripMenuItemUncheckSelected
      // 
      this._toolStripMenuItemUncheckSelected.Name = "_toolStripMenuItemUncheckSelected";
      this._toolStripMenuItemUncheckSelected.Size = new System.Drawing.Size(173, 22);
      this._toolStripMenuItemUncheckSelected.Text = "markierte abwählen";
      // 
      // _controlDatePersistence
      // 
      this._controlDatePersistence.ContextMain = null;
      this._controlDatePersistence.DefaultContextMenuStrip = null;
      this._controlDatePersistence.Dock = System.Windows.Forms.DockStyle.Top;
      this._controlDatePersistence.Location = new System.Drawing.Point(0, 0);
      this._controlDatePersistence.Name = "_controlDatePersistence";
      this._controlDatePersistence.Size = new System.Drawing.Size(778, 48);
      this._controlDatePersistence.TabIndex = 0;
      // 
      // _controlNavigator
      // 
      this._controlNavigator.ContextMain = null;
      this._controlNavigator.DefaultContextMenuStrip = null;
      this._controlNavigator.Dock = System.Windows.Forms.DockStyle.Top;
      this._controlNavigator.Location = new System.Drawing.Point(8, 16);
      this._controlNavigator.Name = "_controlNavigator";
      this._controlNavigator.SelectedAssessmentSchema = null;
      this._controlNavigator.SelectProceeding = null;
      this._controlNavigator.Size = new System.Drawing.Size(778, 48);
      this._controlNavigator.TabIndex = 0;
      // 
      // FormChangeInValuePersistence
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.CanAcceptDialog = true;
      this.ClientSize = new System.Drawing.Size(794, 775);
      this.MaximizeBox = true;
      this.MinimizeBox = true;
      this.MinimumSize = new System.Drawing.Size(800, 800);
      this.Name = "FormChangeInValuePersistence";
      this.Text = "Werteänderungen für AfA ausfertigen";
      this._panelContent.ResumeLayout(false);
      this._panelDetermination.ResumeLayout(false);
      this._toolStripContainer.ContentPanel.ResumeLayout(false);
      this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
      this._toolStripContainer.TopToolStripPanel.PerformLayout();
      this._toolStripContainer.ResumeLayout(false);
      this._toolStripContainer.PerformLayout();
      this._toolStripSelection.ResumeLayout(false);
      this._toolStripSelection.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
