/*
 * Shows a grid of open-item accounts against assessment schemes, where rows are accounts and
 * columns are schemes, and it has one combo box for a proceeding and one for an account. The
 * presenter first stores the schemes with Set(assessmentSchemes), then fills the proceeding list
 * with Set(proceedings, ...). Choosing a proceeding clears the grid, adds one column per scheme
 * and fills the account list. Choosing an account raises DemandData, and the listener answers with
 * Set(openItems, balances), which adds the rows. The schemes must be set before any proceeding is
 * selected, because building the columns enumerates them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.ManagementAccountMonitoring
{
    public class ControlAccountMonitoring : ControlStandard, IPresentationAccountMonitoring, ISettingValueColors, INotifyPropertyChanged
    {
        #region Designer Code

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel _panelTop;
        private System.Windows.Forms.GroupBox _groupBoxPreferences;
        private System.Windows.Forms.Panel _panelPreferences;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxProceeding;
        private System.Windows.Forms.Label _labelProceeding;
        private System.Windows.Forms.Label _labelAccountMonitoring;
        private System.Windows.Forms.Panel _panelGrid;
        private ControlSubtotalGrid _grid;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAccounts;
        private System.Windows.Forms.ToolStripContainer _toolStripContainer;
        private SubtotalToolStripManager _subtotalToolStripManager;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._panelTop = new System.Windows.Forms.Panel();
            this._groupBoxPreferences = new System.Windows.Forms.GroupBox();
            this._panelPreferences = new System.Windows.Forms.Panel();
            this._comboBoxAccounts = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._comboBoxProceeding = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelProceeding = new System.Windows.Forms.Label();
            this._labelAccountMonitoring = new System.Windows.Forms.Label();
            this._panelGrid = new System.Windows.Forms.Panel();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._grid = new BellaZo.Base.Lib.ControlSubtotalGrid();
            this._subtotalToolStripManager = new BellaZo.Base.Lib.SubtotalToolStripManager(this.components);
            this._panelTop.SuspendLayout();
            this._groupBoxPreferences.SuspendLayout();
            this._panelPreferences.SuspendLayout();
            this._panelGrid.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._groupBoxPreferences);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this._panelTop.Size = new System.Drawing.Size(944, 85);
            this._panelTop.TabIndex = 42;
            // 
            // _groupBoxPreferences
            // 
            this._groupBoxPreferences.Controls.Add(this._panelPreferences);
            this._groupBoxPreferences.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBoxPreferences.Location = new System.Drawing.Point(12, 0);
            this._groupBoxPreferences.Name = "_groupBoxPreferences";
            this._groupBoxPreferences.Size = new System.Drawing.Size(932, 85);
            this._groupBoxPreferences.TabIndex = 0;
            this._groupBoxPreferences.TabStop = false;
            this._groupBoxPreferences.Text = "Festlegungen";
            // 
            // _panelPreferences
            // 
            this._panelPreferences.Controls.Add(this._comboBoxAccounts);
            this._panelPreferences.Controls.Add(this._comboBoxProceeding);
            this._panelPreferences.Controls.Add(this._labelProceeding);
            this._panelPreferences.Controls.Add(this._labelAccountMonitoring);
            this._panelPreferences.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelPreferences.Location = new System.Drawing.Point(3, 16);
            this._panelPreferences.Name = "_panelPreferences";
            this._panelPreferences.Padding = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this._panelPreferences.Size = new System.Drawing.Size(926, 63);
            this._panelPreferences.TabIndex = 0;
            // 
            // _comboBoxAccounts
            // 
            this._comboBoxAccounts.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this._comboBoxAccounts.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._comboBoxAccounts.Location = new System.Drawing.Point(112, 38);
            this._comboBoxAccounts.MinDropDownWidth = 200;
            this._comboBoxAccounts.Name = "_comboBoxAccounts";
            this._comboBoxAccounts.SelectedIndex = -1;
            this._comboBoxAccounts.Size = new System.Drawing.Size(809, 21);
            this._comboBoxAccounts.TabIndex = 3;
            // 
            // _comboBoxProceeding
            // 
            this._comboBoxProceeding.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this._comboBoxProceeding.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._comboBoxProceeding.Location = new System.Drawing.Point(112, 13);
            this._comboBoxProceeding.MinDropDownWidth = 200;
            this._comboBoxProceeding.Name = "_comboBoxProceeding";
            this._comboBoxProceeding.SelectedIndex = -1;
            this._comboBoxProceeding.Size = new System.Drawing.Size(809, 21);
            this._comboBoxProceeding.TabIndex = 1;
            // 
            // _labelProceeding
            // 
            this._labelProceeding.AutoSize = true;
            this._labelProceeding.Location = new System.Drawing.Point(10, 17);
            this._labelProceeding.Name = "_labelProceeding";
            this._labelProceeding.Size = new System.Drawing.Size(53, 13);
            this._labelProceeding.TabIndex = 0;
            this._labelProceeding.Text = "Verfahren";
            // 
            // _labelAccountMonitoring
            // 
            this._labelAccountMonitoring.AutoSize = true;
            this._labelAccountMonitoring.Location = new System.Drawing.Point(10, 46);
            this._labelAccountMonitoring.Name = "_labelAccountMonitoring";
            this._labelAccountMonitoring.Size = new System.Drawing.Size(35, 13);
            this._labelAccountMonitoring.TabIndex = 2;
            this._labelAccountMonitoring.Text = "Konto";
            // 
            // _panelGrid
            // 
            this._panelGrid.Controls.Add(this._toolStripContainer);
            this._panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelGrid.Location = new System.Drawing.Point(0, 85);
            this._panelGrid.Name = "_panelGrid";
            this._panelGrid.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this._panelGrid.Size = new System.Drawing.Size(944, 546);
            this._panelGrid.TabIndex = 43;
            // 
            // _toolStripContainer
            // 
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._grid);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(928, 513);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.Location = new System.Drawing.Point(8, 0);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.Size = new System.Drawing.Size(928, 538);
            this._toolStripContainer.TabIndex = 1;
            this._toolStripContainer.Text = "toolStripContainer1";
            // 
            // _grid
            // 
            this._grid.AutoHideEmptyColumns = true;
            this._grid.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.DataExpression;
            this._grid.ContextMain = null;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.EnableRemarks = false;
            this._grid.ExtraHeaders = 1;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.NullValueVisibility = BellaZo.Base.Lib.NullValueVisibility.All;
            this._grid.PreSetColumnsFixed = true;
            this._grid.RootSymbol = null;
            this._grid.Size = new System.Drawing.Size(928, 513);
            this._grid.TabIndex = 0;
            this._grid.TextColorZero = System.Drawing.Color.Black;
            this._grid.VisibleColumns = new[] {
        "columnNumber",
        "columnName"};
            this._grid.VisibleRemarks = false;
            // 
            // _subtotalToolStripManager
            // 
            this._subtotalToolStripManager.Panel = this._toolStripContainer.TopToolStripPanel;
            this._subtotalToolStripManager.SubtotalGrid = this._grid;
            // 
            // ControlAccountMonitoring
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.DataExpression;
            this.Controls.Add(this._panelGrid);
            this.Controls.Add(this._panelTop);
            this.Name = "ControlAccountMonitoring";
            this.Size = new System.Drawing.Size(944, 631);
            this._panelTop.ResumeLayout(false);
            this._groupBoxPreferences.ResumeLayout(false);
            this._panelPreferences.ResumeLayout(false);
            this._panelPreferences.PerformLayout();
            this._panelGrid.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Raised after an account becomes selected, or after a single account is auto-selected,
        /// asking the listener to supply rows through Set(openItems, balances).
        /// </summary>
        public event EventHandler DemandData;


        /// <summary>
        /// Cleared while a proceeding change rebuilds the columns and the account list, so
        /// OnDemandData stays silent; the finally block restores it even if the rebuild throws.
        /// </summary>
        private bool _triggerDemandData = true;

        public ControlAccountMonitoring()
        {
            InitializeComponent();
            
            _comboBoxProceeding.SelectedChanged += ComboBoxProceeding_SelectedChanged;
            _comboBoxAccounts.SelectedChanged += ComboBoxAccounts_SelectedChanged;

            _grid.SelectedChanged += Grid_SelectedChanged;
        }

        /// <summary>
        /// Queried from the selected proceeding on every get and never cached; with no proceeding
        /// it returns a new empty list.
        /// </summary>
        public IEnumerable<IMainAccount> AvailableAccounts
        {
            get
            {
                if (IsProceedingSelected)
                {
                    return SelectedProceeding.GetAvailableAccountsMonitoring();
                }
                return new List<IMainAccount>();
            }
        }

        public IEnumerable<Assessment> AvailableAssessmentSchemes { get; private set; }

        public IEnumerable<IProceeding> AvailableProceedings { get; private set; }

        private bool IsAccountSelected
        {
            get { return _comboBoxAccounts.Selected != null; }
        }

        private bool IsAssmentSchemaSelected
        {
            get { return _grid.SelectedColumnId.HasValue; }
        }

        private bool IsProceedingSelected
        {
            get { return _comboBoxProceeding.Selected != null; }
        }

        public IMainAccount SelectedAccount
        {
            get { return _comboBoxAccounts.Selected as IMainAccount; }
        }

        private Assessment SelectedAssessmentSchema
        {
            get
            {
                if (!IsAssmentSchemaSelected)
                {
                    return null;
                }

                // A column id is a position in AvailableAssessmentSchemes, because
                // BuildGridColumns and Set both walk the schemes in the same order. With schemes
                // A, B and C, id 2 gives C; an id outside 0..2 falls back to A.
                if (_grid.SelectedColumnId >= 0 && _grid.SelectedColumnId < AvailableAssessmentSchemes.Count())
                {
                    return AvailableAssessmentSchemes.ElementAt(_grid.SelectedColumnId.Value);
                }
                // not plausible...
                return AvailableAssessmentSchemes.First();
            }
        }

        public IProceeding SelectedProceeding
        {
            get { return _comboBoxProceeding.Selected as IProceeding; }
            set
            {
                // Null is always accepted, so the designer's null assignment works before
                // AvailableProceedings is set. Any other value must be in the list, otherwise it
                // is dropped without an error.
                if (value == null || AvailableProceedings.Contains(value))
                {
                    _comboBoxProceeding.Selected = value;
                }
                // else: ignorieren
            }
        }
        public Color TextColorNegative
        {
            get
            {
                return _grid.TextColorNegative;
            }
            set
            {
                _grid.TextColorNegative = value;
            }
        }
        public Color TextColorPositive
        {
            get
            {
                return _grid.TextColorPositive;
            }
            set
            {
                _grid.TextColorPositive = value;
            }
        }

        public Color TextColorZero
        {
            get
            {
                return _grid.TextColorZero;
            }
            set
            {
                _grid.TextColorZero = value;
            }
        }

        private void OnDemandData()
        {
            if (DemandData != null && _triggerDemandData)
            {
                DemandData(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only a non-null selection asks for data; clearing the account list does not.
        /// </summary>
        private void ComboBoxAccounts_SelectedChanged(object sender, EventArgs e)
        {
            if (IsAccountSelected)
            {
                OnDemandData();
            }
        }

        private void ComboBoxProceeding_SelectedChanged(object sender, EventArgs e)
        {
            // Clearing comes first, so rows and columns from the previous proceeding never mix
            // with new ones, and a null selection leaves an empty grid.
            _grid.ClearNodes();
            _grid.ClearColumns();
            // denn sonst wird für jede neu gesetzte Spalte Demand getriggert. 
            try
            {
                _triggerDemandData = false;
                if (IsProceedingSelected)
                {
                    // Columns are added before the account list is filled, so they already exist
                    // if the single-account auto-selection leads to rows being added.
                    BuildGridColumns();
                    ConfigureComboBoxAccounts();
                }
            }
            finally
            {
                _triggerDemandData = true;
            }
        }

        /// <summary>
        /// Copies each present selection into the grid's context. An absent selection leaves its
        /// context entry untouched by this handler.
        /// </summary>
        private void Grid_SelectedChanged(object sender, EventArgs e)
        {
            if (IsProceedingSelected)
            {
                _grid.Context.Set<IProceeding>(SelectedProceeding);
            }
            if (IsAccountSelected)
            {
                _grid.Context.Set<IMainAccount>(SelectedAccount);
            }
            if (IsAssmentSchemaSelected)
            {
                _grid.Context.Set<Assessment>(SelectedAssessmentSchema);
            }
        }

        /// <summary>
        /// Each value comes from the first balance whose first account id equals the open item's id
        /// and whose Assessment equals the scheme; with no match it is 0. With schemes A and B and
        /// a balance only for B, values are {0: 0, 1: B's aggregate}. Every balance needs at least
        /// one account, because First throws on an empty list.
        /// </summary>
        public void Set(IEnumerable<IOpenItemAccount> openItems, IEnumerable<FullBalance> balances)
        {
            _grid.ClearNodes();
            // ein IOpenItemAccount pro Zeile
            foreach (var openItem in openItems.OrderBy(oi => oi.Number))
            {
                int columnId = 0;
                var values = new Dictionary<int, decimal>();
                foreach (var assessment in AvailableAssessmentSchemes)
                {
                    var balance = balances.FirstOrDefault(b => b.Accounts.First().Id == openItem.Id && b.Assessment == assessment);
                    values.Add(columnId++, balance != null ? balance.Aggregate : 0);
                }
                AddGridNode(openItem, values);
            }
        }

        /// <summary>
        /// Only stores the schemes; the columns change on the next proceeding selection.
        /// </summary>
        public void Set(IEnumerable<Assessment> assessmentSchemes)
        {
            AvailableAssessmentSchemes = assessmentSchemes;
        }

        /// <summary>
        /// A list with exactly one entry overrides selectThisProceeding. A preselection outside the
        /// list throws, and a null one with two or more entries selects nothing here.
        /// </summary>
        public void Set(IEnumerable<IProceeding> proceedings, IProceeding selectThisProceeding)
        {
            if (proceedings == null)
            {
                throw new ArgumentNullException("proceedings");
            }
            AvailableProceedings = proceedings;
            ConfigureComboBoxProceedings();

            // ohne Bedeutung - ist nur 1 Proceeding vorhanden, dann wird es gewählt
            if (proceedings.Count() == 1)
            {
                selectThisProceeding = proceedings.First();
            }

            if (selectThisProceeding != null)
            {
                if (!proceedings.Contains(selectThisProceeding))
                {
                    throw new ArgumentException("selectThisProceeding");
                }
                SelectedProceeding = selectThisProceeding;
            }
        }

        private void AddGridNode(INumberNameDescriptionObject openItem, Dictionary<int, decimal> values)
        {
            // The row shows number and name; the third text field stays empty.
            _grid.AddNode(openItem, openItem.Number, openItem.Name, string.Empty, values);
        }

        private void BuildGridColumns()
        {
            foreach (var a in AvailableAssessmentSchemes)
            {
                // Every column uses the number format of the selected proceeding's accounting
                // unit, so a proceeding must be selected.
                _grid.AddColumn(SelectedProceeding.AccountingUnit.NumberFormatInfo,
                    false,
                    a.Number,
                    a.Name);
            }
        }

        private void ConfigureComboBoxAccounts()
        {
            _comboBoxAccounts.Clear();
            IEnumerable<IMainAccount> accounts = SelectedProceeding.GetAvailableAccountsMonitoring();
            _comboBoxAccounts.Add<IMainAccount>(accounts);
            // The caller has suppressed DemandData; setting the flag back to true here lets this
            // auto-selection raise it, and the caller's finally block keeps it true afterwards.
            if (accounts.Count() == 1)
            {
                // trigger Demaned Data
                _triggerDemandData = true;
                _comboBoxAccounts.Selected = accounts.First();
            }
        }

        private void ConfigureComboBoxProceedings()
        {
            _comboBoxProceeding.Clear();
            _comboBoxProceeding.Add<IProceeding>(AvailableProceedings);
        }
    }
}
