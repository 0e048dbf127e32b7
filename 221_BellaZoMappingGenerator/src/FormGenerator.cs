using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using C1.Win.C1FlexGrid;

namespace BellaZo.Mapping.Generator
{
    /// <summary>
    /// The window of a generated report: the user picks a report and runs it; the rows of its
    /// row schema show the values of its columns, group rows the sums below them. The selected
    /// cell is the context of the grid's menu (account sheet, details, open items, transfer), and
    /// the report can be exported to Excel.
    /// </summary>
    public class FormGenerator : FormStandard
    {
        private const int _COLUMN_NUMBER = 0;
        private const int _COLUMN_NAME = 1;
        private const int _COLUMN_DATA = 2;

        private readonly Context _context = new Context { Category = ContextFunctionCategory.Report };
        private Panel _panelTop;
        private Label _labelReport;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxReport;
        private Button _buttonExecute;
        private Button _buttonExport;
        private C1FlexGrid _grid;
        private ContextMenuStrip _contextMenuStrip;

        public FormGenerator()
        {
            InitializeComponent();
            _context.ToolStrip = _contextMenuStrip;
            UpdateButtons();
        }

        /// <summary>
        /// Raised when the user runs the selected report.
        /// </summary>
        public event EventHandler DemandGenerate;

        /// <summary>
        /// Raised when the user exports the shown report.
        /// </summary>
        public event EventHandler DemandExport;

        /// <summary>
        /// The generator of the report shown, null before a run.
        /// </summary>
        public Lib.Generator Generator { get; private set; }

        public IReport Report
        {
            get { return (IReport)_comboBoxReport.Selected; }
            set { _comboBoxReport.Selected = value; }
        }

        /// <summary>
        /// The report that the grid shows (the one selected when it ran).
        /// </summary>
        public IReport ShownReport { get; private set; }

        [AddData(AddDataEnum.Static)]
        public void Add(IEnumerable<IReport> reports)
        {
            Condition.ArgumentIsNotNull(reports, nameof(reports));

            _comboBoxReport.Add(reports.OrderByNumber());
        }

        /// <summary>
        /// Shows the rows of the generator: one grid column per available column of the report's
        /// column schema, in number order as the generator orders the cells.
        /// </summary>
        public void Set(IReport report, Lib.Generator generator)
        {
            Condition.ArgumentIsNotNull(report, nameof(report));
            Condition.ArgumentIsNotNull(generator, nameof(generator));

            ShownReport = report;
            Generator = generator;
            var columns = report.ColumnSchema.GetAvailableColumns().OrderBy(c => c.Number).ToList();

            _grid.BeginUpdate();
            try
            {
                _grid.Rows.Count = 1;
                _grid.Cols.Count = _COLUMN_DATA + columns.Count;
                _grid.Cols[_COLUMN_NUMBER].Caption = MelnoFen.Lib.Properties.Resources.DisplayNameNumber;
                _grid.Cols[_COLUMN_NAME].Caption = MelnoFen.Lib.Properties.Resources.DisplayNameName;
                for (var i = 0; i < columns.Count; i++)
                {
                    _grid.Cols[_COLUMN_DATA + i].Caption = columns[i].ToString();
                    _grid.Cols[_COLUMN_DATA + i].DataType = typeof(decimal);
                    _grid.Cols[_COLUMN_DATA + i].Format = "N2";
                }

                foreach (var generatorRow in generator.GetRows())
                {
                    var row = _grid.Rows.Add();
                    row.UserData = generatorRow;
                    // The path holds one "/" per level, so the name is indented by its depth.
                    var level = generatorRow.Path.Count(c => c == '/') - 1;
                    _grid[row.Index, _COLUMN_NUMBER] = generatorRow.Number;
                    _grid[row.Index, _COLUMN_NAME] = new string(' ', 2 * level) + generatorRow.Name;
                    foreach (var cell in generatorRow.Cells)
                    {
                        if (cell.Value.Type != CellType.Ignored)
                        {
                            _grid[row.Index, _COLUMN_DATA + cell.Key] = cell.Value.Value;
                        }
                    }
                }
                _grid.AutoSizeCols();
            }
            finally
            {
                _grid.EndUpdate();
            }
            UpdateContext();
            UpdateButtons();
        }

        /// <summary>
        /// The cell of the grid at the row and data column, null outside the data cells.
        /// </summary>
        public GeneratorCell GetCell(int row, int col)
        {
            if (row < _grid.Rows.Fixed || row >= _grid.Rows.Count || col < _COLUMN_DATA)
            {
                return null;
            }
            var generatorRow = _grid.Rows[row].UserData as GeneratorRow;
            return generatorRow != null && generatorRow.Cells.TryGetValue(col - _COLUMN_DATA, out var cell) ? cell : null;
        }

        private void ButtonExecute_Click(object sender, EventArgs e)
        {
            DemandGenerate?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            DemandExport?.Invoke(this, EventArgs.Empty);
        }

        private void ComboBoxReport_Changed(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void Grid_RowColChange(object sender, EventArgs e)
        {
            UpdateContext();
        }

        private void UpdateButtons()
        {
            _buttonExecute.Enabled = Report != null;
            _buttonExport.Enabled = Generator != null;
        }

        /// <summary>
        /// The selected cell (with its account, where its row is one) is the grid's context.
        /// </summary>
        private void UpdateContext()
        {
            _context.Clear();
            var cell = GetCell(_grid.Row, _grid.Col);
            if (cell != null)
            {
                _context.Add(cell);
            }
            Context = cell;
        }

        private void InitializeComponent()
        {
            _panelTop = new Panel();
            _labelReport = new Label();
            _comboBoxReport = new ComboBoxVisibleUniqueObjectExtended();
            _buttonExecute = new Button();
            _buttonExport = new Button();
            _grid = new C1FlexGrid();
            _contextMenuStrip = new ContextMenuStrip();
            ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
            _panelTop.SuspendLayout();
            SuspendLayout();
            _labelReport.Location = new System.Drawing.Point(8, 12);
            _labelReport.Name = "_labelReport";
            _labelReport.Size = new System.Drawing.Size(60, 20);
            _labelReport.Text = "&Report:";
            _comboBoxReport.Location = new System.Drawing.Point(72, 8);
            _comboBoxReport.MinDropDownWidth = 200;
            _comboBoxReport.Name = "_comboBoxReport";
            _comboBoxReport.Size = new System.Drawing.Size(300, 24);
            _comboBoxReport.TabIndex = 0;
            _comboBoxReport.Changed += ComboBoxReport_Changed;
            _buttonExecute.FlatStyle = FlatStyle.System;
            _buttonExecute.Location = new System.Drawing.Point(384, 8);
            _buttonExecute.Name = "_buttonExecute";
            _buttonExecute.Size = new System.Drawing.Size(96, 24);
            _buttonExecute.TabIndex = 1;
            _buttonExecute.Text = "&Ausführen";
            _buttonExecute.Click += ButtonExecute_Click;
            _buttonExport.FlatStyle = FlatStyle.System;
            _buttonExport.Location = new System.Drawing.Point(488, 8);
            _buttonExport.Name = "_buttonExport";
            _buttonExport.Size = new System.Drawing.Size(96, 24);
            _buttonExport.TabIndex = 2;
            _buttonExport.Text = "E&xportieren...";
            _buttonExport.Click += ButtonExport_Click;
            _panelTop.Controls.Add(_labelReport);
            _panelTop.Controls.Add(_comboBoxReport);
            _panelTop.Controls.Add(_buttonExecute);
            _panelTop.Controls.Add(_buttonExport);
            _panelTop.Dock = DockStyle.Top;
            _panelTop.Name = "_panelTop";
            _panelTop.Size = new System.Drawing.Size(800, 40);
            _grid.AllowEditing = false;
            _grid.ContextMenuStrip = _contextMenuStrip;
            _grid.Dock = DockStyle.Fill;
            _grid.Name = "_grid";
            _grid.Rows.Count = 1;
            _grid.Rows.Fixed = 1;
            _grid.Cols.Count = _COLUMN_DATA;
            _grid.Cols.Fixed = 0;
            _grid.TabIndex = 3;
            _grid.RowColChange += Grid_RowColChange;
            _contextMenuStrip.Name = "_contextMenuStrip";
            ClientSize = new System.Drawing.Size(800, 500);
            Controls.Add(_grid);
            Controls.Add(_panelTop);
            Name = "FormGenerator";
            Text = "Report";
            ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
            _panelTop.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
