/*
 * Is the window for creating or editing one continuous obligation, wrapping a
 * ControlContinuousObligation and a bottom panel with Save and Cancel. Every change in the control
 * runs UpdateStatus, which asks GetMissing for the first missing or conflicting entry, shows it
 * and enables Save only when nothing is missing. The owner fills the lists through the AddRange
 * overloads and the fields through the Set overloads. It then reacts to DemandSaveObligation by
 * reading the Obligation properties. Rule saves and deletes from the template grid are passed
 * through as DemandSave and DemandDelete with this window as sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.ContinuousObligations.Lib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    /// <summary>
    /// The window of one obligation (ControlContinuousObligation): a new one, one taken from a
    /// circle or another obligation, or an existing one to edit (ObligationOriginal). Its status
    /// tells what is still missing; Save raises DemandSaveObligation once everything is entered.
    /// Rules edited in the template grid are saved and deleted through DemandSave and
    /// DemandDelete.
    /// </summary>
    public class FormContinuousObligation : FormStandard
    {
        private readonly Button _buttonCancel;
        private readonly Button _buttonSave;
        private readonly ControlContinuousObligation _control;
        /// <summary>
        /// The obligations already known, checked against the entered number so a new number does
        /// not collide with one in use.
        /// </summary>
        private readonly List<ContinuousObligation> _obligations = new List<ContinuousObligation>();
        /// <summary>
        /// Set for a deleted obligation; GetMissing then reports read-only first, which keeps Save
        /// disabled.
        /// </summary>
        private bool _readOnly;

        public FormContinuousObligation()
        {
            _control = new ControlContinuousObligation { Dock = DockStyle.Fill, Name = "_controlContinuousObligation" };
            // Any edit re-runs the status, so the Save button follows the entries as they change.
            _control.Changed += (sender, e) => UpdateStatus();
            // The control's events are raised again with the window as sender, so handlers see the
            // window rather than the inner control.
            _control.DemandSave += (sender, e) => DemandSave?.Invoke(this, e);
            _control.DemandDelete += (sender, e) => DemandDelete?.Invoke(this, e);

            // Save starts disabled; only UpdateStatus enables it.
            _buttonSave = new Button { Name = "_buttonSave", Text = "&Speichern", Dock = DockStyle.Right, Width = 96, Enabled = false };
            // Clicking Save stores nothing itself; the owner saves on DemandSaveObligation.
            _buttonSave.Click += (sender, e) => DemandSaveObligation?.Invoke(this, EventArgs.Empty);
            _buttonCancel = new Button { Name = "_buttonCancel", Text = "Abbrechen", Dock = DockStyle.Right, Width = 96, DialogResult = DialogResult.Cancel };
            _buttonCancel.Click += (sender, e) => Close();
            var panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 32, Padding = new Padding(4), Name = "_panelButtons" };
            panelButtons.Controls.Add(_buttonSave);
            panelButtons.Controls.Add(_buttonCancel);

            // The fill control is brought to the front after both are added, so WinForms docks it
            // last and it takes the space left above the button panel.
            Controls.Add(_control);
            Controls.Add(panelButtons);
            _control.BringToFront();
            ClientSize = new System.Drawing.Size(740, 560);
            Text = Resources.CaptionContinuousObligation;
            // Sets the first status, which with an empty control asks for the mandatory client.
            UpdateStatus();
        }

        public event EventHandler<TypedEventArgs<IUserDeletableObject[]>> DemandDelete;

        public event EventHandler<TypedEventArgs<IIdObject[]>> DemandSave;

        public event EventHandler DemandSaveObligation;

        public DateTime? ObligationBegin => _control.ObligationBegin;

        public RecurringDates ObligationDates => _control.ObligationDates;

        public string ObligationDescription => _control.ObligationDescription;

        public IDocumentType ObligationDocumentType => _control.ObligationDocumentType;

        public DateTime? ObligationEnd => _control.ObligationEnd;

        public string ObligationMemo => _control.ObligationMemo;

        public string ObligationName => _control.ObligationName;

        public string ObligationNumber
        {
            get { return _control.ObligationNumber; }
            set { _control.ObligationNumber = value; }
        }

        /// <summary>
        /// The obligation the window edits; null for a new one.
        /// </summary>
        public ContinuousObligation ObligationOriginal { get; private set; }

        public string ObligationTags => _control.ObligationTags;

        public string ObligationText => _control.ObligationText;

        public bool VisibleMandatoryClient
        {
            get { return _control.VisibleMandatoryClient; }
            set { _control.VisibleMandatoryClient = value; }
        }

        public void AddRange(IAccountingUnit[] accountingUnits) => _control.AddRange(accountingUnits);

        public void AddRange(IDocumentType[] documentTypes) => _control.AddRange(documentTypes);

        /// <summary>
        /// The clients to choose from; the only one is chosen right away.
        /// </summary>
        public void AddRange(IMandatoryClient[] mandatoryClients)
        {
            _control.AddRange(mandatoryClients);
            // The single client is chosen only while none is chosen yet, so a client set earlier
            // by a Set call is kept.
            if (mandatoryClients.IsSingle() && _control.ObligationMandatoryClient == null)
            {
                _control.ObligationMandatoryClient = mandatoryClients.Single();
            }
        }

        /// <summary>
        /// The obligations whose numbers a new number must not take.
        /// </summary>
        public void AddRange(ContinuousObligation[] obligations)
        {
            // Obligations can arrive after fields are filled, so the status is recomputed to pick
            // up a number conflict at once.
            Condition.ArgumentIsNotNull(obligations, nameof(obligations));
            _obligations.AddRange(obligations);
            UpdateStatus();
        }

        public void AddRange(string[] tags) => _control.AddRange(tags);

        public TemplateAccountingCircle CreateTemplateAccountingCircle(IAccountingUnit defaultAccountingUnit) =>
            new TemplateAccountingCircle(defaultAccountingUnit, GetTemplateAccountingRows().ToList());

        public IEnumerable<TemplateAccountingRow> GetTemplateAccountingRows() => _control.GetTemplateAccountingRows();

        /// <summary>
        /// Takes over client, document type, booking text and memo of the circle.
        /// </summary>
        public void Set(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            _control.ObligationMandatoryClient = accountingCircle.MandatoryClient;
            _control.ObligationDocumentType = accountingCircle.DocumentType;
            // The circle's text fills both the name and the booking text; null becomes an empty
            // string in both.
            _control.ObligationName = accountingCircle.Text ?? string.Empty;
            _control.ObligationText = accountingCircle.Text ?? string.Empty;
            _control.ObligationMemo = accountingCircle.Memo ?? string.Empty;
        }

        /// <summary>
        /// Takes over the data of the obligation (for a new one made from it).
        /// </summary>
        public void Set(ContinuousObligation obligation)
        {
            Condition.ArgumentIsNotNull(obligation, nameof(obligation));
            _control.ObligationMandatoryClient = obligation.MandatoryClient;
            _control.ObligationDocumentType = obligation.DocumentType;
            // The number is copied too. For a new obligation made from an existing one,
            // ObligationOriginal stays null, so GetMissing reports a number conflict until the
            // number is changed. For example, copying obligation A1 while A1 is among the known
            // obligations gives the conflict message.
            _control.ObligationNumber = obligation.Number;
            _control.ObligationName = obligation.Name;
            _control.ObligationDescription = obligation.Description;
            _control.ObligationBegin = obligation.Begin;
            _control.ObligationEnd = obligation.End;
            _control.ObligationDates = obligation.Dates;
            _control.ObligationTags = obligation.Tags ?? string.Empty;
            _control.ObligationText = obligation.Text ?? string.Empty;
            _control.ObligationMemo = obligation.Memo ?? string.Empty;
        }

        /// <summary>
        /// Opens the obligation for editing, with the rows of its template; a deleted one is only
        /// shown.
        /// </summary>
        public void Set(ContinuousObligation obligation, IAccountingUnit defaultAccountingUnit)
        {
            // Set first, so any status run while the fields are filled already excludes this
            // obligation from its own number check.
            ObligationOriginal = obligation;
            Set(obligation);
            if (obligation.TemplateAccountingCircle != null)
            {
                Set(obligation.TemplateAccountingCircle.Rows);
            }
            // Read-only shows only in the status and in the disabled Save button; it is set after
            // the fields are filled and then applied by UpdateStatus.
            _readOnly = obligation.IsDeleted;
            UpdateStatus();
        }

        public void Set(IEnumerable<TemplateAccountingRow> rows)
        {
            Condition.ArgumentIsNotNull(rows, nameof(rows));
            _control.SetTemplateAccountingRows(rows);
            UpdateStatus();
        }

        public void SetAllowManageRules(bool allow) => _control.AllowManageRules = allow;

        /// <summary>
        /// The checks run in a fixed order and return the first message found, so the user sees one
        /// missing item at a time; null means everything is entered.
        /// </summary>
        private string GetMissing()
        {
            if (_readOnly)
            {
                return Resources.StatusObligationReadOnly;
            }
            if (_control.ObligationMandatoryClient == null)
            {
                return Resources.StatusSelectObligationMandatoryClient;
            }
            if (string.IsNullOrWhiteSpace(_control.ObligationNumber))
            {
                return Resources.StatusEnterObligationNumber;
            }
            // The obligation being edited and deleted obligations are ignored. The number
            // comparison is exact and case-sensitive, so A1 and a1 do not conflict.
            if (_obligations.Any(o => o != ObligationOriginal && !o.IsDeleted && o.Number == _control.ObligationNumber))
            {
                return Resources.StatusObligationNumberConflict;
            }
            if (_control.ObligationDocumentType == null)
            {
                return Resources.StatusSelectObligationDocumentType;
            }
            if (!_control.ObligationBegin.HasValue)
            {
                return Resources.StatusEnterObligationStartDate;
            }
            // The end may equal the begin; only an end before the begin is refused. Begin is known
            // to have a value here because of the check above.
            if (_control.ObligationEnd.HasValue && _control.ObligationEnd.Value < _control.ObligationBegin.Value)
            {
                return Resources.StatusObligationBeginEndMisMatch;
            }
            if (!_control.ObligationDates.Any())
            {
                return Resources.StatusEnterObligationDate;
            }
            if (!_control.AreTagsValid)
            {
                // The message names the length limit from Constants.MAX_LENGTH_TAGS.
                return string.Format(Resources.StatusObligationMaxTagsLengthExceeded, Constants.MAX_LENGTH_TAGS);
            }
            // An insufficient template is reported before an incomplete one.
            if (!_control.HasSufficientTemplate)
            {
                return Resources.StatusInsufficientObligationTemplateAccountingCircle;
            }
            if (!_control.HasCompleteTemplate)
            {
                return Resources.StatusIncompleteObligationTemplateAccountingCircle;
            }
            return null;
        }

        /// <summary>
        /// Save is enabled exactly when GetMissing returns null, and the status text is set in
        /// every case.
        /// </summary>
        private void UpdateStatus()
        {
            var missing = GetMissing();
            _buttonSave.Enabled = missing == null;
            if (missing != null)
            {
                Status = missing;
            }
            else if (!_control.ObligationDocumentType.AutoGeneration)
            {
                // Saved all the same: its dates are then booked by hand and counted as due.
                Status = Resources.StatusMissingAutoGenerationObligationDocumentType;
            }
            else
            {
                // A complete entry gets a ready message that tells a new obligation from one being
                // edited.
                Status = ObligationOriginal == null ? Resources.StatusCreatObligationeReadyToSave : Resources.StatusEditObligationReadyToSave;
            }
        }
    }
}
