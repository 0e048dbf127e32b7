/*
 * A dialog that collects booking data (accounting date, text, document date, number and type) plus
 * a flag for combining bookings. Each property forwards straight to the embedded accounting
 * control or the checkbox. Every Changed event from that control reruns validation. Validation
 * allows accepting only when the date is valid, not earlier than MinAccountingDate, and the
 * document number is not blank.
 */
using System;
using System.Windows.Forms;

using BellaZo.Base.Controls;
using BellaZo.Base.Lib;
using BellaZo.Payment.SaveOrdersAndBook.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.SaveOrdersAndBook {

	public partial class FormAccountingCircleData : FormDialog {

		public FormAccountingCircleData() {
			InitializeComponent();
		}

		public DateTime AccountingDate {
			// An unset date comes back as DateTime.MinValue, so callers cannot tell it apart from
			// a real minimum date.
			get => _controlAccountingCircle.AccountingDate.GetValueOrDefault();
			set => _controlAccountingCircle.AccountingDate = value;
		}

		public string AccountingText {
			get => _controlAccountingCircle.Text;
			set => _controlAccountingCircle.Text = value;
		}

		public DateTime DocumentDate {
			get => _controlAccountingCircle.DocumentDate.GetValueOrDefault();
			set => _controlAccountingCircle.DocumentDate = value;
		}

		public string DocumentNumber {
			get => _controlAccountingCircle.DocumentNumber;
			set => _controlAccountingCircle.DocumentNumber = value;
		}

		public IDocumentType DocumentType {
			get => _controlAccountingCircle.DocumentType;
			set => _controlAccountingCircle.DocumentType = value;
		}

		public DateTime MinAccountingDate {
			get => _minAccountingDate;
			set => _minAccountingDate = value;
		}

		public bool MinimizeCircles {
			get => _checkBoxMinimizeCircles.Checked;
			set => _checkBoxMinimizeCircles.Checked = value;
		}

		public void AddRange(System.Collections.Generic.IEnumerable<IDocumentType> documentTypes) => _controlAccountingCircle.AddRange(documentTypes);

		protected override void UpdateCanAccept() {
			// Checks stop at the first failure, so only one status shows; date validity comes
			// first so the comparison below never sees an unset default.
			if (!_controlAccountingCircle.ValidDate) { CanNotAccept(Resources.StatusEnterAccountingDate); return; }
			if (AccountingDate < _minAccountingDate) { CanNotAccept(Resources.StatusAccountingDateTooSmall); return; }
			if (string.IsNullOrWhiteSpace(_controlAccountingCircle.DocumentNumber)) { CanNotAccept(Resources.StatusEnterDocumentNumber); return; }
			CanAccept(Resources.StatusReady);
		}

		private void controlAccountingCircle_Changed(object sender, EventArgs e) => UpdateCanAccept();

		/// <summary>
		/// With MinValue the lower-bound check never fails until a caller sets MinAccountingDate.
		/// </summary>
		DateTime _minAccountingDate = DateTime.MinValue;
	}
}
