/*
 * Dialog that collects posting data for payment instructions. Most properties pass straight
 * through to the embedded ControlAccountingCircle, while MinAccountingDate is held locally and
 * MinimizeCircles reads the check box. The designer code hooks the control's Changed event to
 * controlAccountingCircle_Changed, so every edit re-runs UpdateCanAccept, which decides whether
 * the dialog can be accepted and which message it shows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.Controls;

namespace BellaZo.Payment.Management {
    /// <summary>
    /// Dialog zur Eingabe der Buchungsdaten für Zahlungsanweisungen
    /// </summary>
    public partial class FormAccountingCircleData: FormDialog {
        private const string _MISSING_ACCOUNTING_DATE = "Geben Sie ein Buchungsdatum ein.";
        private const string _MISSING_DOCUMENT_NUMBER = "Geben Sie eine Belegnummer ein.";
        private const string _READY = "Die Zahlungsanweisungen können durchgeführt werden.";
        private const string _WRONG_ACCOUNTING_DATE = "Das Buchungsdatum fällt in den bereits abgeschlossenen Bereich.";
        private ControlAccountingCircle _controlAccountingCircle;
        private CheckBox _checkBoxMinimizeCircles;
        /// <summary>
        /// Lower bound for the posting date. It defaults to DateTime.MinValue, so the date check
        /// passes until a caller sets a bound.
        /// </summary>
        private DateTime _minAccountingDate = DateTime.MinValue;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public FormAccountingCircleData() {
            InitializeComponent();
        }

        /// <summary>
        /// Buchungsdatum
        /// </summary>
        public DateTime AccountingDate {
            // An unset date on the control comes back as DateTime.MinValue, the default of
            // DateTime.
            get { return _controlAccountingCircle.AccountingDate.GetValueOrDefault(); }
            set { _controlAccountingCircle.AccountingDate = value; }
        }

        /// <summary>
        /// Buchungstext
        /// </summary>
        public string AccountingText {
            get { return _controlAccountingCircle.Text; }
            set { _controlAccountingCircle.Text = value; }
        }

        /// <summary>
        /// Belegdatum
        /// </summary>
        public DateTime DocumentDate {
            get { return _controlAccountingCircle.DocumentDate.GetValueOrDefault(); }
            set { _controlAccountingCircle.DocumentDate = value; }
        }

        /// <summary>
        /// Belegnummer
        /// </summary>
        public string DocumentNumber {
            get { return _controlAccountingCircle.DocumentNumber; }
            set { _controlAccountingCircle.DocumentNumber = value; }
        }

        /// <summary>
        /// Belegart
        /// </summary>
        public IDocumentType DocumentType {
            get { return _controlAccountingCircle.DocumentType; }
            set { _controlAccountingCircle.DocumentType = value; }
        }

        /// <summary>
        /// Minimales Buchungsdatum
        /// </summary>
        public DateTime MinAccountingDate {
            get { return _minAccountingDate; }
            set { _minAccountingDate = value; }
        }

        /// <summary>
        /// Buchungen zusammenfassen
        /// </summary>
        public bool MinimizeCircles {
            get { return _checkBoxMinimizeCircles.Checked; }
            set { _checkBoxMinimizeCircles.Checked = value; }
        }

        /// <summary>
        /// Sammlung der Belegarten, die ausgewählt werden können
        /// </summary>
        /// <param name="documentTypes">Welche Belegarten?</param>
        public void AddRange(IEnumerable<IDocumentType> documentTypes) {
            _controlAccountingCircle.AddRange(documentTypes);
        }

        /// <summary>
        /// Prüft die Gültigkeit der Eingabedaten 
        /// </summary>
        protected override void UpdateCanAccept() {
            // Checks run in order and the first failure sets the message: an invalid date, then a
            // date before MinAccountingDate, then an empty document number. Example: a date before
            // the bound combined with an empty number reports only the wrong-date message.
            if (!_controlAccountingCircle.ValidDate) {
                CanNotAccept(_MISSING_ACCOUNTING_DATE);
            } else if (AccountingDate < _minAccountingDate) {
                CanNotAccept(_WRONG_ACCOUNTING_DATE);
            } else if (_controlAccountingCircle.DocumentNumber.Length == 0) {
                CanNotAccept(_MISSING_DOCUMENT_NUMBER);
            } else {
                CanAccept(_READY);
            }
        }

        /// <summary>
        /// Runs on every change of the embedded control, so the accept state follows the input.
        /// </summary>
        void controlAccountingCircle_Changed(object sender, EventArgs e) {
            UpdateCanAccept();
        }
    }
}
