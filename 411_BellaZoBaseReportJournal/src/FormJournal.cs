/*
 * Shows the accounting rows of accounting circles for one mandatory client and a range of journal
 * numbers, and exports or prints them as a journal report. The form fetches no data itself:
 * Execute raises DemandAccountingCircles, and Set is what fills the grid, while choosing a client
 * clears the grid and raises DemandLastJournal. Each change of client, range or Max runs
 * UpdateDetails and UpdateButton, which decide the details text, the status line and whether
 * Execute is enabled. The range is read from the application settings on Load, written back on
 * range changes and saved on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportJournal {
    public partial class FormJournal : FormReport, ISettingCancelation, INotifyPropertyChanged, ISettingCompressed, ISettingAccountDegrees, ISettingMandatoryClient, IControlDefaultAccountingUnit, ISettingsColumnsBase, ISettingsFormUserViewsBase, ISettingsFormUserViews {
        /// <summary>
        /// Largest allowed difference End - Begin; UpdateButton refuses anything above it, e.g.
        /// Begin 1 and End 10002 give 10001 and are refused, while End 10001 gives exactly 10000
        /// and passes.
        /// </summary>
        private const int _MAX_RANGE = 10000;

        public event EventHandler DemandAccountingCircles;

        public event EventHandler DemandLastJournal;

        /// <summary>
        /// Circles last passed to Set; GetAccountingCircles returns this same list as a sequence.
        /// </summary>
        private readonly List<AccountingCircle> _accountingCircles = new List<AccountingCircle>();
        private readonly List<IMandatoryClient> _mandatoryClients = new List<IMandatoryClient>();

        private readonly ReportFormKeyEventHandler _formKeyEvenHandler;
        private bool _allowExecute;
        /// <summary>
        /// Starts true so that WriteSettings ignores range changes until ReadSettings, run at Load,
        /// has finished and cleared it.
        /// </summary>
        private bool _readSettings = true;

        /// <summary>
        /// Setting it reruns UpdateButton, so granting or withdrawing permission changes Execute
        /// and the status at once.
        /// </summary>
        public bool AllowExecute {
            get { return _allowExecute; }
            set {
                _allowExecute = value;
                UpdateButton();
            }
        }

        public bool AllowExport {
            get { return _buttonExport.Enabled; }
            set { _buttonExport.Enabled = value; }
        }

        public bool AllowPrint {
            get { return _buttonPrint.Enabled; }
            set { _buttonPrint.Enabled = value; }
        }

        public int Begin {
            get { return _controlNumericRange.ViewModel.Begin; }
            set { _controlNumericRange.ViewModel.Begin = value; }
        }

        /// <summary>
        /// True exactly when UpdateButton last enabled Execute, i.e. all its checks passed.
        /// </summary>
        public bool CanDemandAccountingCircles { get { return _buttonExecute.Enabled; } }

        public Dictionary<string, int> ColumnsOrder { get; set; } = new Dictionary<string, int>();

        public Dictionary<string, int> ColumnsWidth {
            get {
                return _grid.ColumnsWidth;
            }
            set {
                _grid.ColumnsWidth = value;
            }
        }

        public IAccountingUnit DefaultAccountingUnit { get; set; }

        public int End {
            get { return _controlNumericRange.ViewModel.End; }
            set { _controlNumericRange.ViewModel.End = value; }
        }

        /// <summary>
        /// Casts the combo's selection; null when nothing is selected, which UpdateButton reports
        /// as a missing client.
        /// </summary>
        public IMandatoryClient MandatoryClient {
            get { return (IMandatoryClient)_comboBoxMandatoryClient.Selected; }
            set { _comboBoxMandatoryClient.Selected = (INumberNameDescriptionObject)value; }
        }

        public int Max {
            get { return _controlNumericRange.ViewModel.Max; }
            set {
                _controlNumericRange.ViewModel.Max = value;
                // The range's control tells only of changes of Begin and End: the last number
                // decides the Execute button too.
                UpdateStatus();
            }
        }

        public bool ShowCancelation {
            get { return _grid.ShowCancelation; }
            set { _grid.ShowCancelation = value; }
        }

        public bool ShowCompressed {
            get { return _grid.ShowCompressed; }
            set { _grid.ShowCompressed = value; }
        }

        public bool ShowDegreeInternal {
            get { return _grid.ShowDegreeInternal; }
            set { _grid.ShowDegreeInternal = value; }
        }

        public bool ShowDegreeMain {
            get { return _grid.ShowDegreeMain; }
            set { _grid.ShowDegreeMain = value; }
        }

        public bool ShowDegreeOpenItem {
            get { return _grid.ShowDegreeOpenItem; }
            set { _grid.ShowDegreeOpenItem = value; }
        }

        public bool StrikeoutCancelation {
            get { return _grid.StrikeoutCancelation; }
            set { _grid.StrikeoutCancelation = value; }
        }

        /// <summary>Gibt die untergeordnete Steuerelemnet zurück.</summary>
        public ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings { get { return _toolStripManagementFormUserSettings; } }

        public string[] VisibleColumns {
            get {
                return _grid.VisibleColumns;
            }
            set {
                _grid.VisibleColumns = value;
            }
        }

        /// <summary>
        /// Hiding also collapses the first table row to height 0 so the range row moves up; showing
        /// restores it to 24.
        /// </summary>
        public bool VisibleMandatoryClient {
            get { return _labelMandatoryClient.Visible; }
            set {
                var visible = value;
                _labelMandatoryClient.Visible = visible;
                _comboBoxMandatoryClient.Visible = visible;
                _tableLayoutPanel.RowStyles[0].Height = visible ? 24 : 0;
            }
        }


        /// <summary>
        /// Assigning ReportGrid hands the grid to the base report form; the UpdateButton call
        /// leaves Execute disabled, as _allowExecute is still false, and shows the
        /// missing-authorization status.
        /// </summary>
        public FormJournal() {
            InitializeComponent();
            _formKeyEvenHandler = new ReportFormKeyEventHandler(this);
            this.KeyDown += (sender, args) => {
                _formKeyEvenHandler.HandleKeyDown(args);
            };
            UpdateButton();
            _grid.ProgressChanged += _grid_ProgressChanged;
            ReportGrid = _grid;
            _toolStripManagementFormUserSettings.Form = this;
            ColumnsWidth = new Dictionary<string, int>();
        }

        [AddData(AddDataEnum.DelegateToExecuteWhenReady)]
        public void Add(IEnumerable<IMandatoryClient> mandatoryClients) {
            Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));

            // Only clients returned by Available() are kept and offered in the combo; the others
            // are dropped.
            _mandatoryClients.AddRange(mandatoryClients.Available());

            _comboBoxMandatoryClient.Add(mandatoryClients.Available());
        }

        public IEnumerable<AccountingCircle> GetAccountingCircles() {
            return _accountingCircles.AsEnumerable();
        }

        /// <summary>
        /// Replaces the stored circles and the grid contents. Rows keep the order of the circles
        /// and are sorted by Journal only within each circle, e.g. circles A with journals 5,3 and
        /// B with 1 give 3,5,1.
        /// </summary>
        public void Set(IAccountingUnit accountingUnit, IEnumerable<AccountingCircle> accountingCircles) {
            _accountingCircles.Clear();
            _accountingCircles.AddRange(accountingCircles);

            _grid.Clear();

            var list = _accountingCircles.SelectMany(c => c.GetAccountingRows().OrderBy(r => r.Journal)).ToList();        // in Kreise aufgliedern, pro Kreis nach Journal sortieren

            _grid.Show(accountingUnit, list);
        }

        /// <summary>
        /// Refreshes the details text, then the button state and status; the client and range
        /// handlers run the same pair.
        /// </summary>
        public void UpdateStatus() {
            UpdateDetails();
            UpdateButton();
        }

        protected override bool SelectControl(int index) {
            return _formKeyEvenHandler.SelectNextControl(index);
        }

        private void _buttonExecute_Click(object sender, EventArgs e) {
            OnDemandAccountingCircles();
        }

        private void _buttonExport_Click(object sender, EventArgs e) {
            ExportToExcel();
        }

        private void _buttonPrint_Click(object sender, EventArgs e) {
            PrintPreview();
        }

        /// <summary>
        /// The grid's rows belong to the previous client, so they are cleared before
        /// DemandLastJournal is raised.
        /// </summary>
        private void _comboBoxMandatoryClient_Changed(object sender, EventArgs e) {
            UpdateDetails();
            UpdateButton();
            _grid.Clear();
            OnDemandLastJournal(EventArgs.Empty);
        }

        /// <summary>
        /// Stores the new range in the settings object, which is saved only on closing, then clears
        /// the grid because its rows no longer match the range.
        /// </summary>
        private void _controlNumericRange_Changed(object sender, EventArgs e) {
            WriteSettings();
            UpdateDetails();
            UpdateButton();
            _grid.Clear();
        }

        /// <summary>
        /// Maps the grid's progress 0..100 onto 30..100 of the form's progress; multiplying before
        /// dividing keeps integer precision, e.g. 50 gives 30 + 3500/100 = 65.
        /// </summary>
        private void _grid_ProgressChanged(object sender, EventArgs e) {
            Progress = 30 + _grid.Progress * 70 / 100;
        }

        /// <summary>
        /// The file name uses the journal numbers the exporter took from the shown rows, which may
        /// differ from Begin and End.
        /// </summary>
        private void ExportToExcel() {
            var exporter = GetExcelExporter();
            exporter.StartExport(Text, GetExportFileName(exporter.JournalNumberBegin.ToString(), exporter.JournalNumberEnd.ToString()), false);
        }

        private void FormJournal_FormClosing(object sender, FormClosingEventArgs e) {
            WriteSettings();
            // Saving here is what makes the range written by WriteSettings survive a restart.
            Properties.Settings.Default.Save();
        }

        private void FormJournal_Load(object sender, EventArgs e) {
            ReadSettings();
        }

        /// <summary>
        /// Builds the exporter for both export and print preview from what the grid shows now.
        /// ColumnBalance is inserted right before ColumnAccountingUnitNumber and also marked
        /// hidden, and the subtotal heading goes in at the same index so headings stay aligned with
        /// the columns.
        /// </summary>
        private ExcelExporterJournal GetExcelExporter() {
            var columnAvailable = _grid.Columns.ToList();
            var index = columnAvailable.IndexOf("ColumnAccountingUnitNumber");
            columnAvailable.Insert(index, "ColumnBalance");

            var columnHidden = _grid.HiddenColumns.ToList();
            columnHidden.Add("ColumnBalance");

            var parameter = new ReportParameterAccountingCircle(columnAvailable.ToArray(), columnHidden.ToArray(), _grid.DynamicColumns) {
                MandatoryClient = MandatoryClient,
                Header = Properties.Resources.AccessCaption,
                HeaderAddOn = MandatoryClient.ToString(),
                StrikeoutCancelation = StrikeoutCancelation,
                ShowCompressed = ShowCompressed
            };

            var accessItems = _grid.GetRowAccountsToShow().ToArray();

            var mergedHeadings = _grid.Headers.ToList();
            mergedHeadings.Insert(index, Lib.Properties.Resources.DisplayNameSubtotal);

            // The journal range comes from the first and last shown rows, cast to
            // AccountingCircleRow, with Begin and End passed as the alternatives; all shown rows
            // go into one tuple with no account and no balance.
            var exportJournal = new ExcelExporterJournal(DefaultAccountingUnit, parameter) {
                JournalNumberBegin = accessItems.FirstOrDefault().GetIfNotNull(ra => ((AccountingCircleRow)ra.AccountingRow).Journal, Begin),
                JournalNumberEnd = accessItems.LastOrDefault().GetIfNotNull(ra => ((AccountingCircleRow)ra.AccountingRow).Journal, End),
                ColumnHeadings = mergedHeadings.ToArray(),
                TuplesAccountFullBalanceAccountingRowAccounts = new[] {
                    Tuple.Create((IAccount)null, (FullBalance)null, (IEnumerable<AccountingRowAccount>)_grid.GetRowAccountsToShow().ToArray()),
                },
                OptionExcelAddInEnabled = false,
                OptionWithDetailsEnabled = false
            };
            exportJournal.PublishReportPresets(2U);
            exportJournal.PublishReportPresetAuditing();

            return exportJournal;
        }

        private string GetExportFileName(string firstJournalNumber, string lastJournalNumber) {
            // E.g. journals 12 to 40 give the form title, the journal caption and "12-40", joined
            // by spaces.
            return Text + " " + Properties.Resources.CaptionJournalNumber + " " + firstJournalNumber + "-" + lastJournalNumber;
        }

        private void OnDemandAccountingCircles() {
            DemandAccountingCircles?.Invoke(this, EventArgs.Empty);
        }

        private void OnDemandLastJournal(EventArgs e) {
            DemandLastJournal?.Invoke(this, e);
        }

        private void PrintPreview() {
            var exporter = GetExcelExporter();
            exporter.PrintPreview(Text, false);
        }

        private void ReadSettings() {
            _readSettings = true;

            // Any Changed event raised by these assignments finds _readSettings still true, so
            // WriteSettings does not write a half-loaded range back; the stored uint values are
            // cast to int.
            _controlNumericRange.ViewModel.End = (int)Properties.Settings.Default.End;
            _controlNumericRange.ViewModel.Begin = (int)Properties.Settings.Default.Begin;

            _readSettings = false;
        }

        /// <summary>
        /// Disables Execute first, then the first failing check in the order permission, client,
        /// range size, Max alone sets Status and returns. Max 0 leaves Execute off with an empty
        /// status; only when every check passes is Execute enabled with the ready status.
        /// </summary>
        private void UpdateButton() {
            _buttonExecute.Enabled = false;

            if (!_allowExecute) {
                Status = ReportsLib.Properties.Resources.StatusMissingExecutionAuthorization;
                return;
            }
            if (_comboBoxMandatoryClient.Selected == null) {
                Status = ReportsLib.Properties.Resources.StatusMissingMandatoryClient;
                return;
            }
            if (End - Begin > _MAX_RANGE) {
                Status = String.Format(Properties.Resources.StatusRangeLimit, _MAX_RANGE, End - Begin);
                return;
            }
            if (Max == 0) {
                Status = string.Empty;
                return;
            }
            Status = ReportsLib.Properties.Resources.StatusReady;
            _buttonExecute.Enabled = true;
        }

        private void UpdateDetails() {
            // Without a selected client Details keeps its previous text.
            if (_comboBoxMandatoryClient.Selected != null)
                Details = MandatoryClient + " " + Begin + "-" + End;
        }

        private void WriteSettings() {
            // Skipped while ReadSettings is loading, so only user or caller changes are stored;
            // Begin and End are written as uint.
            if (_readSettings) return;

            Properties.Settings.Default.Begin = (uint)Begin;
            Properties.Settings.Default.End = (uint)End;
        }
    }
}
