/*
 * Lets the user choose a mandatory client, assessment and date period, then raises
 * DemandSplitValidation so that outside code can produce split validations and pass them back
 * through Set, which fills a subtotal grid grouped by account type and then account. Every change
 * in the selector or period picker runs UpdateStatus, which first disables export and print and
 * then enables Execute only when execution is allowed, a client is chosen and begin and end are
 * set in order. Set enables export and print again only when it received rows. Export and print
 * build an Excel exporter from the current selection, the list from the last Set, the grid's
 * colors and visible columns, and its collapsed rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ValidateSplits.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ValidateSplits
{
	public partial class FormSplitValidation : FormStandard, ISettingBeginEnd, ISettingValueColors, INotifyPropertyChanged, ISettingNullValues, ISettingMandatoryClient, IControlDefaultAccountingUnit, ISettingsColumnsBase, ISettingsFormUserViewsBase, ISettingsFormUserViews
	{
		/// <summary>
		/// Raised only by the Execute button; the form computes nothing itself, and rows reach the
		/// grid only when Set is called.
		/// </summary>
		public event EventHandler DemandSplitValidation;

        /// <summary>
        /// Read by UpdateButtons; while it is false, Execute stays disabled and the status shows
        /// the not-allowed text.
        /// </summary>
        private bool _allowExecute;
        /// <summary>
        /// Holds the list from the last Set call and is handed to the Excel exporter; it is null
        /// until Set has run.
        /// </summary>
        private List<SplitValidation> _validations;

        public Dictionary<string, int> ColumnsOrder { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// CreateColumns needs the grid that InitializeComponent creates, so it must come after it;
        /// the last line replaces the column widths that the designer loaded from resources with an
        /// empty dictionary.
        /// </summary>
        public FormSplitValidation()
		{
			InitializeComponent();

			CreateColumns();
			_toolStripManagementFormUserSettings.Form = this;
      
            ColumnsWidth = new Dictionary<string, int>();
		}

        public bool AllowExecute
        {
            get { return _allowExecute; }
            // Setting the flag immediately re-evaluates buttons, status and details.
            set
            {
                _allowExecute = value;

                UpdateStatus();
            }
        }

        /// <summary>
        /// Bound to the button's visibility; Set reads it to decide whether the button is enabled,
        /// so a hidden export button also stays disabled.
        /// </summary>
        public bool AllowExport
        {
            get { return _buttonExport.Visible; }
            set { _buttonExport.Visible = value; }
        }

        public bool AllowPrint
        {
            get { return _buttonPrint.Visible; }
            set { _buttonPrint.Visible = value; }
        }

        public Assessment Assessment
        {
            get { return _controlSelector.Assessment; }
            set { _controlSelector.Assessment = value; }
        }

        /// <summary>
        /// Decides whether the assessment choice is shown at all, based on the assessments already
        /// loaded into the selector.
        /// </summary>
        private bool MustChooseAssessment
        {
            get { return _controlSelector.GetAssessments().AreMultiple(); }
        }

        [AddData(AddDataEnum.User)]
        public void Add(IEnumerable<Assessment> assessments)
        {
            Condition.ArgumentIsNotNull(assessments, nameof(assessments));

            // Only entries that pass Available are added to the selector.
            _controlSelector.AddRange(assessments.Available());

            _controlSelector.ShowAssessment = MustChooseAssessment;

            // Keeps an existing choice; otherwise it takes the first loaded assessment, or leaves
            // it null when none was loaded.
            if (_controlSelector.Assessment == null)
            {
                _controlSelector.Assessment = _controlSelector.GetAssessments().FirstOrDefault();
            }
        }

        public void AddDatePeriods(params DatePeriod[] datePeriods)
        {
            _controlPeriodPicker.AddDatePeriods(datePeriods);
        }

        [AddData(AddDataEnum.User)]
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));

            _controlSelector.AddRange(mandatoryClients.Available());
        }

        /// <summary>
        /// UpdateFormatInfo dereferences this on every selector change, so it must be assigned
        /// before the selector raises Changed; the exporter also receives it.
        /// </summary>
        public IAccountingUnit DefaultAccountingUnit { get; set; }

        public DateTime? Begin
        {
            get { return _controlPeriodPicker.Begin; }
            set { _controlPeriodPicker.Begin = value; }
        }

        public DateTime? End
        {
            get { return _controlPeriodPicker.End; }
            set { _controlPeriodPicker.End = value; }
        }

        public string[] VisibleColumns
        {
            get { return _grid.VisibleColumns; }
            set { _grid.VisibleColumns = value; }
        }

        public Dictionary<string, int> ColumnsWidth
        {
            get { return _grid.ColumnsWidth; }
            set { _grid.ColumnsWidth = value; }
        }

        public IMandatoryClient MandatoryClient
        {
            get { return _controlSelector.MandatoryClient; }
            set { _controlSelector.MandatoryClient = value; }
        }

        public bool VisibleMandatoryClient
        {
            get { return _controlSelector.ShowMandatoryClient; }
            set { _controlSelector.ShowMandatoryClient = value; }
        }

        public NullValueVisibility NullValueVisibility
        {
            get { return _grid.NullValueVisibility; }
            set { _grid.NullValueVisibility = value; }
        }

        public Color TextColorNegative
        {
            get { return _grid.TextColorNegative; }
            set { _grid.TextColorNegative = value; }
        }

        public Color TextColorPositive
        {
            get { return _grid.TextColorPositive; }
            set { _grid.TextColorPositive = value; }
        }

        public Color TextColorZero
        {
            get { return _grid.TextColorZero; }
            set { _grid.TextColorZero = value; }
        }

        public ToolStripManagementFormUserSettings ToolStripManagementFormUserSettings
        {
            get { return _toolStripManagementFormUserSettings; }
        }

        public void Set(IEnumerable<SplitValidation> validations)
        {
            // Clearing first means repeated calls replace the grid contents instead of adding to
            // them.
            _grid.ClearNodes();

            _validations = validations.ToList();

            // With no rows the grid stays empty, a message is shown, and export and print stay
            // disabled.
            if (_validations.None())
            {
                MessageBox.Show(Resources.MessageTextNoneDataInReportPeriod, Resources.Caption);

                _buttonExport.Enabled = false;
                _buttonPrint.Enabled = false;

                return;
            }

            // Maps each account type to the grid node created for it, so each type gets exactly
            // one parent node; sorting by type number and then account number adds types and
            // accounts in a stable order.
            Dictionary<IAccountType, int> accountTypes = new Dictionary<IAccountType, int>();

            foreach (SplitValidation validation in _validations.OrderBy(v => v.Account.Type.Number).ThenBy(v => v.Account.Number))
            {
                // Kontenart

                if (!accountTypes.ContainsKey(validation.Account.Type))
                {
                    accountTypes.Add(validation.Account.Type, _grid.AddNode(validation.Account.Type, string.Empty));
                }

                // Konto

                int validationNode = _grid.AddNode(accountTypes[validation.Account.Type], validation.Account, string.Empty);

                foreach (SourceValidation sourceValidation in validation.SourceValidations)
                {
                    // Keys 0 to 7 match the eight columns in CreateColumns in their order: demand
                    // amount, base, calculated and difference, then the same four for clean.
                    Dictionary<int, decimal> validationValues = new Dictionary<int, decimal>();

                    validationValues[0] = sourceValidation.DemandAmount;
                    validationValues[1] = sourceValidation.DemandSourceAmount;
                    validationValues[2] = sourceValidation.DemandCalculatedAmount;
                    // The difference ignores the base column, e.g. amount 100 and calculated 97.5
                    // give 2.5.
                    validationValues[3] = sourceValidation.DemandAmount - sourceValidation.DemandCalculatedAmount;

                    validationValues[4] = sourceValidation.CleanAmount;
                    validationValues[5] = sourceValidation.CleanSourceAmount;
                    validationValues[6] = sourceValidation.CleanCalculatedAmount;
                    validationValues[7] = sourceValidation.CleanAmount - sourceValidation.CleanCalculatedAmount;

                    _grid.AddNode(validationNode, sourceValidation, string.Empty, validationValues);
                }

                // This extra row is added only when the demand or clean amount without source is
                // non-zero.
                if (validation.DemandAmountWithoutSource != 0 || validation.CleanAmountWithoutSource != 0)
                {
                    // With base and calculated set to zero, each difference equals the amount
                    // without source, e.g. a demand amount of 12 gives a demand difference of 12.
                    Dictionary<int, decimal> validationValues = new Dictionary<int, decimal>();

                    validationValues[0] = validation.DemandAmountWithoutSource;
                    validationValues[1] = 0;
                    validationValues[2] = 0;
                    validationValues[3] = validation.DemandAmountWithoutSource;

                    validationValues[4] = validation.CleanAmountWithoutSource;
                    validationValues[5] = 0;
                    validationValues[6] = 0;
                    validationValues[7] = validation.CleanAmountWithoutSource;

                    // Passes no object and uses the shared not-named number and name as labels for
                    // this row.
                    _grid.AddNode(validationNode, null, ReportsLib.Properties.Resources.NotNamedNumber, ReportsLib.Properties.Resources.NotNamedName, string.Empty, validationValues);
                }
            }

            // Enables each button only where its Allow property, meaning its visibility, permits
            // it.
            _buttonExport.Enabled = AllowExport;
            _buttonPrint.Enabled = AllowPrint;
        }

        private void CreateColumns()
        {
            // Adds one header row above the column captions, so the demand and clean captions sit
            // above amount, base, calculated and difference.
            _grid.ExtraHeaders = 1;

            _grid.AddColumn("ColumnSplitValidationDemandAmount", null, true, Resources.ColumnCaptionDemand, Resources.ColumnCaptionAmount); 
            _grid.AddColumn("ColumnSplitValidationDemandSource", null, true, Resources.ColumnCaptionDemand, Resources.ColumnCaptionBase); 
            _grid.AddColumn("ColumnSplitValidationDemandCalculated", null, true, Resources.ColumnCaptionDemand, Resources.ColumnCaptionCalculated); 
            _grid.AddColumn("ColumnSplitValidationDemandDifference", null, true, Resources.ColumnCaptionDemand, Resources.ColumnCaptionDifference); 

            _grid.AddColumn("ColumnSplitValidationClearAmount", null, true, Resources.ColumnCaptionClean, Resources.ColumnCaptionAmount); 
            _grid.AddColumn("ColumnSplitValidationClearSource", null, true, Resources.ColumnCaptionClean, Resources.ColumnCaptionBase); 
            _grid.AddColumn("ColumnSplitValidationClearCalculated", null, true, Resources.ColumnCaptionClean, Resources.ColumnCaptionCalculated); 
            _grid.AddColumn("ColumnSplitValidationClearDifference", null, true, Resources.ColumnCaptionClean, Resources.ColumnCaptionDifference);
		}

        private void ExportToExcel()
        {
            // The title is the form's text; the subtitle joins the access caption and the
            // mandatory client's string form.
            GetExcelExporter().StartExport(Text, Resources.AccessCaption + " " + MandatoryClient, false);
        }

        private ExcelExporterSplitValidation GetExcelExporter()
        {
            // Null dates are passed as the default DateTime value.
            ReportParameterDefault parameter = new ReportParameterDefault()
            {
                Assessment = Assessment,
                MandatoryClient = MandatoryClient,
                Begin = Begin.GetValueOrDefault(),
                End = End.GetValueOrDefault(),
            };

            ExcelExporterSplitValidation exporter = new ExcelExporterSplitValidation(DefaultAccountingUnit, parameter, _validations)
            {
                TextColorZero = TextColorZero,
                TextColorNegative = TextColorNegative,
                TextColorPositive = TextColorPositive,
                OptionExcelAddInEnabled = false,
                OptionWithDetailsEnabled = false,
                VisibleColumns = _grid.VisibleColumns,
            };

            // Turns the grid's collapsed rows into their bound objects so that the export mirrors
            // what is collapsed on screen.
            exporter.SetCollapsed(_grid.GetCollapsedRows().Select(r => _grid.GetObject(r)).ToList());

            return exporter;
        }

        private void OnDemandSplitValidation()
        {
            // If there are no subscribers, clicking Execute does nothing.
            DemandSplitValidation?.Invoke(this, EventArgs.Empty);
        }

        private void PrintPreview()
        {
            GetExcelExporter().PrintPreview(Resources.AccessCaption, false);
        }

        private void UpdateButtons()
        {
            // Any selector or period change disables export and print first, so results loaded for
            // an earlier selection cannot be exported or printed after the selection changes.
            _buttonExport.Enabled = false;
            _buttonPrint.Enabled = false;

            // The checks run in a fixed order and the first failing one sets the status; with no
            // client and no begin date, the status reports the missing client.
            if (!_allowExecute)
            {
                Status = Resources.NotAllowed;
                _buttonExecute.Enabled = false;

                return;
            }

            if (MandatoryClient == null)
            {
                Status = ReportsLib.Properties.Resources.StatusMissingMandatoryClient;
                _buttonExecute.Enabled = false;

                return;
            }

            if (_controlPeriodPicker.Begin == null)
            {
                Status = ReportsLib.Properties.Resources.StatusMissingBegin;
                _buttonExecute.Enabled = false;

                return;
            }

            if (_controlPeriodPicker.End == null)
            {
                Status = ReportsLib.Properties.Resources.StatusMissingEnd;
                _buttonExecute.Enabled = false;

                return;
            }

            // Equal begin and end dates pass; only a begin after the end is rejected.
            if (_controlPeriodPicker.Begin > _controlPeriodPicker.End)
            {
                _buttonExecute.Enabled = false;
                Status = Resources.ErrorBeginAfterEnd;

                return;
            }
   

            Status = Resources.Ready;
            _buttonExecute.Enabled = true;
        }

        private void UpdateDetails()
        {
            string detailsText = string.Empty;

            // Reads the Execute button state that UpdateButtons just set, so the details text is
            // empty whenever Execute is disabled.
            if (_buttonExecute.Enabled)
            {
                // Describes the current selection and the short period text, passing 300 as the
                // limit.
                detailsText = _controlSelector.ToStringSelection(_controlPeriodPicker.ToShortPeriodString(), null, 300);
            }

            Details = detailsText;
        }

        private void UpdateFormatInfo()
        {
            // Applies the default accounting unit's number format to the grid's values.
            _grid.SetFormatInfo(DefaultAccountingUnit.NumberFormatInfo);
        }

        private void UpdateStatus()
        {
            // UpdateButtons must run first because UpdateDetails depends on the Execute state it
            // sets.
            UpdateButtons();
            UpdateDetails();
        }

        private void _buttonExecute_Click(object sender, EventArgs e)
        {
            OnDemandSplitValidation();
        }

        private void _buttonExport_Click(object sender, EventArgs e)
        {
            ExportToExcel();
        }

        private void _buttonPrint_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }

        private void _controlPeriodPicker_Changed(object sender, EventArgs e)
        {
            // A period change also raises the base form's Changed notification, which a selector
            // change does not.
            UpdateStatus();
            OnChanged();
        }

        private void _controlSelector_Changed(object sender, EventArgs e)
        {
            UpdateStatus();
            // A selector change also refreshes the grid's number format from the default
            // accounting unit.
            UpdateFormatInfo();
        }
    }
}
