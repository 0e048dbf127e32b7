using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Bietet Funktionen zur Generierung einer Belegnummer (esp. einer fortlaufenden Nummer) oder zur Generierung 
	/// des Fortlaufend-Nummer-Musters.
	/// </summary>
	public static class DocumentNumberBuilder
	{
		/// <summary>
		/// Enthält das (Such-)Muster für RegEx für die datumsabhängigen Platzhalter.
		/// </summary>
		private const string _REPLACE_PATTERN_DATE_DEPENDENT = @"(?<DAY1>\{D\})|(?<DAY2>\{DD\})|(?<MONTH1>\{M\})|(?<MONTH2>\{MM\})|(?<YEAR4>\{YYYY\})|(?<YEAR2>\{YY\})";

		/// <summary>
		/// Enthält das (Such-)Muster für RegEx für die buchungsabhängigen Platzhalter.
		/// </summary>
		private const string _REPLACE_PATTERN_BOOKING_DEPENDENT = @"\{(?<JOURNAL>J+)\}|\{(?<NUMBER>N+)(?<OFFSET>[+-][0-9]+)?\}";

		/// <summary>
		/// Enthält das (Such-)Muster für RegEx, zur Ersetzung der Platzhalter der Fortlaufend-Nummer-Syntax.
		/// </summary>
		private const string _REPLACE_PATTERN = @"(?<DAY1>\{D\})|(?<DAY2>\{DD\})|(?<MONTH1>\{M\})|(?<MONTH2>\{MM\})|(?<YEAR4>\{YYYY\})|(?<YEAR2>\{YY\})|\{(?<JOURNAL>J+)\}|\{(?<NUMBER>N+)(?<OFFSET>[+-][0-9]+)?\}|\{(?<ACCOUNT_NAME>.*?)\.(?<LENGTH>#+)\}|(?<ALLOWED>[^\{\}])";

		/// <summary>
		/// Enthält das (Such-)Muster für RegEx, zur Validierung der Fortlaufend-Nummer-Syntax.
		/// </summary>
		private const string _VALIDATION_PATTERN = @"^((?<DAY1>\{D\})|(?<DAY2>\{DD\})|(?<MONTH1>\{M\})|(?<MONTH2>\{MM\})|(?<YEAR4>\{YYYY\})|(?<YEAR2>\{YY\})|\{(?<JOURNAL>J+)\}|\{(?<NUMBER>N+)(?<OFFSET>[+-][0-9]+)?\}|\{(?<ACCOUNT_NAME>.*)\.(?<LENGTH>#+)\}|(?<ALLOWED>[^\{\}]))+$";

		/// <summary>
		/// Creates a new document number for the specified <paramref name="accountingCircle"/> using the
		/// <paramref name="accountingCircle"/>'s document type.
		/// </summary>
		/// <remarks>Callers of this method need to ensure that the <paramref name="accountingCircle"/> will be changed before calling SaveChanges().</remarks>
		/// <returns>The generated document number.</returns>
		/// <exception cref="ArgumentNullException">
		/// <para>If <paramref name="accountingCircle"/> is null.</para>
		/// </exception>
		public static string GetGeneratedDocumentNumber(AccountingCircle accountingCircle)
		{
			// The counter is passed as null, so any {N...} placeholder renders as question marks.
			Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");
			return GetGeneratedDocumentNumber(accountingCircle, null);
		}

		/// <summary>
		/// Creates a document number for the specified document <paramref name="pattern"/> and
		/// <paramref name="documentDate"/>.
		/// </summary>
		/// <param name="pattern">The pattern the document number should comply with.</param>
		/// <param name="documentDate">The document date to use for pattern evaluation.</param>
		/// <returns>The generated document number.</returns>
		/// <exception cref="ArgumentNullException">
		/// <para>If <paramref name="pattern"/> is null.</para>
		/// </exception>
		/// <exception cref="FormatException">If <paramref name="pattern"/> is not valid.</exception>
		public static string GetGeneratedDocumentNumber(string pattern, DateTime documentDate, IEnumerable<IAccount> accounts)
		{
			// Counter and journal are both null here, so booking-dependent placeholders come out
			// as question marks.
			return GetGeneratedDocumentNumber(pattern, documentDate, accounts, null, null);
		}

		/// <summary>
		/// Gibt einen Wert zurück, der angibt, ob <paramref name="pattern"/> eine Buchungsabhängige Reihenfolge
		/// (Buchung muss bereits stattgefunden haben) beschreibt.
		/// </summary>
		/// <param name="pattern">Das Pattern.</param>
		/// <returns>True, wenn das Pattern eine Buchungsabhängige Reihenfolge beschreibt, ansonsten false.</returns>
		/// <exception cref="ArgumentNullException">
		/// <para>If <paramref name="pattern"/> is null.</para>
		/// </exception>
		/// <exception cref="FormatException">If <paramref name="pattern"/> is not valid.</exception>
		public static bool IsBookingDependent(string pattern)
		{
			if (!IsValidPattern(pattern))
				throw new FormatException("Das Pattern ist ungültig.");
			// Only journal and number placeholders count as booking-dependent, since their values
			// exist only once a booking has a journal and counter.
			return Regex.IsMatch(pattern, _REPLACE_PATTERN_BOOKING_DEPENDENT);
		}

		/// <summary>
		/// Determines whether <paramref name="pattern"/> is a valid.
		/// </summary>
		/// <param name="pattern">The pattern.</param>
		/// <returns><c>true</c> if <paramref name="pattern"/> is valid; otherwise, <c>false</c>.</returns>
		public static bool IsValidPattern(string pattern)
		{
			Condition.ArgumentIsNotNull(pattern, "pattern");
			return Regex.IsMatch(pattern, _VALIDATION_PATTERN);
		}

		/// <summary>
		/// Aktualisiert die Belegnummer der übergebenen Buchung entsprechend dem generierten Wert.
		/// </summary>
		/// <param name="accountingCircle">Die zu aktualisierende Buchung.</param>
		/// <param name="counter">Der Zählerstand, auf den aktualisiert werden soll.</param>
		public static void UpdateDocumentNumber(AccountingCircle accountingCircle, int? counter)
		{
			// Wenn die Nummernvergabe nicht automatisch sein soll, nicht ändern
			if (!accountingCircle.DocumentType.AutoGeneration)
				return;

			// Generiere eine neue Nummer
			var documentNumber = GetGeneratedDocumentNumber(accountingCircle, counter);

			// Ist die Nummer gegenüber der alten geändert?
			if (accountingCircle.DocumentNumber != documentNumber)
			{
				// The new data record copies dates, text, memo and creator from the current state,
				// so only the document number changes. A new version is added only when the number
				// actually differs.
				var accountingCircleData = new AccountingCircleData(accountingCircle.AccountingDate, accountingCircle.DocumentDate, documentNumber, accountingCircle.Text, accountingCircle.Memo, ((UserCreatedObject)accountingCircle).UserCreation);
				accountingCircle.RemoveVolatileData();
				((VersionedDataObject<AccountingCircleData>)accountingCircle).Add(accountingCircleData);
			}
		}

		// Generiert den "Treffer" des Regex
		private static string Evaluate(Match match, DateTime documentDate, IEnumerable<IAccount> accounts, int? number, int? journal)
		{
			if (match.Groups["DAY1"].Success) return documentDate.Day.ToString();

			if (match.Groups["DAY2"].Success) return documentDate.Day.ToString().PadLeft(2, '0');

			if (match.Groups["MONTH1"].Success) return documentDate.Month.ToString();

			if (match.Groups["MONTH2"].Success) return documentDate.Month.ToString().PadLeft(2, '0');

			// Only the last two digits of the year are kept and zero-padded, so 2009 gives "09".
			if (match.Groups["YEAR2"].Success) return (documentDate.Year % 100).ToString().PadLeft(2, '0');

			if (match.Groups["YEAR4"].Success) return documentDate.Year.ToString().PadLeft(4, '0');

			if (match.Groups["JOURNAL"].Success)
			{
				var length = match.Groups["JOURNAL"].Length;
				// Without a journal the placeholder becomes one '?' per J, so {JJJ} gives "???".
				// With journal 7 it gives "007".
				return journal == null ? new string('?', length) : journal.ToString().PadLeft(length, '0');
			}

			if (match.Groups["NUMBER"].Success)
			{
				var length = match.Groups["NUMBER"].Length;
				if (number == null)
					return new string('?', length);

				// The offset is applied before padding. For example, {NNNN-1} with counter 42
				// gives 41 and then "0041". int.Parse accepts the leading sign captured by OFFSET.
				if (match.Groups["OFFSET"].Success)
					number += int.Parse(match.Groups["OFFSET"].Value);
				// PadLeft never truncates, so a value wider than the placeholder is kept in full.
				// For example, 12345 under {NNN} stays "12345".
				return number.ToString().PadLeft(length, '0');
			}

			if (match.Groups["ACCOUNT_NAME"].Success)
			{
				var accountTypeNumber = match.Groups["ACCOUNT_NAME"].Value;
				// The text before the dot is compared with the account type number, and the first
				// matching account is used. For example, {1000.####} with account number "12"
				// gives "0012"; with no match it gives "????".
				var acct = accounts.FirstOrDefault(a => a.Type.Number == accountTypeNumber);
				var length = match.Groups["LENGTH"].Value.Length;
				return acct == null ? new string('?', length) : acct.Number.PadLeft(length, '0');
			}
			return match.ToString();
		}

		// Generates a new document number for the specified <paramref name="accountingCircle"/> using the
		// <paramref name="accountingCircle"/>'s document type.
		private static string GetGeneratedDocumentNumber(AccountingCircle accountingCircle, int? counter)
		{
			var pattern = accountingCircle.DocumentType.Pattern;
			var documentDate = accountingCircle.DocumentDate;
			// JournalMin supplies the value for {J...} placeholders.
			var journal = accountingCircle.JournalMin;
			var accounts = accountingCircle.GetAccounts();
			return GetGeneratedDocumentNumber(pattern, documentDate, accounts, counter, journal);
		}

		// Creates a document number for the specified document <paramref name="pattern"/> and
		// <paramref name="documentDate"/>.
		// Throws ArgumentNullException if <paramref name="pattern"/> is null.
		// Throws FormatException if <paramref name="pattern"/> is not valid.
		private static string GetGeneratedDocumentNumber(string pattern, DateTime documentDate, IEnumerable<IAccount> accounts, int? counter, int? journal)
		{
			// An invalid pattern throws here before any replacement, so Evaluate never sees
			// unrecognised braces.
			if (!IsValidPattern(pattern))
				throw new FormatException("Das Pattern ist ungültig.");

			// Each match of the replace pattern is rewritten by Evaluate. ALLOWED matches any
			// single character that is not a brace and is returned unchanged, so literal text
			// survives. Validation runs first, so every brace in the pattern belongs to a
			// recognised placeholder.
			return Regex.Replace(pattern
				, _REPLACE_PATTERN
				, match => Evaluate(match
					, documentDate
					, accounts
					, counter
					, journal
					)
				);
		}
	}
}
