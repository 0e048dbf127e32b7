using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

using BellaZo.Base.BookLib;
using BellaZo.Base.ClearOpenItems.Properties;
using BellaZo.Base.Controls;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ClearOpenItems
{
	/// <summary>
	/// Diese Klasse zeigt einem Benutzer die relevanten Daten eines Kreisverkehrs zur Eingabe beim Umbuchen offener Posten an.
	/// </summary>
	public sealed partial class FormAccountingCircleData : FormDialog
	{
		#region public Konstruktoren

		/// <summary>
		/// Konstruktor für den Dialog zum Buchen einer Kreisverkehrs-Position.
		/// </summary>
		public FormAccountingCircleData()
		{
			// EntwicklerNotiz: paintet die Komponenten im Dialog.
			InitializeComponent();

			// Listener für Änderungen in den Komponenten setzen.
			_controlAccountingCircle.Changed += (a, b) => UpdateCanAccept();
			// Both controls report edits here, so the OK state and status text follow every change
			// in either part of the dialog.
			_controlOpenItem.Changed += (a, b) => UpdateCanAccept();

			// der Buttom wird rein über _buttonOK_Click gesteuert (für den Buchungsstichtag Prüfung), daher nur None.
			_buttonOK.DialogResult = DialogResult.None;
			// DialogResult is set only in _buttonOK_Click, so a click that ends in a declined
			// future-date question leaves the dialog open instead of closing it.
			_buttonOK.Click += new EventHandler(_buttonOK_Click);
		}

		#endregion public Konstruktoren

		#region public Eigenschaften

		/// <summary>
		/// Buchungsstichtag.
		/// </summary>
		public DateTime AccountingDate
		{
			get
			{
				// An unset date reads as DateTime.MinValue here; UpdateCanAccept checks ValidDate
				// before comparing this value.
				return _controlAccountingCircle.AccountingDate ?? DateTime.MinValue;
			}
			set
			{
				_controlAccountingCircle.AccountingDate = value;
			}
		}

		/// <summary>
		/// Buchungstext.
		/// </summary>
		public string AccountingText
		{
			get
			{
				return _controlAccountingCircle.Text;
			}
			set
			{
				_controlAccountingCircle.Text = value;
			}
		}

		/// <summary>
		/// Eine gewählte Verrechnung.
		/// </summary>
		public Assessment Assessment
		{
			get
			{
				return _controlAccountingCircle.Assessment;
			}
			set
			{
				_controlAccountingCircle.Assessment = value;
			}
		}

		/// <summary>
		/// Ein neuer offener Posten soll angelegt werden.
		/// </summary>
		public bool CreateNewOpenItem => _controlOpenItem.CreateNewOpenItem;

		/// <summary>
		/// Belegdatum.
		/// </summary>
		public DateTime DocumentDate
		{
			get
			{
				return _controlAccountingCircle.DocumentDate ?? DateTime.MinValue;
			}
			set
			{
				_controlAccountingCircle.DocumentDate = value;
			}
		}

		/// <summary>
		/// Belegnummer.
		/// </summary>
		public string DocumentNumber
		{
			get
			{
				return _controlAccountingCircle.DocumentNumber;
			}
			set
			{
				_controlAccountingCircle.DocumentNumber = value;
			}
		}

		/// <summary>
		/// Vom Benutzer gewählte Belegart
		/// </summary>
		public IDocumentType DocumentType
		{
			get
			{
				return _controlAccountingCircle.DocumentType;
			}
			set
			{
				_controlAccountingCircle.DocumentType = value;
			}
		}

		/// <summary>
		/// Ein Mandant welcher buchen will.
		/// </summary>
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

		/// <summary>
		/// Perioden-Endedatum. Buchungen vor diesem Datum werden nicht akzeptiert.
		/// </summary>
		public DateTime MinAccountingDate
		{
			get
			{
				return _minAccountingDate;
			}
			set
			{
				_minAccountingDate = value;
			}
		}

		/// <summary>
		/// Bestimmt ob die Funktionalität der offenen Posten Eingabe verstecht ist.
		/// </summary>
		public bool NeedOpenItem
		{
			get
			{
				return _needOpenItem;
			}
			set
			{
				// The field must be set first, because CalculateFormHeigth and UpdateCanAccept
				// both read it through NeedOpenItem.
				_needOpenItem = value;

				_controlOpenItem.Visible = _needOpenItem;
				Height = CalculateFormHeigth();
				// Showing or hiding the open-item part changes which checks apply, so the accept
				// state is evaluated again.
				UpdateCanAccept();
			}
		}

		/// <summary>
		/// Beschreibung des OPs, für Neue OPs.
		/// </summary>
		public string OpenItemDescription
		{
			get
			{
				return _controlOpenItem.OpenItemDescription;
			}
			set
			{
				_controlOpenItem.OpenItemDescription = value;
			}
		}

		/// <summary>
		/// Name des neuen OPs.
		/// </summary>
		public string OpenItemName
		{
			get
			{
				return _controlOpenItem.OpenItemName;
			}
			set
			{
				_controlOpenItem.OpenItemName = value;
			}
		}

		/// <summary>
		/// Nummer des neuen OPs.
		/// </summary>
		public string OpenItemNumber
		{
			get
			{
				return _controlOpenItem.OpenItemNumber;
			}
			set
			{
				_controlOpenItem.OpenItemNumber = value;
			}
		}

		/// <summary>
		/// Gewählter offener Posten, falls "Vorhandene offene Posten verwenden" gewählt ist.
		/// </summary>
		public IOpenItemAccount SelectedOpenItemAccount => _controlOpenItem.SelectedOpenItemAccount;

		/// <summary>
		/// Ein vorhandener offener Posten soll verwendet werden.
		/// </summary>
		public bool UseExistingOpenItem => _controlOpenItem.UseExistingOpenItem;

		/// <summary>
		/// Bestimmt ob die Funktionalität der Verrechnung versteckt ist.
		/// </summary>
		public bool VisibleAssessment
		{
			get
			{
				return _controlAccountingCircle.VisibleAssessment;
			}
			set
			{
				_controlAccountingCircle.VisibleAssessment = value;
			}
		}

		/// <summary>
		/// Bestimmt ob die Funktionalität des Mandantenlisten versteckt ist.
		/// </summary>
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

		#endregion public Eigenschaften

		#region public Methoden

		/// <summary>
		/// Intialisiert die Liste der verfügbaren offenen Posten.
		/// </summary>
		/// <param name="openItems"> mögliche offene Posten </param>
		public void AddRange(IEnumerable<IOpenItemAccount> openItems) => _controlOpenItem.AddRange(openItems);

		/// <summary>
		/// Intialisiert die Liste der verfügbaren Belegarten.
		/// </summary>
		/// <param name="documentTypes"> mögliche Belegarten </param>
		public void AddRange(IEnumerable<IDocumentType> documentTypes) => _controlAccountingCircle.AddRange(documentTypes);

		/// <summary>
		/// Intialisiert die Liste der verfügbaren Verrechnungen.
		/// </summary>
		/// <param name="assessments"> mögliche Verrechnungen </param>
		public void AddRange(IEnumerable<Assessment> assessments) => _controlAccountingCircle.AddRange(assessments);
		#endregion public Methoden

		#region protected Methoden

		/// <summary>
		/// Überprüft den aktuellen Zustand des Dialogs und akzeptiert oder weist den Dialog ab.
		/// </summary>
		protected override void UpdateCanAccept()
		{
			// EntwicklerNotiz: ist das Datum nicht korrekt angegeben, wird der Dialog abgewiesen.
			if (!_controlAccountingCircle.ValidDate)
			{
				// The checks run in a fixed order and stop at the first failure, so only one
				// status message shows at a time and the minimum-date comparison runs only after
				// both dates passed their checks.
				CanNotAccept(Resources.StatusEnterAccountingDate);
				return;
			}

			if (!_controlAccountingCircle.ValidDocumentDate)
			{
				CanNotAccept(Resources.StatusEnterDocumentDate);
				return;
			}

			// EntwicklerNotiz: gibt es einen Mindest-Buchungsstichtag und liegt das gewählte DAtum davor, wird der Dialog abgewiesen.
			if (AccountingDate < _minAccountingDate)
			{
				// With the default _minAccountingDate of DateTime.MinValue, no accounting date
				// fails this check.
				CanNotAccept(Resources.StatusWrongAccountingDate);
				return;
			}

			// EntwicklerNotiz: ist die Belegnummer leer, wird der Dialog abgewiesen.
			if (_controlAccountingCircle.DocumentNumber.Length == 0)
			{
				CanNotAccept(Resources.StatusEnterDocumentNumber);
				return;
			}

			// EntwicklerNotiz: gibt es die OP-Eingabe und soll ein neuer OP erstellt werden, gibt es im angehäteten Dialog keine OP-Nummer, so wird dieser Dialog abgewiesen.
			if (NeedOpenItem && CreateNewOpenItem && String.IsNullOrWhiteSpace(OpenItemNumber))
			{
				// The two open-item modes need different input: a number for a new item, a
				// selection for an existing one. Neither is required while the open-item part is
				// hidden.
				CanNotAccept(Resources.StatusEnterOpenItemNumber);
				return;
			}

			// EntwicklerNotiz: gibt es die OP-Eingabe und soll ein existierender OP verwendet werden, gibt es im angehäteten Dialog keinen gewählten OP, so wird dieser Dialog abgewiesen.
			if (NeedOpenItem && UseExistingOpenItem && SelectedOpenItemAccount == null)
			{
				CanNotAccept(Resources.StatusChoiceOpenItem);
				return;
			}

			CanAccept(Resources.StatusReady);
		}

		#endregion protected Methoden

		#region private / interne Methoden

		private int CalculateFormHeigth()
		{
			// EntwicklerNotiz: ich errechne an Hand der sichbaren Zustände die Höhe des Dialogs.
			// Das Ziel ist, die leeren Teile innerhalb des Dialogs, mit freiem Platz, so klein wie möglich zu halten.
			if (!NeedOpenItem)
				return 294;
			// The two heights differ by 116 pixels, close to the 117-pixel height the designer
			// gives the open-item control.
			return 410;
		}

		/// <summary>
		/// Überprüft die Buchungsdaten für zukünftige Daten.
		/// </summary>
		/// <returns>True wenn keine Daten in der Zukunft liegen oder der Benutzer diese bestätigt, sonst False.</returns>
		private bool ValidateBookingDates()
		{
			var q = new BookingDateSupporter(_controlAccountingCircle.AccountingDate ?? DateTime.MinValue, _controlAccountingCircle.DocumentDate ?? DateTime.MinValue);
			if (!q.IsAnyDateInFuture())
				return true;

			// The user's answer is returned as is; false keeps the dialog open with all entries
			// intact.
			return q.QueryAllowAnyDateInFuture(this);
		}

		private void _buttonOK_Click(object sender, EventArgs e)
		{
			if (ValidateBookingDates())
			{
				// Setting DialogResult on a modal form closes it; this is reached only when no
				// date lies in the future or the user confirmed it.
				DialogResult = DialogResult.OK;
			}
		}

		#endregion private / interne Methoden
	}
}
