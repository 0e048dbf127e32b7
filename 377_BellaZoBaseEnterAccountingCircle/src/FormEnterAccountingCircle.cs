/*
 * Provides the data-entry form for one accounting circle: a header control (client, assessment,
 * document type, number, dates, text), a grid of accounting rows, and a collapsible session
 * protocol listing the circles booked so far. The form does no booking itself. The book, clear,
 * save, delete, veto and duplicate-check actions are raised as Demand events, and subscribers
 * answer by calling back Add, Select, Clear or by setting IsVeto. UpdateButtonBook runs a fixed
 * chain of checks over header and grid state to enable booking. Permission setters must be applied
 * before the draft checkbox and book button reflect them. Settings for protocol columns are read
 * at construction and written back on change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.BookLib;
using BellaZo.Base.Controls;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using User = BellaZo.MelnoFen.Lib.User;

namespace BellaZo.Base.EnterAccountingCircle
{
    /// <summary>
    /// Also implements ISettingMandatoryClient through the MandatoryClient property, which forwards
    /// to the header control.
    /// </summary>
    public class FormEnterAccountingCircle : FormStandard, ISettingMandatoryClient
    {
        /// <summary>
        /// Booking permission. It is combined with _allowDraft in AssurePermissionsBookDraft and
        /// UpdateButtonBook, so each setter reapplies those rules.
        /// </summary>
        private bool _allowBook;
        /// <summary>
        /// When true, UpdateButtonBook skips the lock-date check on the mandatory client, so dates
        /// before the lock may be booked.
        /// </summary>
        private bool _allowBookLocked;
        private bool _allowDraft;
        /// <summary>
        /// Holds only the available units passed to AddRange; CreateAccountingCircle takes its
        /// Default() as the new circle's unit.
        /// </summary>
        private readonly List<IAccountingUnit> _accountingUnits = new List<IAccountingUnit>();
        /// <summary>
        /// The user set through Set(User). It is stamped on new circles and circle data and shown
        /// as creator in print and export headers.
        /// </summary>
        private User _current;
        /// <summary>
        /// _currentMandatoryClient, _currentAssessment and _currentDocumentNumber are a snapshot
        /// taken when a duplicate check is raised. IsRequiredCheckForDuplicates compares against it
        /// so leaving the header re-checks only after one of the three changed.
        /// </summary>
        private Assessment _currentAssessment;
        private string _currentDocumentNumber = String.Empty;
        private IMandatoryClient _currentMandatoryClient;
        /// <summary>
        /// Keeps every client passed in, available or not; only the available ones decide whether
        /// the client selector is shown.
        /// </summary>
        private readonly List<IMandatoryClient> _mandatoryClients = new List<IMandatoryClient>();
        /// <summary>
        /// True only while ReadSettings assigns the protocol grid's columns, so WriteSettings skips
        /// saving during that assignment.
        /// </summary>
        private bool _readSettings;

        /// <summary>
        /// Circles booked in this session; UpdateBookingProtocol flattens their rows into the
        /// protocol grid. AddAndRemoveDraftAfterEdit replaces this list with a filtered copy.
        /// </summary>
        private List<AccountingCircle> _booked = new List<AccountingCircle>();

        private IContainer components;
        private Button _buttonClear;
        private Button _buttonBook;
        private Button _buttonPrint;
        private Button _buttonExport;
        private Panel _panelCenter;
        private ControlAccountingCircle _controlAccountingCircle;
        private SaveFileDialog _saveFileDialog;
        private Panel _panelBottom;
        private CheckBox _checkBoxDraft;
        private CheckBox _checkBoxSessionProtocol;
        private SplitContainer _splitContainer;
        private ControlBookGridExtended _grid;
        private ToolStripContainer _toolStripContainer;
        private ControlAccountingRowGrid _controlAccountingCircleGrid;
        private ToolStripCompressed _toolStripCompressed;
        private ToolStripCancelation _toolStripCancelation;
        private ToolStripColumnVisibility _toolStripColumnVisibility;
        private ToolStripAccountDegrees _toolStripAccountDegrees;

        /// <summary>
        /// Sets up an empty entry state before event wiring, so grid defaults and book-button
        /// status are computed once without relying on Changed.
        /// </summary>
        public FormEnterAccountingCircle()
        {
            InitializeComponent();

            Load += FormEnterAccountingCircle_Load;
            FormClosing += FormEnterAccountingCircle_FormClosing;

            // Dates are cleared and explicitly set to null so the header starts with no accounting
            // or document date and UpdateButtonBook reports the missing date.
            _controlAccountingCircle.Clear(clearDates: true);
            _controlAccountingCircle.AccountingDate = null;
            _controlAccountingCircle.DocumentDate = null;
            // Called directly because Changed is not yet subscribed; it pushes client and
            // open-item defaults into the grid and sets the initial status.
            ControlAccountingCircleChanged();

            _controlAccountingCircle.DocumentTypeNumberChanged += ControlAccountingCircle_DocumentTypeNumberChanged;
            _controlAccountingCircle.Changed += ControlAccountingCircle_Changed;
            _controlAccountingCircle.Leave += ControlAccountingCircle_Leave;

            // Runs before the PropertyChanged subscription below, so assigning the stored columns
            // here does not trigger a save.
            ReadSettings();
            KeyDown += FormEnterAccountingCircle_KeyDown;
            _controlAccountingCircleGrid.PropertyChanged += (a, b) => WriteSettings();
            _grid.DemandSave += (sender, e) => OnDemandSave(e);
            _grid.DemandDelete += (sender, e) => OnDemandDelete(e);
            _checkBoxSessionProtocol.CheckedChanged += CheckBoxSessionProtocol_CheckedChanged;
            _checkBoxDraft.CheckedChanged += CheckBoxDraft_CheckedChanged;

            // The session protocol starts hidden; _checkBoxSessionProtocol toggles it through
            // Show/HideSessionProtocol.
            _splitContainer.Panel2Collapsed = true;
        }

        private void CheckBoxSessionProtocol_CheckedChanged(object sender, EventArgs e)
        {
            if (_checkBoxSessionProtocol.Checked)
            {
                ShowSessionProtocol();
            }
            else
            {
                HideSessionProtocol();
            }
        }

        private void ShowSessionProtocol()
        {
            _splitContainer.Panel2Collapsed = false;
        }

        private void HideSessionProtocol()
        {
            _splitContainer.Panel2Collapsed = true;
        }

        /// <summary>
        /// Reacts to a document type change by applying the type's "Isterfassung" or "Vorerfassung"
        /// tag to the draft checkbox. With "erzwingen" the mode is switched with an information
        /// message; with "fragen" on a "Vorerfassung" type the user is asked whether to switch to
        /// draft. The tag value is read from "Isterfassung" first and from "Vorerfassung" only when
        /// the former is absent.
        /// </summary>
        private void ControlAccountingCircle_DocumentTypeNumberChanged(object sender, EventArgs e)
        {
            IDocumentType current = _controlAccountingCircle.DocumentType;
            if (null != current)
            {
                string requirement = String.Empty;

                if (current.HasTag("Isterfassung"))
                {
                    requirement = current.GetTag("Isterfassung").Value;
                }
                else if (current.HasTag("Vorerfassung"))
                {
                    requirement = current.GetTag("Vorerfassung").Value;
                }

                // A type tagged "Isterfassung" while the form is in draft mode: with "erzwingen"
                // the checkbox is unchecked, which raises CheckBoxDraft_CheckedChanged and updates
                // button text and caption.
                if (current.HasTag("Isterfassung") && IsDraft)
                {
                    if (requirement == "erzwingen")
                    {
                        MessageBox.Show(string.Format(Properties.Resources.MessageTextEnforceRealDataMode, current), Properties.Resources.MessageCaptionSelectionDocumentTypeNumber, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        _checkBoxDraft.Checked = false;
                    }
                }
                else
                {
                    if (current.HasTag("Vorerfassung") && !IsDraft)
                    {
                        if (requirement == "erzwingen")
                        {
                            MessageBox.Show(string.Format(Properties.Resources.MessageTextEnforceDraftMode, current), Properties.Resources.MessageCaptionSelectionDocumentTypeNumber, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            _checkBoxDraft.Checked = true;
                        }
                        else if (requirement == "fragen")
                        {
                            if (MessageBox.Show(string.Format(Properties.Resources.QuestionTextAskDraftMode, current), Properties.Resources.MessageCaptionSelectionDocumentTypeNumber, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                _checkBoxDraft.Checked = true;
                            }
                        }
                    }
                }

                // The checkbox is locked only for "erzwingen". The draft state it was forced into
                // must not be toggled back. With no tag, requirement stays empty and the checkbox
                // is enabled again if booking and drafting are both allowed.
                _checkBoxDraft.Enabled = requirement != "erzwingen" && _allowBook && _allowDraft;
            }
        }

        /// <summary>
        /// Subscribers do the real work for these events; the form only builds the payload. For
        /// DemandCheckVeto a handler sets IsVeto, and for DemandPendingRequestToBook it fills the
        /// passed PendingRequestToBook, which the form reads after the event returns.
        /// </summary>
        public event EventHandler<TypedEventArgs<AccountingCircle>> DemandBookCompletion;
        public event EventHandler<TypedEventArgs<AccountingCircle>> DemandBookDraft;
        public event EventHandler DemandBookingModeChanged;
        public event EventHandler<TypedEventArgs<AccountingCircle>> DemandBookRealData;
        public event EventHandler<TypedEventArgs<Tuple<IMandatoryClient, Assessment, string>>> DemandCheckForDuplicates;
        public event EventHandler<TypedEventArgs<AccountingCircle>> DemandCheckVeto;
        public event EventHandler DemandClear;
        public event EventHandler<TypedEventArgs<IUserDeletableObject[]>> DemandDelete;
        public event EventHandler<TypedEventArgs<PendingRequestToBook>> DemandPendingRequestToBook;
        public event EventHandler<TypedEventArgs<IIdObject[]>> DemandSave;
        public event EventHandler<TypedEventArgs<string>> DemandShowAccountingHint;

        public string[] AccountingTextTemplates
        {
            get
            {
                return _controlAccountingCircle.TextTemplates;
            }
            set
            {
                _controlAccountingCircle.TextTemplates = value;
            }
        }

        /// <summary>
        /// Setting this re-evaluates the book button but not the draft checkbox; AllowBookLocked
        /// and AllowDraft do both.
        /// </summary>
        public bool AllowBook
        {
            get
            {
                return _allowBook;
            }
            set
            {
                _allowBook = value;
                UpdateButtonBook();
            }
        }

        public bool AllowBookLocked
        {
            get
            {
                return _allowBookLocked;
            }
            set
            {
                _allowBookLocked = value;
                AssurePermissionsBookDraft();
                UpdateButtonBook();
            }
        }

        /// <summary>
        /// Turning drafts off also hides and unchecks the checkbox, so IsDraft becomes false and
        /// ButtonBook_Click no longer takes the draft path.
        /// </summary>
        public bool AllowDraft
        {
            get
            {
                return _allowDraft;
            }
            set
            {
                _allowDraft = value;
                _checkBoxDraft.Visible = _allowDraft;
                if (!_allowDraft)
                {
                    _checkBoxDraft.Checked = false;
                }
                AssurePermissionsBookDraft();
                UpdateButtonBook();
            }
        }

        public bool AllowExport
        {
            get
            {
                return _buttonExport.Enabled;
            }
            set
            {
                _buttonExport.Enabled = value;
            }
        }

        public bool AllowManageRules
        {
            get
            {
                return _grid.AllowManageRules;
            }
            set
            {
                _grid.AllowManageRules = value;
            }
        }

        public bool AllowPrint
        {
            get
            {
                return _buttonPrint.Enabled;
            }
            set
            {
                _buttonPrint.Enabled = value;
            }
        }

        /// <summary>
        /// Draft mode is exactly the checkbox state; there is no separate field.
        /// </summary>
        public bool IsDraft
        {
            get
            {
                return _checkBoxDraft.Checked;
            }
        }

        /// <summary>
        /// Set from a pending request in Select and reset by Clear. While true,
        /// UpdateDocumentNumber leaves the document number untouched instead of regenerating it.
        /// </summary>
        public bool IsDraftToReplacePending { get; set; }

        /// <summary>
        /// True when the header differs from the last checked snapshot and enough is entered.
        /// Example: client A, number "100" was checked; the user changes the number to "101" and
        /// leaves the header, so a check is raised; leaving again without change raises none.
        /// </summary>
        private bool IsRequiredCheckForDuplicates
        {
            get
            {
                return (_currentMandatoryClient != MandatoryClient || _currentAssessment != _controlAccountingCircle.Assessment || _currentDocumentNumber != _controlAccountingCircle.DocumentNumber) && IsSufficientInformationCheckForDuplicates;
            }
        }

        private bool IsSufficientInformationCheckForDuplicates
        {
            get
            {
                return null != MandatoryClient && !string.IsNullOrWhiteSpace(_controlAccountingCircle.DocumentNumber) && null != _controlAccountingCircle.DocumentType && !_controlAccountingCircle.DocumentType.AutoGeneration;
            }
        }

        /// <summary>
        /// Reset to false by OnDemandCheckVeto before each DemandCheckVeto, so only a handler of
        /// that event can block a booking.
        /// </summary>
        public bool IsVeto { get; set; }

        public IMandatoryClient MandatoryClient
        {
            get
            {
                return _controlAccountingCircle.MandatoryClient;
            }
            set
            {
                _controlAccountingCircle.MandatoryClient = value;
            }
        }

        public bool VisibleMandatoryClient
        {
            get
            {
                return _controlAccountingCircle.VisibleMandatoryClient;
            }
            set
            {
                _controlAccountingCircle.VisibleMandatoryClient = value;
            }
        }

        /// <summary>
        /// Records a circle booked by a subscriber and refreshes the session protocol with the
        /// circle's default accounting unit.
        /// </summary>
        public void Add(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");

            _booked.Add(accountingCircle);

            UpdateBookingProtocol(accountingCircle.DefaultAccountingUnit);
        }

        /// <summary>
        /// Both arguments must be drafts. The new draft is appended, then every entry whose Id
        /// equals draftToDelete.Id is filtered out, and the protocol is rebuilt.
        /// </summary>
        public void AddAndRemoveDraftAfterEdit(AccountingCircle draftToAdd, AccountingCircle draftToDelete)
        {
            Condition.ArgumentIsNotNull(draftToAdd, "draftToAdd");
            Condition.ArgumentIs(draftToAdd, d => d.IsDraft(), "draftToAdd");

            Condition.ArgumentIsNotNull(draftToDelete, "draftToDelete");
            Condition.ArgumentIs(draftToDelete, c => c.IsDraft(), "draftToDelete");

            _booked.Add(draftToAdd);
            _booked = _booked.Where(c => c.Id != draftToDelete.Id).ToList();

            UpdateBookingProtocol(draftToAdd.DefaultAccountingUnit);
        }

        [AddData(AddDataEnum.NoFocus)]
        public void AddRange(IEnumerable<IDocumentType> documentNumberType)
        {
            _controlAccountingCircle.AddRange(documentNumberType.Available());

            if (documentNumberType.Available().HasDefault())
            {
                _controlAccountingCircle.DocumentType = documentNumberType.Available().Default();
            }
            _controlAccountingCircle.VisibleDocumentType = documentNumberType.Available().AnyOtherThanDefault();
        }

        [AddData(AddDataEnum.NoFocus)]
        public void AddRange(IEnumerable<IAccountingUnit> accountingUnits)
        {
            Condition.ArgumentIsNotNull(accountingUnits, "accountingUnits");

            // The list keeps only available units, while the grid receives every unit passed in.
            _accountingUnits.AddRange(accountingUnits.Available());
            _grid.AddRange(accountingUnits.ToArray());
        }

        [AddData(AddDataEnum.NoFocus)]
        public void AddRange(IEnumerable<Assessment> assessments)
        {
            _controlAccountingCircle.AddRange(assessments.Available());

            // The assessment selector is shown when at least one assessment is available.
            _controlAccountingCircle.VisibleAssessment = assessments.Available().Any();
        }

        [AddData(AddDataEnum.NoFocus)]
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            _mandatoryClients.AddRange(mandatoryClients);

            _controlAccountingCircle.AddRange(mandatoryClients.Available());

            // The client selector is shown only when more than one client is available; with one,
            // it stays hidden.
            _controlAccountingCircle.VisibleMandatoryClient = _mandatoryClients.Available().AreMultiple();
        }

        /// <summary>
        /// Resets the entry for the next circle. It marshals to the UI thread through Invoke when
        /// needed, since subscribers may call it from elsewhere.
        /// </summary>
        public void Clear(bool clearDates)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => Clear(clearDates)));
                return;
            }

            IsDraftToReplacePending = false;

            _controlAccountingCircle.Clear(clearDates);
            // Clearing the snapshot makes the next header leave with sufficient data raise a
            // duplicate check again.
            _currentMandatoryClient = null;
            _currentAssessment = null;
            _currentDocumentNumber = String.Empty;
            _grid.Focus();
            _grid.Clear();
            // Re-enables the header, which Select disables for a pending completion.
            _controlAccountingCircle.Enabled = true;
            _controlAccountingCircle.FocusDate();
            // Reapplies permission rules to the draft checkbox after the clear.
            AssurePermissionsBookDraft();
        }

        /// <summary>
        /// Clears only the grid rows; the header values and the snapshot stay as they are.
        /// </summary>
        public void Reset()
        {
            _grid.Clear();
            Status = Properties.Resources.Reseted;
        }

        /// <summary>
        /// Loads an existing circle for editing, completion or transfer. Objects that are not
        /// AccountingCircle are ignored. DemandPendingRequestToBook is raised first so a subscriber
        /// can describe what is pending. The header is filled, then the draft mode, duplicate
        /// check, locked-account warning and grid rows follow in that order.
        /// </summary>
        public override void Select(object obj)
        {
            Condition.ArgumentIsNotNull(obj, "obj");

            AccountingCircle accountingCircle = obj as AccountingCircle;
            if (null == accountingCircle)
            {
                return;
            }

            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => Select(accountingCircle)));
                return;
            }

            PendingRequestToBook pendingRequestToBook = new PendingRequestToBook();
            OnDemandPendingRequestToBook(pendingRequestToBook);

            accountingCircle.WriteTo(_controlAccountingCircle);
            // For a pending completion the header is locked, draft mode is forced off and
            // disabled, and the caption shows the completion state.
            if (pendingRequestToBook.IsCompletionPending)
            {
                DisableControlAccountingCircleData();
                DisableOptionBookDraft(true, false);
                UpdateFormCaptionDetails(true);
            }
            IsDraftToReplacePending = pendingRequestToBook.IsDraftToReplacePending;

            // Setting the checkbox may raise CheckBoxDraft_CheckedChanged, which also updates the
            // button text and caption and may run a duplicate check.
            _checkBoxDraft.Checked = pendingRequestToBook.IsDraftModeRequested;

            OnDemandCheckForDuplicates();

            // Collects internal-type locked accounts from the rows to transfer when a transfer is
            // pending, otherwise from the circle itself. The result only produces a warning;
            // loading continues.
            IAccount[] locked = (pendingRequestToBook.IsTransferPending ?
                pendingRequestToBook.GetToTransfer().SelectMany(r => r.GetAccountingRowAccounts().Select(ra => ra.Account)) :
                accountingCircle.GetAccounts()).Where(a => a.Type.IsInternalType() && a.IsLocked).ToArray();
            if (locked.Any())
            {
                MessageBox.Show(GetMessageTextLockedAccounts(locked), Properties.Resources.MenuCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Transferred rows are set without the completion flag; the circle's own rows carry
            // IsCompletionPending, which ButtonBook_Click later reads back through
            // _grid.IsCompletionPending.
            if (pendingRequestToBook.IsTransferPending)
            {
                _grid.Set(pendingRequestToBook.GetToTransfer().ToArray(), false);
            }
            else
            {
                _grid.Set(accountingCircle.GetAccountingRows(), pendingRequestToBook.IsCompletionPending);
            }

            if (!string.IsNullOrWhiteSpace(accountingCircle.AccountingHint))
            {
                ShowFormAccountingHint();
            }

            if (accountingCircle.GetAnnotations().Any())
            {
                _grid.ShowColumnAnnotations();
            }

            UpdateButtonBook();
        }

        public void Set(User current)
        {
            Condition.ArgumentIsNotNull(current, "current");

            _current = current;
        }

        public void Set(IEnumerable<SimpleBalance> subtotals)
        {
            _grid.Set(subtotals);
        }

        /// <summary>
        /// The question text and default button depend on the grid state. A complete circle
        /// defaults to Yes; a merely sufficient one defaults to No, so pressing Enter does not book
        /// it.
        /// </summary>
        private bool AskForBook()
        {
            bool hasComplete = _grid.IsComplete;

            string text = hasComplete ? Properties.Resources.BookQuestionTextComplete : Properties.Resources.BookQuestionTextSufficient;
            MessageBoxDefaultButton defaultButton = hasComplete ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2;

            return MessageBox.Show(text, Properties.Resources.BookQuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton) == DialogResult.Yes;
        }

        private static bool AskForBookCompletion()
        {
            return MessageBox.Show(Properties.Resources.BookCompletionQuestionText, Properties.Resources.BookCompletionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        private static bool AskForClear()
        {
            string text = Properties.Resources.ResetQuestionText;
            string caption = Properties.Resources.ResetQuestionCaption;

            return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        private bool AskForDraft()
        {
            bool hasComplete = _grid.IsComplete;

            string text = hasComplete ? Properties.Resources.DraftQuestionTextComplete : Properties.Resources.DraftQuestionTextSufficient;
            MessageBoxDefaultButton defaultButton = hasComplete ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2;

            return MessageBox.Show(text, Properties.Resources.DraftQuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton) == DialogResult.Yes;
        }

        /// <summary>
        /// Auto-generating document types get an empty number in the new circle; other types use
        /// the number typed in the header.
        /// </summary>
        private string AssignDocumentNumber()
        {
            if (null != _controlAccountingCircle.DocumentType && _controlAccountingCircle.DocumentType.AutoGeneration)
            {
                return string.Empty;
            }
            return _controlAccountingCircle.DocumentNumber;
        }

        /// <summary>
        /// If booking or drafting is denied, the checkbox is locked. When only drafting is allowed,
        /// it is also forced on, so every booking goes through BookDraft.
        /// </summary>
        private void AssurePermissionsBookDraft()
        {
            if (!_allowBook || !_allowDraft)
            {
                _checkBoxDraft.Enabled = false;
                if (_allowDraft)
                {
                    _checkBoxDraft.Checked = true;
                }
            }
            else if (_allowBook && _allowDraft)
            {
                _checkBoxDraft.Enabled = true;
            }
        }

        /// <summary>
        /// Asks first; ValidateDates runs only after a Yes, so the future-date question follows the
        /// booking question. A veto stops the booking after the circle is built.
        /// </summary>
        private void Book()
        {
            if (AskForBook() && ValidateDates())
            {
                AccountingCircle accountingCircle = CreateAccountingCircle();
                OnDemandCheckVeto(accountingCircle);
                if (!IsVeto)
                {
                    OnDemandBookRealData(accountingCircle);
                }
            }
        }

        /// <summary>
        /// Completion skips the date validation and the veto check that real and draft bookings
        /// run. The caption is reset after the event has been raised.
        /// </summary>
        private void BookCompletion()
        {
            if (AskForBookCompletion())
            {
                AccountingCircle accountingCircle = CreateAccountingCircle();
                OnDemandBookCompletion(accountingCircle);
                UpdateFormCaptionDetails(false);
            }
        }

        private void BookDraft()
        {
            if (AskForDraft())
            {
                AccountingCircle accountingCircle = CreateAccountingCircle();
                OnDemandCheckVeto(accountingCircle);
                if (!IsVeto)
                {
                    OnDemandBookDraft(accountingCircle);
                }
            }
        }

        /// <summary>
        /// Draft mode takes precedence, then a pending completion, then a real booking.
        /// </summary>
        private void ButtonBook_Click(object sender, EventArgs e)
        {
            if (IsDraft)
            {
                BookDraft();
            }
            else if (_grid.IsCompletionPending)
            {
                BookCompletion();
            }
            else
            {
                Book();
            }
        }

        /// <summary>
        /// Raises DemandClear only after the user confirmed and the form was cleared with dates.
        /// </summary>
        private void ButtonClear_Click(object sender, EventArgs e)
        {
            if (AskForClear())
            {
                Clear(true);
                UpdateFormCaptionDetails(false);
                OnDemandClear();
            }
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            // The file name is the form text plus today's short date with dots removed; the header
            // add-on names the date and creator.
            _controlAccountingCircleGrid.ExportToExcel(
                Text, Text + "-" + DateTime.Today.ToShortDateString().Replace(".", ""), BellaZo.Base.EnterAccountingCircle.Properties.Resources.AccessCaption, GetExcelHeaderAddOn());
        }

        private void ButtonPrint_Click(object sender, EventArgs e)
        {
            _controlAccountingCircleGrid.PrintPreview(BellaZo.Base.EnterAccountingCircle.Properties.Resources.AccessCaption, GetExcelHeaderAddOn(), null);
        }

        /// <summary>
        /// A change of booking mode updates the button text and caption, notifies subscribers, and
        /// re-runs the duplicate check whenever the header has enough data, even if the snapshot is
        /// unchanged.
        /// </summary>
        private void CheckBoxDraft_CheckedChanged(object sender, EventArgs e)
        {
            UpdateTextOnButtonBook();
            UpdateFormCaptionDetails(false);
            OnDemandBookingModeChanged();

            if (IsSufficientInformationCheckForDuplicates)
            {
                OnDemandCheckForDuplicates();
            }
        }

        /// <summary>
        /// Closes every hint form that is a live MDI child of this form's MDI parent; without an
        /// MDI parent nothing is closed.
        /// </summary>
        private void CloseFormAccountingHint()
        {
            if (null != MdiParent)
            {
                FormShowAccountingHint[] forms = MdiParent.MdiChildren.OfType<FormShowAccountingHint>().Where(f => f.IsHandleCreated && !f.IsDisposed).ToArray();

                if (forms.Any())
                {
                    foreach (FormShowAccountingHint form in forms)
                    {
                        form.Close();
                    }
                }
            }
        }

        private void ControlAccountingCircle_Changed(object sender, EventArgs e)
        {
            ControlAccountingCircleChanged();
        }

        /// <summary>
        /// Order matters: the grid gets the client and open-item defaults before the document
        /// number is regenerated from the grid rows, and the button state is judged last.
        /// </summary>
        private void ControlAccountingCircleChanged()
        {
            SetMandatoryClientInGrid();
            SetDefaultOpDataInGrid();
            UpdateDocumentNumber();
            UpdateButtonBook();
        }

        /// <summary>
        /// Duplicate checks run on leaving the header rather than on every change, and only when
        /// IsRequiredCheckForDuplicates holds.
        /// </summary>
        private void ControlAccountingCircle_Leave(object sender, EventArgs e)
        {
            if (!IsRequiredCheckForDuplicates)
            {
                return;
            }

            OnDemandCheckForDuplicates();
        }

        /// <summary>
        /// Builds a new circle from the header and the grid rows. Null dates become default
        /// DateTime values, although UpdateButtonBook keeps the button disabled while dates are
        /// invalid. The rows are taken through GetAndDeleteAccountingRows.
        /// </summary>
        private AccountingCircle CreateAccountingCircle()
        {
            Assessment assessment = _controlAccountingCircle.Assessment;
            DateTime accountingDate = _controlAccountingCircle.AccountingDate.GetValueOrDefault();
            DateTime documentDate = _controlAccountingCircle.DocumentDate.GetValueOrDefault();
            IDocumentType documentType = _controlAccountingCircle.DocumentType;
            string documentNumber = AssignDocumentNumber();
            string documentText = _controlAccountingCircle.Text;
            string memo = _controlAccountingCircle.Memo;
            IEnumerable<AccountingCircleRow> accountingRows = _grid.GetAndDeleteAccountingRows<AccountingCircleRow>();

            AccountingCircle accountingCircle = new AccountingCircle(_accountingUnits.Default(), assessment, documentType, _current);
            accountingCircle.AddRange(accountingRows);

            AccountingCircleData accountingCircleData = new AccountingCircleData(accountingDate, documentDate, documentNumber, documentText, memo, _current);
            accountingCircle.Add(accountingCircleData);

            return accountingCircle;
        }

        private void DisableControlAccountingCircleData()
        {
            _controlAccountingCircle.Enabled = false;
        }

        /// <summary>
        /// unChecked true means the checkbox ends unchecked; enabled sets whether the user can
        /// change it.
        /// </summary>
        private void DisableOptionBookDraft(bool unChecked, bool enabled)
        {
            _checkBoxDraft.Checked = !unChecked;
            _checkBoxDraft.Enabled = enabled;
        }

        /// <summary>
        /// Raises DemandClear and saves both this module's settings and the BookLib settings when
        /// the form closes.
        /// </summary>
        private void FormEnterAccountingCircle_FormClosing(object sender, FormClosingEventArgs e)
        {
            OnDemandClear();
            Properties.Settings.Default.Save();
            BellaZo.Base.BookLib.Properties.Settings.Default.Save();
        }

        private void FormEnterAccountingCircle_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+Enter works like clicking the book button, but only while it is enabled.
            if (e.KeyData == (Keys.Alt | Keys.Enter) && _buttonBook.Enabled)
            {
                _buttonBook.PerformClick();
                e.Handled = true;
                return;
            }
            // Ctrl+Shift+H asks subscribers to show the header's accounting hint; the key is
            // marked handled even when the hint is empty.
            if (e.KeyCode == Keys.H && e.Control && e.Shift)
            {
                if (!string.IsNullOrEmpty(_controlAccountingCircle.AccountingHint))
                {
                    OnDemandShowAccountingHint(_controlAccountingCircle.AccountingHint);
                }
                e.Handled = true;
            }
        }

        private void FormEnterAccountingCircle_Load(object sender, EventArgs e)
        {
            ActiveControl = _controlAccountingCircle;
            // The tool strip container is given zero height when the form loads.
            _toolStripContainer.Height = 0;
        }

        private string GetExcelHeaderAddOn()
        {
            return DateTime.Today.ToShortDateString() + " / " + BellaZo.Base.EnterAccountingCircle.Properties.Resources.CaptionCreator + ": " + _current.GetIfNotNull(c => c.Login);
        }

        /// <summary>
        /// Uses the singular message for one account, otherwise joins the accounts one per line and
        /// trims the trailing newline characters. Example: accounts A and B give "A⏎B⏎", trimmed to
        /// "A⏎B".
        /// </summary>
        private static string GetMessageTextLockedAccounts(IAccount[] accounts)
        {
            return accounts.IsSingle() ?
                string.Format(Properties.Resources.MessageTextInternalAccountLocked, accounts.Single().ToStringRpic()) :
                string.Format(Properties.Resources.MessageTextInternalAccountsLocked, accounts.Aggregate(string.Empty, (result, next) => result + next.ToStringRpic() + Environment.NewLine).TrimEnd(Environment.NewLine.ToCharArray()));
        }

        /// <summary>
        /// Disables booking while the grid processes a cell entry, until UpdateButtonBook runs
        /// again, e.g. from CompleteChanged.
        /// </summary>
        private void Grid_BeforeProcessCellInput(object sender, EventArgs e)
        {
            _buttonBook.Enabled = false;
        }

        private void Grid_CompleteChanged(object sender, EventArgs e)
        {
            UpdateDocumentNumber();
            UpdateButtonBook();
        }

        /// <summary>
        /// Enter on a completed grid moves focus to the book button when booking is possible,
        /// otherwise back to the header date to fix what is missing.
        /// </summary>
        private void Grid_CompleteEnter(object sender, EventArgs e)
        {
            if (_buttonBook.Enabled)
            {
                _buttonBook.Focus();
            }
            else
            {
                _controlAccountingCircle.FocusDate();
            }
        }

        private void OnDemandBookCompletion(AccountingCircle accountingCircle)
        {
            DemandBookCompletion?.Invoke(this, new TypedEventArgs<AccountingCircle>(accountingCircle));
        }

        private void OnDemandBookDraft(AccountingCircle accountingCircle)
        {
            DemandBookDraft?.Invoke(this, new TypedEventArgs<AccountingCircle>(accountingCircle));
        }

        private void OnDemandBookingModeChanged()
        {
            DemandBookingModeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnDemandBookRealData(AccountingCircle accountingCircle)
        {
            DemandBookRealData?.Invoke(this, new TypedEventArgs<AccountingCircle>(accountingCircle));
        }

        /// <summary>
        /// Takes the snapshot before raising the event, so IsRequiredCheckForDuplicates stays false
        /// until the header changes again.
        /// </summary>
        private void OnDemandCheckForDuplicates()
        {
            _currentMandatoryClient = _controlAccountingCircle.MandatoryClient;
            _currentAssessment = _controlAccountingCircle.Assessment;
            _currentDocumentNumber = _controlAccountingCircle.DocumentNumber;

            Tuple<IMandatoryClient, Assessment, string> tuple = new Tuple<IMandatoryClient, Assessment, string>(_currentMandatoryClient, _currentAssessment, _currentDocumentNumber);

            DemandCheckForDuplicates?.Invoke(this, new TypedEventArgs<Tuple<IMandatoryClient, Assessment, string>>(tuple));
        }

        /// <summary>
        /// Resetting IsVeto first keeps an earlier veto from blocking later bookings.
        /// </summary>
        private void OnDemandCheckVeto(AccountingCircle accountingCircle)
        {
            IsVeto = false;
            DemandCheckVeto?.Invoke(this, new TypedEventArgs<AccountingCircle>(accountingCircle));
        }

        private void OnDemandClear()
        {
            DemandClear?.Invoke(this, EventArgs.Empty);
        }

        private void OnDemandDelete(TypedEventArgs<IUserDeletableObject[]> e)
        {
            DemandDelete?.Invoke(this, e);
        }

        private void OnDemandPendingRequestToBook(PendingRequestToBook pendingRequestToBook)
        {
            DemandPendingRequestToBook?.Invoke(this, new TypedEventArgs<PendingRequestToBook>(pendingRequestToBook));
        }

        private void OnDemandSave(TypedEventArgs<IIdObject[]> e)
        {
            DemandSave?.Invoke(this, e);
        }

        private void OnDemandShowAccountingHint(string hint)
        {
            DemandShowAccountingHint?.Invoke(this, new TypedEventArgs<string>(hint));
        }

        private void ReadSettings()
        {
            _readSettings = true;
            _controlAccountingCircleGrid.VisibleColumns = BellaZo.Base.EnterAccountingCircle.Properties.Settings.Default.VisibleColumns.Cast<string>().ToArray();
            _readSettings = false;
        }

        /// <summary>
        /// Auto-generating document types get "*" as the default open-item number, others the
        /// entered document number. The document date is passed to the grid only when valid.
        /// </summary>
        private void SetDefaultOpDataInGrid()
        {
            if (null != _controlAccountingCircle.DocumentType)
            {
                _grid.DefaultOpenItemNumber = _controlAccountingCircle.DocumentType.AutoGeneration ? "*" : _controlAccountingCircle.DocumentNumber;
            }
            _grid.DefaultOpenItemName = _controlAccountingCircle.Text;

            if (_controlAccountingCircle.ValidDocumentDate)
            {
                _grid.DocumentDate = _controlAccountingCircle.DocumentDate;
            }
        }

        private void SetMandatoryClientInGrid()
        {
            _grid.MandatoryClient = _controlAccountingCircle.MandatoryClient;
        }

        /// <summary>
        /// Any open hint forms are closed first so only one stays shown; the new one is top-most.
        /// </summary>
        private void ShowFormAccountingHint()
        {
            CloseFormAccountingHint();

            FormShowAccountingHint form = new FormShowAccountingHint();
            form.Set(_controlAccountingCircle.AccountingHint);
            form.TopMost = true;
            form.Show();
        }

        /// <summary>
        /// Rebuilds the protocol from all rows of every circle in _booked, sorted by row Id. The
        /// protocol grid's own ordering is set to OrderByIdDescending in InitializeComponent, and
        /// the first row is scrolled into view.
        /// </summary>
        private void UpdateBookingProtocol(IAccountingUnit defaultAccountingUnit)
        {
            IEnumerable<AccountingCircleRow> accountingCircleRows = _booked.SelectMany(circle => circle.GetAccountingRows()).OrderBy(r => r.Id);

            _controlAccountingCircleGrid.Show(defaultAccountingUnit, accountingCircleRows);
            _controlAccountingCircleGrid.EnsureVisibilityFirstRow();
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure sets the status and disables the
        /// button. Example: with no accounting date and no client, only the missing date is
        /// reported. The lock-date check is skipped when AllowBookLocked is true.
        /// </summary>
        private void UpdateButtonBook()
        {
            if (!_allowBook && !_allowDraft)
            {
                Status = Properties.Resources.AccessBookDenied;
                _buttonBook.Enabled = false;
            }
            else if (!_controlAccountingCircle.ValidDate)
            {
                Status = BellaZo.Base.Lib.Properties.Resources.StatusMissingAccountingDate;
                _buttonBook.Enabled = false;
            }
            else if (null == _grid.MandatoryClient)
            {
                Status = BellaZo.Base.ReportsLib.Properties.Resources.StatusMissingMandatoryClient;
                _buttonBook.Enabled = false;
            }
            else if (!_grid.MandatoryClient.IsDateFinishApproved(_controlAccountingCircle.AccountingDate.GetValueOrDefault()))
            {
                Status = string.Format(Properties.Resources.StatusInjuresDateFinish, _grid.MandatoryClient.DateFinish.ToShortDateString());
                _buttonBook.Enabled = false;
            }
            else if (!AllowBookLocked && !_grid.MandatoryClient.IsDateLockApproved(_controlAccountingCircle.AccountingDate.GetValueOrDefault()))
            {
                Status = string.Format(Properties.Resources.StatusInjuresDateLock, _grid.MandatoryClient.DateLock.ToShortDateString());
                _buttonBook.Enabled = false;
            }
            else if (!_controlAccountingCircle.ValidDocumentDate)
            {
                Status = BellaZo.Base.Lib.Properties.Resources.StatusMissingDocumentDate;
                _buttonBook.Enabled = false;
            }
            else if (null == _controlAccountingCircle.DocumentType)
            {
                Status = BellaZo.Base.Lib.Properties.Resources.StatusMissingDocumentType;
                _buttonBook.Enabled = false;
            }
            else if (!_controlAccountingCircle.DocumentType.AutoGeneration && string.IsNullOrWhiteSpace(_controlAccountingCircle.DocumentNumber))
            {
                Status = BellaZo.Base.Lib.Properties.Resources.StatusMissingDocumentNumber;
                _buttonBook.Enabled = false;
            }
            else if (!_grid.IsSufficient)
            {
                Status = Properties.Resources.CircleUncomplete;
                _buttonBook.Enabled = false;
            }
            else
            {
                if (!_grid.IsComplete)
                {
                    Status = Properties.Resources.StatusSufficient;
                    _buttonBook.Enabled = _allowBook || _allowDraft;
                }
                else
                {
                    Status = Properties.Resources.Ready;
                    _buttonBook.Enabled = _allowBook || _allowDraft;
                }
            }
        }

        /// <summary>
        /// Regenerates the number from the type's pattern, the document date and the accounts of
        /// the grid rows. The account list is empty while the grid is not sufficient, and nothing
        /// changes while a draft replacement is pending.
        /// </summary>
        private void UpdateDocumentNumber()
        {
            if (!IsDraftToReplacePending && null != _controlAccountingCircle.DocumentType && _controlAccountingCircle.DocumentType.AutoGeneration && _controlAccountingCircle.DocumentDate != null)
            {
                IEnumerable<IAccount> accounts = _grid.IsSufficient ? _grid.GetAccountingRows<AccountingCircleRow>().SelectMany(r => r.GetAccountingRowAccounts().Select(a => a.Account)) : new List<IAccount>();
                string documentNumber = DocumentNumberBuilder.GetGeneratedDocumentNumber(_controlAccountingCircle.DocumentType.Pattern, _controlAccountingCircle.DocumentDate.Value, accounts);

                _controlAccountingCircle.DocumentNumber = documentNumber;
            }
        }

        /// <summary>
        /// Draft mode wins over completion when both apply.
        /// </summary>
        private void UpdateFormCaptionDetails(bool bookCompletion)
        {
            if (IsDraft)
            {
                Details = Properties.Resources.CaptionBookDraft;
            }
            else if (bookCompletion)
            {
                Details = Properties.Resources.CaptionBookCompletion;
            }
            else
            {
                Details = string.Empty;
            }
        }

        private void UpdateTextOnButtonBook()
        {
            _buttonBook.Text = IsDraft ? Properties.Resources.CaptionBookStateDraft : Properties.Resources.CaptionBookStateReal;
        }

        /// <summary>
        /// Passes when no date is in the future, or when the user confirms future dates in the
        /// query shown over this form.
        /// </summary>
        private bool ValidateDates()
        {
            BookingDateSupporter dateSupporter = new BookingDateSupporter(_controlAccountingCircle.AccountingDate.GetValueOrDefault(), _controlAccountingCircle.DocumentDate.GetValueOrDefault());
            return !dateSupporter.IsAnyDateInFuture() || dateSupporter.QueryAllowAnyDateInFuture(this);
        }

        /// <summary>
        /// Replaces the stored column list with the protocol grid's current columns and saves right
        /// away.
        /// </summary>
        private void WriteSettings()
        {
            if (_readSettings)
            {
                return;
            }

            BellaZo.Base.EnterAccountingCircle.Properties.Settings.Default.VisibleColumns.Clear();
            BellaZo.Base.EnterAccountingCircle.Properties.Settings.Default.VisibleColumns.AddRange(_controlAccountingCircleGrid.VisibleColumns);
            BellaZo.Base.EnterAccountingCircle.Properties.Settings.Default.Save();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The session protocol grid sits in the tool strip container inside the
        /// split container's second panel, with four tool strips bound to it. Its display options
        /// are two-way bound to this module's settings, updating on property change. Layout is
        /// suspended while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormEnterAccountingCircle));
            _toolStripContainer = new ToolStripContainer();
            _controlAccountingCircleGrid = new ControlAccountingRowGrid();
            _toolStripCompressed = new ToolStripCompressed(components);
            _toolStripCancelation = new ToolStripCancelation(components);
            _toolStripColumnVisibility = new ToolStripColumnVisibility();
            _toolStripAccountDegrees = new ToolStripAccountDegrees(components);
            _buttonBook = new Button();
            _buttonClear = new Button();
            _buttonPrint = new Button();
            _buttonExport = new Button();
            _saveFileDialog = new SaveFileDialog();
            _panelCenter = new Panel();
            _splitContainer = new SplitContainer();
            _grid = new ControlBookGridExtended();
            _panelBottom = new Panel();
            _checkBoxSessionProtocol = new CheckBox();
            _checkBoxDraft = new CheckBox();
            _controlAccountingCircle = new ControlAccountingCircle();
            _toolStripContainer.ContentPanel.SuspendLayout();
            _toolStripContainer.TopToolStripPanel.SuspendLayout();
            _toolStripContainer.SuspendLayout();
            _panelCenter.SuspendLayout();
            ((ISupportInitialize)_splitContainer).BeginInit();
            _splitContainer.Panel1.SuspendLayout();
            _splitContainer.Panel2.SuspendLayout();
            _splitContainer.SuspendLayout();
            _panelBottom.SuspendLayout();
            SuspendLayout();
            // 
            // _toolStripContainer
            // 
            _toolStripContainer.BottomToolStripPanelVisible = false;
            _toolStripContainer.ContentPanel.Controls.Add(_controlAccountingCircleGrid);
            resources.ApplyResources(_toolStripContainer.ContentPanel, "_toolStripContainer.ContentPanel");
            resources.ApplyResources(_toolStripContainer, "_toolStripContainer");
            _toolStripContainer.LeftToolStripPanelVisible = false;
            _toolStripContainer.Name = "_toolStripContainer";
            _toolStripContainer.RightToolStripPanelVisible = false;
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripColumnVisibility);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripAccountDegrees);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripCancelation);
            _toolStripContainer.TopToolStripPanel.Controls.Add(_toolStripCompressed);
            // 
            // _controlAccountingCircleGrid
            // 
            _controlAccountingCircleGrid.AccountingCircleOrdering = AccountingCircleOrdering.OrderByIdDescending;
            _controlAccountingCircleGrid.AutoCreateMenuForContext = false;
            _controlAccountingCircleGrid.ColumnsWidth = (Dictionary<string, int>)resources.GetObject("_controlAccountingCircleGrid.ColumnsWidth");
            _controlAccountingCircleGrid.ContextCategory = ContextFunctionCategory.Accounting;
            _controlAccountingCircleGrid.ContextMain = null;
            _controlAccountingCircleGrid.DataBindings.Add(new Binding("ShowCancelation", Properties.Settings.Default, "ShowCanceled", true, DataSourceUpdateMode.OnPropertyChanged));
            _controlAccountingCircleGrid.DataBindings.Add(new Binding("ShowDegreeMain", Properties.Settings.Default, "ShowDegreeDouble", true, DataSourceUpdateMode.OnPropertyChanged));
            _controlAccountingCircleGrid.DataBindings.Add(new Binding("ShowDegreeInternal", Properties.Settings.Default, "ShowDegreeInternal", true, DataSourceUpdateMode.OnPropertyChanged));
            _controlAccountingCircleGrid.DataBindings.Add(new Binding("ShowDegreeOpenItem", Properties.Settings.Default, "ShowDegreeOpenItem", true, DataSourceUpdateMode.OnPropertyChanged));
            _controlAccountingCircleGrid.DataBindings.Add(new Binding("ShowCompressed", Properties.Settings.Default, "ShowMiscellaneous", true, DataSourceUpdateMode.OnPropertyChanged));
            _controlAccountingCircleGrid.DataBindings.Add(new Binding("StrikeoutCancelation", Properties.Settings.Default, "StrikeoutCancelation", true, DataSourceUpdateMode.OnPropertyChanged));
            _controlAccountingCircleGrid.DefaultContextMenuStrip = null;
            resources.ApplyResources(_controlAccountingCircleGrid, "_controlAccountingCircleGrid");
            _controlAccountingCircleGrid.Name = "_controlAccountingCircleGrid";
            _controlAccountingCircleGrid.ShowCancelation = Properties.Settings.Default.ShowCanceled;
            _controlAccountingCircleGrid.ShowColumnBalance = false;
            _controlAccountingCircleGrid.ShowCompressed = Properties.Settings.Default.ShowMiscellaneous;
            _controlAccountingCircleGrid.ShowDegreeInternal = Properties.Settings.Default.ShowDegreeInternal;
            _controlAccountingCircleGrid.ShowDegreeMain = Properties.Settings.Default.ShowDegreeDouble;
            _controlAccountingCircleGrid.ShowDegreeOpenItem = Properties.Settings.Default.ShowDegreeOpenItem;
            _controlAccountingCircleGrid.ShowQuantified = false;
            _controlAccountingCircleGrid.StrikeoutCancelation = Properties.Settings.Default.StrikeoutCancelation;
            _controlAccountingCircleGrid.TextColorDegreeDouble = Color.Black;
            _controlAccountingCircleGrid.TextColorDegreeInternal = Color.DarkBlue;
            _controlAccountingCircleGrid.TextColorDegreeOpenItem = Color.DarkGreen;
            _controlAccountingCircleGrid.VisibleColumns = new string[]
            {
                "ColumnAccountingDate",
                "ColumnDocumentDate",
                "ColumnDocumentNumber",
                "ColumnAccountingCircleText",
                "ColumnAccountTypeNumber",
                "ColumnAccountNumber",
                "ColumnAccountName",
                "ColumnDebit",
                "ColumnCredit",
                "ColumnAccountingText",
                "ColumnMemo"
            };
            // 
            // _toolStripCompressed
            // 
            _toolStripCompressed.Control = _controlAccountingCircleGrid;
            resources.ApplyResources(_toolStripCompressed, "_toolStripCompressed");
            _toolStripCompressed.ImageScalingSize = new Size(20, 20);
            _toolStripCompressed.Name = "_toolStripCompressed";
            // 
            // _toolStripCancelation
            // 
            _toolStripCancelation.Control = _controlAccountingCircleGrid;
            resources.ApplyResources(_toolStripCancelation, "_toolStripCancelation");
            _toolStripCancelation.ImageScalingSize = new Size(20, 20);
            _toolStripCancelation.Name = "_toolStripCancelation";
            // 
            // _toolStripColumnVisibility
            // 
            _toolStripColumnVisibility.ControlColumnVisibility = _controlAccountingCircleGrid;
            resources.ApplyResources(_toolStripColumnVisibility, "_toolStripColumnVisibility");
            _toolStripColumnVisibility.ImageScalingSize = new Size(20, 20);
            _toolStripColumnVisibility.Name = "_toolStripColumnVisibility";
            // 
            // _toolStripAccountDegrees
            // 
            _toolStripAccountDegrees.Control = _controlAccountingCircleGrid;
            resources.ApplyResources(_toolStripAccountDegrees, "_toolStripAccountDegrees");
            _toolStripAccountDegrees.ImageScalingSize = new Size(20, 20);
            _toolStripAccountDegrees.Name = "_toolStripAccountDegrees";
            // 
            // _buttonBook
            // 
            resources.ApplyResources(_buttonBook, "_buttonBook");
            _buttonBook.Name = "_buttonBook";
            _buttonBook.Click += ButtonBook_Click;
            // 
            // _buttonClear
            // 
            resources.ApplyResources(_buttonClear, "_buttonClear");
            _buttonClear.DialogResult = DialogResult.Cancel;
            _buttonClear.Name = "_buttonClear";
            _buttonClear.Click += ButtonClear_Click;
            // 
            // _buttonPrint
            // 
            resources.ApplyResources(_buttonPrint, "_buttonPrint");
            _buttonPrint.Name = "_buttonPrint";
            _buttonPrint.Click += ButtonPrint_Click;
            // 
            // _buttonExport
            // 
            resources.ApplyResources(_buttonExport, "_buttonExport");
            _buttonExport.Name = "_buttonExport";
            _buttonExport.Click += ButtonExport_Click;
            // 
            // _saveFileDialog
            // 
            _saveFileDialog.DefaultExt = "xls";
            resources.ApplyResources(_saveFileDialog, "_saveFileDialog");
            // 
            // _panelCenter
            // 
            _panelCenter.Controls.Add(_splitContainer);
            resources.ApplyResources(_panelCenter, "_panelCenter");
            _panelCenter.Name = "_panelCenter";
            // 
            // _splitContainer
            // 
            resources.ApplyResources(_splitContainer, "_splitContainer");
            _splitContainer.Name = "_splitContainer";
            _splitContainer.Panel1.Controls.Add(_grid);
            _splitContainer.Panel2.Controls.Add(_toolStripContainer);
            // 
            // _grid
            // 
            _grid.AllowManageRules = false;
            _grid.DefaultOpenItemName = null;
            _grid.DefaultOpenItemNumber = "";
            resources.ApplyResources(_grid, "_grid");
            _grid.DocumentDate = new DateTime(2009, 3, 20, 0, 0, 0, 0);
            _grid.IgnoreOpenItems = false;
            _grid.MandatoryClient = null;
            _grid.Name = "_grid";
            _grid.BeforeProcessCellInput += Grid_BeforeProcessCellInput;
            _grid.CompleteChanged += Grid_CompleteChanged;
            _grid.CompleteEnterPressed += Grid_CompleteEnter;
            // 
            // _panelBottom
            // 
            _panelBottom.Controls.Add(_checkBoxSessionProtocol);
            _panelBottom.Controls.Add(_checkBoxDraft);
            _panelBottom.Controls.Add(_buttonClear);
            _panelBottom.Controls.Add(_buttonPrint);
            _panelBottom.Controls.Add(_buttonExport);
            _panelBottom.Controls.Add(_buttonBook);
            resources.ApplyResources(_panelBottom, "_panelBottom");
            _panelBottom.Name = "_panelBottom";
            // 
            // _checkBoxSessionProtocol
            // 
            resources.ApplyResources(_checkBoxSessionProtocol, "_checkBoxSessionProtocol");
            _checkBoxSessionProtocol.Name = "_checkBoxSessionProtocol";
            _checkBoxSessionProtocol.UseVisualStyleBackColor = true;
            // 
            // _checkBoxDraft
            // 
            resources.ApplyResources(_checkBoxDraft, "_checkBoxDraft");
            _checkBoxDraft.Name = "_checkBoxDraft";
            _checkBoxDraft.UseVisualStyleBackColor = true;
            // 
            // _controlAccountingCircle
            // 
            _controlAccountingCircle.AccountingHint = "";
            resources.ApplyResources(_controlAccountingCircle, "_controlAccountingCircle");
            _controlAccountingCircle.DocumentNumber = "";
            _controlAccountingCircle.DocumentType = null;
            _controlAccountingCircle.Memo = "";
            _controlAccountingCircle.Name = "_controlAccountingCircle";
            _controlAccountingCircle.TextDocumentDateNotAssigned = "-- fehlt --";
            _controlAccountingCircle.TextPeriodDateNotAssigned = "-- fehlt --";
            _controlAccountingCircle.TextTemplates = new string[0];
            _controlAccountingCircle.VisibleAssessment = false;
            _controlAccountingCircle.VisibleMandatoryClient = false;
            // 
            // FormEnterAccountingCircle
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(_panelCenter);
            Controls.Add(_controlAccountingCircle);
            Controls.Add(_panelBottom);
            Name = "FormEnterAccountingCircle";
            Controls.SetChildIndex(_panelBottom, 0);
            Controls.SetChildIndex(_controlAccountingCircle, 0);
            Controls.SetChildIndex(_panelCenter, 0);
            _toolStripContainer.ContentPanel.ResumeLayout(false);
            _toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            _toolStripContainer.TopToolStripPanel.PerformLayout();
            _toolStripContainer.ResumeLayout(false);
            _toolStripContainer.PerformLayout();
            _panelCenter.ResumeLayout(false);
            _splitContainer.Panel1.ResumeLayout(false);
            _splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)_splitContainer).EndInit();
            _splitContainer.ResumeLayout(false);
            _panelBottom.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
