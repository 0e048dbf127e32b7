/*
 * Provides a management window for reports, row schemas and column schemas. A tab control on the
 * left picks one of three explorers, a navigator combo on top picks the current report or schema,
 * and the right side hosts an extension container that edits the current selection. The
 * navigator's schema events rebuild the row or column tree. Each explorer's Changed handler pushes
 * its selection into the extension container and the form's Context, but only while its tab is
 * shown. Drag and drop on the row tree raises DemandMoveRow, DemandMoveLink or DemandLink instead
 * of changing the model. Window bounds are loaded from and saved to application settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.Management.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Management
{
    public class FormManagement : FormStandard
    {
        private ImageList _imageList;
        private System.Windows.Forms.Panel _panelRightTop;
        /// <summary>
        /// Holds the current report, row schema and column schema; its change events drive the tree
        /// rebuilds and the report list selection.
        /// </summary>
        private ComboNavigatorMapping _controlNavigator;
        /// <summary>
        /// Edits whatever explorer item was last passed to Set; its Savable and Modified flags
        /// decide which buttons are enabled.
        /// </summary>
        private ControlExtensionContextContainer _controlExtensionContainer;
        private TabControl _tabControlExplorer;
        private TabPage _tabPageExplorerReport;
        private TabPage _tabPageExplorerRowSchema;
        private TabPage _tabPageExplorerColumnSchema;
        private ControlListNumberNameDescriptionObject _controlReportList;
        private ControlUserDeletableObjectTree _controlColumnSchemaTree;
        private ControlUserDeletableObjectTree _controlRowSchemaTree;
        private System.Windows.Forms.Panel _panelButtons;
        private FlowLayoutPanel _flowLayoutPanel;
        private System.Windows.Forms.Button _buttonSave;
        private System.Windows.Forms.Button _buttonCancel;
        /// <summary>
        /// Owns the image list, so disposing it in Dispose also releases that image list.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer _splitContainer;

        public FormManagement()
        {
            // Must run first, because the following lines dereference controls that
            // InitializeComponent creates.
            InitializeComponent();
            _controlReportList.Context.Main = typeof(IReport);
            // Assigns the static Index method, so both trees pick icons by the same Switch-based
            // mapping.
            _controlRowSchemaTree.ImageIndex = Index;
            _controlColumnSchemaTree.ImageIndex = Index;
            // Only the row tree relabels its nodes; column tree nodes keep their default text.
            _controlRowSchemaTree.AfterTreeNodeCreated += ControlRowSchemaTree_AfterTreeNodeCreated;
        }

        public event EventHandler<TypedEventArgs<System.Tuple<IAccount, IRow>>> DemandLink;

        public event EventHandler<TypedEventArgs<System.Tuple<ILink, IRow>>> DemandMoveLink;

        public event EventHandler<TypedEventArgs<System.Tuple<IRow, IRow>>> DemandMoveRow;

        /// <summary>
        /// Relabels link nodes only when the schema's accounts are ambiguous. The client-based text
        /// replacement runs first, so any degree prefix is put in front of the extended text. Every
        /// ILink reaching here must also implement ILinkedAccount, because of the casts.
        /// </summary>
        private void ControlRowSchemaTree_AfterTreeNodeCreated(object sender, TypedEventArgs<TreeNode> e)
        {
            if (e.Argument.Tag is ILink link)
            {
                if (link.Schema.GetCurrentlyUsedAccounts().Select(a => a.MandatoryClient).Distinct().AreMultiple())
                    e.Argument.Text = ((ILinkedAccount)link).Account.ToStringExtendedIgnoreAccountType();

                // Example: if the schema uses accounts of degree Double and Internal, a link to a
                // Double account gets "HK - " in front of its label. If all accounts share one
                // degree, no prefix is added.
                if (link.Schema.GetCurrentlyUsedAccounts().Select(a => a.Degree).Distinct().AreMultiple())
                {
                    if (((ILinkedAccount)link).Account.Degree == AccountDegree.Double)
                        e.Argument.Text = "HK - " + e.Argument.Text;

                    else if (((ILinkedAccount)link).Account.Degree == AccountDegree.Internal)
                        e.Argument.Text = "NK - " + e.Argument.Text;

                    else if (((ILinkedAccount)link).Account.Degree == AccountDegree.OpenItem)
                        e.Argument.Text = "OP - " + e.Argument.Text;
                }
            }
        }

        /// <summary>
        /// Routes an object to the matching explorer tab by its runtime type, testing in the order
        /// written; an object of none of these types changes nothing. For rows, links and columns,
        /// the schema is set on the navigator before the tree selection. The trees are filled from
        /// the navigator's schema through its changed events.
        /// </summary>
        public override void Select(object obj)
        {
            if (obj is IReport report)
            {
                _tabControlExplorer.SelectedTab = _tabPageExplorerReport;
                _controlReportList.Selected = report;
            }

            else if (obj is IRowSchema rowSchema)
            {
                _tabControlExplorer.SelectedTab = _tabPageExplorerRowSchema;
                _controlNavigator.RowSchema = rowSchema;
            }

            else if (obj is IRow row)
            {
                _tabControlExplorer.SelectedTab = _tabPageExplorerRowSchema;
                _controlNavigator.RowSchema = row.Schema;
                _controlRowSchemaTree.Select(row);
            }

            else if (obj is ILink link)
            {
                _tabControlExplorer.SelectedTab = _tabPageExplorerRowSchema;
                _controlNavigator.RowSchema = link.Schema;
                _controlRowSchemaTree.Select(link);
            }

            else if (obj is IColumnSchema columnSchema)
            {
                _tabControlExplorer.SelectedTab = _tabPageExplorerColumnSchema;
                _controlNavigator.ColumnSchema = columnSchema;
            }

            else if (obj is IColumn column)
            {
                _tabControlExplorer.SelectedTab = _tabPageExplorerColumnSchema;
                _controlNavigator.ColumnSchema = column.Schema;
                _controlColumnSchemaTree.Select(column);
            }
        }

        /// <summary>
        /// The three raisers below do nothing when no handler is attached.
        /// </summary>
        private void OnDemandLink(TypedEventArgs<System.Tuple<IAccount, IRow>> e)
        {
            DemandLink?.Invoke(this, e);
        }

        private void OnDemandMoveLink(TypedEventArgs<System.Tuple<ILink, IRow>> e)
        {
            DemandMoveLink?.Invoke(this, e);
        }

        private void OnDemandMoveRow(TypedEventArgs<System.Tuple<IRow, IRow>> e)
        {
            DemandMoveRow?.Invoke(this, e);
        }

        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            _controlExtensionContainer.Cancel();
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            _controlExtensionContainer.Save();
        }

        /// <summary>
        /// Ignores changes while the column tab is hidden, so a hidden tree cannot overwrite the
        /// editor or Context.
        /// </summary>
        private void ControlColumnSchemaTree_Changed(object sender, EventArgs e)
        {
            if (_tabControlExplorer.SelectedTab == _tabPageExplorerColumnSchema)
            {
                _controlExtensionContainer.Set(_controlColumnSchemaTree.Selected);
                Context = _controlColumnSchemaTree.Selected;
            }
        }

        private void ControlExtensioneContainer_Changed(object sender, EventArgs e)
        {
            UpdateButton();
        }

        private void ControlNavigator_ColumnSchemaChanged(object sender, EventArgs e)
        {
            UpdateTreeViewColumnSchema();
        }

        private void ControlNavigator_ReportChanged(object sender, EventArgs e)
        {
            _controlReportList.Selected = _controlNavigator.Report;
        }

        private void ControlNavigator_RowSchemaChanged(object sender, EventArgs e)
        {
            UpdateTreeViewRowSchema();
        }

        /// <summary>
        /// Keeps the navigator's report in step with the list. ControlNavigator_ReportChanged
        /// writes back to the list in the other direction.
        /// </summary>
        private void ControlReportList_Changed(object sender, EventArgs e)
        {
            if (_tabControlExplorer.SelectedTab == _tabPageExplorerReport)
            {
                _controlNavigator.Report = (IReport)_controlReportList.Selected;

                _controlExtensionContainer.Set(_controlReportList.Selected);
                Context = _controlReportList.Selected;
            }
        }

        private void ControlRowSchemaTree_Changed(object sender, EventArgs e)
        {
            if (_tabControlExplorer.SelectedTab == _tabPageExplorerRowSchema)
            {
                _controlExtensionContainer.Set(_controlRowSchemaTree.Selected);
                Context = _controlRowSchemaTree.Selected;

                // A selected link makes its account the tree's IAccount context; any other
                // selection removes it.
                if (_controlRowSchemaTree.Selected is ILink link)
                    _controlRowSchemaTree.Context.Set(((ILinkedAccount)link).Account);

                else 
                    _controlRowSchemaTree.Context.Clear<IAccount>();
            }
        }

        /// <summary>
        /// Tries move-row, then move-link, then link-account; only the first helper that returns
        /// true raises its event. In each case the drop target is cast to IRow, so a true result
        /// must mean the target is a row.
        /// </summary>
        private void ControlRowSchemaTree_DragDrop(object sender, DragEventArgs e)
        {
            IUserDeletableObject destination = (IUserDeletableObject)_controlRowSchemaTree.GetValueAt(e.X, e.Y);

            if (DragAndDropHelper.PerformMoveRow(e.Data, destination))
                OnDemandMoveRow(new TypedEventArgs<Tuple<IRow, IRow>>(new Tuple<IRow, IRow>(e.Data.GetData<IRow>(), (IRow)destination)));

            else if (DragAndDropHelper.PerformMoveLink(e.Data, destination))
                OnDemandMoveLink(new TypedEventArgs<Tuple<ILink, IRow>>(new Tuple<ILink, IRow>(e.Data.GetData<ILink>(), (IRow)destination)));

            else if (DragAndDropHelper.PerformLinkAccount(e.Data, destination))
                OnDemandLink(new TypedEventArgs<Tuple<IAccount, IRow>> (new Tuple<IAccount, IRow>(e.Data.GetData<IAccount>(), (IRow)destination)));
        }

        /// <summary>
        /// Allows every effect on entry; DragOver then narrows it for the node under the cursor.
        /// </summary>
        private void ControlRowSchemaTree_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }

        private void ControlRowSchemaTree_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragAndDropHelper.GetEffects(e.Data, (IUserDeletableObject)_controlRowSchemaTree.GetValueAt(e.X, e.Y));
        }

        /// <summary>
        /// Shows only the navigator part that matches the new tab. It also re-sends that tab's
        /// current selection to the editor and Context, because the Changed handlers ignored it
        /// while the tab was hidden.
        /// </summary>
        private void TabControlExplorer_SelectedIndexChanged(object sender, EventArgs e)
        {
            _controlNavigator.ShowReport = _tabControlExplorer.SelectedTab.Equals(_tabPageExplorerReport);
            _controlNavigator.ShowColumnSchema = _tabControlExplorer.SelectedTab.Equals(_tabPageExplorerColumnSchema);
            _controlNavigator.ShowRowSchema = _tabControlExplorer.SelectedTab.Equals(_tabPageExplorerRowSchema);

            if (_controlNavigator.ShowReport)
            {
                _controlExtensionContainer.Set(_controlReportList.Selected);
                Context = _controlReportList.Selected;
            }

            else if (_controlNavigator.ShowRowSchema)
            {
                _controlExtensionContainer.Set(_controlRowSchemaTree.Selected);
                Context = _controlRowSchemaTree.Selected;
            }

            else if (_controlNavigator.ShowColumnSchema)
            {
                _controlExtensionContainer.Set(_controlColumnSchemaTree.Selected);
                Context = _controlColumnSchemaTree.Selected;
            }
        }

        private void FormManagement_FormClosed(object sender, FormClosedEventArgs e)
        {
            // RestoreBounds is used when the window is maximized or minimized, so the normal-state
            // size is what gets saved.
            Settings.Default.Bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            Settings.Default.Save();
        }

        private void FormManagement_Load(object sender, EventArgs e)
        {
            // Takes effect because StartPosition is Manual in InitializeComponent.
            Bounds = Settings.Default.Bounds;
        }

        [AddData(AddDataEnum.Static)]
        public void Add(IEnumerable<IColumnSchema> schemas)
        {
            Condition.ArgumentIsNotNull(schemas, nameof(schemas));

            _controlNavigator.Add(schemas);
        }

        [AddData(AddDataEnum.Static)]
        public void Add(IEnumerable<IRowSchema> schemas)
        {
            Condition.ArgumentIsNotNull(schemas, nameof(schemas));

            _controlNavigator.Add(schemas);
        }

        /// <summary>
        /// Reports go both to the navigator and to the report list; schemas go to the navigator
        /// only.
        /// </summary>
        [AddData(AddDataEnum.Static)]
        public void Add(IEnumerable<IReport> reports)
        {
            Condition.ArgumentIsNotNull(reports, nameof(reports));

            _controlNavigator.Add(reports);
            _controlReportList.AddRange(reports);
        }

        /// <summary>
        /// A row is shown only if it belongs to the schema currently in the navigator and is not
        /// already in the tree. Rows of other schemas are skipped; they appear when the tree is
        /// rebuilt for their schema.
        /// </summary>
        [AddData(AddDataEnum.Dynamic)]
        public void Add(IRow row)
        {
            Condition.ArgumentIsNotNull(row, nameof(row));

            if (_controlNavigator.RowSchema == row.Schema && !_controlRowSchemaTree.Contains(row))
                _controlRowSchemaTree.Add(row);
        }

        [AddData(AddDataEnum.Dynamic)]
        public void Add(IEnumerable<ILink> links)
        {
            Condition.ArgumentIsNotNull(links, nameof(links));
            // Rejects a collection holding any null element before anything is added.
            Condition.ArgumentIs(links, ls => ls.None(l => l is null), nameof(links));

            // Suspends tree painting so that adding a batch of links redraws once.
            _controlRowSchemaTree.BeginUpdate();
            _controlRowSchemaTree.Add(GetLinksPossibleToAdd(links));
            _controlRowSchemaTree.EndUpdate();
        }

        [AddData(AddDataEnum.Dynamic)]
        public void Add(IColumn column)
        {
            Condition.ArgumentIsNotNull(column, nameof(column));

            if (_controlNavigator.ColumnSchema == column.Schema && !_controlColumnSchemaTree.Contains(column))
                _controlColumnSchemaTree.Add(column);
        }

        public void Add(IExtensionContext extension)
        {
            Condition.ArgumentIsNotNull(extension, nameof(extension));

            _controlExtensionContainer.Add(extension);
        }

        /// <summary>
        /// The schema is read once, before the links are filtered. Links of another schema, and
        /// links already in the tree, are dropped.
        /// </summary>
        private IEnumerable<ILink> GetLinksPossibleToAdd(IEnumerable<ILink> links)
        {
            IRowSchema schema = _controlNavigator.RowSchema;
            return links.Where(link => schema == link.Schema && !_controlRowSchemaTree.Contains(link));
        }

        /// <summary>
        /// Maps a row's or link's Switch to an image list index. Example: a link with Switch.Credit
        /// gets 5, and a row with Switch.Forward gets 2. Other objects, and any Switch value not
        /// listed, get 0.
        /// </summary>
        private static int Index(IUserDeletableObject obj)
        {
            if (obj is IRow row)
            {
                switch (row.Switch)
                {
                    case Switch.Never: return 1;
                    case Switch.Progression: return 3;
                    case Switch.Forward: return 2;
                    case Switch.Debit: return 1;
                    case Switch.Credit: return 1;
                }
            }
            else if (obj is ILink link)
            {
                switch (link.Switch)
                {
                    case Switch.Never: return 4;
                    case Switch.Progression: return 10;
                    case Switch.Forward: return 7;
                    case Switch.Debit: return 6;
                    case Switch.Credit: return 5;
                }
            }
            return 0;
        }

        private void UpdateButton()
        {
            // Save follows Savable and Cancel follows Modified, so each button can be enabled
            // without the other.
            _buttonSave.Enabled = _controlExtensionContainer.Savable;
            _buttonCancel.Enabled = _controlExtensionContainer.Modified;
        }

        /// <summary>
        /// Rebuilds the column tree from scratch: the schema node first, then each available
        /// column, then the schema itself is selected.
        /// </summary>
        private void UpdateTreeViewColumnSchema()
        {
            IColumnSchema schema = _controlNavigator.ColumnSchema;

            _controlColumnSchemaTree.BeginUpdate();
            _controlColumnSchemaTree.Clear();

            if (schema != null)
            {
                _controlColumnSchemaTree.Add(schema);
                foreach (IColumn column in schema.GetAvailableColumns())
                    _controlColumnSchemaTree.Add(column);

                _controlColumnSchemaTree.Select(_controlNavigator.ColumnSchema);
            }
            else _controlExtensionContainer.Set(null);

            _controlColumnSchemaTree.EndUpdate();
        }

        /// <summary>
        /// Rebuilds the row tree: the schema node, then each root row with its whole subtree, then
        /// the schema is selected. Clearing first avoids duplicate nodes from an earlier schema.
        /// </summary>
        private void UpdateTreeViewRowSchema()
        {
            IRowSchema schema = _controlNavigator.RowSchema;

            _controlRowSchemaTree.BeginUpdate();
            _controlRowSchemaTree.Clear();

            if (schema != null)
            {
                _controlRowSchemaTree.Add(schema);
                foreach (IRow row in schema.GetAvailableRootRows())
                    UpdateTreeViewRowSchema(row);

                _controlRowSchemaTree.Select(_controlNavigator.RowSchema);
            }
            else _controlExtensionContainer.Set(null);

            _controlRowSchemaTree.EndUpdate();
        }

        /// <summary>
        /// Adds depth first: the row, then each sub-row with its own subtree, then the row's links.
        /// Example: root R with sub-row S and link L gives the order R, S (with S's children), L.
        /// </summary>
        private void UpdateTreeViewRowSchema(IRow row)
        {
            _controlRowSchemaTree.Add(row);

            foreach (IRow subrow in row.GetAvailableRows())
                UpdateTreeViewRowSchema(subrow);

            foreach (ILink link in row.GetAvailableLinks())
                _controlRowSchemaTree.Add(link);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates and lays out all controls and attaches every event handler used above. The tab
        /// order Report, Zeilen-Schema, Spalten-Schema fixes which explorer is shown first. One
        /// image list from resources serves the report list and both trees.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormManagement));
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._panelRightTop = new System.Windows.Forms.Panel();
            this._controlNavigator = new BellaZo.Mapping.Lib.ComboNavigatorMapping();
            this._controlExtensionContainer = new BellaZo.MelnoFen.Lib.ControlExtensionContextContainer();
            this._tabControlExplorer = new System.Windows.Forms.TabControl();
            this._tabPageExplorerReport = new System.Windows.Forms.TabPage();
            this._controlReportList = new BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject();
            this._tabPageExplorerRowSchema = new System.Windows.Forms.TabPage();
            this._controlRowSchemaTree = new BellaZo.MelnoFen.Lib.ControlUserDeletableObjectTree();
            this._tabPageExplorerColumnSchema = new System.Windows.Forms.TabPage();
            this._controlColumnSchemaTree = new BellaZo.MelnoFen.Lib.ControlUserDeletableObjectTree();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonSave = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._splitContainer = new System.Windows.Forms.SplitContainer();
            this._panelRightTop.SuspendLayout();
            this._tabControlExplorer.SuspendLayout();
            this._tabPageExplorerReport.SuspendLayout();
            this._tabPageExplorerRowSchema.SuspendLayout();
            this._tabPageExplorerColumnSchema.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            this._imageList.Images.SetKeyName(2, "");
            this._imageList.Images.SetKeyName(3, "");
            this._imageList.Images.SetKeyName(4, "");
            this._imageList.Images.SetKeyName(5, "");
            this._imageList.Images.SetKeyName(6, "");
            this._imageList.Images.SetKeyName(7, "");
            this._imageList.Images.SetKeyName(8, "");
            this._imageList.Images.SetKeyName(9, "");
            this._imageList.Images.SetKeyName(10, "");
            this._imageList.Images.SetKeyName(11, "");
            this._imageList.Images.SetKeyName(12, "");
            this._imageList.Images.SetKeyName(13, "");
            // 
            // _panelRightTop
            // 
            this._panelRightTop.Controls.Add(this._controlNavigator);
            this._panelRightTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelRightTop.Location = new System.Drawing.Point(4, 0);
            this._panelRightTop.Name = "_panelRightTop";
            this._panelRightTop.Padding = new System.Windows.Forms.Padding(0, 16, 8, 8);
            this._panelRightTop.Size = new System.Drawing.Size(835, 56);
            this._panelRightTop.TabIndex = 1;
            // 
            // _controlNavigator
            // 
            this._controlNavigator.ColumnSchema = null;
            this._controlNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNavigator.Location = new System.Drawing.Point(0, 16);
            this._controlNavigator.Name = "_controlNavigator";
            this._controlNavigator.Report = null;
            this._controlNavigator.RowSchema = null;
            this._controlNavigator.ShowColumnSchema = false;
            this._controlNavigator.ShowReport = true;
            this._controlNavigator.ShowRowSchema = false;
            this._controlNavigator.Size = new System.Drawing.Size(827, 32);
            this._controlNavigator.TabIndex = 0;
            this._controlNavigator.ColumnSchemaChanged += new System.EventHandler(this.ControlNavigator_ColumnSchemaChanged);
            this._controlNavigator.ReportChanged += new System.EventHandler(this.ControlNavigator_ReportChanged);
            this._controlNavigator.RowSchemaChanged += new System.EventHandler(this.ControlNavigator_RowSchemaChanged);
            // 
            // _controlExtensionContainer
            // 
            this._controlExtensionContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlExtensionContainer.Location = new System.Drawing.Point(4, 56);
            this._controlExtensionContainer.MinimumSize = new System.Drawing.Size(200, 200);
            this._controlExtensionContainer.Name = "_controlExtensionContainer";
            this._controlExtensionContainer.Size = new System.Drawing.Size(835, 563);
            this._controlExtensionContainer.TabIndex = 0;
            this._controlExtensionContainer.Changed += new System.EventHandler(this.ControlExtensioneContainer_Changed);
            // 
            // _tabControlExplorer
            // 
            this._tabControlExplorer.Controls.Add(this._tabPageExplorerReport);
            this._tabControlExplorer.Controls.Add(this._tabPageExplorerRowSchema);
            this._tabControlExplorer.Controls.Add(this._tabPageExplorerColumnSchema);
            this._tabControlExplorer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControlExplorer.Location = new System.Drawing.Point(0, 16);
            this._tabControlExplorer.Name = "_tabControlExplorer";
            this._tabControlExplorer.SelectedIndex = 0;
            this._tabControlExplorer.Size = new System.Drawing.Size(421, 643);
            this._tabControlExplorer.TabIndex = 1;
            this._tabControlExplorer.SelectedIndexChanged += new System.EventHandler(this.TabControlExplorer_SelectedIndexChanged);
            // 
            // _tabPageExplorerReport
            // 
            this._tabPageExplorerReport.Controls.Add(this._controlReportList);
            this._tabPageExplorerReport.Location = new System.Drawing.Point(4, 22);
            this._tabPageExplorerReport.Name = "_tabPageExplorerReport";
            this._tabPageExplorerReport.Size = new System.Drawing.Size(413, 617);
            this._tabPageExplorerReport.TabIndex = 0;
            this._tabPageExplorerReport.Text = "Report";
            // 
            // _controlReportList
            // 
            this._controlReportList.AllowSort = true;
            this._controlReportList.CheckBoxes = false;
            this._controlReportList.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[] {
        System.Windows.Forms.HorizontalAlignment.Left,
        System.Windows.Forms.HorizontalAlignment.Left};
            this._controlReportList.ColumnCaptions = new string[] {
        "Nummer",
        "Name"};
            this._controlReportList.ColumnCount = 2;
            this._controlReportList.ColumnFormats = new string[] {
        "number",
        "name"};
            this._controlReportList.ColumnNames = new string[] {
        "number",
        "name"};
            this._controlReportList.ColumnWidths = new int[] {
        148,
        260};
            this._controlReportList.ContextMain = null;
            this._controlReportList.DefaultContextMenuStrip = null;
            this._controlReportList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlReportList.Formatter = this._controlReportList;
            this._controlReportList.ImageList = this._imageList;
            this._controlReportList.Location = new System.Drawing.Point(0, 0);
            this._controlReportList.Name = "_controlReportList";
            this._controlReportList.Selected = null;
            this._controlReportList.Size = new System.Drawing.Size(413, 617);
            this._controlReportList.TabIndex = 0;
            this._controlReportList.Changed += new System.EventHandler(this.ControlReportList_Changed);
            // 
            // _tabPageExplorerRowSchema
            // 
            this._tabPageExplorerRowSchema.Controls.Add(this._controlRowSchemaTree);
            this._tabPageExplorerRowSchema.Location = new System.Drawing.Point(4, 22);
            this._tabPageExplorerRowSchema.Name = "_tabPageExplorerRowSchema";
            this._tabPageExplorerRowSchema.Size = new System.Drawing.Size(355, 617);
            this._tabPageExplorerRowSchema.TabIndex = 1;
            this._tabPageExplorerRowSchema.Text = "Zeilen-Schema";
            // 
            // _controlRowSchemaTree
            // 
            this._controlRowSchemaTree.AllowDrop = true;
            this._controlRowSchemaTree.CheckBoxes = false;
            this._controlRowSchemaTree.ContextMain = null;
            this._controlRowSchemaTree.DefaultContextMenuStrip = null;
            this._controlRowSchemaTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlRowSchemaTree.ImageIndex = null;
            this._controlRowSchemaTree.ImageList = this._imageList;
            this._controlRowSchemaTree.Location = new System.Drawing.Point(0, 0);
            this._controlRowSchemaTree.Name = "_controlRowSchemaTree";
            this._controlRowSchemaTree.ReadOnly = false;
            this._controlRowSchemaTree.Size = new System.Drawing.Size(355, 617);
            this._controlRowSchemaTree.TabIndex = 0;
            this._controlRowSchemaTree.Changed += new System.EventHandler(this.ControlRowSchemaTree_Changed);
            this._controlRowSchemaTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.ControlRowSchemaTree_DragDrop);
            this._controlRowSchemaTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.ControlRowSchemaTree_DragEnter);
            this._controlRowSchemaTree.DragOver += new System.Windows.Forms.DragEventHandler(this.ControlRowSchemaTree_DragOver);
            // 
            // _tabPageExplorerColumnSchema
            // 
            this._tabPageExplorerColumnSchema.Controls.Add(this._controlColumnSchemaTree);
            this._tabPageExplorerColumnSchema.Location = new System.Drawing.Point(4, 22);
            this._tabPageExplorerColumnSchema.Name = "_tabPageExplorerColumnSchema";
            this._tabPageExplorerColumnSchema.Size = new System.Drawing.Size(355, 617);
            this._tabPageExplorerColumnSchema.TabIndex = 2;
            this._tabPageExplorerColumnSchema.Text = "Spalten-Schema";
            // 
            // _controlColumnSchemaTree
            // 
            this._controlColumnSchemaTree.CheckBoxes = false;
            this._controlColumnSchemaTree.ContextMain = null;
            this._controlColumnSchemaTree.DefaultContextMenuStrip = null;
            this._controlColumnSchemaTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlColumnSchemaTree.ImageIndex = null;
            this._controlColumnSchemaTree.ImageList = this._imageList;
            this._controlColumnSchemaTree.Location = new System.Drawing.Point(0, 0);
            this._controlColumnSchemaTree.Name = "_controlColumnSchemaTree";
            this._controlColumnSchemaTree.ReadOnly = false;
            this._controlColumnSchemaTree.Size = new System.Drawing.Size(355, 617);
            this._controlColumnSchemaTree.TabIndex = 0;
            this._controlColumnSchemaTree.Changed += new System.EventHandler(this.ControlColumnSchemaTree_Changed);
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._flowLayoutPanel);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(4, 619);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Padding = new System.Windows.Forms.Padding(4);
            this._panelButtons.Size = new System.Drawing.Size(835, 40);
            this._panelButtons.TabIndex = 3;
            // 
            // _flowLayoutPanel
            // 
            this._flowLayoutPanel.Controls.Add(this._buttonSave);
            this._flowLayoutPanel.Controls.Add(this._buttonCancel);
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._flowLayoutPanel.Location = new System.Drawing.Point(4, 4);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(827, 32);
            this._flowLayoutPanel.TabIndex = 1;
            // 
            // _buttonSave
            // 
            this._buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonSave.Location = new System.Drawing.Point(728, 3);
            this._buttonSave.Name = "_buttonSave";
            this._buttonSave.Size = new System.Drawing.Size(96, 24);
            this._buttonSave.TabIndex = 2;
            this._buttonSave.Text = "Übernehmen";
            this._buttonSave.Click += new System.EventHandler(this.ButtonSave_Click);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._buttonCancel.Location = new System.Drawing.Point(626, 3);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(96, 24);
            this._buttonCancel.TabIndex = 1;
            this._buttonCancel.Text = "Zurücksetzen";
            this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
            // 
            // _splitContainer
            // 
            this._splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer.Location = new System.Drawing.Point(0, 0);
            this._splitContainer.Name = "_splitContainer";
            // 
            // _splitContainer.Panel1
            // 
            this._splitContainer.Panel1.Controls.Add(this._tabControlExplorer);
            this._splitContainer.Panel1.Padding = new System.Windows.Forms.Padding(0, 16, 0, 0);
            this._splitContainer.Panel1MinSize = 200;
            // 
            // _splitContainer.Panel2
            // 
            this._splitContainer.Panel2.Controls.Add(this._controlExtensionContainer);
            this._splitContainer.Panel2.Controls.Add(this._panelButtons);
            this._splitContainer.Panel2.Controls.Add(this._panelRightTop);
            this._splitContainer.Panel2.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this._splitContainer.Size = new System.Drawing.Size(1264, 659);
            this._splitContainer.SplitterDistance = 421;
            this._splitContainer.TabIndex = 3;
            // 
            // FormManagement
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1264, 681);
            this.Controls.Add(this._splitContainer);
            this.Name = "FormManagement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Reportverwaltung";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormManagement_FormClosed);
            this.Load += new System.EventHandler(this.FormManagement_Load);
            this.Controls.SetChildIndex(this._splitContainer, 0);
            this._panelRightTop.ResumeLayout(false);
            this._tabControlExplorer.ResumeLayout(false);
            this._tabPageExplorerReport.ResumeLayout(false);
            this._tabPageExplorerRowSchema.ResumeLayout(false);
            this._tabPageExplorerColumnSchema.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
