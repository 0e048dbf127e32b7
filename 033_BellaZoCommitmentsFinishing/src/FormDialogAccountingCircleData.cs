/*
 * Collects the accounting data for finishing a commitment, or one of its positions, and hands it
 * back as an AccountingCircleData. Setting Commitment fills the embedded accounting control from
 * the commitment. Setting Position shows the quantity row and limits the quantity. Each change in
 * the control first rebuilds or restores the document number and then checks again whether the
 * dialog may be accepted. The text comes from the position only if Position is set before
 * Commitment, because only the Commitment setter writes the text.
 */
using BellaZo.Base.Controls;
using BellaZo.Base.Lib;
using BellaZo.Commitments.Finishing.Properties;
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Commitments.Finishing
{
    public partial class FormDialogAccountingCircleData : FormDialog
    {
        private ICommitment _commitment;
        private IPosition _position;
        /// <summary>
        /// The document number this dialog last wrote into the control, kept so a number the user
        /// typed can be told apart from one the dialog filled in.
        /// </summary>
        private string _lastDocumentNumber = string.Empty;

        public FormDialogAccountingCircleData()
        {
            InitializeComponent();
        }

        public ICommitment Commitment
        {
            get => _commitment;
            set
            {
                // Order matters: the control is filled before the visibility and maximum updates,
                // which read only the position.
                _commitment = value;
                UpdateControlAccountingCircle();
                UpdateQuantityVisibility();
                UpdateMaxQuantity();
            }
        }

        public IDocumentType DocumentType
        {
            get => _controlAccountingCircle.DocumentType;
            set => _controlAccountingCircle.DocumentType = value;
        }

        public IPosition Position
        {
            get => _position;
            set
            {
                _position = value;
                UpdateMaxQuantity();
                UpdateQuantityVisibility();
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds the decimal value of the NumericUpDown to a whole number.
        /// </summary>
        public int QuantityToResolveExplicit => Convert.ToInt32(_numericUpDownPositionQuantity.Value);

        /// <summary>
        /// Checks run in a fixed order and only the first missing item is reported. For example,
        /// with no accounting date and no text, only the missing period date message appears.
        /// Quantity is checked only when a position is set.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            if (!_controlAccountingCircle.AccountingDate.HasValue)
            {
                CanNotAccept(Resources.StatusMissingPeriodDate);
            }
            else if (!_controlAccountingCircle.DocumentDate.HasValue)
            {
                CanNotAccept(Resources.StatusMissingDocumentDate);
            }
            else if (_controlAccountingCircle.DocumentNumber.IsNullOrWhiteSpace())
            {
                CanNotAccept(Resources.StatusMissingDocumentNumber);
            }
            else if (_controlAccountingCircle.Text.IsNullOrWhiteSpace())
            {
                CanNotAccept(Resources.StatusMissingBookingText);
            }
            else if (_position is not null && _numericUpDownPositionQuantity.Value <= 0)
            {
                CanNotAccept(Resources.StatusMissingQuantity);
            }
            else
            {
                CanAccept(string.Format(Resources.StatusReadyToFinish, _position is not null ? Resources.CaptionPosition : Resources.CaptionCommitment));
            }
        }

        private void _controlAccountingCircle_Changed(object sender, EventArgs e)
        {
            // The number is updated before validating, because the validation reads
            // DocumentNumber.
            UpdateDocumentNumber();
            UpdateCanAccept();
        }

        private void _numericUpDownPositionQuantity_ValueChanged(object sender, EventArgs e)
        {
            UpdateCanAccept();
        }

        public void AddRange(IEnumerable<IDocumentType> documentTypes)
        {
            _controlAccountingCircle.AddRange(documentTypes);
        }

        public AccountingCircleData CreateAccountingCircleData(User userCreation)
        {
            // A missing date becomes DateTime.MinValue here; UpdateCanAccept blocks acceptance
            // while either date is missing.
            return new AccountingCircleData(_controlAccountingCircle.AccountingDate.GetValueOrDefault(),
                                            _controlAccountingCircle.DocumentDate.GetValueOrDefault(),
                                            _controlAccountingCircle.DocumentNumber,
                                            _controlAccountingCircle.Text,
                                            _controlAccountingCircle.Memo,
                                            userCreation);
        }

        private string GetAccountingText()
        {
            // Falls back to the commitment's text when there is no position or the position's text
            // is empty.
            if (_position is null || string.IsNullOrEmpty(Position.Text))
            {
                return _commitment.AccountingText;
            }
            return Position.Text;
        }

        private void UpdateControlAccountingCircle()
        {
            _controlAccountingCircle.AccountingDate = _commitment.AccountingDate;
            _controlAccountingCircle.DocumentDate = _commitment.DocumentDate;
            _controlAccountingCircle.DocumentType = _commitment.DocumentType;
            _controlAccountingCircle.DocumentNumber = _commitment.DocumentNumber;
            _controlAccountingCircle.Text = GetAccountingText();
            _controlAccountingCircle.Memo = _commitment.AccountingMemo;
        }

        private void UpdateDocumentNumber()
        {
            // The number can be edited only for a type without auto-generation; with no type the
            // field is read-only and emptied.
            _controlAccountingCircle.ReadOnlyDocumentNumber = _controlAccountingCircle.DocumentType is null || _controlAccountingCircle.DocumentType.AutoGeneration;

            if (_controlAccountingCircle.DocumentType is null)
            {
                _lastDocumentNumber = string.Empty;
                _controlAccountingCircle.DocumentNumber = _lastDocumentNumber;
                return;
            }

            if (_controlAccountingCircle.DocumentType.AutoGeneration)
            {
                // Accounts come from the commitment's assignments plus either the chosen
                // position's assignments or those of every available position.
                var accounts = new List<IAccount>();

                if (_commitment is not null)
                {
                    accounts.AddRange(_commitment.GetAssignments().Select(a => a.Account));
                    accounts.AddRange(_position is not null
                                      ? _position.GetAssignments().Select(a => a.Account)
                                      : _commitment.GetAvailablePositions().SelectMany(p => p.GetAssignments().Select(a => a.Account)));
                }

                // Without a document date the pattern is filled using DateTime.MinValue.
                _lastDocumentNumber = DocumentNumberBuilder.GetGeneratedDocumentNumber(_controlAccountingCircle.DocumentType.Pattern,
                                                                                       _controlAccountingCircle.DocumentDate.GetValueOrDefault(),
                                                                                       accounts);
                _controlAccountingCircle.DocumentNumber = _lastDocumentNumber;
            }
            else
            {
                // A manual type restores the commitment's number only if the field is empty or
                // still holds what the dialog last wrote. For example, if the dialog wrote "A-1"
                // and the user typed "X-9", changing the type keeps "X-9".
                if (string.IsNullOrEmpty(_controlAccountingCircle.DocumentNumber)
                    || _controlAccountingCircle.DocumentNumber == _lastDocumentNumber)
                {
                    _lastDocumentNumber = _commitment.DocumentNumber;
                    _controlAccountingCircle.DocumentNumber = _lastDocumentNumber;
                }
            }
        }

        private void UpdateMaxQuantity()
        {
            if (_position is not null)
            {
                // The maximum is the absolute resolvable quantity, so -5 and 5 both allow up to 5.
                _numericUpDownPositionQuantity.Maximum = System.Math.Abs(Position.QuantityResolvable);
                if (!Position.IsResolved)
                {
                    // A position that is not yet resolved starts at a quantity of 1.
                    _numericUpDownPositionQuantity.Value = 1;
                }
            }
        }

        private void UpdateQuantityVisibility()
        {
            // The label's row, together with the quantity field beside it, is shown only for a
            // position, with 24 as the row height the designer gives that row.
            _tableLayoutPanelAdditionalData.SetRowsVisible(_labelQuantity, _position is not null, 24);
        }
    }
}
