/*
 * Turns an exported XML template of account types, classes, accounts and rules into new objects
 * and new data versions for a mandatory client, reusing the client's existing entries whenever
 * their numbers match. Parse streams the document element by element and keeps the last account
 * type and account class as context, so each account_class belongs to the type read before it and
 * each new account to the class read before it. Accounts are stored under their id attribute in a
 * map that later account_rule elements look up, so accounts must appear before the rules that
 * reference them. Results collect in private lists exposed through the Get methods, Count and
 * ParsedNewObjects. Ambiguous numbers abort with XmlException, rule problems go to Errors, and
 * unresolved references are only written to Trace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using BellaZo.Base.Lib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Used to parse the combined XML file to import into the database.
	/// </summary>
	/// <remarks>The combine XML file contains the export of all entities, except acquisitional transactions.</remarks>
	public sealed class MandatoryClientXmlTemplateParser : TemplateParser
	{
		/// <summary>
		/// Arguments are the duplicated number and the owning account type or client; these are
		/// thrown as XmlException when more than one existing entry already carries the number.
		/// </summary>
		private const string _ERR_AMBIGIOUS_ACCOUNT_CLASS_NUMBER
			= "Die Kontenklasse mit der Nummer {0} ist in der Kontenart {1} bereits vergeben, aber nicht eindeutig.";

		private const string _ERR_AMBIGIOUS_ACCOUNT_NUMBER
			= "Das Konto mit der Nummer {0} ist in der Kontenart {1} bereits vergeben, aber nicht eindeutig.";

		private const string _ERR_AMBIGIOUS_ACCOUNT_TYPE_NUMBER
			= "Die Kontenart mit der Nummer {0} ist im Mandanten {1} bereits vergeben, aber nicht eindeutig.";

		/// <summary>
		/// Raised when rule_account_type names a main account type found neither in the client nor
		/// among the type data parsed earlier in this document.
		/// </summary>
		private const string _ERR_MISSING_RULE_ACCOUNT_TYPE
			= "Die Nebenkontenart mit der Nummer {0} verwendet eine Hauptkontenart mit Nummer {1}, " +
			  "welche im Mandanten {2} nicht existiert.";

		/// <summary>
		/// Trace-only messages that never reach Errors; {0} is the reader's line number.
		/// </summary>
		private const string _MSG_ACCOUNT_NOT_FOUND
			= "Zeile {0}: Konto nicht gefunden - Kontonummer {1}, Kontenartennummer {2}";
		private const string _MSG_IGNORED_RULE
			= "Zeile {0}: Regel ignoriert";

		/// <summary>
		/// Kept so that lookups of existing types and creation of new ones go to the same client.
		/// </summary>
		private readonly IMandatoryClient _mandatoryClient;

		/// <summary>
		/// These lists receive only newly created objects and new data versions; existing objects
		/// that are reused without changes are not added.
		/// </summary>
		private readonly List<AccountClassData> _accountClassDatas = new List<AccountClassData>();
		private readonly List<AccountClass> _accountClasses = new List<AccountClass>();
		private readonly List<AccountData> _accountDatas = new List<AccountData>();
		private readonly List<AccountTypeData> _accountTypeDatas = new List<AccountTypeData>();
		private readonly List<AccountTypeRule> _accountTypeRules = new List<AccountTypeRule>();
		private readonly List<IAccountType> _accountTypes = new List<IAccountType>();
		private readonly List<IAccount> _accounts = new List<IAccount>();
		/// <summary>
		/// Holds one line per rule that could not be imported, returned by Errors.
		/// </summary>
		private readonly StringBuilder _errors = new StringBuilder();
		private readonly List<Rule> _rules = new List<Rule>();

		/// <summary>
		/// Initialisiert die Objekt.
		/// </summary>
		/// <param name="mandatoryClient">Der Mandant, die geparsten Daten werden diesem zum Import angeboten.</param>
		public MandatoryClientXmlTemplateParser(IMandatoryClient mandatoryClient)
			: base(mandatoryClient)
		{
			_mandatoryClient = mandatoryClient;
		}

		/// <summary>
		/// Gibt die Anzahl der geparsten Elemente zurück.
		/// </summary>
		/// <returns>Die Anzahl der geparsten Elemente.</returns>
		public int Count
		{
			get
			{
				// Sums every list, including the account type rules, so one new main type with
				// open items adds two types and one rule to the count.
				return _accountTypes.Count + _accountTypeDatas.Count + _accountTypeRules.Count + _accountClasses.Count
					+ _accountClassDatas.Count + _accounts.Count + _accountDatas.Count + _rules.Count;
			}
		}

		/// <summary>
		/// Gibt die Fehler als durch Zeilenumbrüche getrenntes End-Of-Line-Zeichen-ferien String zurück.
		/// Dieses kann z.B. im UI zurück angezeigt werden.
		/// </summary>
		/// <returns>Der Fehler als eine Zeichenfolge.</returns>
		public string Errors
		{
			get { return _errors.ToString(); }
		}

		/// <summary>
		/// Gibt an, ob neue Objekte geparsen wurden.
		/// </summary>
		/// <returns>True, wenn mindestens ein neues Objekt geparst wurde, ansonsten false.</returns>
		public bool ParsedNewObjects
		{
			get
			{
				// The account type rules are not checked because each one is created together with
				// a new open-item type, which _accountTypes already covers.
				return _accountTypes.Any() || _accountTypeDatas.Any() ||
					_accountClasses.Any() || _accountClassDatas.Any() ||
					_accounts.Any() || _accountDatas.Any() ||
					_rules.Any();
			}
		}

		/// <summary>
		/// Führt das eigentliche Parsen des Templates durch.
		/// </summary>
		/// <param name="template">Enthält das bindungslose Vorlagen-Dokument.</param>
		public override void Parse(XDocument template)
		{
			// Round-trips through text so both overloads share the XmlTextReader-based parsing
			// below.
			var doc = new XmlDocument();
			doc.LoadXml(template.ToString());
			Parse(doc);
		}

		/// <summary>
		/// Gibt die geparsten Kontenklassen-Datensätze zurück.
		/// </summary>
		/// <returns>Die geparsten Kontenklassen-Datensätze.</returns>
		public IEnumerable<AccountClassData> GetAccountClassDatas()
		{
			return _accountClassDatas.AsEnumerable();
		}

		/// <summary>
		/// Gibt die geparsten Kontenklassen zurück.
		/// </summary>
		/// <returns>Die geparsten Kontenklassen.</returns>
		public IEnumerable<AccountClass> GetAccountClasses()
		{
			return _accountClasses.AsEnumerable();
		}

		/// <summary>
		/// Gibt die geparsten Kontodaten-Datensätze zurück.
		/// </summary>
		/// <returns>Die geparsten Kontodaten-Datensätze.</returns>
		public IEnumerable<AccountData> GetAccountDatas()
		{
			return _accountDatas.AsEnumerable();
		}

		/// <summary>
		/// Gibt die geparsten Konten vom Typ <typeparamref name="T"/> zurück.
		/// </summary>
		/// <typeparam name="T">Enthält den geforderten Konten-Typ.</typeparam>
		/// <returns>Die geparsten Konten vom Typ <typeparamref name="T"/>.</returns>
		public IEnumerable<T> GetAccounts<T>()
			where T : IAccount
		{
			return GetAccounts().OfType<T>();
		}

		/// <summary>
		/// Gibt alle geparsten Konten zurück.
		/// </summary>
		/// <returns>Alle geparsten Konten.</returns>
		public IEnumerable<IAccount> GetAccounts()
		{
			return _accounts.AsEnumerable();
		}

		/// <summary>
		/// Gibt die geparsten Kontenarten-Datensätze zurück.
		/// </summary>
		/// <returns>Die geparsten Kontenarten-Datensätze.</returns>
		public IEnumerable<AccountTypeData> GetAccountTypeDatas()
		{
			return _accountTypeDatas.AsEnumerable();
		}

		/// <summary>
		/// Gibt die geparsten Kontenartenregeln zurück.
		/// </summary>
		/// <returns>Die geparsten Kontenartenregeln.</returns>
		public IEnumerable<AccountTypeRule> GetAccountTypeRules()
		{
			return _accountTypeRules;
		}

		/// <summary>
		/// Gibt die geparsten Kontenarten vom Typ <typeparamref name="T"/> zurück.
		/// </summary>
		/// <typeparam name="T">Enthält den geforderten Konten-Typ.</typeparam>
		/// <returns>Die geparsten Kontenarten vom Typ <typeparamref name="T"/>.</returns>
		public IEnumerable<T> GetAccountTypes<T>()
			where T : IAccountType
		{
			return _accountTypes.OfType<T>();
		}

		/// <summary>
		/// Gibt die geparsten Regeln zurück.
		/// </summary>
		/// <returns>Die geparsten Regeln.</returns>
		public IEnumerable<Rule> GetRules()
		{
			return _rules.AsEnumerable();
		}

		/// <summary>
		/// Parst ein XmlDocument-Objekt in die dazu entsprechenden Buchhaltungs-Objekten.
		/// </summary>
		/// <exception cref="XmlException">Wenn doc eine falsche Struktur hat.</exception>
		public void Parse(XmlDocument doc)
		{
			// Re-reading the document as text lets the streaming reader report line numbers for
			// the messages; with XmlResolver set to null no external resources are resolved.
			var txtReader = new XmlTextReader(new StringReader(doc.OuterXml));
			txtReader.XmlResolver = null;

			// Maps the id of every account read so far to its account; ids must be unique, since a
			// repeated id makes Dictionary.Add throw.
			var mappedAccounts = new Dictionary<string, IAccount>();
			var accountType = default(IAccountType);
			var accountClass = default(AccountClass);

			while(txtReader.Read())
			{
				if (txtReader.NodeType == XmlNodeType.Element)
				{
					if (txtReader.Name == "account_type")
					{
						// An internal type without a resolvable rule type yields null here, so the
						// following classes and new accounts are skipped until the next
						// account_type.
						accountType = LoadAccountType(txtReader, accountType);
					}
					else if (txtReader.Name == "account_class" && accountType != default(IAccountType))
					{
						// Classes are attached to the most recent account type; a class before any
						// type is skipped.
						accountClass = LoadAccountClass(txtReader, accountType);
					}
					else if (txtReader.Name == "account" && txtReader.GetAttribute("account_type_number") == null && accountType != default(IAccountType))
					{
						// Konto
						LoadNewAccount(txtReader, accountClass, mappedAccounts, _accountDatas);
					}
					else if (txtReader.Name == "account" && txtReader.GetAttribute("account_type_number") != null)
					{
						// Referenz
						LoadExistingAccount(txtReader, mappedAccounts, _mandatoryClient.GetAvailableAccountTypes());
					}
					else if (txtReader.Name == "account_rule")
					{
						// Rules resolve their accounts through mappedAccounts, so only accounts
						// read earlier in the document can be linked.
						LoadNewRule(txtReader, mappedAccounts, _rules);
					}
				}
			}
		}

		/// <summary>
		/// Double-degree classes get main accounts, split ones with the same percent for both split
		/// parameters; every other degree gets an internal account.
		/// </summary>
		private static IAccount CreateAccount(AccountClass accountClass, bool split, decimal percent)
		{
			if (accountClass.Degree == AccountDegree.Double)
			{
				return split
					? MainAccount.CreateSplitAccount(accountClass, percent, percent)
					: new MainAccount(accountClass);
			}
			return new InternalAccount(accountClass);
		}

		/// <summary>
		/// Searches only type data parsed earlier in this run, so a rule type defined later in the
		/// document is not found; data whose type is not a main type is ignored.
		/// </summary>
		private static IMainAccountType FirstMatchingMainAccountType(string accountTypeNumber, IEnumerable<AccountTypeData> newAccountTypeDatas)
		{
			return newAccountTypeDatas
				.Where(d => d.Number == accountTypeNumber).Select(d => (IAccountType)d.AccountType)
				.OfType<IMainAccountType>().FirstOrDefault();
		}

		/// <summary>
		/// A missing attribute becomes an empty string, so comparisons with existing names and
		/// descriptions never see null.
		/// </summary>
		private static string GetAttribute(XmlTextReader xml, string attribute)
		{
			return xml.GetAttribute(attribute) ?? string.Empty;
		}

		/// <summary>
		/// Open-item accounts keep their terms start; any other account gets today's date.
		/// </summary>
		private static DateTime GetTermsStart(IAccount account)
		{
			return (account as IOpenItemAccount)?.TermsStart ?? DateTime.Today;
		}

		private AccountClass LoadAccountClass(XmlTextReader xml, IAccountType accountType)
		{
			var number = GetAttribute(xml, "number");
			AccountClass accountClass;

			{
				var name = GetAttribute(xml, "name");
				var description = GetAttribute(xml, "description");

				// Matching is by number within the current type: two or more matches abort the
				// parse, exactly one is reused.
				var collidingClass = accountType.GetAvailableAccountClasses().Where(c => c.Number == number).ToList();
				if (collidingClass.Count > 1)
				{
					throw new XmlException(string.Format(_ERR_AMBIGIOUS_ACCOUNT_CLASS_NUMBER, number, accountType));
				}
				if (collidingClass.Count == 1)
				{
					accountClass = collidingClass[0];
				}
				else
				{
					accountClass = new AccountClass(accountType);
					_accountClasses.Add(accountClass);
				}

				// A new version is written only when name or description differ; the number is not
				// compared because a reused class already matched on it.
				if (accountClass.Name != name || accountClass.Description != description)
				{
					var accountClassData = new AccountClassData(accountClass, number, name, description);
					((VersionedDataObject<AccountClassData>)accountClassData.AccountClass).Add(accountClassData);
					_accountClassDatas.Add(accountClassData);
				}

				return accountClass;
			}
		}

		private IAccountType LoadAccountType(XmlTextReader xml, IAccountType accountType)
		{
			var number = GetAttribute(xml, "number");

			{
				var name = GetAttribute(xml, "name");
				var description = GetAttribute(xml, "description");
				// Only the literal true, in any casing, enables open items; a missing or other
				// value means false.
				var useOpenItems = "True".Equals(xml.GetAttribute("openitem"), StringComparison.InvariantCultureIgnoreCase);
				var ruleAccountTypeNumber = GetAttribute(xml, "rule_account_type");

				var ruleAccountType = default(IMainAccountType);

				if (!string.IsNullOrEmpty(ruleAccountTypeNumber))
				{
					// Existing client types take precedence; the fallback looks at main types
					// parsed earlier in the document.
					ruleAccountType = _mandatoryClient.GetAvailableMainAccountTypeByNumber(ruleAccountTypeNumber)
						?? FirstMatchingMainAccountType(ruleAccountTypeNumber, _accountTypeDatas);

					if (ruleAccountType == null)
						throw new XmlException(string.Format(_ERR_MISSING_RULE_ACCOUNT_TYPE, number, ruleAccountTypeNumber, _mandatoryClient));
				}

				// Same collision rule as for classes, but matched by number across all types the
				// client has available.
				var collidingType = _mandatoryClient.GetAvailableAccountTypes().Where(t => t.Number == number).ToList();
				if (collidingType.Count > 1)
				{
					throw new XmlException(string.Format(_ERR_AMBIGIOUS_ACCOUNT_TYPE_NUMBER, number, _mandatoryClient));
				}
				if (collidingType.Count == 1)
				{
					accountType = collidingType[0];
				}
				else
				{
					// Only new types depend on degree: double yields a main type, internal needs
					// the resolved rule type.
					switch (xml.GetAttribute("degree"))
					{
						case "double":
							accountType = _mandatoryClient.CreateMainAccountType(false);
							break;

						case "internal":
							accountType = ruleAccountType != null
								? _mandatoryClient.CreateInternalAccountType(ruleAccountType, false)
								: null;
							break;
					}

					if (accountType != null)
					{
						_accountTypes.Add(accountType);
					}

					// A new main type with open items gets a companion open-item type, linked by
					// an AccountTypeRule and registered with the client at once.
					if (useOpenItems && accountType is IMainAccountType)
					{
						var mainAccountType = (IMainAccountType)accountType;
						var openItemAccountType = mainAccountType.MandatoryClient.CreateOpenItemAccountType(mainAccountType);
						_accountTypes.Add(openItemAccountType);

						var rule = new AccountTypeRule(mainAccountType, openItemAccountType);
						_accountTypeRules.Add(rule);
						_mandatoryClient.Add(openItemAccountType);
					}
				}

				if (accountType == null)
				{
					return null;
				}

				// For example, an existing type with the same name and description that does not
				// use open items, read with openitem="True", still gets a new data version here.
				if (accountType.Name != name || accountType.Description != description || UseOpenItems(accountType) != useOpenItems)
				{
					// Double data is attached to the type right away, whereas internal and
					// open-item data are only collected in the list.
					switch (accountType.ToAccountDegree())
					{
						case AccountDegree.Double:
							var accountTypeData = new AccountTypeData(accountType, number, name, description, true);
							accountTypeData.AccountType.Add(accountTypeData);
							_accountTypeDatas.Add(accountTypeData);
							break;

						case AccountDegree.Internal:
							_accountTypeDatas.Add(new InternalAccountTypeData(accountType, number, name, description, null, true));
							break;

						case AccountDegree.OpenItem:
							_accountTypeDatas.Add(new AccountTypeData(accountType, number, name, description, true));
							break;
					}
				}
				return accountType;
			}
		}

		private static void LoadExistingAccount(XmlTextReader xml, Dictionary<string, IAccount> mappedAccounts, IEnumerable<IAccountType> oldAccountTypes)
		{
			var id = xml.GetAttribute("id");
			var number = GetAttribute(xml, "number");
			var accountTypeNumber = GetAttribute(xml, "account_type_number");
			var account = default(IAccount);

			// The type must match exactly once by number; otherwise, or if the number is not found
			// in it, the reference stays unmapped and rules using it are skipped later.
			var collidingOldAccountTypes = oldAccountTypes.Available()
				.Where(t => t.Number == accountTypeNumber).ToList();

			if (collidingOldAccountTypes.Count==1)
				account= collidingOldAccountTypes[0].GetAvailableAccountByNumber(number);

			if (account != null)
			{
				mappedAccounts.Add(id, account);
			}
			else
			{
				Trace.WriteLine(string.Format(_MSG_ACCOUNT_NOT_FOUND, xml.LineNumber, number, accountTypeNumber));
			}
		}

		private void LoadNewAccount(XmlTextReader xml, AccountClass clss, Dictionary<string, IAccount> mappedAccounts, List<AccountData> newAccountDatas)
		{
			var id = xml.GetAttribute("id");

			var number = GetAttribute(xml, "number");

			var name = GetAttribute(xml, "name");
			var description = GetAttribute(xml, "description");

			// AccountCategory defaults to Asset when the attribute is absent.
			var category = (xml.GetAttribute("AccountCategory") ?? "Asset").Parse<AccountCategory>();

			var account = default(IAccount);
			// Duplicates are checked within the current class only; several abort the parse, a
			// single one is reused without reading percent or split.
			var sameNumberedAccounts = clss.GetAvailableAccounts().Where(a => a.Number == number).ToArray();
			if (sameNumberedAccounts.AreMultiple())
				throw new XmlException(string.Format(_ERR_AMBIGIOUS_ACCOUNT_NUMBER, number, clss));

			if (sameNumberedAccounts.IsSingle())
				account = sameNumberedAccounts.Single();
			else
			{
				// percent is parsed with the current culture and defaults to 0; it only matters
				// for split main accounts.
				var percent = xml.GetAttribute("percent") == null ? 0 : decimal.Parse(xml.GetAttribute("percent"));
				var split = "True".Equals(xml.GetAttribute("split"), StringComparison.InvariantCultureIgnoreCase);

				account = CreateAccount(clss, split, percent);
				_accounts.Add(account);
			}
			// Both reused and new accounts are registered under their id so later rules can link
			// them.
			mappedAccounts.Add(id, account);

			// A new data version is written when name, description or category differ, using the
			// terms start from GetTermsStart.
			if (account.Name != name || account.Description != description || account.Category != category)
			{
				var accountData = new AccountData(account, number, name, description, GetTermsStart(account), category, SubtotalCondition.Normal, false, true, true);
				account.Add(accountData);
				newAccountDatas.Add(accountData);
			}
		}

		private void LoadNewRule(XmlTextReader xml, Dictionary<string, IAccount> mappedAccounts, List<Rule> newRules)
		{
			var id1 = xml.GetAttribute("id_1");
			var id2 = xml.GetAttribute("id_2");

			// A missing id is reported in Errors, whereas ids that don't resolve to an account are
			// only traced below.
			if (id1 == null || id2 == null)
			{
				_errors.AppendLine(Resources.ImportRow + " " + xml.LineNumber + ": " + Resources.AccountingRule + ", " + string.Format(Resources.ReadingXmlAttributeFailure, "Id"));
				return;
			}

			var type = (xml.GetAttribute("type")).Parse<RuleType>();

			IAccount account1;
			IAccount account2;
			mappedAccounts.TryGetValue(id1, out account1);
			mappedAccounts.TryGetValue(id2, out account2);

			if (account1 != null && account2 != null)
			{
				// Existing rules are taken from account1 only and filtered by the same rule type.
				var prevRules = account1.GetAvailableRules().Where(r => r.Type == type);

				// Duplicates match on the ordered pair, so a rule from A to B does not block one
				// from B to A; duplicates from the client or from earlier in the file are traced
				// and skipped.
				if (newRules.Where(r => r.Type == type).Union(prevRules).Any(r => r.Account1 == account1 && r.Account2 == account2))
				{
					Trace.WriteLine(string.Format(_MSG_IGNORED_RULE, xml.LineNumber));
					return;
				}

				string errorMessage;
				// Rule.IsWellFormed decides whether the pair is allowed for this type; its message
				// becomes one line in Errors.
				if (Rule.IsWellFormed(type, account1, account2, out errorMessage))
				{
					newRules.Add(new Rule(type, account1, account2));
				}
				else
				{
					_errors.AppendLine(Resources.ImportRow + " " + xml.LineNumber + ": " + errorMessage);
				}
			}
			else
			{
				Trace.WriteLine(string.Format(_MSG_IGNORED_RULE, xml.LineNumber));
			}
		}

		/// <summary>
		/// Only main account types carry an open-item flag; every other type counts as not using
		/// open items.
		/// </summary>
		private static bool UseOpenItems(IAccountType type)
		{
			return type is IMainAccountType && ((IMainAccountType)type).OpenItem;
		}
	}
}
