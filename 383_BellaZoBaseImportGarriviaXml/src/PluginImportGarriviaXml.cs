/*
 * Imports an XML invoice file as accounting bookings. On Execute, the plugin resolves fixed
 * accounts of client "1" into a Configuration and parses the file into an ImportData holding one
 * InvoicePosition per position element. Each position becomes one AccountingCircle, whose debit
 * and credit accounts depend on the position type and clearing type. The circles are checked
 * against the position count and by the booking validator, and the user confirms in a dialog. Save
 * then books them in packages through a repeater with a progress dialog. SettingChanged only
 * re-checks whether an existing file is chosen.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Base.ImportGarriviaXml {

	/// <summary>
	/// The Requirement properties are the services the import uses: open-item creation, the default
	/// accounting unit, model lookup, booking and the progress repeater.
	/// </summary>
	public class PluginImportGarriviaXml : TemplatePluginControl<ControlImportGarriviaXml>, IPluginControlImportExport {

		public PluginImportGarriviaXml() {

			Group = Properties.Resources.CaptionGroup;
			Caption = Properties.Resources.Caption;
			Description = Properties.Resources.Description;

		}

		/// <summary>
		/// Resolves the configuration anew on every read, so this is true only while client "1" and
		/// the four accounts checked by Validate(Configuration) exist.
		/// </summary>
		public bool Available => Validate(AssignConfiguration());

		[Requirement]
		public IPluginServiceCreateOpenItem PluginCreateOpenItem { get; set; }

		[Requirement]
		public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }

		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

		[Requirement]
		public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

		protected override void DefineAccess() {

			base.DefineAccess("io/execute_io_form/garrivia", Properties.Resources.AccessCaptionImport, Properties.Resources.AccessDescriptionImport);

		}

		protected override void Prepare() {

			// Prepare and UnPrepare add and remove the same two handlers, so each Prepare needs a
			// matching UnPrepare or the handlers would run twice.
			BaseControl.SettingChanged += BaseControl_SettingChanged;
			BaseControl.Execute += BaseControl_Execute;
			BaseControl.FileFilter = "Garrivia-Buchungsdateien (*.xml)|*.xml";

		}

		protected override void UnPrepare() {

			BaseControl.Execute -= BaseControl_Execute;
			BaseControl.SettingChanged -= BaseControl_SettingChanged;

		}

		/// <summary>
		/// Looks up an existing open item on the account by the number built from invoice number
		/// and drive id. Only when none is found does it create a dynamic one dated with the row's
		/// accounting date. The cast holds because CreateAccountingRow, the only caller, passes an
		/// AccountingCircleRow.
		/// </summary>
		private void AddOpenItem(BellaZo.Base.Lib.AccountingRow accountingRow, AccountingSide side, IMainAccount mainAccount, ImportData importData, InvoicePosition position) {

			var openItemNumber = GetOpenItemNumber(importData, position);
			var openItemName = GetOpenItemName(position);

			var openItem = mainAccount.OpenItemClass.GetAvailableAccountByNumber(openItemNumber);

			if (openItem == null) {
				openItem = PluginCreateOpenItem.CreateDynamicOpenItem(mainAccount, openItemNumber, openItemName, string.Empty, ((BellaZo.Base.Lib.AccountingCircleRow) accountingRow).AccountingDate);
			}

			accountingRow.Add(side, openItem);

		}

		/// <summary>
		/// Yes is the default button, and the method returns true only for Yes, so closing the
		/// dialog counts as No.
		/// </summary>
		private static bool AskForImport(ImportParameter importParameter, ImportResult importResult) {

			var messageText = GetQuestionTextDoImport(importParameter, importResult);

			var dialogResult = MessageBox.Show(messageText, Properties.Resources.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

			return dialogResult == DialogResult.Yes;

		}

		/// <summary>
		/// Returns null when client "1" is missing; Validate(Configuration) treats that as invalid.
		/// Every account lookup uses ?. and as, so a missing type or an account of another kind
		/// leaves its field null instead of throwing. The 33/90000 and internal accounts are
		/// optional: the type 8 branches fall back or skip when they are null.
		/// </summary>
		private Configuration AssignConfiguration() {

			var result = new Configuration();

			var client = PluginModelFacade.GetAvailable<IMandatoryClient>().ByNumber("1");

			if (client.IsNull()) {
				return null;
			}

			// Holds the whole account type rather than one account; the position branches pick the
			// debtor inside it by the number taken from the customer comment's brackets.
			result.AccountTypeDebitorsGarrivia = client.GetAvailableMainAccountTypeByNumber("11");

			result.AccountCreditorGarrivia = client.GetAvailableMainAccountTypeByNumber("21")?.GetAvailableAccountByNumber("21000866") as IMainAccount;

			result.AccountImportToBeClearedUp = client.GetAvailableMainAccountTypeByNumber("31")?.GetAvailableAccountByNumber("14630") as IMainAccount;

			result.Account33_90000 = client.GetAvailableMainAccountTypeByNumber("33")?.GetAvailableAccountByNumber("90000") as IMainAccount;

			result.Account100_51802 = client.GetAvailableInternalTypes().ByNumber("100")?.GetAvailableAccountByNumber("51802") as IInternalAccount;

			result.Account100_16201 = client.GetAvailableInternalTypes().ByNumber("100")?.GetAvailableAccountByNumber("16201") as IInternalAccount;

			result.DocumentType = PluginModelFacade.GetAvailable<IDocumentType>().ByNumber("1");

			return result;

		}

		/// <summary>
		/// Resolves the configuration per run, so changes in master data take effect without
		/// reopening the control. The file name is cleared only on success; after an error, No or a
		/// failed save, the same file stays selected.
		/// </summary>
		private void BaseControl_Execute(object sender, TypedEventArgs<System.IO.FileInfo> e) {

			var configuration = AssignConfiguration();

			if (!Validate(configuration)) {
				MessageBox.Show("Fehlerhafte Konfiguration, der Import kann nicht gestartet werden.", Properties.Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			var importResult = DoWork(new ImportParameter(e.Argument, configuration));

			if (importResult.SuccessfulDone) {
				BaseControl.FileName = string.Empty;
				Status = $"Die Datei {e.Argument.FullName} wurde erfolgreich importiert.";
			}

		}

		private void BaseControl_SettingChanged(object sender, EventArgs e) {

			UpdateCanImport();

		}

		/// <summary>
		/// handledCount sums the package lengths, so packages of 100, 100 and 50 report 100, 200
		/// and 250 saved circles. Cancellation is checked only after a package has been booked, so
		/// a started package is always finished. The method returns false when it stops early.
		/// </summary>
		private bool BookInPackages(IPluginTransactionRepeater repeater, AccountingCircle[] accountingCircles) {

			var handledCount = 0;

			foreach (var package in accountingCircles.Packages(Constants.MAX_SAVE_PACKAGE_SIZE_ACCOUNTING_CIRCLES)) {

				var packageArray = package.ToArray();

				handledCount += packageArray.Length;

				BookPackage(repeater, packageArray, $"{handledCount} Buchungskreise wurden gespeichert...");

				if (repeater.CancellationPending) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Progress advances by the package length, matching ProgressMax, which Save sets to the
		/// total number of circles.
		/// </summary>
		private void BookPackage(IPluginTransactionRepeater repeater, AccountingCircle[] package, string messageText) {
			PluginTransactionDataFacade.Book(package.ToList());
			repeater.ReportProgress(package.Length, messageText);
		}

		/// <summary>
		/// Builds exactly one circle per position, using the invoice date for both date arguments
		/// and the invoice number as shared data. PositionType "1" and "6" take the debtor branch
		/// and "8" the clearing-type branch. Any other value, including an empty one, books against
		/// the to-be-cleared account, so the method never returns null.
		/// </summary>
		private AccountingCircle CreateAccountingCircle(ImportData importData, int positionIndex, Configuration configuration) {

			var accountingCircle = new AccountingCircle(PluginDefaultAccountingUnitResolver.AccountingUnit, null, configuration.DocumentType, PluginAuth.Current);

			var accountingCircleData = new AccountingCircleData(importData.InvoiceDate, importData.InvoiceDate, importData.InvoiceNumber, GetAccountingText(importData.InvoicePositions[positionIndex]), GetAccountingMemo(importData.InvoicePositions[positionIndex]), PluginAuth.Current);

			accountingCircle.Add(accountingCircleData);

			if (importData.InvoicePositions[positionIndex].PositionType == "1") {

				CreateAccountingRowPositionType1Or6(accountingCircle, importData, positionIndex, configuration);

			} else if (importData.InvoicePositions[positionIndex].PositionType == "6") {

				CreateAccountingRowPositionType1Or6(accountingCircle, importData, positionIndex, configuration);

			} else if (importData.InvoicePositions[positionIndex].PositionType == "8") {

				CreateAccountingRowPositionType8(accountingCircle, importData, positionIndex, configuration);

			}
			else {

				CreateAccountingRowDefaultToAccountToBeClearUp(accountingCircle, importData, positionIndex, configuration);

			}

			return accountingCircle;

		}

		/// <summary>
		/// Positions and circles are paired by index, so the circle count equals the position count
		/// unless CreateAccountingCircle ever yields null; DoWork checks that count afterwards.
		/// </summary>
		private void CreateAccountingCircles(ImportData importData, Configuration configuration, ImportResult result) {

			for (var i = 0; i < importData.InvoicePositions.Count; i++) {

				var accountingCircle = CreateAccountingCircle(importData, i, configuration);

				if (accountingCircle.IsNotNull()) {
					result.PositionsToCircles.Add(importData.InvoicePositions[i], accountingCircle);
				}

			}

		}

		/// <summary>
		/// Books the absolute gross amount, so a sign in the file is dropped and the direction
		/// comes only from which account is passed as debit or credit. For example, -25.00 and
		/// 25.00 both book 25.00 from debit to credit. An open item is added on each side whose
		/// account uses open items.
		/// </summary>
		private BellaZo.Base.Lib.AccountingCircleRow CreateAccountingRow(AccountingCircle accountingCircle, IMainAccount debitMainAccount, IMainAccount creditMainAccount, ImportData importData, InvoicePosition position) {

			var accountingRow = accountingCircle.Add(AccountingSide.Debit, debitMainAccount, creditMainAccount, Math.Abs(position.AmountGross));

			if (debitMainAccount.UseOpenItems) {
				AddOpenItem(accountingRow, AccountingSide.Debit, debitMainAccount, importData, position);
			}

			if (creditMainAccount.UseOpenItems) {
				AddOpenItem(accountingRow, AccountingSide.Credit, creditMainAccount, importData, position);
			}

			return accountingRow;

		}

		/// <summary>
		/// Fallback for unknown types: debits the to-be-cleared account against the creditor
		/// account.
		/// </summary>
		private void CreateAccountingRowDefaultToAccountToBeClearUp(AccountingCircle accountingCircle, ImportData importData, int positionIndex, Configuration configuration) {

			var position = importData.InvoicePositions[positionIndex];
			var debitMainAccount = configuration.AccountImportToBeClearedUp;

			CreateAccountingRow(accountingCircle, debitMainAccount, configuration.AccountCreditorGarrivia, importData, position);

		}

		/// <summary>
		/// The debit account is the debtor whose number is in AccountInformation. For example, the
		/// comment "Trip [4711]" gives 4711; when no such account exists in the debtor type, the
		/// to-be-cleared account is used.
		/// </summary>
		private void CreateAccountingRowPositionType1Or6(AccountingCircle accountingCircle, ImportData importData, int positionIndex, Configuration configuration) {

			var position = importData.InvoicePositions[positionIndex];
			var debitMainAccount = (configuration.AccountTypeDebitorsGarrivia.GetAvailableAccountByNumber(position.AccountInformation) as IMainAccount) ?? configuration.AccountImportToBeClearedUp;

			CreateAccountingRow(accountingCircle, debitMainAccount, configuration.AccountCreditorGarrivia, importData, position);

		}

		/// <summary>
		/// Clearing types are compared with ==, which is exact and case-sensitive, so any spelling
		/// variant falls through to the to-be-cleared branch. The credit-note branch reverses the
		/// direction: the creditor is debited and the debtor credited.
		/// </summary>
		private void CreateAccountingRowPositionType8(AccountingCircle accountingCircle, ImportData importData, int positionIndex, Configuration configuration) {

			var position = importData.InvoicePositions[positionIndex];

			if (position.ClearingType == "Gutschrift Fahrtausfall") {

				var creditMainAccount = (configuration.AccountTypeDebitorsGarrivia.GetAvailableAccountByNumber(position.AccountInformation) as IMainAccount) ?? configuration.AccountImportToBeClearedUp;

				CreateAccountingRow(accountingCircle, configuration.AccountCreditorGarrivia, creditMainAccount, importData, position);

			} else if (position.ClearingType == "Monatliche Grundgebühr") {

				// Despite its name, this account is passed as the debit side against the creditor.
				var creditMainAccount = (configuration.Account33_90000) ?? configuration.AccountImportToBeClearedUp;

				var accountingRow = CreateAccountingRow(accountingCircle, creditMainAccount, configuration.AccountCreditorGarrivia, importData, position);

				// Attaching the internal account only when the real 33/90000 account was used
				// keeps it off rows that fell back to the to-be-cleared account.
				if (configuration.Account100_51802.IsNotNull() && creditMainAccount == configuration.Account33_90000) {
					accountingRow.Add(AccountingSide.Debit, configuration.Account100_51802);
				}

			} else if (position.ClearingType == "garriviaDepot Gutschrift") {

				// Here the direction is reversed against the fee branch: the creditor is debited
				// and 33/90000, or the fallback, is credited.
				var creditMainAccount = (configuration.Account33_90000) ?? configuration.AccountImportToBeClearedUp;

				var accountingRow = CreateAccountingRow(accountingCircle, configuration.AccountCreditorGarrivia, creditMainAccount, importData, position);

				// Same guard as the fee branch, but the internal account goes on the credit side.
				if (configuration.Account100_16201.IsNotNull() && creditMainAccount == configuration.Account33_90000) {
					accountingRow.Add(AccountingSide.Credit, configuration.Account100_16201);
				}

			} else {

				CreateAccountingRowDefaultToAccountToBeClearUp(accountingCircle, importData, positionIndex, configuration);

			}

		}

		/// <summary>
		/// A value with a thousands separator such as "1.234,50" becomes two decimal separators
		/// under either culture and fails to parse, leaving the amount unset.
		/// </summary>
		private string CustomizeAmountString(string amout) {
			// Turns a decimal point or comma into the decimal separator of the current culture, so
			// the following parse reads "12.50" and "12,50" alike under any culture.
			return amout.Replace(',', '.').Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
		}

		/// <summary>
		/// ImportData is stored even when it fails validation, so the caller still receives what
		/// was read. The run stops on a count mismatch, validator errors, a No answer or a failed
		/// save. SuccessfulDone is set only after Save returns true.
		/// </summary>
		private ImportResult DoWork(ImportParameter parameter) {

			var importResult = new ImportResult();

			var importData = ReadXmlImportFile(parameter.FileInfo,parameter.Configuration);

			if (importData.IsNotNull()) {
				importResult.ImportData = importData;
			}

			if (importData.IsNotNull() && Validate(importData)) {

				CreateAccountingCircles(importData, parameter.Configuration, importResult);

				var accountingCircles = importResult.AccountingCircles.ToArray();

				// CountOfPositions is the number of position elements found, so a mismatch means
				// some position produced no circle.
				if (accountingCircles.Length != importData.CountOfPositions) {
					MessageBox.Show($@"Die ermittelten Buchungskreise {accountingCircles.Length}, stimmt nicht mit der Anzahl der Rechnungspositionen {importData.InvoicePositions.Count} überein.{Environment.NewLine} DerImport wird abgebrochen.", Properties.Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return importResult;
				}

				if (!Validate(accountingCircles)) {
					return importResult;
				}

				if (AskForImport(parameter, importResult)) {

					if (Save(accountingCircles)) {

						importResult.SuccessfulDone = true;

						var messageText = $"Die Datei wurde vollständig importiert.{Environment.NewLine}Es wurden{accountingCircles.Length} Buchungskreise erstellt.";

						// Reports how many saved circles contain the to-be-cleared account, using
						// the same test as the confirmation question.
						if (accountingCircles.Any(c => c.GetAccounts().Contains(parameter.Configuration.AccountImportToBeClearedUp))) {
							messageText += $"{Environment.NewLine}{accountingCircles.Count(c => c.GetAccounts().Contains(parameter.Configuration.AccountImportToBeClearedUp))} Buchungskreise referenzieren das Konto {parameter.Configuration.AccountImportToBeClearedUp}.";
						}

						MessageBox.Show(messageText, Properties.Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);

					} else {
						MessageBox.Show("Die Buchungskreise konnten nicht gespeichert werden." + Environment.NewLine + "Es wurden keine Buchungen importiert.", Properties.Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}

			return importResult;
		}

		/// <summary>
		/// Joins the non-empty texts with " / ": Text1 "A", empty Text2 and Text3 "C" give "A / C".
		/// The result is cut to MAX_LENGTH_BOOKING_MEMO; the 5 passed to StringBuilder is only its
		/// initial capacity.
		/// </summary>
		private static string GetAccountingMemo(InvoicePosition position) {

			var memo = new StringBuilder(5);

			if (!string.IsNullOrEmpty(position.Text1)) {
				memo.Append(position.Text1);
				if (!string.IsNullOrEmpty(position.Text2) || !string.IsNullOrEmpty(position.Text3)) {
					memo.Append(" / ");
				}
			}

			if (!string.IsNullOrEmpty(position.Text2)) {
				memo.Append(position.Text2);
				if (!string.IsNullOrEmpty(position.Text3)) {
					memo.Append(" / ");
				}
			}

			if (!string.IsNullOrEmpty(position.Text3)) {
				memo.Append(position.Text3);
			}

			return memo.ToString().LeftMax(Constants.MAX_LENGTH_BOOKING_MEMO);
		}

		/// <summary>
		/// Gives "ClearingType / CommentCustomer", or just the comment when the clearing type is
		/// empty, cut to MAX_LENGTH_BOOKING_TEXT.
		/// </summary>
		private static string GetAccountingText(InvoicePosition position) {


			return ((string.IsNullOrEmpty(position.ClearingType)? String.Empty : position.ClearingType+ " / ")  + position.CommentCustomer).LeftMax(Constants.MAX_LENGTH_BOOKING_TEXT);
		}

		/// <summary>
		/// The separator is added even when both parts are empty, which gives " / ".
		/// </summary>
		private static string GetOpenItemName(InvoicePosition position) {
			return (position.Text1 + " / " + position.CommentCustomer).LeftMax(Constants.MAX_LENGTH_NAME);
		}

		/// <summary>
		/// For example, invoice "R100" and drive "7" give "R100-7", cut to the maximum
		/// account-number length.
		/// </summary>
		private static string GetOpenItemNumber(ImportData importData, InvoicePosition position) {
			return (importData.InvoiceNumber + "-" + position.DriveId).LeftMax(Constants.MAX_LENGTH_ACCOUNT_NUMBER);
		}

		/// <summary>
		/// Only called after valid data and circles exist, so ImportData is not null here. The
		/// second part is added only when some circle uses the to-be-cleared account.
		/// </summary>
		private static string GetQuestionTextDoImport(ImportParameter importParameter, ImportResult importResult) {

			var result = new StringBuilder(5);

			result.AppendFormat(Properties.Resources.MessageTextDoImportPart1, importParameter.FileInfo.FullName, importResult.ImportData.CountOfPositions);

			var accountingCircles = importResult.AccountingCircles.ToArray();

			if (accountingCircles.Any(c => c.GetAccounts().Contains(importParameter.Configuration.AccountImportToBeClearedUp))) {
				result.AppendLine();
				result.AppendFormat(Properties.Resources.MessageTextDoImportPart2, accountingCircles.Count(c => c.GetAccounts().Contains(importParameter.Configuration.AccountImportToBeClearedUp)), importParameter.Configuration.AccountImportToBeClearedUp);
			}

			result.AppendLine();

			result.AppendLine(Properties.Resources.QuestionTextDoImport);

			return result.ToString();
		}

		/// <summary>
		/// GetElementsByTagName searches all descendants, not just direct children. The value is
		/// the first child's text, and an element with no children yields string.Empty.
		/// </summary>
		private static string GetValueFirstXmlElement(System.Xml.XmlElement node, string name) {

			var nodes = node.GetElementsByTagName(name);

			if (nodes.Count > 0 && nodes[0].HasChildNodes) {
				return nodes[0].FirstChild.Value;
			}

			return string.Empty;
		}

		/// <summary>
		/// Always returns an ImportData, even without an invoice element, so the errors logged here
		/// reach Validate(ImportData) and are shown together.
		/// </summary>
		private ImportData Parse(System.Xml.XmlDocument document, Configuration configuration) {

			var result = new ImportData();

			var invoice = ParseInvoice(document, configuration, result);

			if (invoice.IsNotNull()) {
				ParseInvoiceHead(invoice, configuration, result);
				ParseInvoicePositions(invoice, configuration, result);
			}

			return result;
		}

		/// <summary>
		/// Exactly one invoice element is allowed; zero or several log errors and return null,
		/// which skips head and position parsing.
		/// </summary>
		private static System.Xml.XmlElement  ParseInvoice(System.Xml.XmlDocument document, Configuration configuration, ImportData result) {

			var nodes = document.GetElementsByTagName(configuration.XmlElementInvoice);

			if (nodes.Count == 0) {
				result.LogError("Kein Wurzelknoten 'Rechnung' gefunden.");
				return null;
			}

			if (nodes.Count > 1) {
				result.LogError($"Mehrfache Wurzelknoten ({nodes.Count} ') Rechnung' gefunden.");

				result.LogError("Nur ein Wurzelknoten 'Rechnung' ist zulässig.");
				return null;
			}

			return (System.Xml.XmlElement) nodes[0];
		}

		/// <summary>
		/// Same one-only rule for the head. Translate runs after all head strings are read because
		/// it parses the date and amounts from them.
		/// </summary>
		private void ParseInvoiceHead(System.Xml.XmlElement invoice, Configuration configuration, ImportData result) {

			var nodes = invoice.GetElementsByTagName(configuration.XmlElementInvoceHead);

			if (nodes.Count == 0) {
				result.LogError("Kein Knoten 'Rechnungskopf' gefunden.");
				return;
			}

			if (nodes.Count > 1) {
				result.LogError($"Mehrfache Knoten ( {nodes.Count} ') RechnungKopf' gefunden.");

				result.LogError("Nur ein Knoten 'RechnungKopf' ist zulässig.");
				return;
			}

			var invoiceHead = (System.Xml.XmlElement) nodes[0];

			result.InvoiceId = GetValueFirstXmlElement(invoiceHead, configuration.XmlElementInvoiceId);
			result.InvoiceNumber = GetValueFirstXmlElement(invoiceHead, configuration.XmlElementInvoiceNumber);
			result.InvoiceDateAsString = GetValueFirstXmlElement(invoiceHead, configuration.XmlElementInvoiceDate);
			result.CustomerNumber = GetValueFirstXmlElement(invoiceHead, configuration.XmlElementCustomerNumber);
			result.AmountGrossTotalAsString = GetValueFirstXmlElement(invoiceHead, configuration.XmlElementAmountGrossTotal);
			result.AmountSalesTaxTotalAsString = GetValueFirstXmlElement(invoiceHead, configuration.XmlElementAmountSalesTaxTotal);

			Translate(result);
		}

		/// <summary>
		/// CountOfPositions is taken from the element count before parsing; DoWork later compares
		/// it with the circle count.
		/// </summary>
		private void ParseInvoicePositions(System.Xml.XmlElement invoice, Configuration configuration, ImportData result) {

			var nodes = invoice.GetElementsByTagName(configuration.XmlElementInvoicePosition);

			result.CountOfPositions = nodes.Count;

			foreach (var node in nodes) {

				var position = ParsePosition((System.Xml.XmlElement) node, configuration);

				result.InvoicePositions.Add(position);

			}

		}

		/// <summary>
		/// All tag names come from the configuration. The InvoiceId tag is the same one the head
		/// uses.
		/// </summary>
		private InvoicePosition ParsePosition(System.Xml.XmlElement position, Configuration configuration) {

			InvoicePosition result = new InvoicePosition {
				InvoiceId = GetValueFirstXmlElement(position, configuration.XmlElementInvoiceId),
				DriveId = GetValueFirstXmlElement(position, configuration.XmlElementPositionDriveId),
				PositionType = GetValueFirstXmlElement(position, configuration.XmlElementPositionType),
				ClearingType = GetValueFirstXmlElement(position, configuration.XmlElementPositionClearingType),
				AmountGrossAsString = GetValueFirstXmlElement(position, configuration.XmlElementPositionAmount),
				SalesTaxAsString = GetValueFirstXmlElement(position, configuration.XmlElementPositionSalesTax),
				CommentCustomer = GetValueFirstXmlElement(position, configuration.XmlElementPositionCommentCustomer),
				Text1 = GetValueFirstXmlElement(position, configuration.XmlElementPositionText1),
				Text2 = GetValueFirstXmlElement(position, configuration.XmlElementPositionText2),
				Text3 = GetValueFirstXmlElement(position, configuration.XmlElementPositionText3)
			};

			Translate(result);

			return result;
		}

		private ImportData ReadXmlImportFile(System.IO.FileInfo fileInfo, Configuration configuration) {

			// A null XmlResolver keeps Load from fetching external DTDs or entities.
			var document = new System.Xml.XmlDocument { XmlResolver = null };

			try {

				document.Load(fileInfo.FullName);

				return Parse(document, configuration);

			} catch (Exception e) {
				Trace.WriteLine(e);
				return null;
			}

		}

		/// <summary>
		/// Works on the repeater returned by Clone, with no time limit and a progress maximum of
		/// the circle count. The result is whatever StartWithProgressDialog returns.
		/// </summary>
		private bool Save(AccountingCircle[] accountingCircles) {

			var repeater = PluginTransactionRepeater.Clone(Properties.Resources.ActionNameSave);

			repeater.ActionName = Caption;
			repeater.UnlimitedTime = true;
			repeater.ProgressMax = accountingCircles.Length;

			return repeater.StartWithProgressDialog(() => {

				BookInPackages(repeater, accountingCircles);

			});
		}

		private void Translate(ImportData importData) {

			// The date must be three hyphen-separated integers in year-month-day order; any other
			// form leaves InvoiceDate unset. Integer parts out of range, such as month 13, make
			// the DateTime constructor throw, which ReadXmlImportFile catches.
			var dateParts = importData.InvoiceDateAsString.Split('-').ToArray();

			if (dateParts.Length == 3) {
				if (dateParts.All(p => int.TryParse(p, out _))) {
					importData.InvoiceDate = new DateTime(int.Parse(dateParts[0]), int.Parse(dateParts[1]), int.Parse(dateParts[2]));
				}
			}

			if (decimal.TryParse(CustomizeAmountString(importData.AmountGrossTotalAsString), out var amountGross)) {
				importData.AmountGrossTotal = amountGross;
			}

			if (decimal.TryParse(CustomizeAmountString(importData.AmountSalesTaxTotalAsString), out var amountSalesTax)) {
				importData.AmountSalesTaxTotal = amountSalesTax;
			}

		}

		private void Translate(InvoicePosition invoicePosition) {

			if (decimal.TryParse(CustomizeAmountString(invoicePosition.AmountGrossAsString), out var amountGross)) {
				invoicePosition.AmountGross = amountGross;
			}

			if (decimal.TryParse(CustomizeAmountString(invoicePosition.SalesTaxAsString), out var amountSalesTax)) {
				invoicePosition.AmountSalesTax = amountSalesTax;
			}

			// Takes the text after the first '[' up to the next ']'. For example, "Trip [4711] x"
			// gives "4711", and "[4711" with no closing bracket also gives "4711". Without a '[',
			// AccountInformation is left unchanged.
			var relevant = new string(invoicePosition.CommentCustomer.SkipWhile(c => c != '[').ToArray());

			if (relevant.Any()) {

				var accountWithoutBrackets = relevant.Skip(1).TakeWhile(c => c != ']').ToArray();

				invoicePosition.AccountInformation = new string(accountWithoutBrackets);
			}

		}

		private void UpdateCanImport() {

			// The file is checked for existence each time the setting changes, so a file deleted
			// afterwards is only caught when loading fails.
			if (string.IsNullOrWhiteSpace(BaseControl.FileName) || !System.IO.File.Exists(BaseControl.FileName)) {
				BaseControl.Ready = false;
				Status = Properties.Resources.StatusMessageAssignImportFile;

				return;
			}

			Status = "Der Import kann gestartet werden.";
			BaseControl.Ready = true;

		}

		private bool Validate(AccountingCircle[] accountingCircles) {

			// The second argument passes whether the current user holds the locked-booking right.
			// Any validator error blocks the import.
			var accountingCircleBookingValidator = new AccountingCircleBookingValidator(true, PluginAuth.Access("accounting/book_locked"));

			var validatorResult = accountingCircleBookingValidator.Validate(accountingCircles.ToList());

			return !validatorResult.IsAnyError;

		}

		/// <summary>
		/// Adds its own errors to those logged while parsing and shows them all in one message. A
		/// missing date logs two errors, because InvoiceDate also stays at DateTime.MinValue.
		/// </summary>
		private static bool Validate(ImportData importData) {

			if (importData.CountOfPositions == 0) {
				importData.LogError("Keine Informationen zu Buchungen vorhanden (Keine Knoten 'RechnungsPosition gefunden.).");
			}

			if (string.IsNullOrEmpty(importData.InvoiceId)) {
				importData.LogError("Keine Information für die Rechnungs-Id vorhanden (Knoten 'RechId' nicht gefunden.).");
			}

			if (string.IsNullOrEmpty(importData.InvoiceNumber)) {
				importData.LogError("Keine Information für die Rechnungsnummer vorhanden (Knoten 'RechnungNr' nicht gefunden.).");
			}

			if (string.IsNullOrEmpty(importData.InvoiceDateAsString)) {
				importData.LogError("Keine Information für das Rechnungsdatum vorhanden (Knoten 'Rechnungsdatum' nicht gefunden.).");
			}

			if (importData.InvoiceDate == DateTime.MinValue) {
				importData.LogError("Die Information für das Rechnungsdatum (" + importData.InvoiceDateAsString + ") ist ungültig.");
			}

			if (!string.IsNullOrEmpty(importData.Errors)) {

				var messageText = Properties.Resources.MessageTextImportNotPossibleImportDataNotValid + importData.Errors;

				MessageBoxEx.Show(messageText, Properties.Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

				return false;

			}

			return true;
		}

		/// <summary>
		/// Only these four are required; the 33/90000 and internal accounts may be null.
		/// </summary>
		private bool Validate(Configuration configuration) {

			if (configuration.IsNull()) {
				return false;
			}

			return configuration.AccountCreditorGarrivia.IsNotNull() && configuration.AccountTypeDebitorsGarrivia.IsNotNull() && 
				configuration.AccountImportToBeClearedUp.IsNotNull() && configuration.DocumentType.IsNotNull();

		}

	}

}
