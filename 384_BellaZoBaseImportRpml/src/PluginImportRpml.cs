using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using BellaZo.Base;
using BellaZo.Base.BookLib;
using BellaZo.Base.ImportRpml.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Base.ImportRpml
{
	/// <summary>
	/// Plugin für den Import von Buchungen vom RPML-Format.
	/// </summary>
	public sealed class PluginImportRpml : TemplatePluginControl<ControlImportRpml>, IPluginControlImportExport
	{
		/// <summary>Die von diesem Plugin aus Exporten erstellten Dateien haben diese Endung (Konstante).</summary>
		private const string _FILE_EXTENSION = @".xml";

		/// <summary>XML-Namensraum des RPML-Formats.</summary>
		private const string _NS_RPML = @"http://bellazo.de/RPML";

		/// <summary>Elementname eines Buchungsvorgangs.</summary>
		private const string _RPML_ACCOUNTING_CIRCLE = @"accounting_circle";

		/// <summary>Elementname einer Einzelbuchung.</summary>
		private const string _RPML_ACCOUNTING_ROW_ACCOUNT = @"accounting_row_account";

		#region Constructors

		/// <summary>
		/// Standardkonstruktor.
		/// </summary>
		public PluginImportRpml()
		{
			this.Group = Resources.ImportFileRPMLBookings_Group;
			this.Caption = Resources.ImportFileRPMLBookings_Caption;
			this.Description = Resources.ImportFileRPMLBookings_Description;
			this.HelpTopic = "431.html";
		}

		#endregion

		/// <summary>
		/// IPluginsControl : Ist immer verfügbar.
		/// </summary>
		public bool Available
		{
			get
			{
				return true;
			}
		}

		#region Requirements

		/// <summary>Wird vom Container gesetzt.</summary>
		[RequirementAttribute]
		public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }
		/// <summary>Wird vom Container gesetzt.</summary>
		[RequirementAttribute]
		public IPluginModelFacade PluginModelFacade { get; set; }
		/// <summary>Wird vom Container eingesetzt.</summary>
		[RequirementAttribute]
		public IPluginPackageExecution PluginPackageExecution { get; set; }
		/// <summary>Wird vom Container gesetzt.</summary>
		[RequirementAttribute]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

		#endregion

		#region methods

		/// <summary>
		/// Anzeigen aller verfügbaren Daten.
		/// </summary>
		protected override void Prepare()
		{
			this.BaseControl.AddRange(this.PluginModelFacade.GetAvailable<IMandatoryClient>());
			this.BaseControl.AddRange(this.PluginModelFacade.GetAvailable<Assessment>());
			this.BaseControl.AddRange(this.PluginModelFacade.GetAvailable<IDocumentType>());

			// The filter string uses the "description|pattern" form of the Windows Forms file
			// dialog; it offers the description's files and those ending in the extension constant.
			this.BaseControl.FileFilter = Resources.ImportFileRPMLBookings_FileFilterDescription + @";*" + _FILE_EXTENSION;

			this.BaseControl.Execute += this.Control_Execute;
			this.BaseControl.SettingChanged += this.Control_SettingChanged;

			this.UpdateCanImport();
		}

		/// <summary>
		/// Event entfernen.
		/// </summary>
		protected override void UnPrepare()
		{
			this.BaseControl.Execute -= this.Control_Execute;
			this.BaseControl.SettingChanged -= this.Control_SettingChanged;
		}

		/// <summary>
		/// Dynamischer OPs.
		/// </summary>
		private readonly DynamicOpenItemCache _opCache = new DynamicOpenItemCache();

		/// <summary>
		/// Import auslösen.
		/// </summary>
		/// <param name="sender">Absender.</param>
		/// <param name="e">Argumente.</param>
		private void Control_Execute(object sender, TypedEventArgs<FileInfo> e)
		{
			this.Import(e.Argument);
		}

		/// <summary>
		/// Startknopf gesetzt oder nicht.
		/// </summary>
		/// <param name="sender">Absender.</param>
		/// <param name="e">Argumente.</param>
		private void Control_SettingChanged(object sender, EventArgs e)
		{
			this.UpdateCanImport();
		}

		/// <summary>
		/// Buchungsvorgänge ausführen.
		/// </summary>
		/// <param name="accountingCircles">Buchungsvorgänge.</param>
		/// <param name="draftOnly">Nur als Entwurf buchen.</param>
		private void Book(IEnumerable<IPackageExecutionObject> accountingCircles, bool draftOnly)
		{
			if (draftOnly)
			{
				// Only AccountingCircle items are passed on; other package objects are silently
				// skipped by OfType.
				this.PluginTransactionDataFacade.Draft(accountingCircles.OfType<AccountingCircle>().ToList());
			}
			else
			{
				this.PluginTransactionDataFacade.Book(accountingCircles.OfType<AccountingCircle>().ToList());
			}
		}

		/// <summary>
		/// Buchungsdatum des Vorgangs in Abhängigkeit dessen festlegen, ob eines übergeben wurde.
		/// </summary>
		/// <param name="circleElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <returns>Das festgelegte Buchungsdatum.</returns>
		private DateTime GetAccountingDate(XmlElement circleElement)
		{
			// DateTime.Parse follows the current culture and throws FormatException for a missing
			// or malformed attribute, which ends up as the unexpected-error message.
			return this.BaseControl.OverrideAccountingDate ? this.BaseControl.AccountingDate : DateTime.Parse(circleElement.GetAttribute(@"accounting_date"));
		}

		/// <summary>
		/// BS-Zeilen-Menge übernehmen.
		/// </summary>
		/// <param name="accountingRowElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <param name="attribute">Attributname.</param>
		/// <returns>Die Decimal-Menge.</returns>
		private decimal GetAccountingRowDecimal(XmlElement accountingRowElement, string attribute)
		{
			string value = accountingRowElement.GetAttribute(attribute);
			decimal result;
			// decimal.TryParse also uses the current culture, so the decimal separator in the file
			// must match the user's settings.
			if (!decimal.TryParse(value, out result))
			{
				// Only the attribute name "quantity" selects the quantity message; every other
				// attribute reports an invalid amount.
				throw new XmlException(String.Format(attribute == @"quantity" ? Resources.ImportFileRPMLBookings_MessageInvalidQuantity : Resources.ImportFileRPMLBookings_MessageInvalidAmount, value));
			}
			return result;
		}

		/// <summary>
		/// Buchungszeilenablage feststellen.
		/// </summary>
		/// <param name="accountingElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <returns>Buchungszeilenablage.</returns>
		private static AccountingSide GetAccountingSide(XmlElement accountingElement)
		{
			string side = accountingElement.GetAttribute(@"side");
			// A missing or unknown side value is handled by the Parse extension, whose failure
			// ends the import.
			return side.Parse<AccountingSide>();
		}

		/// <summary>
		/// Buchungstext übernehmen.
		/// </summary>
		/// <param name="accountingRowElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <returns>Buchungstext.</returns>
		private static string GetAccountingText(XmlElement accountingRowElement)
		{
			return accountingRowElement.HasAttribute(@"text") ? accountingRowElement.GetAttribute(@"text") : string.Empty;
		}

		/// <summary>
		/// BS-Zeilen-Buchungseinheit übernehmen.
		/// </summary>
		/// <param name="rowElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <param name="errors">Errorlist.</param>
		/// <returns>Buchungseinheit.</returns>
		private IAccountingUnit GetAccountingUnit(XmlElement rowElement, ICollection<string> errors)
		{
			// A missing attribute means the default unit; an attribute that is present but empty
			// is an error instead.
			if (!rowElement.HasAttribute(@"accounting_unit"))
			{
				return this.PluginDefaultAccountingUnitResolver.AccountingUnit;
			}
			string number = rowElement.GetAttribute(@"accounting_unit");
			if (String.IsNullOrEmpty(number))
			{
				{
					// Each distinct message is added only once, however many rows share the same
					// problem.
					if (!errors.Contains(Resources.ImportFileRPMLBookings_MessageMissingAccountingUnit))
					{
						errors.Add(Resources.ImportFileRPMLBookings_MessageMissingAccountingUnit);
					}
				}
				return null;
			}
			IAccountingUnit accountingUnit = this.PluginModelFacade.GetAvailable<IAccountingUnit>().ByNumber(number);
			// Buchungen sind nur möglich, wenn die Einheit bekannt ist.
			if (accountingUnit == null)
			{
				string error = String.Format(Resources.ImportFileRPMLBookings_MessageMissingAccountingUnitByNumber, number);
				if (!errors.Contains(error))
				{
					errors.Add(error);
				}
			}
			return accountingUnit;
		}

		/// <summary>
		/// Buchungsvorgang-Betriebsstätte übernehmen.
		/// </summary>
		/// <param name="circleElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <param name="errors">Errorlist.</param>
		/// <returns>Betriebsstätte.</returns>
		private Assessment GetAssessment(XmlElement circleElement, ICollection<string> errors)
		{
			if (this.BaseControl.OverrideAssessment)
			{
				return this.BaseControl.Assessment;
			}
			string number = circleElement.GetAttribute(@"assessment");
			// Whitespace-only counts as no assessment, which is allowed and gives null without an
			// error.
			if (number.IsNullOrWhiteSpace())
			{
				// Eine Betriebsstätte ist nicht immer zwingend erforderlich,
				return null;
			}
			Assessment result = this.PluginModelFacade.GetAvailable<Assessment>().ByNumber(number);
			// aber wenn eine angegeben wird, dann muss sie gültig sein.
			if (result == null)
			{
				string error = String.Format(Resources.ImportFileRPMLBookings_MessageMissingAssessmentByNumber, number);
				if (!errors.Contains(error))
				{
					errors.Add(error);
				}
			}
			return result;
		}

		/// <summary>
		/// Belegdatum übernehmen.
		/// </summary>
		/// <param name="circleElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <returns>Belegdatum.</returns>
		private DateTime GetDocumentDate(XmlElement circleElement)
		{
			return this.BaseControl.OverrideDocumentDate ? this.BaseControl.DocumentDate : DateTime.Parse(circleElement.GetAttribute(@"document_date"));
		}

		/// <summary>
		/// Belegnummer übernehmen.
		/// </summary>
		/// <param name="circleElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <returns>Belegnummer.</returns>
		private string GetDocumentNumber(XmlElement circleElement)
		{
			// A missing attribute yields an empty document number, since GetAttribute returns an
			// empty string for absent attributes.
			return this.BaseControl.OverrideDocumentNumber ? this.BaseControl.DocumentNumber : circleElement.GetAttribute(@"document_number");
		}

		/// <summary>
		/// Belegart übernehmen.
		/// </summary>
		/// <param name="circleElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <param name="errors">Errorlist.</param>
		/// <returns>Belegart.</returns>
		private IDocumentType GetDocumentType(XmlElement circleElement, ICollection<string> errors)
		{
			if (this.BaseControl.OverrideDocumentType)
			{
				return this.BaseControl.DocumentType;
			}
			string number = circleElement.GetAttribute(@"document_type");
			// No empty check here: an absent document_type attribute is looked up as an empty
			// number and reported like any unknown number.
			IDocumentType result = this.PluginModelFacade.GetAvailable<IDocumentType>().ByNumber(number);
			if (result == null)
			{
				string error = String.Format(Resources.ImportFileRPMLBookings_MessageMissingDocumentTypeByNumber, number);
				if (!errors.Contains(error))
				{
					errors.Add(error);
				}
			}
			return result;
		}

		/// <summary>
		/// Mandant übernehmen.
		/// </summary>
		/// <param name="circleElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <param name="errors">Errorlist.</param>
		/// <returns>Mandant.</returns>
		private IMandatoryClient GetMandatoryClient(XmlElement circleElement, ICollection<string> errors)
		{
			if (this.BaseControl.OverrideMandatoryClient)
			{
				return this.BaseControl.MandatoryClient;
			}
			string number = circleElement.GetAttribute(@"mandatory_client");
			// As with the document type, an absent attribute is reported as an unknown client
			// number.
			IMandatoryClient result = this.PluginModelFacade.GetAvailable<IMandatoryClient>().ByNumber(number);
			if (result == null)
			{
				string error = String.Format(Resources.ImportFileRPMLBookings_MessageMissingMandaroryClientByNumber, number);
				if (!errors.Contains(error))
				{
					errors.Add(error);
				}
			}
			return result;
		}

		/// <summary>
		/// Memofeld übernehmen.
		/// </summary>
		/// <param name="circleElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <returns>Memotext.</returns>
		private string GetMemo(XmlElement circleElement)
		{
			if (this.BaseControl.OverrideMemo)
			{
				return this.BaseControl.Memo;
			}
			// Only the first memo element is used; with none, the memo is empty.
			return circleElement.GetElementsByTagName(@"memo", _NS_RPML).OfType<XmlElement>().FirstOrDefault().GetIfNotNull(e => e.InnerText, string.Empty);
		}

		/// <summary>
		/// Buchungstext übernehmen.
		/// </summary>
		/// <param name="circleElement">XML-Element plus zugehöriger XML-Knoten.</param>
		/// <returns>Buchungstext.</returns>
		private string GetText(XmlElement circleElement)
		{
			if (this.BaseControl.OverrideAccountingText)
			{
				return this.BaseControl.AccountingText;
			}
			// The attribute is the fallback; a single text child element whose first child is a
			// text node overrides it. Several text elements leave the attribute value.
			string text = circleElement.GetAttribute(@"text");
			XmlNodeList textElements = circleElement.GetElementsByTagName(@"text", _NS_RPML);
			if (textElements.Count == 1)
			{
				var textElement = ((XmlElement)textElements[0]).FirstChild as XmlText;
				if (textElement != null)
				{
					text = textElement.Value;
				}
			}
			return text;
		}

		/// <summary>
		/// RPML-Datei laden.
		/// </summary>
		/// <param name="info">Pfad zur RPML-Datei.</param>
		private void Import(FileSystemInfo info)
		{
			// Einstiegsvorbedingungen prüfen
			string message = Resources.ImportFileRPMLBookings_MessageNoBookings;
			List<string> errors = new List<string>();

			// XML-Prozessdokument erzeugen
			this.Progress = 0;
			this.Status = Resources.ImportFileRPMLBookings_StatusReadingXml;
			XmlDocument document = new XmlDocument();
			// With no resolver, the document cannot fetch external DTDs or entities while loading;
			// references to them are not resolved.
			document.XmlResolver = null;
			try
			{
				// A load failure shows its own message box and returns before the main try block,
				// so the finally block with the summary box does not run for it.
				document.Load(info.FullName);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				MessageBox.Show(Resources.ImportFileRPMLBookings_MessageLoadError);
				this.Status = "";
				this.Progress = 100;
				return;
			}
			this.Progress = 10;

			// Buchungen einlesen
			var user = this.PluginAuth.Current;
			try
			{
				this.Status = Resources.ImportFileRPMLBookings_StatusValidating;
				// Parse collects lookup failures in errors and keeps going, but throws
				// XmlException for structural faults; either outcome prevents booking.
				var circles = this.Parse(document, user, errors);
				this.Progress = 30;

				// keine Fehler → Bearbeiten
				if (errors.Count == 0)
				{
					bool draftOnly = this.BaseControl.DraftOnly;
					// DenyAllIfError is false, so the pre-processor may drop single circles and
					// the list that comes back can be shorter than the parsed one.
					var accountingCircleBookingPreProcessor = new AccountingCircleBookingPreProcessor
					{
						AllowDynamicOpenItems = true,
						AllowBookInLockedPeriod = this.PluginAuth.Access(@"accounting/book_locked"),
						DenyAllIfError = false,
						Draft = draftOnly
					};
					// The result replaces circles, so the later count and the success message
					// refer to circles that survived pre-processing, not to those in the file.
					circles = accountingCircleBookingPreProcessor.Process(circles.ToArray()).ToList();
					this.Progress = 60;

					// When pre-processing leaves nothing, message keeps its initial "no bookings"
					// text.
					if (circles.Count > 0)
					{
						// Buchungen tätigen
						this.Status = Resources.ImportFileRPMLBookings_StatusBooking;
						// Circles go to the facade in packages of 100; for example 250 circles
						// give three calls with 100, 100 and 50. A false return is reported as an
						// abort.
						if (this.PluginPackageExecution.ExecuteInPackages(circles, Constants.MAX_SAVE_PACKAGE_SIZE_ACCOUNTING_CIRCLES, cs => this.Book(cs.ToList(), draftOnly), "{0} Buchungen importiert."))
						{
							message = String.Format(Resources.ImportFileRPMLBookings_MessageSuccess, circles.Count, circles.Count);
						}
						else
						{
							message = Resources.ImportFileRPMLBookings_MessageAborted;
						}
					}
				}
				// Fehler,
				else
				{
					// Anzeige Fehlermeldung
					message = Resources.ImportFileRPMLBookings_MessageGeneralError + Environment.NewLine;
					Trace.WriteLine(message);
				}
			}
			catch (ArgumentException ex)
			{
				message = Resources.ImportFileRPMLBookings_MessageGeneralError + "\n" + ex.Message;
			}
			catch (XmlException ex)
			{
				message = Resources.ImportFileRPMLBookings_MessageXmlError + "\n" + ex.Message;
			}
			catch (Exception ex)
			{
				message = Resources.ImportFileRPMLBookings_MessageUnexpectedError;
				Trace.WriteLine(ex);
			}
			finally
			{
				// Runs on every exit after loading, so collected errors are appended to whichever
				// message was chosen, including after exceptions.
				foreach (string error in errors)
				{
					message += "\n" + error;
					Trace.WriteLine(error);
				}

				// Buchen abschließen
				this.Status = "";
				this.Progress = 100;
				MessageBox.Show(message, Resources.ImportFileRPMLBookings_Caption);
			}
		}

		/// <summary>
		/// Knoten analysieren.
		/// </summary>
		/// <param name="document">XML-Dokument.</param>
		/// <param name="user">Der aktuelle Benutzer.</param>
		/// <param name="errors">Errorlist.</param>
		/// <returns>Die geparten Entwürfe.</returns>
		private List<AccountingCircle> Parse(XmlDocument document, User user, ICollection<string> errors)
		{
			XmlNodeList exportElements = document.GetElementsByTagName(@"export", _NS_RPML);
			// Exactly one export element in the RPML namespace is required; zero or several stop
			// the whole import.
			if (exportElements.Count != 1)
			{
				throw new XmlException(String.Format(Resources.ImportFileRPMLBookings_MessageInvalidNumberOfExportElements, exportElements.Count));
			}
			// GetElementsByTagName searches all descendants, not only direct children.
			XmlNodeList accountingCircleElements = ((XmlElement)exportElements[0]).GetElementsByTagName(_RPML_ACCOUNTING_CIRCLE, _NS_RPML);
			if (accountingCircleElements.Count < 1)
			{
				throw new XmlException(Resources.ImportFileRPMLBookings_MessageNoCircles);
			}
			
			// Buchungsvorgänge einlesen.
			return
				accountingCircleElements.Cast<XmlElement>()
					.Select(c => ParseCircle(c, user, errors))
					.Where(circle => circle != null)
					.ToList();
		}

		/// <summary>
		/// Buchungszeile einlesen.
		/// </summary>
		/// <param name="accountingRowElement">XML-Kind am Buchungselement.</param>
		/// <param name="mandatoryClient">Mandantennummer, wenn verfügbar.</param>
		/// <param name="accountingCircle">Der zugehörige Buchungsvorgang.</param>
		/// <param name="accountings">Tabelle passender Buchungszeilen.</param>
		/// <param name="errors">Errorlist.</param>
		/// <returns>True für Erfolg.</returns>
		private bool ParseAccountingRow(XmlElement accountingRowElement, IMandatoryClient mandatoryClient, AccountingCircle accountingCircle, IDictionary<int, AccountingRowAccount> accountings, ICollection<string> errors)
		{
			// Metadaten parsen
			decimal amount = this.GetAccountingRowDecimal(accountingRowElement, @"amount");
			IAccountingUnit accountingUnit = this.GetAccountingUnit(accountingRowElement, errors);
			if (accountingUnit == null)
			{
				return false;
			}
			// Without a quantity attribute the quantity equals the amount, which always satisfies
			// the default-unit check below.
			decimal quantity = accountingRowElement.HasAttribute(@"quantity") ? this.GetAccountingRowDecimal(accountingRowElement, @"quantity") : amount;

			// For the default unit, quantity and amount must be equal; for example amount 10 with
			// quantity 12 aborts the whole import.
			if (accountingUnit.IsDefault && amount != quantity)
			{
				throw new XmlException(String.Format(Resources.ImportFileRPMLBookings_MessageQuantityDifferentFromAmountForDefaultAccountingUnit, amount, quantity, accountingUnit.Number));
			}

			// Sammelzeile anlegen
			var accountingCircleRow = new AccountingCircleRow(accountingCircle, amount, accountingUnit, quantity);
			// The row is added to the circle before its accounts are parsed, so it stays attached
			// even if account lookups later fail.
			accountingCircle.Add(accountingCircleRow);

			// alle detailierten Buchungen unterhalb der Zeile suchen
			XmlNodeList accountingElements = accountingRowElement.GetElementsByTagName(_RPML_ACCOUNTING_ROW_ACCOUNT, _NS_RPML);
			// At least two row accounts are required; fewer is a structural error that aborts the
			// import rather than a collected error.
			if (accountingElements.Count >= 2)
			{
				foreach (XmlElement accountingElement in accountingElements)
				{
					// Failures of single accounts are only collected in errors and do not stop the
					// remaining accounts of the row.
					ParseAccountingRowAccount(accountingElement, mandatoryClient, accountingCircleRow, accountings, errors);
				}
			}
			else
			{
				throw new XmlException(Resources.ImportFileRPMLBookings_MessageLessThanTwoAccountings);
			}
			return true;
		}

		/// <summary>
		/// Einzelkonto lesen.
		/// </summary>
		/// <param name="accountingRowElement">XML-Element.</param>
		/// <param name="mandatoryClient">Mandantennummer.</param>
		/// <param name="accountingCircleRow">Zugehöriger Buchungsvorgang.</param>
		/// <param name="accountings">Zugehörige Buchungen.</param>
		/// <param name="errors">Fehlerliste.</param>
		private void ParseAccountingRowAccount(XmlElement accountingRowElement, IMandatoryClient mandatoryClient, AccountingCircleRow accountingCircleRow, IDictionary<int, AccountingRowAccount> accountings, ICollection<string> errors)
		{
			// Metadaten für Hauptbuchungen parsen
			AccountingSide accountingSide = GetAccountingSide(accountingRowElement);
			// Ids must be integers and unique within one circle, because the dictionary is created
			// per circle; links can only refer to ids of the same circle.
			int accountingId = int.Parse(accountingRowElement.GetAttribute(@"id"));
			string text = GetAccountingText(accountingRowElement);
			DateTime accountingDate = accountingCircleRow.AccountingCircle.AccountingDate;

			// Technische Nummer muss für jede Hauptbuchung neu sein
			if (accountings.ContainsKey(accountingId))
			{
				throw new XmlException(String.Format(Resources.ImportFileRPMLBookings_MessageAmbiguousAccountingId, accountingId));
			}

			// Kontotyp der Hauptbuchung ermitteln
			string accountTypeNumber = accountingRowElement.GetAttribute(@"account_type");
			// Account types are resolved per client, so the same number can mean different types
			// in different circles.
			IAccountType accountType = mandatoryClient.GetAvailableAccountTypeByNumber(accountTypeNumber);
			// Hauptbuchungskontotyp nicht gefunden
			if (accountType == null)
			{
				string error = String.Format(Resources.ImportFileRPMLBookings_MessageInvalidAccountTypeNumber, accountTypeNumber);
				if (!errors.Contains(error))
				{
					errors.Add(error);
				}
				return;
			}

			// Hauptbuchungskontonummer von der Zeile des Knotens aus suchen
			string accountNumber = accountingRowElement.GetAttribute(@"account");

			// demnach Hauptbuchungskonto ermitteln
			IAccount account;
			if (accountType.ToAccountDegree() != AccountDegree.OpenItem)
			{
				account = accountType.GetAvailableAccountByNumber(accountNumber);
			}
			else
			{
				// An open-item account hangs under the main account on the same side, so that
				// account must already have been read earlier in the row.
				var mainAccount = (IMainAccount)accountingCircleRow.GetMainAccountingRowAccount(accountingSide).Account;
				if (!mainAccount.UseOpenItems)
				{
					string error = String.Format(Resources.ImportFileRPMLBookings_MessageInvalidOpenItem, accountNumber, mainAccount.ToStringRpic());
					if (!errors.Contains(error))
					{
						errors.Add(error);
					}
					return;
				}
				IOpenItemAccount availableOpenItemByNumber = mainAccount.GetAvailableOpenItemByNumber(accountNumber);
				if (availableOpenItemByNumber == null)
				{
					// Unknown open items are created through the shared cache, keyed by main
					// account id and number, so repeated numbers reuse one item within this
					// plugin's lifetime.
					availableOpenItemByNumber = this._opCache.GetOrCreateOpenItem(mainAccount, mainAccount.Id + @"@" + accountNumber, accountNumber, "", "", accountingDate, this.PluginAuth.Current);
				}
				account = availableOpenItemByNumber;
			}

			// Nebenbuchungskonto gefunden?
			if (account == null)
			{
				string error = String.Format(Resources.ImportFileRPMLBookings_MessageInvalidAccountNumber, accountNumber, accountTypeNumber);
				if (!errors.Contains(error))
				{
					errors.Add(error);
				}
			}
			else
			{
				// ja, Buchung anheften
				var accountingRowAccount = new AccountingRowAccount(accountingCircleRow, account, accountingSide) { Text = text };
				accountingCircleRow.Add(accountingRowAccount);
				// Only accounts that resolved are registered; a link to one that failed throws an
				// invalid-link error, but links are read only when no errors exist.
				accountings.Add(accountingId, accountingRowAccount);
			}
		}

		/// <summary>
		/// Hauptknoten einlesen.
		/// </summary>
		/// <param name="circleElement">Buchungsvorgangs-XML-Element.</param>
		/// <param name="user">Der aktuelle Benutzer.</param>
		/// <param name="errors">Zur Befüllung bereitgestellte Fehlerliste.</param>
		/// <returns>Buchungsvorgang.</returns>
		private AccountingCircle ParseCircle(XmlElement circleElement, User user, ICollection<string> errors)
		{
			// gewählte Optionen übernehmen
			IMandatoryClient mandatoryClient = this.GetMandatoryClient(circleElement, errors);
			// Each lookup failure returns null so the circle is skipped; the reason is already in
			// errors.
			if (mandatoryClient == null)
			{
				return null;
			}
			IDocumentType documentType = this.GetDocumentType(circleElement, errors);
			if (documentType == null)
			{
				return null;
			}
			Assessment assessment = this.GetAssessment(circleElement, errors);

			// Buchungsvorgangskopf erzeugen
			var accountingCircle = new AccountingCircle(this.PluginDefaultAccountingUnitResolver.AccountingUnit, assessment, documentType, user);
			// Circle data must be added before rows, because row accounts read the accounting date
			// from the circle.
			this.ParseCircleData(circleElement, accountingCircle);

			// Buchungszeilen einlesen
			Dictionary<int, AccountingRowAccount> rowAccounts = new Dictionary<int, AccountingRowAccount>();
			// Any stops at the first row that returns false, so later rows of that circle are not
			// parsed.
			if (circleElement.GetElementsByTagName(@"accounting_row", _NS_RPML).Cast<XmlElement>().Any(row => !this.ParseAccountingRow(row, mandatoryClient, accountingCircle, rowAccounts, errors)))
			{
				return null;
			}

			// nur ohne bisherige Fehler weiter
			if (errors.None())
			{
				// Links einlesen
				foreach (XmlElement linkElement in circleElement.GetElementsByTagName(@"link", _NS_RPML))
				{
					ParseLink(linkElement, rowAccounts);
				}
			}

			// Puh! Vorgang bearbeitet.
			return accountingCircle;
		}

		/// <summary>
		/// Metadaten des Buchungsvorgangs analysieren.
		/// </summary>
		/// <param name="circleElement">XML-Element.</param>
		/// <param name="accountingCircle">Buchungsvorgangs.</param>
		private void ParseCircleData(XmlElement circleElement, AccountingCircle accountingCircle)
		{
			// Metadaten für den Buchungsvorgang übernehmen
			DateTime accountingDate = this.GetAccountingDate(circleElement);
			DateTime documentDate = this.GetDocumentDate(circleElement);
			string documentNumber = this.GetDocumentNumber(circleElement);
			string memo = this.GetMemo(circleElement);
			string text = this.GetText(circleElement);

			// Kopfdatenblatt erstellen
			var accountingCircleData = new AccountingCircleData(accountingDate, documentDate, documentNumber, text, memo, accountingCircle.UserCreation);
			accountingCircle.Add(accountingCircleData);
		}

		/// <summary>
		/// Verlinkungen setzen.
		/// </summary>
		/// <param name="linkElement">Verlinkung.</param>
		/// <param name="rowAccounts">Buchungszeilen.</param>
		private static void ParseLink(XmlElement linkElement, IDictionary<int, AccountingRowAccount> rowAccounts)
		{
			// Both ids must name row accounts of this circle; an unknown id aborts the whole
			// import.
			int id1 = int.Parse(linkElement.GetAttribute(@"accounting_1"));
			if (!rowAccounts.ContainsKey(id1))
			{
				throw new XmlException(String.Format(Resources.ImportFileRPMLBookings_MessageInvalidLink, id1));
			}
			AccountingRowAccount rowAccount1 = rowAccounts[id1];
			int id2 = int.Parse(linkElement.GetAttribute(@"accounting_2"));
			if (!rowAccounts.ContainsKey(id2))
			{
				throw new XmlException(String.Format(Resources.ImportFileRPMLBookings_MessageInvalidLink, id2));
			}
			AccountingRowAccount rowAccount2 = rowAccounts[id2];
			string type = linkElement.GetAttribute(@"type");
			switch (type)
			{
				// "split" is the only supported link type; it sets both directions, the first as
				// source and the second as its split.
				case @"split":
					rowAccount1.Split = rowAccount2;
					rowAccount2.Source = rowAccount1;
					break;
				default:
					throw new XmlException(String.Format(Resources.ImportFileRPMLBookings_MessageInvalidLinkType, type));
			}
		}

		/// <summary>
		/// Buchungsknopf freischalten.
		/// </summary>
		private void UpdateCanImport()
		{
			var control = (ControlImportRpml)this.Control;
			// Conditions are checked in order and only the first unmet one is shown as status.
			if (String.IsNullOrWhiteSpace(control.FileName) || !File.Exists(control.FileName))
			{
				control.Ready = false;
				this.Status = Resources.StatusMessage_SelectTemplate;
			}
			else if (control.OverrideMandatoryClient && control.MandatoryClient == null)
			{
				control.Ready = false;
				this.Status = Resources.StatusMessage_SelectMandatoryClient;
			}
			else if (control.OverrideDocumentType && control.DocumentType == null)
			{
				control.Ready = false;
				this.Status = Resources.StatusMessage_SelectDocumentType;
			}
			else if (control.OverrideDocumentNumber && string.IsNullOrWhiteSpace(control.DocumentNumber))
			{
				control.Ready = false;
				this.Status = Resources.StatusMessageAssignDocmentNumber;
			}
			else if (control.OverrideAccountingText && string.IsNullOrWhiteSpace(control.AccountingText))
			{
				control.Ready = false;
				this.Status = Resources.StatusMessageAssignBookingText;
			}
			else
			{
				control.Ready = true;
				this.Status = Resources.StatusMessageReadyToImport;
			}
		}

		#endregion methods
	}
}
