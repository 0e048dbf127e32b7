/*
 * Imports bookings from the first sheet of an Excel file or from a semicolon-separated file, into
 * the accounting unit chosen in the settings control and accounts of a client chosen in a dialog.
 * The Execute handler reads the sheet, and ReadCircles groups its lines into balanced circles. For
 * each line, ParseLine resolves the account type and account in the client and writes any open
 * item number into a hashtable that the Execute handler shares. CreateOpenItems then attaches an
 * open item to each of those rows, and the transaction facade books all circles in one call.
 * Zero-based columns: 0 account type number, 1 account number, 2 amount, 3 date from, 4 text from,
 * 5 date till, 6 text, 7 open item number, 8 import flag, 9 opening balance flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using C1.C1Excel;
using BellaZo.Base.Lib;
using BellaZo.IO.Controls;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Plugins
{
	public sealed class PluginImportFileTabularBooking : TemplatePluginControl<ControlImportBookingSettings>, IPluginControlImportExport
	{
		public static readonly Char[] Delimiters = ";".ToCharArray();

		public PluginImportFileTabularBooking()
		{
			this.Group = "BellaZo";
			this.Caption = "Buchungen aus Tabelle importieren";
			this.Description = "Buchungen aus Tabellen (z.B. Excel oder kommagetrennte Textdateien) importieren";
		}

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[global::MelnoFen.Kernel.Attributes.Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

		public Boolean Available
		{
			get { return true; }
		}

		protected override void Prepare()
		{
			// The accounting unit list is taken once, when the control is prepared.
			this.BaseControl.AccountingUnits = new System.Collections.Generic.List<IAccountingUnit>(this.PluginModelFacade.GetAvailable<IAccountingUnit>());
			this.BaseControl.Ready = false;
			this.BaseControl.FileNameChanged += this.controlSettings_Changed;
			this.BaseControl.Cancel += this.controlSettings_Cancel;
			this.BaseControl.Execute += this.controlSettings_Execute;
			this.BaseControl.FileFilter = "Tabellen (*.csv; *.xls)|*.csv;*.xls";
		}

		protected override void UnPrepare()
		{
		}

		private void controlSettings_Cancel(Object sender, EventArgs e)
		{
			// Clearing the file name is the only effect of Cancel here.
			this.BaseControl.FileName = null;
		}

		private void controlSettings_Changed(Object sender, EventArgs e)
		{
			this.BaseControl.Ready = this.BaseControl.SelectedAccountingUnit != null
									 && this.BaseControl.FileName != null
									 && this.BaseControl.FileName.Trim().Length > 0
									 && new System.IO.FileInfo(this.BaseControl.FileName).Exists;
		}

		/// <summary>
		/// Imports the bookings of the file into the client that the user chooses and books them;
		/// a faulty line stops the import before anything is saved.
		/// </summary>
		private void controlSettings_Execute(Object sender, TypedEventArgs<FileInfo> e)
		{
			var mandatoryClient = this.SelectMandatoryClient();

			if (mandatoryClient == null)
			{
				return;
			}

			try
			{
				// ParseLine fills this table: each key is an AccountingRowAccount, and each value
				// is its trimmed open item number. CreateOpenItems reads it afterwards.
				var openItemNumbers = new Hashtable();
				var circles = this.ReadCircles(ReadSheet(e.Argument), mandatoryClient, openItemNumbers);
				// Open items are attached before Book, so the booked rows already carry them.
				this.CreateOpenItems(openItemNumbers);
				this.PluginTransactionDataFacade.Book(circles);
				// The count is of circles, not of lines.
				MessageBox.Show(circles.Count + " Buchungskreise wurden importiert.", "Import erfolgreich", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Import fehlgeschlagen...");
				Trace.WriteLine(ex);
			}
		}

		/// <summary>
		/// Reads a semicolon-separated file into a new sheet; "true" and "false" are taken as
		/// Booleans, as the columns 9 and 10 need them.
		/// </summary>
		private static XLSheet ParseCsv(FileInfo info)
		{
			var sheet = new C1XLBook().Sheets.Add();
			// Lines with any number of fields are accepted here; cells that are never set are
			// caught later by IsEmptyLine.
			var lines = File.ReadAllLines(info.FullName);

			for (var row = 0; row < lines.Length; row++)
			{
				var parts = lines[row].Split(Delimiters);

				for (var i = 0; i < parts.Length; i++)
				{
					Boolean value;
					// Boolean.TryParse ignores case and surrounding whitespace, so "TRUE" also
					// becomes a Boolean. Amounts and dates stay strings and are parsed later.
					sheet[row, i].Value = Boolean.TryParse(parts[i], out value) ? (Object) value : parts[i];
				}
			}

			return sheet;
		}

		/// <summary>
		/// One circle of one booking row from each run of lines whose amounts add up to zero, in
		/// the selected accounting unit; the row's amount is the sum of its debit amounts. Row 0
		/// is the header, the bookings end at the first empty line, ignorable lines are skipped.
		/// </summary>
		private List<AccountingCircle> ReadCircles(XLSheet sheet, IMandatoryClient mandatoryClient, IDictionary openItemNumbers)
		{
			var circles = new List<AccountingCircle>();
			AccountingCircle circle = null;
			AccountingCircleRow circleRow = null;
			// The balance is never reset, because a circle closes only when it is exactly zero.
			var balance = Decimal.Zero;
			// This remembers the sheet row index where the open circle began, for the error
			// message below.
			var first = 0;

			for (var row = 1; !IsEmptyLine(sheet, row); row++)
			{
				if (IsIgnorableLine(sheet, row))
				{
					continue;
				}

				if (circle == null)
				{
					circle = this.BeginCircle(sheet, row);
					// The circle row starts with zero amount and quantity and grows by the debit
					// amounts below.
					circleRow = new AccountingCircleRow(circle, Decimal.Zero, this.BaseControl.SelectedAccountingUnit, Decimal.Zero);
					circle.Add(circleRow);
					first = row;
				}

				circleRow.Add(ParseLine(sheet, row, mandatoryClient, openItemNumbers, circleRow));
				// Example: amounts 100, -60 and -40 give balances 100, 40 and 0. The circle closes
				// on the third line with Amount 100.
				var value = Decimal.Parse(sheet[row, 2].Value.ToString());
				balance += value;

				if (value > 0)
				{
					circleRow.Amount += value;
					circleRow.Quantity += value;
				}

				if (balance == 0)
				{
					circles.Add(circle);
					circle = null;
				}
			}

			// A circle still open after the last line means its amounts never summed to zero.
			if (circle != null)
			{
				throw new ArgumentException("Fehler ab Zeile " + first + "\nDie Buchungsbeträge gleichen sich nicht aus.");
			}

			return circles;
		}

		private static XLSheet ReadSheet(FileInfo info)
		{
			if (info.Extension.ToLower() == ".xlsx" || info.Extension.ToLower() == ".xls")
			{
				var book = new C1XLBook();
				book.Load(info.FullName, true);
				return book.Sheets[0];
			}

			return ParseCsv(info);
		}

		/// <summary>
		/// Asks for the client whose accounts the bookings name; null when the user cancels.
		/// </summary>
		private IMandatoryClient SelectMandatoryClient()
		{
			using (var dialog = new FormDialogSelectMandatoryClient())
			{
				dialog.Add(new List<IMandatoryClient>(this.PluginModelFacade.GetAvailable<IMandatoryClient>()).ToArray());

				return dialog.ShowDialog(this.BaseControl.FindForm()) == DialogResult.OK ? dialog.Selected : null;
			}
		}

		private AccountingCircle BeginCircle(XLSheet sheet, Int32 row)
		{
			// The first line of a circle supplies its dates and texts. DateTime.Parse uses the
			// current culture.
			DateTime dateFrom = DateTime.Parse(sheet[row, 3].Value.ToString());
			String textFrom = sheet[row, 4].Value.ToString();
			DateTime dateTill = DateTime.Parse(sheet[row, 5].Value.ToString());
			String textTill = sheet[row, 6].Value.ToString();
			// The remark names the current user's forename and today's date.
			String remark = "importiert von " + this.PluginAuth.Current.ForeName + " am " + DateTime.Now.ToShortDateString();
			var data = new AccountingCircleData(dateFrom, dateTill, textFrom, textTill, remark, this.PluginAuth.Current);
			// The circle uses the facade's default accounting unit and document type. The unit
			// chosen by the user goes on the circle row instead.
			var backUnit = this.PluginModelFacade.Default<IAccountingUnit>();
			var backDocumentType = this.PluginModelFacade.Default<IDocumentType>();
			var circle = new AccountingCircle(backUnit, null, backDocumentType, this.PluginAuth.Current);
			circle.Add(data);

			return circle;
		}

		private void CreateOpenItems(IDictionary openItemNumbers)
		{
			foreach (DictionaryEntry entry in openItemNumbers)
			{
				var row = (AccountingRowAccount) entry.Key;
				var number = (String) entry.Value;
				var account = (IMainAccount) row.Account;
				// An available open item with that number is reused. Otherwise a new one is
				// created, dated today and with empty texts.
				var openItem = account.GetAvailableOpenItemByNumber(number) ?? this.PluginServiceCreateOpenItem.CreateOpenItem(account, number, String.Empty, String.Empty, DateTime.Today);
				// The open item is added as a further entry on the same accounting row and side.
				row.AccountingRow.Add(new AccountingRowAccount(row.AccountingRow, openItem, row.Side));
			}
		}

		private static Boolean IsEmptyLine(XLSheet sheet, Int32 row)
		{
			// A row is empty if it lies past the sheet's end, if any of columns 0 to 9 has a null
			// cell, or if a checked column has a null value. Column 7's value may be missing.
			// Otherwise the row is empty only when every checked cell's trimmed text is blank.
			if (row >= sheet.Rows.Count)
			{
				return true;
			}

			var empty = true;

			for (var i = 0; i < 10; i++)
			{
				var cell = sheet[row, i];

				if (cell == null)
				{
					return true;
				}

				if (i == 7)
				{
					continue;
				}

				if (cell.Value == null)
				{
					return true;
				}

				empty &= cell.ToString().Trim().Length == 0;
			}

			return empty;
		}

		private static Boolean IsIgnorableLine(XLSheet sheet, Int32 row)
		{
			// Column 8 must hold a Boolean object, otherwise the cast throws. A false value makes
			// ReadCircles skip the line.
			return !(Boolean) sheet[row, 8].Value;
		}

		private static Boolean IsOpeningBalanceLine(XLSheet sheet, Int32 row)
		{
			return (Boolean) sheet[row, 9].Value;
		}

		private static AccountingRowAccount ParseLine(XLSheet sheet, Int32 row, IMandatoryClient mandatoryClient, IDictionary openItemNumbers, AccountingCircleRow accountingCircleRow)
		{
			if (IsEmptyLine(sheet, row))
			{
				return null;
			}

			IAccountType accountType;
			IAccount account;

			try
			{
				var accountTypeNumber = sheet[row, 0].Value.ToString();
				accountType = mandatoryClient.GetAvailableAccountTypeByNumber(accountTypeNumber);
			}
			catch (Exception ex)
			{
				// Error messages use the sheet row index as it stands, with 1-based column
				// numbers.
				throw new Exception("Fehler in Zeile " + row + ", Spalte 1", ex);
			}

			if (accountType == null)
			{
				throw new NullReferenceException("Fehler in Zeile " + row + ", Spalte 1" + "\nEs gibt keine Kontenart " + sheet[row, 0].Value + " im angegebenen Mandanten.");
			}

			// Only account types of double degree are accepted.
			if (accountType.ToAccountDegree() != AccountDegree.Double)
			{
				throw new ArgumentException("Fehler in Zeile " + row + ", Spalte 1" + "\nEs gibt keine Kontenart " + sheet[row, 0].Value + " in der Kontenstufe 3 im angegebenen Mandanten.");
			}

			try
			{
				var accountNumber = sheet[row, 1].Value.ToString();
				account = accountType.GetAvailableAccountByNumber(accountNumber);
			}
			catch (Exception ex)
			{
				throw new Exception("Fehler in Zeile " + row + ", Spalte 2", ex);
			}

			if (account == null)
			{
				throw new NullReferenceException("Fehler in Zeile " + row + ", Spalte 2" + "\nEs gibt kein Konto " + sheet[row, 1].Value + " in der Kontenart " + sheet[row, 0].Value + " im angegebenen Mandanten.");
			}

			String valueAsString = null;
			Decimal value;

			try
			{
				valueAsString = sheet[row, 2].Value.ToString();
				value = Decimal.Parse(valueAsString);

				// Example: 12.345 rounds to 12.35, which differs, so the FormatException is
				// wrapped below together with the text. An OverflowException from Decimal.Parse is
				// not caught and propagates unwrapped.
				if (Decimal.Round(value, 2) != value)
				{
					throw new FormatException("Es sind nur 2 Nachkommastellen erlaubt");
				}
			}
			catch (FormatException ex)
			{
				throw new Exception("Fehler in Zeile " + row + ", Spalte 3" + "\nDer Buchungsbetrag \"" + valueAsString + "\" ist falsch formatiert.", ex);
			}

			var text = sheet[row, 6].Value.ToString();
			// A positive amount books to Debit. Zero and negative amounts book to Credit.
			var side = value > 0 ? AccountingSide.Debit : AccountingSide.Credit;
			var openItemValue = sheet[row, 7].Value;
			String openItemNumber = null;

			if (openItemValue != null && openItemValue.ToString().Trim().Length > 0)
			{
				openItemNumber = openItemValue.ToString().Trim();
			}

			// The open item number and the account must agree. A number needs an account that uses
			// open items and may not be "0", and such an account needs a number.
			if (openItemNumber != null)
			{
				if (!UseOpenItems(account))
				{
					throw new ArgumentException("Fehler in Zeile " + row + ", Spalte 8" + "\nDas zu bebuchende Konto führt keine offenen Posten.");
				}

				if (openItemNumber.Equals("0"))
				{
					throw new FormatException("Fehler in Zeile " + row + ", Spalte 8" + "\nDiese Nummer ist für offene Posten nicht zulässig.");
				}
			}
			else if (UseOpenItems(account))
			{
				throw new ArgumentException("Fehler in Zeile " + row + ", Spalte 8" + "\nDas zu bebuchende Konto führt Offene Posten.");
			}

			var line = new AccountingRowAccount(accountingCircleRow, account, side) {Text = text};

			if (openItemNumber != null)
			{
				// Hashtable.Add throws on a duplicate key. Each line here is a new object.
				openItemNumbers.Add(line, openItemNumber);
			}

			return line;
		}

		private static Boolean UseOpenItems(IAccount account)
		{
			// The && stops before the cast, so an account not of double degree returns false
			// without being cast to IMainAccount.
			return account.Degree == AccountDegree.Double && ((IMainAccount) account).UseOpenItems;
		}
	}
}
