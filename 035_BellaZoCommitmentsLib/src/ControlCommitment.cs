/*
 * Edits one commitment by copying its fields into a nested data control and filling an assignments
 * list from a strategy built for it. Changes in either child control go to one handler, which
 * recomputes the document number and then raises Changed, unless a commitment is being loaded.
 * Replacing the commitment, setting a new type or calling Clear rebuilds the strategy and the
 * assignment list. The Dispose method in the designer part also disposes the current strategy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Lib
{
    /// <summary>
    /// Steuerelement zur Bearbeitung eines Festlegung-Objekt.
    /// </summary>
    public partial class ControlCommitment : ControlStandard, IControlDefaultAccountingUnit
    {
        /// <summary>
        /// Null while no commitment is loaded; when it is set, the commitment type is taken from
        /// it.
        /// </summary>
        private ICommitment _commitment;
        private ICommitmentType _commitmentType;
        /// <summary>
        /// False only inside the Commitment setter, so copying each field raises no Changed of its
        /// own.
        /// </summary>
        private bool _handleEvents = true;

        /// <summary>
        /// The last document number this control wrote into the field, used to tell a generated or
        /// loaded number from one typed by hand.
        /// </summary>
        private string _lastDocumentNumber = string.Empty;

        /// <summary>
        /// Owned here: it is disposed whenever a new one is built and in Dispose.
        /// </summary>
        private SimpleAssignmentStrategy _strategy;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ControlCommitment()
        {
            InitializeComponent();
        }

        public DateTime? AccountingDate
        {
            get { return _controlCommitmentData.AccountingDate; }
            set { _controlCommitmentData.AccountingDate = value; }
        }

        public string AccountingText
        {
            get { return _controlCommitmentData.AccountingText; }
            set { _controlCommitmentData.AccountingText = value; }
        }

        public string[] AccountingTextTemplates
        {
            get { return _controlCommitmentData.AccountingTextTemplates; }
            set { _controlCommitmentData.AccountingTextTemplates = value; }
        }

        public ICommitment Commitment
        {
            get { return _commitment; }
            set
            {
                // Compares references, so assigning the same object again neither reloads the
                // fields nor raises Changed.
                if (_commitment == value)
                    return;

                _commitment = value;
                _handleEvents = false;

                if (_commitment != null)
                {
                    _commitmentType = _commitment.Type;
                    _controlCommitmentData.Number = _commitment.Number;
                    _controlCommitmentData.CommitmentName = _commitment.Name;
                    _controlCommitmentData.CommitmentDescription = _commitment.Description;
                    _controlCommitmentData.AccountingDate = _commitment.AccountingDate;
                    _controlCommitmentData.AccountingText = _commitment.AccountingText;
                    _controlCommitmentData.Memo = _commitment.AccountingMemo;

                    _controlCommitmentData.DocumentType = _commitment.DocumentType;
                    _controlCommitmentData.DocumentDate = _commitment.DocumentDate;
                    _controlCommitmentData.DocumentNumber = _commitment.DocumentNumber;
                }
                else
                {
                    _commitmentType = null;
                    _controlCommitmentData.Clear();
                }

                // Runs after the fields are copied and uses DefaultAccountingUnit, so that
                // property must be set before Commitment to affect the choices.
                CreateNewStrategy();

                _handleEvents = true;
                // One Changed for the whole load, raised only after all fields and the strategy
                // are in place.
                OnChanged();
            }
        }

        public string CommitmentDescription
        {
            get { return _controlCommitmentData.CommitmentDescription; }
            set { _controlCommitmentData.CommitmentDescription = value; }
        }

        public string CommitmentName
        {
            get { return _controlCommitmentData.CommitmentName; }
            set { _controlCommitmentData.CommitmentName = value; }
        }

        public string CommitmentNumber
        {
            get { return _controlCommitmentData.Number; }
            set { _controlCommitmentData.Number = value; }
        }

        public ICommitmentType CommitmentType
        {
            get { return _commitmentType; }
            set
            {
                if (value == _commitmentType)
                    return;

                // Passes when no commitment is loaded, or when the loaded commitment's type
                // differs from the new value.
                Trace.Assert(_commitment == null || _commitment.Type != value);
                // Es darf der Typ nur gesetzt werden, wenn das Festlegung-Objekt noch nicht gesetzt ist.
                // Ist das Festlegung-Objekt gesetzt, wird der Typ aus diesem abgeleitet.

                Commitment = null;
                // Assigned after Commitment = null, because that setter resets the type to null
                // whenever a commitment was loaded.
                _commitmentType = value;
                OnChanged();
            }
        }

        public DateTime? DocumentDate
        {
            get { return _controlCommitmentData.DocumentDate; }
            set { _controlCommitmentData.DocumentDate = value; }
        }

        public string DocumentNumber
        {
            get { return _controlCommitmentData.DocumentNumber; }
            set { _controlCommitmentData.DocumentNumber = value; }
        }

        public IDocumentType DocumentType
        {
            get { return _controlCommitmentData.DocumentType; }
            set { _controlCommitmentData.DocumentType = value; }
        }

        /// <inheritdoc />
        public IAccountingUnit DefaultAccountingUnit { get; set; }

        public string Memo
        {
            get { return _controlCommitmentData.Memo; }
            set { _controlCommitmentData.Memo = value; }
        }

        public bool ReadOnly
        {
            get { return _controlCommitmentData.ReadOnly; }
            set
            {
                // Skips the update when nothing changes, so PropertyChanged fires only on a real
                // change.
                if (value == ReadOnly)
                    return;
                _controlCommitmentData.ReadOnly = value;
                // Both child controls share one read-only state, while the getter reads it from
                // the data control only.
                _controlAssignments.ReadOnly = value;
                OnPropertyChanged(nameof(ReadOnly));
            }
        }

        public void AddRange(IEnumerable<IDocumentType> documentTypes)
        {
            _controlCommitmentData.AddRange(documentTypes);
        }

        /// <summary>
        /// Clears the fields directly instead of going through the Commitment setter, so
        /// _handleEvents stays true and _lastDocumentNumber is kept.
        /// </summary>
        public void Clear()
        {
            _controlCommitmentData.Clear();

            _commitmentType = null;
            _commitment = null;
            CreateNewStrategy();
        }

        public List<AccountingAssignmentChoice> GetChoices()
        {
            return _controlAssignments.GetChoices();
        }

        private void component_Changed(object sender, EventArgs e)
        {
            // Runs even while _handleEvents is false, so the number is recomputed after each field
            // copied during a load.
            UpdateDocumentNumber();
            if (_handleEvents)
                OnChanged();
        }

        private void ControlCommitmentData_CompleteEnterPressed(object sender, EventArgs e)
        {
            // Pressing Enter at the end of the data fields moves focus to the assignment list.
            _controlAssignments.Focus();
        }

        private void ControlCommitment_Load(object sender, EventArgs e)
        {
            Refresh();
        }

        private void CreateNewStrategy()
        {
            // The old strategy is disposed before the list is cleared and refilled.
            if (_strategy != null)
                _strategy.Dispose();
            _controlAssignments.Clear();

            // Without a commitment no strategy exists and the assignment list stays empty.
            if (_commitment != null)
                _strategy = new SimpleAssignmentStrategy(_commitment, DefaultAccountingUnit);
            else
                _strategy = null;

            if (_strategy != null)
            {
                foreach (AccountingAssignmentChoice choice in _strategy.Choices)
                {
                    _controlAssignments.Add(choice);
                }
            }
        }

        private void UpdateDocumentNumber()
        {
            // The number field can be edited only when a document type is selected and that type
            // does not generate numbers.
            _controlCommitmentData.ReadOnlyDocumentNumber = _controlCommitmentData.DocumentType == null
                                                            || _controlCommitmentData.DocumentType.AutoGeneration;

            if (_controlCommitmentData.DocumentType == null)
            {
                // With no type selected, the number is blanked and the remembered value reset.
                _lastDocumentNumber = string.Empty;
                _controlCommitmentData.DocumentNumber = _lastDocumentNumber;
                return;
            }

            if (_controlCommitmentData.DocumentType.AutoGeneration)
            {
                // The commitment's own assignments provide the accounts; with no commitment the
                // list is empty.
                List<IAccount> accounts = new List<IAccount>();
                if (_commitment != null)
                    // ReSharper disable once PossibleNullReferenceException
                    accounts.AddRange(_commitment.GetAssignments().Select(a => a.Account));

                // A missing document date is passed as default(DateTime), the year-1 minimum.
                _lastDocumentNumber = DocumentNumberBuilder.GetGeneratedDocumentNumber(_controlCommitmentData.DocumentType.Pattern,
                                                                                       _controlCommitmentData.DocumentDate.GetValueOrDefault(),
                                                                                       accounts);

                _controlCommitmentData.DocumentNumber = _lastDocumentNumber;
                return;
            }
            
            // Wenn das Automatische Generieren ausgeschaltet ist, dann den Text im Textfeld nur aktualisieren, wenn der Text im Textfeld gleich dem letzten Text war

            if (string.IsNullOrEmpty(_controlCommitmentData.DocumentNumber) ||
                _controlCommitmentData.DocumentNumber == _lastDocumentNumber)
            {
                // Example: if the last number written was "A" and the field shows "A" or is empty,
                // it is replaced by the commitment's stored number; if the user typed "B", the
                // field keeps "B". Without a commitment the field is left unchanged.
                if (_commitment != null)
                {
                    _lastDocumentNumber = _commitment.DocumentNumber;
                    _controlCommitmentData.DocumentNumber = _lastDocumentNumber;
                }
            }
        }
    }
}
