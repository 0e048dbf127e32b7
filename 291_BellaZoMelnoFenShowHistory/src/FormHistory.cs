/*
 * A WinForms window for browsing a change history. It collects a filter (user, start, end, checked
 * categories, target objects) and shows the matching modifications. The form runs no query itself:
 * Execute raises DemandExecute, and the handler reads Start, End, User, Targets and GetCategories,
 * then pushes rows back through AddResults. Changing categories or settings clears the results, so
 * the list never shows rows from an older filter. Context menus link the two lists: a result's
 * target can be copied into the target list, and targets can be removed or cleared there.
 */
using MelnoFen.History.Classes;
using MelnoFen.History.Controls;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.ShowHistory
{
    public class FormHistory : FormStandard
    {
        private IContainer components;
        private ControlCategories _controlCategories;
        private global::MelnoFen.History.Controls.ControlHistorySettings _controlHistorySettings;
        private Panel _panelButtons;
        private FlowLayoutPanel _flowLayoutPanel;
        private Button _buttonExecute;
        private Button _buttonExport;
        private Button _buttonPrint;
        private GroupBox _groupBoxFilter;
        private ControlModifications _controlModifications;
        private ContextMenuStrip _contextMenuStripResults;
        private ToolStripMenuItem _toolStripMenuItemSetTarget;
        private SplitContainer _splitContainer1;
        private SplitContainer _splitContainer2;
        private SplitContainer _splitContainer3;
        private GroupBox _groupBoxTargets;
        private ControlTargets _controlTargets;
        private ContextMenuStrip _contextMenuStripTargets;
        private ToolStripMenuItem _toolStripMenuItemRemoveTarget;
        private ToolStripMenuItem _toolStripMenuItemClearTargets;
        private ComponentSearch _componentSearch;

        /// <summary>
        /// Export and Print share ExportToExcel and differ only in the printPreview flag, which is
        /// true for Print. The search component is pointed at the results list. Both filter-change
        /// events only clear results; new rows come only after another Execute.
        /// </summary>
        public FormHistory()
        {
            InitializeComponent();
            _buttonExport.Click += (e, f) => { ExportToExcel(false); };
            _buttonPrint.Click += (e, f) => { ExportToExcel(true); };
            _componentSearch.SimpleSearch = _controlModifications;
            _controlCategories.CheckedChangend += (e, f) => { ClearResults(); };
            _controlHistorySettings.Changed += (e, f) => { ClearResults(); };
        }

        /// <summary>
        /// Raised solely by the Execute button via OnExecute; with no subscriber, nothing happens.
        /// </summary>
        internal event EventHandler DemandExecute;

        /// <summary>
        /// AllowExecute, AllowExport and AllowPrint just mirror the Enabled state of their buttons,
        /// so the handler can gate actions, for example while a query runs.
        /// </summary>
        internal bool AllowExecute
        {
            get { return _buttonExecute.Enabled; }
            set { _buttonExecute.Enabled = value; }
        }

        internal bool AllowExport
        {
            get { return _buttonExport.Enabled; }
            set { _buttonExport.Enabled = value; }
        }

        internal bool AllowPrint
        {
            get { return _buttonPrint.Enabled; }
            set { _buttonPrint.Enabled = value; }
        }

        internal DateTime? End
        {
            get { return _controlHistorySettings.End; }
        }

        internal DateTime? Start
        {
            get { return _controlHistorySettings.Start; }
        }

        internal IHistoryObject[] Targets
        {
            get { return _controlTargets.Targets; }
        }

        internal User User
        {
            get { return _controlHistorySettings.User; }
        }

        /// <summary>
        /// Deleted users are filtered out before assignment, so they never appear as a choice. The
        /// whole list is assigned on each call.
        /// </summary>
        [AddData(AddDataEnum.Multiple)]
        public void Add(IEnumerable<User> users)
        {
            _controlHistorySettings.Users = users
                                            .Where(u => !u.IsDeleted)
                                            .ToList();
        }

        public void SetSelectedCategories(List<string> categories)
        {
            _controlCategories.Select(categories);
        }

        private void ExportToExcel(bool printPreview)
        {
            var parameter =
                new ExcelExporterHistoryParameter(
                                               _controlModifications.GetModifications(),
                                               _controlHistorySettings.Start.GetValueOrDefault(DateTime.MinValue),
                                               _controlHistorySettings.End.GetValueOrDefault(DateTime.MaxValue))
                    {
                        UserRestriction = _controlHistorySettings.User,
                        Targets = _controlTargets.GetTargets().ToArray()
                    };
        }

        private void OnExecute()
        {
            DemandExecute?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonExecute_Click(object sender, EventArgs e)
        {
            OnExecute();
        }

        private void ControlModifications_SelectedChanged(object sender, EventArgs e)
        {
            UpdateContextMenuResults();
        }

        private void ControlTargets_SelectedChanged(object sender, EventArgs e)
        {
            UpdateContextMenuTargets();
        }

        private void ToolStripMenuItemClearTargets_Click(object sender, EventArgs e)
        {
            _controlTargets.Clear();
        }

        private void ToolStripMenuItemRemoveTarget_Click(object sender, EventArgs e)
        {
            _controlTargets.Remove(_controlTargets.Selected);
        }

        /// <summary>
        /// The null-conditional makes this a no-op when nothing is selected or the selection has no
        /// target. The modification's ToString becomes the display text. OnChanged runs in either
        /// case.
        /// </summary>
        private void ToolStripMenuItemSetTarget_Click(object sender, EventArgs e)
        {
            var modification = _controlModifications.Selected;
            if (modification?.Target != null)
            {
                _controlTargets.Add((IHistoryObject) modification.Target, modification.ToString());
            }
            OnChanged();
        }

        internal void AddCategory(string category, string description)
        {
            _controlCategories.Add(category, description);
        }

        /// <summary>
        /// Add is bracketed by BeginUpdate/EndUpdate, so one category's batch is applied as a
        /// single update. Several categories can be added one after another without clearing in
        /// between.
        /// </summary>
        internal void AddResults(string category, List<Modification> results)
        {
            _controlModifications.BeginUpdate();
            _controlModifications.Add(category, results);
            _controlModifications.EndUpdate();
        }

        internal void AddTarget(IHistoryObject target, string display)
        {
            _controlTargets.Add(target, display);
        }

        /// <summary>
        /// Each target's ToString is used as its display text; an empty argument list adds nothing.
        /// </summary>
        internal void AddTargets(params IHistoryObject[] targets)
        {
            foreach (var o in targets)
            {
                _controlTargets.Add(o, o.ToString());
            }
        }

        internal void ClearResults()
        {
            _controlModifications.Clear();
        }

        internal List<string> GetCategories(bool includeAll)
        {
            return _controlCategories.GetCategories(includeAll);
        }

        internal void SetEnabled(string category, bool enabled)
        {
            _controlCategories.SetEnabled(category, enabled);
        }

        /// <summary>
        /// The menu item is enabled only for a non-null target not already listed. For example, if
        /// the selected row's target is already in the target list, the item is disabled, which
        /// prevents duplicates.
        /// </summary>
        private void UpdateContextMenuResults()
        {
            var modification = _controlModifications.Selected?.Target;
            _toolStripMenuItemSetTarget.Enabled = (modification != null && !_controlTargets.Contains(modification));
        }

        private void UpdateContextMenuTargets()
        {
            _toolStripMenuItemRemoveTarget.Enabled = (_controlTargets.Selected != null);
        }

        /// <summary>
        /// components owns both context menus and the search component, which were created with it,
        /// so they are disposed together with the form.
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
        /// The layout nests three splitters. On the left, a fixed-width pane holds the categories.
        /// On the right, a horizontal split puts filter and targets side by side above the button
        /// row, with the results below. Buttons flow right to left, so Execute sits rightmost.
        /// Export and Print get their Click handlers in the constructor, not here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._groupBoxFilter = new System.Windows.Forms.GroupBox();
            this._controlHistorySettings = new global::MelnoFen.History.Controls.ControlHistorySettings();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonExecute = new System.Windows.Forms.Button();
            this._buttonExport = new System.Windows.Forms.Button();
            this._buttonPrint = new System.Windows.Forms.Button();
            this._contextMenuStripResults = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._toolStripMenuItemSetTarget = new System.Windows.Forms.ToolStripMenuItem();
            this._splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._controlCategories = new BellaZo.MelnoFen.ShowHistory.ControlCategories();
            this._splitContainer2 = new System.Windows.Forms.SplitContainer();
            this._splitContainer3 = new System.Windows.Forms.SplitContainer();
            this._groupBoxTargets = new System.Windows.Forms.GroupBox();
            this._controlTargets = new BellaZo.MelnoFen.ShowHistory.ControlTargets();
            this._contextMenuStripTargets = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._toolStripMenuItemRemoveTarget = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripMenuItemClearTargets = new System.Windows.Forms.ToolStripMenuItem();
            this._controlModifications = new global::MelnoFen.History.Controls.ControlModifications();
            this._componentSearch = new BellaZo.MelnoFen.Lib.ComponentSearch(this.components);
            this._groupBoxFilter.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this._contextMenuStripResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer1)).BeginInit();
            this._splitContainer1.Panel1.SuspendLayout();
            this._splitContainer1.Panel2.SuspendLayout();
            this._splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer2)).BeginInit();
            this._splitContainer2.Panel1.SuspendLayout();
            this._splitContainer2.Panel2.SuspendLayout();
            this._splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer3)).BeginInit();
            this._splitContainer3.Panel1.SuspendLayout();
            this._splitContainer3.Panel2.SuspendLayout();
            this._splitContainer3.SuspendLayout();
            this._groupBoxTargets.SuspendLayout();
            this._contextMenuStripTargets.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupBoxFilter
            // 
            this._groupBoxFilter.Controls.Add(this._controlHistorySettings);
            this._groupBoxFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBoxFilter.Location = new System.Drawing.Point(4, 0);
            this._groupBoxFilter.Name = "_groupBoxFilter";
            this._groupBoxFilter.Size = new System.Drawing.Size(510, 109);
            this._groupBoxFilter.TabIndex = 5;
            this._groupBoxFilter.TabStop = false;
            this._groupBoxFilter.Text = "Filter";
            // 
            // _controlHistorySettings
            // 
            this._controlHistorySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._controlHistorySettings.ContextMain = null;
            this._controlHistorySettings.DefaultContextMenuStrip = null;
            this._controlHistorySettings.End = null;
            this._controlHistorySettings.Location = new System.Drawing.Point(8, 24);
            this._controlHistorySettings.Name = "_controlHistorySettings";
            this._controlHistorySettings.Size = new System.Drawing.Size(495, 69);
            this._controlHistorySettings.Start = null;
            this._controlHistorySettings.TabIndex = 0;
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._flowLayoutPanel);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 109);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Padding = new System.Windows.Forms.Padding(0, 4, 4, 4);
            this._panelButtons.Size = new System.Drawing.Size(1130, 40);
            this._panelButtons.TabIndex = 8;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._buttonExecute);
            this._flowLayoutPanel.Controls.Add(this._buttonExport);
            this._flowLayoutPanel.Controls.Add(this._buttonPrint);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanel.Location = new System.Drawing.Point(0, 4);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(1126, 32);
            this._flowLayoutPanel.TabIndex = 0;
            // 
            // _buttonExecute
            // 
            this._buttonExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExecute.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExecute.Location = new System.Drawing.Point(1027, 3);
            this._buttonExecute.Name = "_buttonExecute";
            this._buttonExecute.Size = new System.Drawing.Size(96, 24);
            this._buttonExecute.TabIndex = 4;
            this._buttonExecute.Text = "Ausführen";
            this._buttonExecute.Click += new System.EventHandler(this.ButtonExecute_Click);
            // 
            // _buttonExport
            // 
            this._buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExport.Location = new System.Drawing.Point(925, 3);
            this._buttonExport.Name = "_buttonExport";
            this._buttonExport.Size = new System.Drawing.Size(96, 24);
            this._buttonExport.TabIndex = 7;
            this._buttonExport.Text = "Exportieren";
            // 
            // _buttonPrint
            // 
            this._buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonPrint.Location = new System.Drawing.Point(823, 3);
            this._buttonPrint.Name = "_buttonPrint";
            this._buttonPrint.Size = new System.Drawing.Size(96, 24);
            this._buttonPrint.TabIndex = 6;
            this._buttonPrint.Text = "Drucken";
            // 
            // _contextMenuStripResults
            // 
            this._contextMenuStripResults.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemSetTarget});
            this._contextMenuStripResults.Name = "_contextMenuStrip";
            this._contextMenuStripResults.Size = new System.Drawing.Size(240, 48);
            // 
            // _toolStripMenuItemSetTarget
            // 
            this._toolStripMenuItemSetTarget.Name = "_toolStripMenuItemSetTarget";
            this._toolStripMenuItemSetTarget.Size = new System.Drawing.Size(239, 22);
            this._toolStripMenuItemSetTarget.Text = "Auf dieses Objekt einschränken";
            this._toolStripMenuItemSetTarget.Click += new System.EventHandler(this.ToolStripMenuItemSetTarget_Click);
            // 
            // _splitContainer1
            // 
            this._splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this._splitContainer1.Location = new System.Drawing.Point(0, 0);
            this._splitContainer1.Name = "_splitContainer1";
            // 
            // _splitContainer1.Panel1
            // 
            this._splitContainer1.Panel1.Controls.Add(this._controlCategories);
            // 
            // _splitContainer1.Panel2
            // 
            this._splitContainer1.Panel2.Controls.Add(this._splitContainer2);
            this._splitContainer1.Size = new System.Drawing.Size(1384, 739);
            this._splitContainer1.SplitterDistance = 480;
            this._splitContainer1.TabIndex = 6;
            // 
            // _controlCategories
            // 
            this._controlCategories.BackColor = System.Drawing.SystemColors.Control;
            this._controlCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlCategories.Location = new System.Drawing.Point(0, 0);
            this._controlCategories.Name = "_controlCategories";
            this._controlCategories.Size = new System.Drawing.Size(250, 739);
            this._controlCategories.TabIndex = 1;
            // 
            // _splitContainer2
            // 
            this._splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this._splitContainer2.Location = new System.Drawing.Point(0, 0);
            this._splitContainer2.Name = "_splitContainer2";
            this._splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _splitContainer2.Panel1
            // 
            this._splitContainer2.Panel1.Controls.Add(this._splitContainer3);
            this._splitContainer2.Panel1.Controls.Add(this._panelButtons);
            // 
            // _splitContainer2.Panel2
            // 
            this._splitContainer2.Panel2.Controls.Add(this._controlModifications);
            this._splitContainer2.Panel2.Padding = new System.Windows.Forms.Padding(4, 0, 8, 0);
            this._splitContainer2.Size = new System.Drawing.Size(1130, 739);
            this._splitContainer2.SplitterDistance = 149;
            this._splitContainer2.TabIndex = 7;
            // 
            // _splitContainer3
            // 
            this._splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer3.Location = new System.Drawing.Point(0, 0);
            this._splitContainer3.Name = "_splitContainer3";
            // 
            // _splitContainer3.Panel1
            // 
            this._splitContainer3.Panel1.Controls.Add(this._groupBoxFilter);
            this._splitContainer3.Panel1.Padding = new System.Windows.Forms.Padding(4, 0, 2, 0);
            this._splitContainer3.Panel1MinSize = 246;
            // 
            // _splitContainer3.Panel2
            // 
            this._splitContainer3.Panel2.Controls.Add(this._groupBoxTargets);
            this._splitContainer3.Panel2.Padding = new System.Windows.Forms.Padding(2, 0, 8, 0);
            this._splitContainer3.Panel2MinSize = 100;
            this._splitContainer3.Size = new System.Drawing.Size(1130, 109);
            this._splitContainer3.SplitterDistance = 516;
            this._splitContainer3.TabIndex = 9;
            // 
            // _groupBoxTargets
            // 
            this._groupBoxTargets.Controls.Add(this._controlTargets);
            this._groupBoxTargets.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBoxTargets.Location = new System.Drawing.Point(2, 0);
            this._groupBoxTargets.Name = "_groupBoxTargets";
            this._groupBoxTargets.Size = new System.Drawing.Size(600, 109);
            this._groupBoxTargets.TabIndex = 10;
            this._groupBoxTargets.TabStop = false;
            this._groupBoxTargets.Text = "Objekteinschränkung";
            // 
            // _controlTargets
            // 
            this._controlTargets.ContextMain = null;
            this._controlTargets.ContextMenuStrip = this._contextMenuStripTargets;
            this._controlTargets.DefaultContextMenuStrip = null;
            this._controlTargets.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlTargets.Location = new System.Drawing.Point(3, 16);
            this._controlTargets.Name = "_controlTargets";
            this._controlTargets.Size = new System.Drawing.Size(594, 90);
            this._controlTargets.TabIndex = 0;
            this._controlTargets.SelectedChanged += new System.EventHandler(this.ControlTargets_SelectedChanged);
            // 
            // _contextMenuStripTargets
            // 
            this._contextMenuStripTargets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripMenuItemRemoveTarget,
            this._toolStripMenuItemClearTargets});
            this._contextMenuStripTargets.Name = "_contextMenuStripTargets";
            this._contextMenuStripTargets.Size = new System.Drawing.Size(154, 48);
            // 
            // _toolStripMenuItemRemoveTarget
            // 
            this._toolStripMenuItemRemoveTarget.Name = "_toolStripMenuItemRemoveTarget";
            this._toolStripMenuItemRemoveTarget.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this._toolStripMenuItemRemoveTarget.Size = new System.Drawing.Size(153, 22);
            this._toolStripMenuItemRemoveTarget.Text = "Entfernen";
            this._toolStripMenuItemRemoveTarget.Click += new System.EventHandler(this.ToolStripMenuItemRemoveTarget_Click);
            // 
            // _toolStripMenuItemClearTargets
            // 
            this._toolStripMenuItemClearTargets.Name = "_toolStripMenuItemClearTargets";
            this._toolStripMenuItemClearTargets.Size = new System.Drawing.Size(153, 22);
            this._toolStripMenuItemClearTargets.Text = "Liste leeren";
            this._toolStripMenuItemClearTargets.Click += new System.EventHandler(this.ToolStripMenuItemClearTargets_Click);
            // 
            // _controlModifications
            // 
            this._controlModifications.ContextMain = null;
            this._controlModifications.ContextMenuStrip = this._contextMenuStripResults;
            this._controlModifications.DefaultContextMenuStrip = null;
            this._controlModifications.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlModifications.Location = new System.Drawing.Point(4, 0);
            this._controlModifications.Name = "_controlModifications";
            this._controlModifications.Size = new System.Drawing.Size(1118, 586);
            this._controlModifications.TabIndex = 0;
            this._controlModifications.SelectedChanged += new System.EventHandler(this.ControlModifications_SelectedChanged);
            // 
            // _componentSearch
            // 
            this._componentSearch.FormDetail = null;
            this._componentSearch.FormStartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this._componentSearch.NotifyFailedSearch = false;
            this._componentSearch.ToolStrip = this._contextMenuStripResults;
            // 
            // FormHistory
            // 
            this.ClientSize = new System.Drawing.Size(1384, 761);
            this.Controls.Add(this._splitContainer1);
            this.MinimumSize = new System.Drawing.Size(1024, 800);
            this.Name = "FormHistory";
            this.Text = "Änderungsprotokoll";
            this.Controls.SetChildIndex(this._splitContainer1, 0);
            this._groupBoxFilter.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this._contextMenuStripResults.ResumeLayout(false);
            this._splitContainer1.Panel1.ResumeLayout(false);
            this._splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer1)).EndInit();
            this._splitContainer1.ResumeLayout(false);
            this._splitContainer2.Panel1.ResumeLayout(false);
            this._splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer2)).EndInit();
            this._splitContainer2.ResumeLayout(false);
            this._splitContainer3.Panel1.ResumeLayout(false);
            this._splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer3)).EndInit();
            this._splitContainer3.ResumeLayout(false);
            this._groupBoxTargets.ResumeLayout(false);
            this._contextMenuStripTargets.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
