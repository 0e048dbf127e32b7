/*
 * Builds an invoice from an accounting circle by filling a StringDictionary of template fields and
 * passing it to an export plugin along with a template file the user picks. Handle admits a circle
 * only when exactly one of its main accounts uses open items and contacts exist for both that
 * account and the circle's mandatory client. CreateInvoice then runs fixed steps: the current user
 * and circle data first, then the sender, then the person's row, which splits the circle into the
 * person's side (payments) and the opposite side (postings). Postings feed the account, per-type
 * and summary fields, and payments feed the terms of payment. A listing of every field is added
 * last. Most helpers use StringDictionary.Add, which throws on a repeated key, so each key prefix
 * must be written only once per run.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.ZennoVel.CreateInvoice.Properties;
using BellaZo.ZennoVel.Lib;

namespace BellaZo.ZennoVel.CreateInvoice
{
	/// <summary>
	/// An Implementation of IplugInCreateInvoice.
	/// Provides an invoice creation from an AccountingCircle using Word.
	/// </summary>
	public sealed partial class PluginCreateInvoiceWithWord : TemplatePluginContextFunction<AccountingCircle>, IPluginCreateInvoiceWord
	{
		#region Properties

		/// <summary>
		/// Not assigned in this class; it must be set before CreateInvoice runs, which reads the
		/// current user from it.
		/// </summary>
		[Requirement]
		public IPluginAuth PluginAuth { get; set; }

		/// <summary>
		/// Resolves contacts for the recipient account and the mandatory client, both in Handle and
		/// while fields are filled.
		/// </summary>
		[Requirement]
		public IPluginContactFacade PluginContactFacade { get; set; }

		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		/// <summary>
		/// Receives the finished field dictionary and the chosen template file at the end of
		/// CreateInvoice.
		/// </summary>
		[Requirement]
		public IPluginOfficeExport PluginOfficeExport { get; set; }
		#endregion

		#region Konstruktoren

		/// <summary>
		/// Initializes a new instance of the <see cref="PluginCreateInvoiceWithWord" /> class.
		/// </summary>
		public PluginCreateInvoiceWithWord()
		{
			CaptionSingular = Resources.CaptionSingular;
			CaptionPlural = Resources.CaptionSingular;
			Image = Resources.Icon;
			Rank = "invoice-word";

			// Clearing the flag after Upgrade and keeping it in the settings means later instances
			// skip the upgrade.
			if (Settings.Default.UpgradeRequired)
			{
				Settings.Default.Upgrade();
				Settings.Default.UpgradeRequired = false;
			}
		}

		#endregion

		#region Überschriebene Methoden

		/// <summary>
		/// Runs this instance by a specified.
		/// </summary>
		/// <param name="accountingCircle">The specified accounting circle.</param>
		protected override void Call(AccountingCircle accountingCircle)
		{
			// CreateInvoice checks Handle again, so this path and direct public calls get the same
			// checks.
			CreateInvoice(accountingCircle);
		}

		/// <summary>
		/// Determines if the given <see cref="AccountingCircle" /> handled by this PlugIn.
		/// </summary>
		/// <param name="accountingCircle">The specified accounting circle.</param>
		/// <returns>
		///   <c>true</c> if the specified accounting circle handled by this PlugIn; otherwise, <c>false</c>
		/// </returns>
		protected override bool Handle(AccountingCircle accountingCircle)
		{
			#region Argumentprüfung

			if (accountingCircle == null)
			{
				throw new ArgumentNullException(nameof(accountingCircle));
			}

			#endregion

			// Counts main accounts on both sides together; zero or several open-item accounts both
			// reject the circle, because the recipient must be unique.
			List<IMainAccount> questionersMainAccounts = accountingCircle.GetMainAccounts().Where(a => a.UseOpenItems).ToList();
			if (questionersMainAccounts.Count > 1 || !questionersMainAccounts.Any())
			{
				return false;
			}

			IMainAccount questionersMainAccount = questionersMainAccounts.Single();

			Contact recipient = GetRecipient(questionersMainAccount);
			if (recipient == null)
			{
				return false;
			}

			// Both contacts must resolve; without them the sender and receiver name fields could
			// not be filled.
			Contact addressor = GetAddressor(questionersMainAccount.MandatoryClient);
			if (addressor == null)
			{
				return false;
			}
			return true;
		}

		#endregion

		#region Öffentliche Methoden

		/// <summary>
		/// Creates the invoice for the specified accounting circle.
		/// </summary>
		/// <param name="accountingCircle">The specified accounting circle.</param>
		public void CreateInvoice(AccountingCircle accountingCircle)
		{
			// Starts from an empty dictionary, so every key written by the helpers is new and Add
			// cannot collide with caller values.
			CreateInvoice(accountingCircle,new StringDictionary());
		}

		/// <summary>
		/// Creates the invoice for the specified accounting circle.
		/// </summary>
		/// <param name="accountingCircle">The accounting circle.</param>
		/// <param name="parameter">The parameter passed for document creation.</param>
		public void CreateInvoice(AccountingCircle accountingCircle, StringDictionary parameter)
		{
			#region Argumentprüfung

			if (accountingCircle == null)
			{
				throw new ArgumentNullException(nameof(accountingCircle));
			}

			// Public callers may skip Handle, so it runs here as well; an unsupported circle
			// raises ArgumentException rather than producing a partial document.
			if (!Handle(accountingCircle))
			{
				throw new ArgumentException("! Handle");
			}

			#endregion

			var fileDialog = new OpenFileDialog();
			// Preselects the last used template only when that file still exists; otherwise the
			// dialog opens without a file name.
			if (File.Exists(Settings.Default.TemplatePath))
			{
				fileDialog.FileName = Settings.Default.TemplatePath;
			}
			// Cancelling the dialog leaves the parameter dictionary untouched and exports nothing.
			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				SetEnvironmentParameter(parameter);

				SetAccountingCircleParameter(accountingCircle, parameter);

				SetSenderParameter(accountingCircle.MandatoryClient, parameter);

				// The person row fixes which side counts as payments: rows on its own side are
				// payments, rows on the opposite side are the invoiced postings.
				AccountingRowAccount person = GetPersonRowAccount(accountingCircle);
				AccountingSide personSide = person.Side;

				IEnumerable<AccountingRowAccount> payments = accountingCircle.GetAccountingRowAccounts(personSide);
				IEnumerable<AccountingRowAccount> accountings = accountingCircle.GetAccountingRowAccounts(personSide.Switch());

				SetReceiverParameter(person, parameter);

				// Only Double-degree postings make up the per-type lines and the summary, while
				// SetAccountParameters takes every posting account.
				SetAccountTypeParameter(accountings.Where(a => a.AccountDegree == AccountDegree.Double), parameter);

				SetAccountParameters(accountings, parameter);

				SetSummaryParameter(accountings.Where(a => a.AccountDegree == AccountDegree.Double), parameter);

				SetTermsOfPaymentParameter(payments.Where(a => a.AccountDegree == AccountDegree.OpenItem), parameter);
				// Must run after all other fields are set, because it lists every key present at
				// this moment.
				parameter.Add(Resources.ParamAllFields, FieldValueForAllFields(parameter));

				// The template path is saved only after all fields were built without an
				// exception, and before the export runs.
				Settings.Default.TemplatePath = fileDialog.FileName;
				Settings.Default.Save();

				PluginOfficeExport.Export(parameter, new FileInfo(fileDialog.FileName));
			}
		}

		bool IPluginCreateInvoiceWord.Handle(AccountingCircle accountingCircle)
		{
			return Handle(accountingCircle);
		}
		#endregion

		#region Private Methoden

		/// <summary>
		/// Starts with the prefix resource and appends one line per key in sorted order, for
		/// example keys a=1 and b=2 give the prefix, then "a\t1", then "b\t2". StringDictionary
		/// stores keys in lower case, so the listing shows them that way.
		/// </summary>
		private static string FieldValueForAllFields(StringDictionary parameter)
		{
			return parameter.Keys.Cast<string>().OrderBy(s => s).ToList().Aggregate(Resources.FieldPrefixAllFields,
				(current, field) => current + Environment.NewLine + field + "\t" + parameter[field]);
		}

		private Contact GetAddressor(IMandatoryClient mandatoryClient)
		{
			return PluginContactFacade.GetContact(mandatoryClient);
		}

		private Contact GetRecipient(IAccount account)
		{
			return PluginContactFacade.GetContact(account);
		}

		/// <summary>
		/// Both checks ask for a contact and test its PostAddress through GetIfNotNull on the
		/// lookup result.
		/// </summary>
		private bool HasMandatoryClientPostAddress(IMandatoryClient mandatoryClient)
		{
			return PluginContactFacade.GetContact(mandatoryClient).GetIfNotNull(c => c.PostAddress != null);
		}

		private bool HasRecipientPostAddress(IAccount account)
		{
			return PluginContactFacade.GetContact(account).GetIfNotNull(c => c.PostAddress != null);
		}

		/// <summary>
		/// Several addresses open a choice dialog and cancelling it yields null; one address is
		/// taken without asking; an empty list yields null.
		/// </summary>
		private static Address SelectAddress(List<Address> addresses)
		{
			Address selectedAddress = null;
			if (addresses.Count > 1)
			{
				var dialog = new FormDialogInvoice();
				foreach (Address address in addresses)
				{
					dialog.Add(address);
				}
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					selectedAddress = dialog.Selected;
				}
			}
			else if (addresses.Count == 1)
			{
				selectedAddress = addresses[0];
			}
			return selectedAddress;
		}

		private static void SetAccountingCircleParameter(AccountingCircle accountingCircle, StringDictionary parameter)
		{
			parameter.Add(Resources.ParamDateCreation, accountingCircle.TimeCreation.ToShortDateString());
			parameter.Add(Resources.ParamTimeCreation, accountingCircle.TimeCreation.ToShortTimeString());
			parameter.Add(Resources.ParamAccountingDate, accountingCircle.AccountingDate.ToShortDateString());
			parameter.Add(Resources.ParamAccountingYear, accountingCircle.AccountingDate.Year.ToString());
			parameter.Add(Resources.ParamDocumentDate, accountingCircle.DocumentDate.ToShortDateString());
			parameter.Add(Resources.ParamDocumentNumber, accountingCircle.DocumentNumber);
			parameter.Add(Resources.ParamAcccountingCircleText, accountingCircle.Text);
			parameter.Add(Resources.ParamMemo, accountingCircle.Memo);
		}

		/// <summary>
		/// Distinct keeps an account that appears in several rows from being appended to its type's
		/// fields more than once.
		/// </summary>
		private static void SetAccountParameters(IEnumerable<AccountingRowAccount> accountings, StringDictionary parameter)
		{
			foreach (IAccount account in accountings.Select(a => a.Account).Distinct())
			{
				SetAccountParameters(account, parameter);
			}
		}

		/// <summary>
		/// Keys are built from the account type number, so accounts sharing a type are joined with
		/// ", ". For example, two accounts of type 8 numbered 8400 and 8300 give "8400, 8300" under
		/// the type-8 number key.
		/// </summary>
		private static void SetAccountParameters(IAccount account, StringDictionary parameter)
		{
			string numberKey = Resources.ParamPrefixAccount + account.Type.Number + Resources.ParamSuffixNumber;
			string nameKey = Resources.ParamPrefixAccount + account.Type.Number + Resources.ParamSuffixName;
			string descriptionKey = Resources.ParamPrefixAccount + account.Type.Number + Resources.ParamSuffixDescription;

			// The indexer is used instead of Add, so a key already present is extended rather than
			// raising an exception.
			if (parameter.ContainsKey(numberKey))
			{
				parameter[numberKey] += ", " + account.Number;
				parameter[nameKey] += ", " + account.Name;
				parameter[descriptionKey] += ", " + account.Description;
			}
			else
			{
				parameter[numberKey] = account.Number;
				parameter[nameKey] = account.Name;
				parameter[descriptionKey] = account.Description;
			}
		}

		private static void SetAccountTypeParameter(IEnumerable<AccountingRowAccount> rowAccounts, StringDictionary parameter)
		{
			// Each account type gets a plain key and a details key; GroupBy makes sure Add runs
			// once per type.
			foreach (IGrouping<IAccountType, AccountingRowAccount> accountTypeGroup in rowAccounts.GroupBy(a => a.AccountType))
			{
				IAccountType accountType = accountTypeGroup.Key;
				string postKey = Resources.ParamPrefixAccountType + accountType.Number;
				string postDetailsKey = Resources.ParamPrefixAccountType + accountType.Number + Resources.ParamSuffixDetails;
				parameter.Add(postKey, string.Empty);
				parameter.Add(postDetailsKey, string.Empty);
				foreach (AccountingRowAccount rowAccount in accountTypeGroup)
				{
					// Both keys start empty and each row adds non-empty text, so testing the plain
					// key puts a newline between rows in both keys at once. Amounts are formatted
					// with "0.00" in the current culture, so 119.5 becomes "119.50".
					if (parameter[postKey].Length > 0)
					{
						parameter[postKey] += "\n";
						parameter[postDetailsKey] += "\n";
					}
					IAccount account = rowAccount.Account;
					parameter[postKey] += account.Number + "\t" + account.Name + "\t" + rowAccount.Amount.ToString("0.00") + " €";
					parameter[postDetailsKey] += account.Number + "\t" + account.Name + "\t" + rowAccount.Amount.ToString("0.00") + " €";
					string splits = "";
					foreach (AccountingRowAccount split in rowAccount.GetSiblings())
					{
						if (splits.Length > 0)
						{
							splits += ", ";
						}

						// Each sibling type gets its own key, the details key followed by the
						// sibling's type number, collecting this row's number, name, amount,
						// sibling account name and text.
						string siblingDetailsKey = postDetailsKey + split.AccountType.Number;
						if (!parameter.ContainsKey(siblingDetailsKey))
						{
							parameter.Add(siblingDetailsKey, string.Empty);
						}
						else
						{
							parameter[siblingDetailsKey] += "\n";
						}
						parameter[siblingDetailsKey] += account.Number + "\t" + account.Name;
						parameter[siblingDetailsKey] += "\t" + rowAccount.Amount.ToString("0.00") + " €";
						parameter[siblingDetailsKey] += "\n\t(" + split.Account.Name + ")";

						if (rowAccount.Text != null)
						{
							string text = "\n\t" + rowAccount.Text;
							parameter[siblingDetailsKey] += text;
						}

						splits += split.Account.Name;
					}
					// The details line lists all sibling account names in parentheses, for example
					// "(A, B)" for two siblings.
					if (splits.Length > 0)
					{
						parameter[postDetailsKey] += "\n\t(" + splits + ")";
					}
					if (rowAccount.Text != null)
					{
						string text = "\n\t" + rowAccount.Text;
						parameter[postKey] += text;
						parameter[postDetailsKey] += text;
					}
				}
			}
		}

		private static void SetAddressParameters(string prefix, StringDictionary parameter, List<Address> addresses)
		{
			// Suffixes count from "0" in list order, so three addresses give suffixes "0", "1" and
			// "2".
			int i = 0;
			foreach (Address address in addresses)
			{
				SetAddressParameters(prefix, i.ToString(), parameter, address);
				i++;
			}
		}

		/// <summary>
		/// The street number and every suffixed key go through Add, so calling this twice with the
		/// same prefix and suffix throws.
		/// </summary>
		private static void SetAddressParameters(string prefix, string suffix, StringDictionary parameter, Address address)
		{
			parameter.Add(prefix + Resources.ParamSuffixStreet + suffix, address.Street);
			parameter.Add(prefix + Resources.ParamSuffixStreetNumber + suffix, "");
			parameter.Add(prefix + Resources.ParamSuffixAddressAddOn + suffix, address.AddOn);
			parameter.Add(prefix + Resources.ParamSuffixPostalCode + suffix, address.ZipCode);
			parameter.Add(prefix + Resources.ParamSuffixCity + suffix, address.City);
			parameter.Add(prefix + Resources.ParamSuffixCountry + suffix, address.Country);
		}

		private static void SetDescribingParameters(string prefix, StringDictionary parameter, INumberNameDescriptionObject obj)
		{
			parameter.Add(prefix + Resources.ParamSuffixNumber, obj.Number);
			parameter.Add(prefix + Resources.ParamSuffixName, obj.Name);
			parameter.Add(prefix + Resources.ParamSuffixDescription, obj.Description);
		}

		private void SetEnvironmentParameter(StringDictionary parameter)
		{
			User user = PluginAuth.Current;
			parameter.Add(Resources.ParamUser, user.ToString());
			parameter.Add(Resources.ParamUserName, user.Name);
			parameter.Add(Resources.ParamUserLogin, user.Login);
			parameter.Add(Resources.ParamUserForeName, user.ForeName);
			parameter.Add(Resources.ParamUserSurName, user.SurName);
		}

		/// <summary>
		/// The name and last name keys both take person.Name.
		/// </summary>
		private static void SetNameParameters(string prefix, StringDictionary parameter, Contact person)
		{
			parameter.Add(prefix + Resources.ParamSuffixRecipient, person.AddressorLine);
			parameter.Add(prefix + Resources.ParamSuffixSalutation, person.SalutationLetter);
			parameter.Add(prefix + Resources.ParamSuffixName, person.Name);
			parameter.Add(prefix + Resources.ParamSuffixAcademicDegrees, person.AcademicDegree);
			parameter.Add(prefix + Resources.ParamSuffixDepartment, "");
			parameter.Add(prefix + Resources.ParamSuffixForenames, person.Forename);
			parameter.Add(prefix + Resources.ParamSuffixGender, person.Gender.ToString());
			parameter.Add(prefix + Resources.ParamSuffixLastName, person.Name);
			parameter.Add(prefix + Resources.ParamSuffixOfficeTitles, "");
			parameter.Add(prefix + Resources.ParamSuffixPosition, person.Job);
			parameter.Add(prefix + Resources.ParamSuffixTitle, person.Salutation);
		}

		/// <summary>
		/// Debit is tried first; credit is used only when the debit side does not have exactly one
		/// open-item main account.
		/// </summary>
		private static AccountingRowAccount GetPersonRowAccount(AccountingCircle accountingCircle)
		{
			return GetRowAccountForUniqueAccountUsingOpenItems(accountingCircle, AccountingSide.Debit)
				   ?? GetRowAccountForUniqueAccountUsingOpenItems(accountingCircle, AccountingSide.Credit);
		}

		private static AccountingRowAccount GetRowAccountForUniqueAccountUsingOpenItems(AccountingCircle accountingCircle, AccountingSide side)
		{
			IEnumerable<IMainAccount> sideMainAccounts = accountingCircle.GetMainAccounts(side);
			// Requires exactly one main account on this side, and it must use open items; anything
			// else returns null.
			if (sideMainAccounts.Count() == 1 && sideMainAccounts.Single().UseOpenItems)
			{
				IMainAccount person = sideMainAccounts.Single();
				// Of that account's rows, the one with the lowest journal number is taken; First
				// throws if the account has no rows on this side.
				return accountingCircle.GetAccountingRowAccounts(person, side).OrderBy(_Journal).First();
			}
			return null;
		}

		/// <summary>
		/// Casts each row to AccountingCircleRow, so it only works for rows of that type.
		/// </summary>
		private static readonly Func<AccountingRowAccount, int> _Journal = a => ((AccountingCircleRow)a.AccountingRow).Journal;

		private void SetReceiverParameter(AccountingRowAccount rowAccount, StringDictionary parameter)
		{
			// The journal comes from the row picked by GetPersonRowAccount, that is the person's
			// lowest journal number.
			string journal = ((AccountingCircleRow)rowAccount.AccountingRow).Journal.ToString();
			parameter.Add(Resources.ParamPrefixRecipient + Resources.ParamSuffixJournal, journal);

			SetDescribingParameters(Resources.ParamPrefixRecipient + Resources.ParamPrefixAccount, parameter, rowAccount.Account);

			Contact recipient = GetRecipient(rowAccount.Account);
			if (recipient != null)
			{
				SetNameParameters(Resources.ParamPrefixRecipient, parameter, recipient);
				List<Address> addresses = recipient.Addresses;
				// The chosen address is also written without a suffix, so a template can use one
				// default address while the indexed keys list them all.
				Address selectedAddress = SelectAddress(addresses);

				// With no address or a cancelled dialog, the unsuffixed address keys are absent
				// from the dictionary.
				if (selectedAddress != null)
				{
					SetAddressParameters(Resources.ParamPrefixRecipient, string.Empty, parameter, selectedAddress);
				}
				SetAddressParameters(Resources.ParamPrefixRecipient, parameter, addresses);
			}
		}

		private void SetSenderParameter(IMandatoryClient client, StringDictionary parameter)
		{
			SetDescribingParameters(Resources.ParamPrefixAddressor + Resources.ParamPrefixMandatoryClient, parameter, client);

			Contact addressor = GetAddressor(client);
			if (addressor != null)
			{
				SetNameParameters(Resources.ParamPrefixAddressor, parameter, addressor);
				// The sender gets only indexed address keys, with no dialog and no unsuffixed
				// default.
				SetAddressParameters(Resources.ParamPrefixAddressor, parameter, addressor.Addresses);
			}
		}

		private static void SetSummaryParameter(IEnumerable<AccountingRowAccount> rowAccounts, StringDictionary parameter)
		{
			parameter.Add(Resources.ParamSummary, string.Empty);

			Dictionary<IAccount, decimal> postSum = new Dictionary<IAccount, decimal>();
			Dictionary<IAccount, decimal> postSumCashDiscount = new Dictionary<IAccount, decimal>();
			foreach (AccountingRowAccount rowAccount in rowAccounts)
			{
				// Rows without a Split are left out of the per-account lines but still count in
				// the total written at the end.
				if (rowAccount.Split != null)
				{
					if (!postSum.ContainsKey(rowAccount.Split.Account))
					{
						postSum.Add(rowAccount.Split.Account, decimal.Zero);
						postSumCashDiscount.Add(rowAccount.Split.Account, decimal.Zero);
					}
					postSum[rowAccount.Split.Account] += rowAccount.Amount;
					postSumCashDiscount[rowAccount.Split.Account] += rowAccount.Split.Amount;
				}
			}

			foreach (IAccount account in postSum.Keys)
			{
				if (parameter[Resources.ParamSummary].Length > 0)
				{
					parameter[Resources.ParamSummary] += "\n";
				}
				// Each line holds the summed amount, the booking percent, the summed split amounts
				// and their total. Amounts 100 and 50 with split amounts 19 and 9.5 on one account
				// with a 19 percent rate give "\t\t150.00 €\t19%\t28.50 €\t178.50 €".
				parameter[Resources.ParamSummary] += "\t\t" + postSum[account].ToString("0.00") + " €" +
													 "\t" + GetPercentBook(account).ToString("0") + "%" +
													 "\t" + postSumCashDiscount[account].ToString("0.00") + " €" +
													 "\t" + (postSum[account] + postSumCashDiscount[account]).ToString("0.00") + " €";
			}

			parameter.Add(Resources.ParamSum, "\t" + rowAccounts.Aggregate(decimal.Zero, (a, d) => a + d.Amount).ToString("0.00") + " €");
		}

		private static decimal GetPercentBook(IAccount account)
		{
			// Only main accounts carry a rate; this cast assumes every such account is an
			// IMainAccount.
			return account.Degree == AccountDegree.Double ? ((IMainAccount)account).PercentBook : decimal.Zero;
		}

		private static void SetTermsOfPaymentParameter(IEnumerable<AccountingRowAccount> accountings, StringDictionary parameter)
		{
			// Every selected account is cast to IOpenItemAccount, so payment rows marked OpenItem
			// must carry such accounts.
			IEnumerable<IOpenItemAccount> openItems = accountings.Select(a => a.Account).Cast<IOpenItemAccount>().Distinct();
			// A single open-item account gets plain text; with none, both keys become empty
			// strings; with several, each line starts with the account number.
			if (openItems.Count() == 1)
			{
				IOpenItemAccount openItem = openItems.Single();
				parameter[Resources.ParamTermsOfPaymentDays] = ToDayString(openItem);
				parameter[Resources.ParamTermsOfPaymentDate] = ToDateString(openItem);
			}
			else
			{
				parameter.Add(Resources.ParamTermsOfPaymentDays, string.Empty);
				parameter.Add(Resources.ParamTermsOfPaymentDate, string.Empty);
				// The default ordering comparer is used on the accounts themselves, so the lines
				// appear in the order that comparer gives.
				foreach (IOpenItemAccount openItem in openItems.OrderBy(a => a))
				{
					if (parameter[Resources.ParamTermsOfPaymentDays].Length > 0)
					{
						parameter[Resources.ParamTermsOfPaymentDays] += "\n";
						parameter[Resources.ParamTermsOfPaymentDate] += "\n";
					}
					parameter[Resources.ParamTermsOfPaymentDays] += openItem.Number + " ";
					parameter[Resources.ParamTermsOfPaymentDate] += openItem.Number + " ";
					parameter[Resources.ParamTermsOfPaymentDays] += ToDayString(openItem);
					parameter[Resources.ParamTermsOfPaymentDate] += ToDateString(openItem);
				}
			}
		}

		private static string ToDateString(IOpenItemAccount openItem)
		{
			// Terms are ordered by days and joined with ",\n". With start S and terms of 10 days
			// at 2 and 30 days at 0, the result is S+10 in the deduction format with "2", then
			// S+30 in the plain format.
			IOrderedEnumerable<TermOfPayment> terms = openItem.GetAvailableTerms().OrderBy(t => t.Days);
			string result = string.Empty;
			if (terms.Any())
			{
				foreach (TermOfPayment term in terms)
				{
					if (result.Length > 0)
					{
						result += ",\n";
					}
					result += ToDateString(openItem, term);
				}
			}
			else
			{
				// With no terms, the due date is the start date itself, in the no-deduction
				// format.
				result = ToDateString(openItem, null);
			}
			return result;
		}

		private static string ToDateString(IOpenItemAccount openItem, TermOfPayment term)
		{
			DateTime value = openItem.TermsStart;
			if (term == null)
			{
				return string.Format(Resources.TermsOfPaymentWithoutDeductionDateFormat, value.ToShortDateString());
			}
			value = value.AddDays(term.Days);
			// The percent is rounded by the "0" format, so 2.5 may appear as "3" in the text.
			return term.Percent == 0 ? string.Format(Resources.TermsOfPaymentWithoutDeductionDateFormat, value.ToShortDateString()) : string.Format(Resources.TermsOfPaymentWithDeductionDateFormat, value.ToShortDateString(), term.Percent.ToString("0"));
		}

		private static string ToDayString(IOpenItemAccount openItem)
		{
			IOrderedEnumerable<TermOfPayment> terms = openItem.GetAvailableTerms().OrderBy(t => t.Days);
			string result = string.Empty;
			if (terms.Any())
			{
				foreach (TermOfPayment term in terms)
				{
					if (result.Length > 0)
					{
						result += ",\n";
					}
					result += ToDayString(term);
				}
			}
			else
			{
				// An account with no terms gets the resource text for immediate payment without
				// deduction instead of a day count.
				result = Resources.TermsOfPaymentWithOutDeductionImmediately;
			}
			return result;
		}

		private static string ToDayString(TermOfPayment term)
		{
			// A zero percent term lists only its days; otherwise the days and the rounded percent
			// go into the deduction format.
			return term.Percent == 0 ? string.Format(Resources.TermsOfPaymentWithoutDeductionDayFormat, term.Days) : string.Format(Resources.TermsOfPaymentWithDeductionDayFormat, term.Days, term.Percent.ToString("0"));
		}
		#endregion
	}
}
