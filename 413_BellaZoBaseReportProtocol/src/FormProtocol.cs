/*
 * Builds a report form where the user picks a mandatory client, assessment, accounting unit,
 * users, document type, a period and a date type, and the form shows the matching accounting rows
 * in a grid. Pressing execute raises DemandAccountingCircles; outside code is expected to load the
 * circles and pass them back through Set, which fills the grid and enables print and export.
 * Changes reported by the selector's and period picker's Changed events and by the date combo go
 * through ResetForm, which clears the grid, rebuilds the details text, re-evaluates the execute
 * button and raises OnChanged. Print and export both build the same ExcelExporterProtocol from the
 * current selection and the rows the grid shows.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportProtocol.Properties;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using MelnoFenLib = BellaZo.MelnoFen.Lib;

#endregion

namespace BellaZo.Base.ReportProtocol
{
    /// <summary>
    /// Most setting properties hold no state here and forward to the selector or the grid, so
    /// reading one always reflects the child control's current value.
    /// </summary>
    public class FormProtocol : FormReport,
                                ISettingAccountDegrees,
                                INotifyPropertyChanged,
                                ISettingCancelation,
                                ISettingCompressed,
                                ISettingMandatoryClient,
                                IControlDefaultAccountingUnit,
                                ISettingsColumnsBase,
                                ISettingsFormUserViewsBase,
                                ISettingsFormUserViews
    {
        #region Fields

        /// <summary>
        /// Holds the circles from the last Set call; Set clears and refills it, and
        /// GetAccountingCircles hands out a view of this same list.
        /// </summary>
        private readonly List<AccountingCircle> _accountingCircles = new List<AccountingCircle>();
        /// <summary>
        /// Created in the constructor and used by both the KeyDown handler and SelectControl.
        /// </summary>
        private readonly ReportFormKeyEventHandler _formKeyEvenHandler;
        /// <summary>
        /// Starts false, so the execute button stays disabled with a missing-authorization status
        /// until AllowExecute is set to true.
        /// </summary>
        private bool _allowExecute;
        private IContainer components;
        private Panel _panelLeft;
        private Panel _panelRight;
        private Panel _panelBottom;
        private MelnoFenLib.ControlPeriodPicker _controlPeriodPicker;
        private Label _labelDateFilter;
        private ComboBox _comboBoxDateFilter;
        private Panel _panelTop;
        private Panel _panelDate;
        private Panel _panelButtons;
        private FlowLayoutPanel _flowLayoutPanel;
        private Button _buttonExecute;
        private Button _buttonExport;
        private Button _buttonPrint;
        private ControlAccountingRowGrid _grid;
        private ToolStripContainer _toolStripContainer;
        private ToolStripColumnVisibility _toolStripColumnVisibility;
        private ToolStripAccountDegrees _toolStripAccountDegrees;
        private ToolStripCancelation _toolStripCancelation;
        private ToolStripCompressed _toolStripCompressed;
        private ControlAccountingCircleSelector _controlSelector;
        private ToolStripManagementFormUserSettings _toolStripManagementFormUserSettings;

        #endregion

        #region Constructors

        public FormProtocol()
        {
            // Must run first, because every control field used below is created inside it.
            InitializeComponent();
            _formKeyEvenHandler = new ReportFormKeyEventHandler(this);
            KeyDown += (sender, args) => _formKeyEvenHandler.HandleKeyDown(args);
            // The index moves from -1 to 0, which fires SelectedIndexChanged and runs ResetForm
            // once, leaving print and export disabled; DateType also needs an index from 0 to 2.
            _comboBoxDateFilter.SelectedIndex = 0;
            UpdateButton();
            _grid.ProgressChanged += Grid_ProgressChanged;
            ReportGrid = _grid;
            _toolStripManagementFormUserSettings.Form = this;
            // Goes through the ColumnsWidth property, so the grid's width map loaded from
            // resources in InitializeComponent is replaced by an empty one.
            ColumnsWidth = new Dictionary<string, int>();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised only by the execute button's click handler.
        /// </summary>
        public event EventHandler DemandAccountingCircles;

        #endregion

        #region Properties

        public IAccount Account
        {
            get { return _controlSelector.Account; }
        }

        public AccountDegree AccountDegree
        {
            get { return _controlSelector.AccountDegree; }
        }

        public IAccountingUnit AccountingUnit
        {
            get { return _controlSelector.AccountingUnit; }
            set { _controlSelector.AccountingUnit = value; }
        }

        public IAccountType AccountType
        {
            get { return _controlSelector.AccountType; }
        }

        public bool AllDynamicTransactionDataSelected
        {
            get { return _controlSelector.AllDynamicTransactionDataSelected; }
        }

        /// <summary>
        /// The setter reruns UpdateButton so the execute button and status text follow the new
        /// permission at once.
        /// </summary>
        public bool AllowExecute
        {
            get { return _allowExecute; }
            set
            {
                _allowExecute = value;
                UpdateButton();
            }
        }

        public bool AllowExport
        {
            get { return _buttonExport.Enabled; }
            set { _buttonExport.Enabled = value; }
        }

        public bool AllowPrint
        {
            get { return _buttonPrint.Enabled; }
            set { _buttonPrint.Enabled = value; }
        }

        public Assessment Assessment
        {
            get { return _controlSelector.Assessment; }
            set { _controlSelector.Assessment = value; }
        }

        public AssessmentRange AssessmentRange
        {
            get { return _controlSelector.AssessmentRange; }
        }

        /// <summary>
        /// An unset picker yields default(DateTime) rather than null; UpdateButton checks the
        /// picker's nullable value directly instead.
        /// </summary>
        public DateTime Begin
        {
            get { return _controlPeriodPicker.Begin.GetValueOrDefault(); }
            set { _controlPeriodPicker.Begin = value; }
        }

        /// <summary>
        /// True only when every check in UpdateButton has passed, because that method is the only
        /// code here that enables the execute button.
        /// </summary>
        public bool CanDemandSubtotals
        {
            get { return _buttonExecute.Enabled; }
        }

        /// <summary>
        /// Only stored here; nothing in this class passes it to the grid.
        /// </summary>
        public Dictionary<string, int> ColumnsOrder
        {
            get;
            set;
        } = new Dictionary<string, int>();

        public Dictionary<string, int> ColumnsWidth
        {
            get { return _grid.ColumnsWidth; }
            set { _grid.ColumnsWidth = value; }
        }

        /// <summary>
        /// The index maps to the combo items in designer order: 0 creation date, 1 accounting date,
        /// 2 document date. Any other index, such as -1 with nothing selected, throws
        /// ApplicationException.
        /// </summary>
        public AccountingCircle.DateEnum DateType
        {
            get
            {
                switch (_comboBoxDateFilter.SelectedIndex)
                {
                    case 0:
                        return AccountingCircle.DateEnum.CreationDate;
                    case 1:
                        return AccountingCircle.DateEnum.AccountingDate;
                    case 2:
                        return AccountingCircle.DateEnum.DocumentDate;
                    default:
                        throw new ApplicationException();
                }
            }
        }

        public IAccountingUnit DefaultAccountingUnit { get; set; }

        public IDocumentType DocumentType
        {
            get { return _controlSelector.DocumentType; }
            set { _controlSelector.DocumentType = value; }
        }

        public IEnumerable<TransactionDataSourceInformation> DynamicTransactionDataSourcesToSkip
        {
            get { return _controlSelector.DynamicTransactionDataSourcesToSkip; }
        }

        public DateTime End
        {
            get { return _controlPeriodPicker.End.GetValueOrDefault(); }
            set { _controlPeriodPicker.End = value; }
        }

        public IMandatoryClient MandatoryClient
        {
            get { return _controlSelector.MandatoryClient; }
            set { _controlSelector.MandatoryClient = value; }
        }

        /// <summary>
        /// Re-evaluated on every read from the selector's current assessments, so it changes as
        /// soon as AddRange fills that list.
        /// </summary>
        private bool MustChooseAssessment
        {
            get { return _controlSelector.GetAssessments().AreMultiple(); }
        }

        /// <summary>
        /// Becomes true after SetReportModeDraft hides the transaction data choice.
        /// </summary>
        public bool ReportModeDraft
        {
            get { return !_controlSelector.ShowTransactionDataEnum; }
        }

        public bool ShowCancelation
        {
            get { return _grid.ShowCancelation; }
            set { _grid.ShowCancelation = value; }
        }

        public bool ShowCompressed
        {
            get { return _grid.ShowCompressed; }
            set { _grid.ShowCompressed = value; }
        }

        public bool ShowDegreeInternal
        {
            get { return _grid.ShowDegreeInternal; }
            set { _grid.ShowDegreeInternal = value; }
        }

        public bool ShowDegreeMain
        {
            get { return _grid.ShowDegreeMain; }
            set { _grid.ShowDegreeMain = value; }
        }

        public bool ShowDegreeOpenItem
        {
            get { return _grid.ShowDegreeOpenItem; }
            set { _grid.ShowDegreeOpenItem = value; }
        }

        public bool ShowDocumentType
        {
            get { return _controlSelector.ShowDocumentType; }
            set { _controlSelector.ShowDocumentType = value; }
        }

        public bool StrikeoutCancelation
        {
            get { return _grid.StrikeoutCancelation; }
            set { _grid.StrikeoutCancelation = value; }
        }

        public ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings
        {
            get { return _toolStripManagementFormUserSettings; }
        }

        public TransactionDataEnum TransactionData
        {
            get { return _controlSelector.TransactionData; }
            set { _controlSelector.TransactionData = value; }
        }

        public User UserCreation
        {
            get { return _controlSelector.UserCreation; }
            set { _controlSelector.UserCreation = value; }
        }

        public string[] VisibleColumns
        {
            get { return _grid.VisibleColumns; }
            set { _grid.VisibleColumns = value; }
        }

        public bool VisibleMandatoryClient
        {
            get { return _controlSelector.ShowMandatoryClient; }
            set { _controlSelector.ShowMandatoryClient = value; }
        }

        #endregion

        #region Public Methods

        public void AddDatePeriods(params DatePeriod[] datePeriods)
        {
            _controlPeriodPicker.AddDatePeriods(datePeriods);
        }

        /// <summary>
        /// Throws through Condition when the array is null, before the selector is touched.
        /// </summary>
        public void AddRange(TransactionDataSourceInformation[] transactionDataSources)
        {
            Condition.ArgumentIsNotNull(transactionDataSources, nameof(transactionDataSources));
            _controlSelector.AddRange(transactionDataSources);
        }

        /// <summary>
        /// Visibility follows the unfiltered input, so the document type field shows even if
        /// Available filters every item out.
        /// </summary>
        [AddData(AddDataEnum.Recreate)]
        public void AddRange(IEnumerable<IDocumentType> documentTypes)
        {
            Condition.ArgumentIsNotNull(documentTypes, nameof(documentTypes));
            _controlSelector.AddRange(documentTypes.Available());
            _controlSelector.ShowDocumentType = documentTypes.Any();
        }

        [AddData(AddDataEnum.Recreate)]
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));
            _controlSelector.AddRange(mandatoryClients.Available());
        }

        /// <summary>
        /// Checks both the collection and each element for null. The unit field is shown only when
        /// the selector holds some unit other than the default one.
        /// </summary>
        [AddData(AddDataEnum.Recreate)]
        public void AddRange(IEnumerable<IAccountingUnit> accountingUnits)
        {
            Condition.ArgumentIsNotNull(accountingUnits, nameof(accountingUnits));
            Condition.ArgumentsAreNotNull(accountingUnits, nameof(accountingUnits));
            _controlSelector.AddRange(accountingUnits.Available().ToList());
            _controlSelector.ShowAccountingUnit = _controlSelector.GetAccountingUnits().AnyOtherThanDefault();
        }

        /// <summary>
        /// Visibility and the range permission both follow whether several assessments exist. If
        /// none is chosen yet, the first one is selected, or null stays when the list is empty.
        /// </summary>
        [AddData(AddDataEnum.Recreate)]
        public void AddRange(IEnumerable<Assessment> assessments)
        {
            Condition.ArgumentIsNotNull(assessments, nameof(assessments));
            _controlSelector.AddRange(assessments.Available());
            _controlSelector.ShowAssessment = MustChooseAssessment;
            if (MustChooseAssessment)
            {
                _controlSelector.AllowAssessmentRange = true;
            }
            if (_controlSelector.Assessment == null)
            {
                _controlSelector.Assessment = _controlSelector.GetAssessments().FirstOrDefault();
            }
        }

        /// <summary>
        /// The user field shows only when the selector holds at least two users: with exactly one,
        /// Skip(1) leaves nothing and Any is false.
        /// </summary>
        [AddData(AddDataEnum.Recreate)]
        public void AddRange(IEnumerable<User> users)
        {
            var userList = users.Available().ToList();
            _controlSelector.AddRange(userList);
            _controlSelector.ShowUser = _controlSelector.GetUsers().Skip(1).Any();
        }

        /// <summary>
        /// Returns the live list typed as IEnumerable, so enumerating it after a later Set sees the
        /// new circles.
        /// </summary>
        public IEnumerable<AccountingCircle> GetAccountingCircles()
        {
            return _accountingCircles.AsEnumerable();
        }

        /// <summary>
        /// Copies the grid's columns and inserts a hidden ColumnBalance just before
        /// ColumnAccountingUnitNumber, then inserts the subtotal caption at the same index in the
        /// headers so both arrays stay aligned. Example: columns [A, ColumnAccountingUnitNumber, B]
        /// give index 1 and become [A, ColumnBalance, ColumnAccountingUnitNumber, B]. The grid's
        /// columns must contain ColumnAccountingUnitNumber, since IndexOf returns -1 otherwise and
        /// List.Insert throws.
        /// </summary>
        public ExcelExporterProtocol GetExcelExporter()
        {
            // columns to protocol
            var columns = _grid.Columns.ToList();
            var indexOfOrderingColumn = columns.IndexOf("ColumnAccountingUnitNumber");
            columns.Insert(indexOfOrderingColumn, "ColumnBalance");
            var hiddenColumns = _grid.HiddenColumns.ToList();
            hiddenColumns.Add("ColumnBalance");
            // Snapshots the current selection into the report parameter. HeaderAddOn calls
            // ToString on MandatoryClient, so a client must be selected, which UpdateButton also
            // requires before execution is allowed.
            var parameter = new ReportParameterAccountingCircle(columns.ToArray(), hiddenColumns.ToArray(),
                                                                _grid.DynamicColumns)
                                {
                                    MandatoryClient = MandatoryClient,
                                    Assessment = Assessment,
                                    AccountDegree = AccountDegree,
                                    AccountType = AccountType,
                                    Account = Account,
                                    ExplicitAccountingUnit = AccountingUnit,
                                    UserCreation = UserCreation,
                                    Begin = Begin,
                                    End = End,
                                    TransactionData = TransactionData,
                                    AccountingCircleDateType = DateType,
                                    Header = Text,
                                    HeaderAddOn = MandatoryClient.ToString(),
                                    StrikeoutCancelation = StrikeoutCancelation,
                                    ShowCompressed = ShowCompressed,
                                    Quantified = false,
                                    ParentForm = this
                                };
            var headers = _grid.Headers.ToList();
            headers.Insert(indexOfOrderingColumn, Base.Lib.Properties.Resources.DisplayNameSubtotal);
            var accountingUnit = DefaultAccountingUnit;
            // All rows the grid currently shows go in as a single tuple whose account and balance
            // entries are null.
            var exporter = new ExcelExporterProtocol(accountingUnit, parameter)
                               {
                                   ColumnHeadings = headers.ToArray(),
                                   TuplesAccountFullBalanceAccountingRowAccounts =
                                       new[] {new Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>>(null,
                                                                                                                  null,
                                                                                                                  _grid.GetRowAccountsToShow().ToArray())}
                               };
            // Both options are switched off before the presets are published, and the auditing
            // preset is published last before the exporter is returned.
            exporter.OptionExcelAddInEnabled = false;
            exporter.OptionWithDetailsEnabled = false;
            exporter.PublishReportPresets(2u);
            var protocol = exporter;
            protocol.PublishReportPresetAuditing();
            return protocol;
        }

        /// <summary>
        /// Replaces the stored circles and the grid contents together. Rows from all circles are
        /// flattened in the given order and shown with the first circle's default accounting unit.
        /// Print and export are enabled even for an empty array, which leaves the grid empty.
        /// </summary>
        public void Set(AccountingCircle[] accountingCircles)
        {
            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));
            _accountingCircles.Clear();
            _accountingCircles.AddRange(accountingCircles);
            _grid.Clear();
            if (accountingCircles.Any())
            {
                var accountingUnit = accountingCircles.Select(c => c.DefaultAccountingUnit).First();
                var accountingRows = accountingCircles
                    .SelectMany(c => c.GetAccountingRows().ToList());
                _grid.Show(accountingUnit, accountingRows);
            }
            _buttonPrint.Enabled = true;
            _buttonExport.Enabled = true;
        }

        /// <summary>
        /// Each call appends the draft caption to the current title again, so calling it twice
        /// doubles the suffix.
        /// </summary>
        public void SetReportModeDraft()
        {
            FormNameAddOn = ".Draft";
            _controlSelector.ShowTransactionDataEnum = false;
            Text = Text + " - " + global::BellaZo.Base.ReportProtocol.Properties.Resources.CaptionDraft;
        }

        /// <summary>
        /// Refreshes details and the execute state without clearing the grid, unlike ResetForm.
        /// </summary>
        public void UpdateStatus()
        {
            UpdateDetails();
            UpdateButton();
        }

        /// <summary>
        /// Delegates to the key handler created in the constructor, which must already exist when
        /// this is called.
        /// </summary>
        protected override bool SelectControl(int index)
        {
            return _formKeyEvenHandler.SelectNextControl(index);
        }

        #endregion

        #region Event Handling

        private void ButtonExecute_Click(object sender, EventArgs e)
        {
            OnDemandAccountingCircles();
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            ExportToExcel();
        }

        private void ButtonPrint_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }

        /// <summary>
        /// Export and print are disabled because the grid holds nothing; Set enables them again.
        /// </summary>
        private void ClearGrid()
        {
            _grid.Clear();
            _buttonPrint.Enabled = false;
            _buttonExport.Enabled = false;
        }

        private void ComboBoxDateFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResetForm();
        }

        private void ControlPeriodPicker_Changed(object sender, EventArgs e)
        {
            ResetForm();
        }

        private void ControlSelector_Changed(object sender, EventArgs e)
        {
            ResetForm();
        }

        /// <summary>
        /// Removes the balance periods by their display name, then adds the new client's balance
        /// periods in reverse order. When the client is cleared, the picker is left without any
        /// balance periods.
        /// </summary>
        private void ControlSelector_MandatoryClientChanged(object sender, EventArgs e)
        {
            _controlPeriodPicker.RemoveDatePeriods(Base.Lib.Properties.Resources.DisplayNameBalancePeriod);
            if (MandatoryClient != null)
            {
                _controlPeriodPicker.AddDatePeriods(MandatoryClient.GetBalancePeriods().Reverse().ToArray());
            }
        }

        /// <summary>
        /// The selector's preferred height can change with the fields it shows, for example after
        /// the AddRange calls toggle visibility.
        /// </summary>
        private void ControlSelector_PreferredHeightChanged(object sender, EventArgs e)
        {
            ResizeTopPanelToFitPreferredHeightOfSelector();
        }

        private void ExportToExcel()
        {
            var exporter = GetExcelExporter();
            exporter.StartExport(Text, GetExportFileName(), false);
        }

        /// <summary>
        /// Joins the caption, client and both dates as short date strings; an unset date prints as
        /// default(DateTime) through Begin and End.
        /// </summary>
        private string GetExportFileName()
        {
            return Resources.AccessCaption + " " + MandatoryClient + " - " + Begin.ToShortDateString() + " - " + End.ToShortDateString();
        }

        /// <summary>
        /// Maps the grid's 0–100 progress onto 30–100 with integer math. Example: grid progress 50
        /// gives 30 + 3500 / 100 = 65.
        /// </summary>
        private void Grid_ProgressChanged(object sender, EventArgs e)
        {
            Progress = 30 + _grid.Progress * 70 / 100;
        }

        private void OnDemandAccountingCircles()
        {
            DemandAccountingCircles?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The preview title is the draft caption in draft mode and the normal caption otherwise.
        /// </summary>
        private void PrintPreview()
        {
            var exporter = GetExcelExporter();
            exporter.PrintPreview(ReportModeDraft ? Resources.CaptionDraft : Resources.AccessCaption, false);
        }

        /// <summary>
        /// Clears first so stale rows never remain for a changed selection, then rebuilds details
        /// and the button state before notifying listeners through OnChanged.
        /// </summary>
        private void ResetForm()
        {
            ClearGrid();
            UpdateDetails();
            UpdateButton();
            OnChanged();
        }

        /// <summary>
        /// Only grows the top panel and never shrinks it. Example: preferred height 230 with an
        /// actual height of 194 adds 36 pixels.
        /// </summary>
        private void ResizeTopPanelToFitPreferredHeightOfSelector()
        {
            int delta = _controlSelector.PreferredHeight - _controlSelector.Height;
            if (delta > 0)
            {
                _panelTop.Height += delta;
            }
        }

        /// <summary>
        /// Gives an empty string when no creation user is chosen, so the details text starts with a
        /// blank part.
        /// </summary>
        private string ToStringUserCreation()
        {
            return UserCreation?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Disables execute first, then runs its checks in a fixed order, and the first failing
        /// check sets the status and returns. Example: with no client and no begin date, the status
        /// reports the missing client. Only when every check passes does it report ready and enable
        /// execute.
        /// </summary>
        private void UpdateButton()
        {
            _buttonExecute.Enabled = false;
            if (!_allowExecute)
            {
                Status = Base.ReportsLib.Properties.Resources.StatusMissingExecutionAuthorization;
                return;
            }
            if (_controlSelector.MandatoryClient == null)
            {
                Status = Base.ReportsLib.Properties.Resources.StatusMissingMandatoryClient;
                return;
            }
            if (_controlSelector.Assessment == null && MustChooseAssessment)
            {
                Status = Base.ReportsLib.Properties.Resources.StatusMissingAssessment;
                return;
            }
            if (MustChooseAssessment && _controlSelector.AssessmentRange == AssessmentRange.None)
            {
                Status = Base.ReportsLib.Properties.Resources.StatusMissingAssessmentRange;
                return;
            }
            if (_controlPeriodPicker.Begin == null)
            {
                Status = Base.ReportsLib.Properties.Resources.StatusMissingBegin;
                return;
            }
            if (_controlPeriodPicker.End == null)
            {
                Status = Base.ReportsLib.Properties.Resources.StatusMissingEnd;
                return;
            }
            // Both dates are known to be non-null here because of the two checks above.
            if (_controlPeriodPicker.Begin > _controlPeriodPicker.End)
            {
                Status = Resources.ErrorBeginAfterEnd;
                return;
            }
            Status = Base.ReportsLib.Properties.Resources.StatusReady;
            _buttonExecute.Enabled = true;
        }

        /// <summary>
        /// Details is rebuilt only while a client is selected; otherwise it keeps its previous
        /// text.
        /// </summary>
        private void UpdateDetails()
        {
            if (MandatoryClient != null)
            {
                var userCreation = ToStringUserCreation();
                var dateFilter = _comboBoxDateFilter.Text;
                var period = _controlPeriodPicker.ToShortPeriodString();
                Details = _controlSelector.ToStringSelection(userCreation + " " + dateFilter + " " + period, null, 300);
            }
        }

        #endregion

        #region Implement IDisposable

        /// <summary>
        /// Disposes the designer container, which owns the tool strips created with it, and then
        /// lets the base form dispose the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds and lays out every control and wires the Changed, MandatoryClientChanged,
        /// PreferredHeightChanged, SelectedIndexChanged and button Click handlers. The date combo's
        /// items are added in the order DateType relies on. The buttons sit in a right-to-left flow
        /// panel, so execute appears rightmost, and the four tool strips are bound to the grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProtocol));
            this._panelBottom = new System.Windows.Forms.Panel();
            this._toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this._grid = new BellaZo.Base.Lib.ControlAccountingRowGrid();
            this._toolStripManagementFormUserSettings = new BellaZo.MelnoFen.Lib.ToolStripManagementFormUserSettings(this.components);
            this._toolStripColumnVisibility = new BellaZo.Base.Lib.ToolStripColumnVisibility();
            this._toolStripAccountDegrees = new BellaZo.Base.Lib.ToolStripAccountDegrees(this.components);
            this._toolStripCancelation = new BellaZo.Base.Lib.ToolStripCancelation(this.components);
            this._toolStripCompressed = new BellaZo.Base.Lib.ToolStripCompressed(this.components);
            this._panelLeft = new System.Windows.Forms.Panel();
            this._controlSelector = new BellaZo.Base.Lib.ControlAccountingCircleSelector();
            this._panelRight = new System.Windows.Forms.Panel();
            this._panelDate = new System.Windows.Forms.Panel();
            this._comboBoxDateFilter = new System.Windows.Forms.ComboBox();
            this._labelDateFilter = new System.Windows.Forms.Label();
            this._controlPeriodPicker = new BellaZo.MelnoFen.Lib.ControlPeriodPicker();
            this._panelButtons = new System.Windows.Forms.Panel();
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._buttonExecute = new System.Windows.Forms.Button();
            this._buttonExport = new System.Windows.Forms.Button();
            this._buttonPrint = new System.Windows.Forms.Button();
            this._panelTop = new System.Windows.Forms.Panel();
            this._panelBottom.SuspendLayout();
            this._toolStripContainer.ContentPanel.SuspendLayout();
            this._toolStripContainer.TopToolStripPanel.SuspendLayout();
            this._toolStripContainer.SuspendLayout();
            this._panelLeft.SuspendLayout();
            this._panelRight.SuspendLayout();
            this._panelDate.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this._flowLayoutPanel.SuspendLayout();
            this._panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // ReportGrid
            // 
            this.ReportGrid.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("ReportGrid.ColumnsWidth")));
            this.ReportGrid.VisibleColumns = new string[] {
        "ColumnAccountingDate",
        "ColumnDocumentDate",
        "ColumnDocumentNumber",
        "ColumnAccountingCircleText",
        "ColumnAccountTypeNumber",
        "ColumnAccountTypeName",
        "ColumnAccountNumber",
        "ColumnAccountName",
        "ColumnDebit",
        "ColumnCredit",
        "ColumnAccountingText",
        "ColumnMemo"};
            // 
            // _panelBottom
            // 
            this._panelBottom.Controls.Add(this._toolStripContainer);
            this._panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelBottom.Location = new System.Drawing.Point(0, 218);
            this._panelBottom.Name = "_panelBottom";
            this._panelBottom.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this._panelBottom.Size = new System.Drawing.Size(1270, 441);
            this._panelBottom.TabIndex = 11;
            // 
            // _toolStripContainer
            // 
            this._toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // _toolStripContainer.ContentPanel
            // 
            this._toolStripContainer.ContentPanel.Controls.Add(this._grid);
            this._toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1254, 408);
            this._toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolStripContainer.LeftToolStripPanelVisible = false;
            this._toolStripContainer.Location = new System.Drawing.Point(8, 0);
            this._toolStripContainer.Name = "_toolStripContainer";
            this._toolStripContainer.RightToolStripPanelVisible = false;
            this._toolStripContainer.Size = new System.Drawing.Size(1254, 433);
            this._toolStripContainer.TabIndex = 3;
            this._toolStripContainer.Text = "toolStripContainer1";
            // 
            // _toolStripContainer.TopToolStripPanel
            // 
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripManagementFormUserSettings);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripColumnVisibility);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripAccountDegrees);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripCancelation);
            this._toolStripContainer.TopToolStripPanel.Controls.Add(this._toolStripCompressed);
            // 
            // _grid
            // 
            this._grid.AccountingCircleOrdering = BellaZo.Base.Lib.AccountingCircleOrdering.Default;
            this._grid.AutoCreateMenuForContext = false;
            this._grid.ColumnsWidth = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("_grid.ColumnsWidth")));
            this._grid.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.List;
            this._grid.ContextMain = null;
            this._grid.DefaultContextMenuStrip = null;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.Name = "_grid";
            this._grid.ShowColumnBalance = false;
            this._grid.ShowDegreeMain = false;
            this._grid.ShowQuantified = false;
            this._grid.Size = new System.Drawing.Size(1254, 408);
            this._grid.TabIndex = 4;
            this._grid.TextColorDegreeDouble = System.Drawing.Color.Black;
            this._grid.TextColorDegreeInternal = System.Drawing.Color.DarkBlue;
            this._grid.TextColorDegreeOpenItem = System.Drawing.Color.DarkGreen;
            this._grid.VisibleColumns = new string[] {
        "ColumnJournal",
        "ColumnAccountingDate",
        "ColumnDocumentDate",
        "ColumnDocumentNumber",
        "ColumnAccountingCircleText",
        "ColumnAccountTypeNumber",
        "ColumnAccountTypeName",
        "ColumnAccountNumber",
        "ColumnAccountName",
        "ColumnDebit",
        "ColumnCredit",
        "ColumnAccountingText",
        "ColumnMemo"};
            // 
            // _toolStripManagementFormUserSettings
            // 
            this._toolStripManagementFormUserSettings.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripManagementFormUserSettings.Location = new System.Drawing.Point(3, 0);
            this._toolStripManagementFormUserSettings.Name = "_toolStripManagementFormUserSettings";
            this._toolStripManagementFormUserSettings.Size = new System.Drawing.Size(85, 25);
            this._toolStripManagementFormUserSettings.TabIndex = 8;
            // 
            // _toolStripColumnVisibility
            // 
            this._toolStripColumnVisibility.ControlColumnVisibility = this._grid;
            this._toolStripColumnVisibility.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripColumnVisibility.Location = new System.Drawing.Point(88, 0);
            this._toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            this._toolStripColumnVisibility.Size = new System.Drawing.Size(71, 25);
            this._toolStripColumnVisibility.TabIndex = 0;
            // 
            // _toolStripAccountDegrees
            // 
            this._toolStripAccountDegrees.Control = this._grid;
            this._toolStripAccountDegrees.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripAccountDegrees.Location = new System.Drawing.Point(159, 0);
            this._toolStripAccountDegrees.Name = "_toolStripAccountDegrees";
            this._toolStripAccountDegrees.Size = new System.Drawing.Size(260, 25);
            this._toolStripAccountDegrees.TabIndex = 1;
            // 
            // _toolStripCancelation
            // 
            this._toolStripCancelation.Control = this._grid;
            this._toolStripCancelation.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripCancelation.Location = new System.Drawing.Point(419, 0);
            this._toolStripCancelation.Name = "_toolStripCancelation";
            this._toolStripCancelation.Size = new System.Drawing.Size(144, 25);
            this._toolStripCancelation.TabIndex = 2;
            // 
            // _toolStripCompressed
            // 
            this._toolStripCompressed.Control = this._grid;
            this._toolStripCompressed.Dock = System.Windows.Forms.DockStyle.None;
            this._toolStripCompressed.Location = new System.Drawing.Point(563, 0);
            this._toolStripCompressed.Name = "_toolStripCompressed";
            this._toolStripCompressed.Size = new System.Drawing.Size(71, 25);
            this._toolStripCompressed.TabIndex = 3;
            // 
            // _panelLeft
            // 
            this._panelLeft.Controls.Add(this._controlSelector);
            this._panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelLeft.Location = new System.Drawing.Point(0, 0);
            this._panelLeft.Name = "_panelLeft";
            this._panelLeft.Padding = new System.Windows.Forms.Padding(8, 16, 0, 8);
            this._panelLeft.Size = new System.Drawing.Size(950, 218);
            this._panelLeft.TabIndex = 12;
            // 
            // _controlSelector
            // 
            this._controlSelector.Account = null;
            this._controlSelector.AccountDegree = ((BellaZo.Base.Lib.AccountDegree)((BellaZo.Base.Lib.AccountDegree.Double | BellaZo.Base.Lib.AccountDegree.Internal)));
            this._controlSelector.AccountingUnit = null;
            this._controlSelector.AccountType = null;
            this._controlSelector.AllowAssessmentRange = true;
            this._controlSelector.Assessment = null;
            this._controlSelector.AutoCreateMenuForContext = false;
            this._controlSelector.ContextMain = null;
            this._controlSelector.DefaultContextMenuStrip = null;
            this._controlSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlSelector.DocumentType = null;
            this._controlSelector.LabelWidth = 108;
            this._controlSelector.Location = new System.Drawing.Point(8, 16);
            this._controlSelector.MandatoryClient = null;
            this._controlSelector.Name = "_controlSelector";
            this._controlSelector.ShowAssessment = false;
            this._controlSelector.Size = new System.Drawing.Size(942, 194);
            this._controlSelector.TabIndex = 0;
            this._controlSelector.UserCreation = null;
            this._controlSelector.MandatoryClientChanged += new System.EventHandler(this.ControlSelector_MandatoryClientChanged);
            this._controlSelector.PreferredHeightChanged += new System.EventHandler(this.ControlSelector_PreferredHeightChanged);
            this._controlSelector.Changed += new System.EventHandler(this.ControlSelector_Changed);
            // 
            // _panelRight
            // 
            this._panelRight.Controls.Add(this._panelDate);
            this._panelRight.Controls.Add(this._panelButtons);
            this._panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._panelRight.Location = new System.Drawing.Point(950, 0);
            this._panelRight.Name = "_panelRight";
            this._panelRight.Size = new System.Drawing.Size(320, 218);
            this._panelRight.TabIndex = 11;
            // 
            // _panelDate
            // 
            this._panelDate.Controls.Add(this._comboBoxDateFilter);
            this._panelDate.Controls.Add(this._labelDateFilter);
            this._panelDate.Controls.Add(this._controlPeriodPicker);
            this._panelDate.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelDate.Location = new System.Drawing.Point(0, 0);
            this._panelDate.Name = "_panelDate";
            this._panelDate.Padding = new System.Windows.Forms.Padding(8, 16, 8, 16);
            this._panelDate.Size = new System.Drawing.Size(320, 120);
            this._panelDate.TabIndex = 16;
            // 
            // _comboBoxDateFilter
            // 
            this._comboBoxDateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxDateFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboBoxDateFilter.Items.AddRange(new object[] {
            "Erstelldatum",
            "Buchungsdatum",
            "Belegdatum"});
            this._comboBoxDateFilter.Location = new System.Drawing.Point(104, 64);
            this._comboBoxDateFilter.Name = "_comboBoxDateFilter";
            this._comboBoxDateFilter.Size = new System.Drawing.Size(208, 21);
            this._comboBoxDateFilter.TabIndex = 14;
            this._comboBoxDateFilter.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDateFilter_SelectedIndexChanged);
            // 
            // _labelDateFilter
            // 
            this._labelDateFilter.Location = new System.Drawing.Point(8, 64);
            this._labelDateFilter.Name = "_labelDateFilter";
            this._labelDateFilter.Size = new System.Drawing.Size(96, 20);
            this._labelDateFilter.TabIndex = 13;
            this._labelDateFilter.Text = "Datumsfilter:";
            this._labelDateFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlPeriodPicker
            // 
            this._controlPeriodPicker.AutoScroll = true;
            this._controlPeriodPicker.AutoSelect = true;
            this._controlPeriodPicker.Begin = new System.Nullable<System.DateTime>();
            this._controlPeriodPicker.DatePeriod = null;
            this._controlPeriodPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlPeriodPicker.End = new System.Nullable<System.DateTime>();
            this._controlPeriodPicker.LabelWidth = 96;
            this._controlPeriodPicker.Location = new System.Drawing.Point(8, 16);
            this._controlPeriodPicker.Name = "_controlPeriodPicker";
            this._controlPeriodPicker.Size = new System.Drawing.Size(304, 88);
            this._controlPeriodPicker.TabIndex = 1;
            this._controlPeriodPicker.Changed += new System.EventHandler(this.ControlPeriodPicker_Changed);
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._flowLayoutPanel);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 178);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.Padding = new System.Windows.Forms.Padding(0, 4, 4, 4);
            this._panelButtons.Size = new System.Drawing.Size(320, 40);
            this._panelButtons.TabIndex = 15;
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
            this._flowLayoutPanel.Size = new System.Drawing.Size(316, 32);
            this._flowLayoutPanel.TabIndex = 2;
            // 
            // _buttonExecute
            // 
            this._buttonExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExecute.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._buttonExecute.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExecute.Location = new System.Drawing.Point(217, 3);
            this._buttonExecute.Name = "_buttonExecute";
            this._buttonExecute.Size = new System.Drawing.Size(96, 24);
            this._buttonExecute.TabIndex = 2;
            this._buttonExecute.Text = "Auswerten";
            this._buttonExecute.Click += new System.EventHandler(this.ButtonExecute_Click);
            // 
            // _buttonExport
            // 
            this._buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonExport.Location = new System.Drawing.Point(115, 3);
            this._buttonExport.Name = "_buttonExport";
            this._buttonExport.Size = new System.Drawing.Size(96, 24);
            this._buttonExport.TabIndex = 1;
            this._buttonExport.Text = "Exportieren";
            this._buttonExport.Click += new System.EventHandler(this.ButtonExport_Click);
            // 
            // _buttonPrint
            // 
            this._buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._buttonPrint.Location = new System.Drawing.Point(13, 3);
            this._buttonPrint.Name = "_buttonPrint";
            this._buttonPrint.Size = new System.Drawing.Size(96, 24);
            this._buttonPrint.TabIndex = 0;
            this._buttonPrint.Text = "Drucken";
            this._buttonPrint.Click += new System.EventHandler(this.ButtonPrint_Click);
            // 
            // _panelTop
            // 
            this._panelTop.Controls.Add(this._panelLeft);
            this._panelTop.Controls.Add(this._panelRight);
            this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelTop.Location = new System.Drawing.Point(0, 0);
            this._panelTop.MinimumSize = new System.Drawing.Size(0, 168);
            this._panelTop.Name = "_panelTop";
            this._panelTop.Size = new System.Drawing.Size(1270, 218);
            this._panelTop.TabIndex = 13;
            // 
            // FormProtocol
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(1270, 681);
            this.Controls.Add(this._panelBottom);
            this.Controls.Add(this._panelTop);
            this.Name = "FormProtocol";
            this.Text = "Erfassungsprotokoll";
            this.Controls.SetChildIndex(this._panelTop, 0);
            this.Controls.SetChildIndex(this._panelBottom, 0);
            this._panelBottom.ResumeLayout(false);
            this._toolStripContainer.ContentPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this._toolStripContainer.TopToolStripPanel.PerformLayout();
            this._toolStripContainer.ResumeLayout(false);
            this._toolStripContainer.PerformLayout();
            this._panelLeft.ResumeLayout(false);
            this._panelRight.ResumeLayout(false);
            this._panelDate.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this._flowLayoutPanel.ResumeLayout(false);
            this._panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
