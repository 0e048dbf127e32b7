/*
 * Builds an XML template of a chart of accounts at four scopes: a whole client, one account type,
 * one account class or one account. Each CreateTemplate overload creates a "template" root with
 * "account_system" and "account_rules" children, then walks type, class and account in that
 * nesting. Only undeleted entries whose degree passes IsUserManaged are kept, so open item
 * accounts are never written. The ToXmlElement overloads turn each entity into an element and
 * repeat the same filters, returning null when they fail. Rules are deduplicated in a local list,
 * and the narrower scopes also write short reference elements for partner accounts ahead of the
 * rules.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ExportTemplate
{
	/// <summary>
	/// Create a template xml document for account types and its accounts and rules.
	/// </summary>
	internal partial class TemplateProcessor
	{
		/// <summary>
		/// Sets the callback to retrieve information about the export progress.
		/// </summary>
		public delegate void Progress(int current, int max);

		/// <summary>
		/// Only Double (main) and Internal are exported. Any other degree is treated like OpenItem.
		/// </summary>
		static bool IsUserManaged(AccountDegree degree)
		{
			if (degree == AccountDegree.Double)
				return true;
			if (degree == AccountDegree.Internal)
				return true;
			if (degree == AccountDegree.OpenItem)
				return false; // open item accounts never to export!

			// Reached by every degree other than Double, Internal and OpenItem.
			return false;
		}

		/// <summary>
		/// Exports all account structures.
		/// </summary>
		/// <param name="client">The client.</param>
		/// <param name="progress">The callback for query progress.</param>
		/// <returns>The template document.</returns>
		public XmlDocument CreateTemplate(IMandatoryClient client, Progress progress)
		{
			// Holds the rules already written. List.Contains compares with the rule's Equals, so a
			// rule returned for several accounts is written once.
			List<Rule> rules = new List<Rule>();
			XmlDocument xml = new XmlDocument();

			XmlElement root = xml.CreateElement("template");
			xml.AppendChild(root);

			XmlElement elemtypes = xml.CreateElement("account_system");
			root.AppendChild(elemtypes);

			XmlElement elemrules = xml.CreateElement("account_rules");
			root.AppendChild(elemrules);

			// Sort uses the types' own comparison. The OrderBy below is stable, so this order only
			// decides ties of equal degree and number.
			var types = client.GetAvailableAccountTypes().ToList();
            types.Sort();
				
			int count = types.Count;
			int current = 0;
			// Types are grouped by the integer value of their degree, then ordered by Number
			// within each degree.
			foreach (var type in types.OrderBy(t => (int)t.ToAccountDegree()).ThenBy(t => t.Number))
			{
				// Progress is reported before the skip checks, so the last call is always (count, count)
				// when there is at least one type.
				if (progress != null) progress(++current, count);
				if (type.IsDeleted ||
				    type.IsUserManaged() == false) continue;

				XmlElement typeElement = ToXmlElement(xml, type);
				elemtypes.AppendChild(typeElement);

				foreach(var clss in type.GetAvailableAccountClasses().OrderByNumber())
				{
					if (clss.IsDeleted ||
						IsUserManaged(clss.Degree) == false) continue;

					XmlElement classElement = ToXmlElement(xml, clss);
					typeElement.AppendChild(classElement);

					foreach(var account in clss.GetAccounts().OrderByNumber())
					{
						// Open item accounts are skipped by degree here. Any other degree reaches
						// ToXmlElement, which also rejects anything that is not Double or
						// Internal.
						if (account.IsDeleted ||
							account.Degree == AccountDegree.OpenItem) continue;

						XmlElement accountElement = ToXmlElement(xml, account, false);
						classElement.AppendChild(accountElement);

						foreach(var rule in account.GetAvailableRules())
						{
							// A rule is left out when either partner is not Double or Internal.
							if (IsUserManaged(rule.Account1.Degree) == false ||
								IsUserManaged(rule.Account2.Degree) == false) continue;

							// In this overload a rule element is appended as soon as the rule is
							// first met, so rules appear in walk order and no partner reference
							// elements are written.
							if (rules.Contains(rule) == false)
							{
								rules.Add(rule);

								XmlElement ruleElement = ToXmlElement(xml, rule);
								elemrules.AppendChild(ruleElement);
							}
						}
					}
				}
			}

			return xml;
		}

		public XmlDocument CreateTemplate(IAccountType type, Progress progress)
		{
			List<Rule> rules = new List<Rule>();
			// Collects partner accounts of the gathered rules so they can be written as reference
			// elements in account_rules.
			List<IAccount> copies = new List<IAccount>();
			XmlDocument xml = new XmlDocument();

			XmlElement root = xml.CreateElement("template");
			xml.AppendChild(root);

			XmlElement elemtypes = xml.CreateElement("account_system");
			root.AppendChild(elemtypes);

			XmlElement elemrules = xml.CreateElement("account_rules");
			root.AppendChild(elemrules);

			// When the type fails this check, the document holds only the empty root sections and
			// progress is never called.
			if (type.IsDeleted == false &&
				type.IsUserManaged())
			{
				XmlElement typeElement = ToXmlElement(xml, type);
				elemtypes.AppendChild(typeElement);

				// Classes are walked in the order returned, not sorted by number. Progress counts
				// every class, including skipped ones.
				AccountClass[] classes = type.GetAvailableAccountClasses().ToArray();

				int count = classes.Length;
				int current = 0;

				foreach(var clss in classes)
				{
					if (progress != null) progress(++current, count);

					if (clss.IsDeleted ||
						IsUserManaged(clss.Degree) == false) continue;

					XmlElement classElement = ToXmlElement(xml, clss);
					typeElement.AppendChild(classElement);

					foreach(var account in clss.GetAccounts())
					{
						if (account.IsDeleted ||
							account.Degree == AccountDegree.OpenItem) continue;

						XmlElement accountElement = ToXmlElement(xml, account, false);
						classElement.AppendChild(accountElement);

						foreach(var rule in account.GetAvailableRules())
						{
							if (IsUserManaged(rule.Account1.Degree) == false ||
								IsUserManaged(rule.Account2.Degree) == false) continue;

							if (rules.Contains(rule) == false)
							{
								rules.Add(rule);

								// Both partners are queued, even when one of them is the current
								// account; the Remove after the rule loop takes that one back out.
								if (copies.Contains(rule.Account1) == false)
								{
									copies.Add(rule.Account1);
								}

								if (copies.Contains(rule.Account2) == false)
								{
									copies.Add(rule.Account2);
								}
							}
						}

						// Removing the account after its rules keeps an account written in full
						// from also getting a reference. For example, account 1000 with a rule to
						// 2000 leaves copies as [1000, 2000], and Remove turns it into [2000].
						copies.Remove(account);
					}
				}

				// References are appended before the rules, so in account_rules every reference
				// element comes before every account_rule.
				foreach(var copy in copies)
				{
					XmlElement referenceElement = ToXmlElement(xml, copy, true);
					elemrules.AppendChild(referenceElement);
				}

				foreach(var rule in rules)
				{
					XmlElement ruleElement = ToXmlElement(xml, rule);
					elemrules.AppendChild(ruleElement);
				}
			}

			return xml;
		}

        /// <summary>
        /// Takes no progress callback, so nothing is reported during this export.
        /// </summary>
        public XmlDocument CreateTemplate(AccountClass accountClass)
        {
            List<Rule> rules = new List<Rule>();
            List<IAccount> copies = new List<IAccount>();
            XmlDocument xml = new XmlDocument();

            XmlElement root = xml.CreateElement("template");
            xml.AppendChild(root);

            XmlElement elemtypes = xml.CreateElement("account_system");
            root.AppendChild(elemtypes);

            XmlElement elemrules = xml.CreateElement("account_rules");
            root.AppendChild(elemrules);

            var type = accountClass.Type;
            if (type.IsDeleted == false && type.IsUserManaged())
            {
                XmlElement typeElement = ToXmlElement(xml, type);
                elemtypes.AppendChild(typeElement);


                // If the class fails this check, the type element is still written but has no
                // children, and account_rules stays empty.
                if (accountClass.IsDeleted == false && IsUserManaged(accountClass.Degree))
                {
                    XmlElement classElement = ToXmlElement(xml, accountClass);
                    typeElement.AppendChild(classElement);

                    foreach (var account in accountClass.GetAccounts())
                    {
                        if (account.IsDeleted ||
                            account.Degree == AccountDegree.OpenItem) continue;

                        XmlElement accountElement = ToXmlElement(xml, account, false);
                        classElement.AppendChild(accountElement);

                        foreach (var rule in account.GetAvailableRules())
                        {
                            // Unlike the other overloads, partners are filtered by their account
                            // type here as well as by their degree.
                            if (rule.Account1.Type.IsUserManaged() == false ||
                                rule.Account2.Type.IsUserManaged() == false ||
                                IsUserManaged(rule.Account1.Degree) == false ||
                                IsUserManaged(rule.Account2.Degree) == false) continue;

                            if (rules.Contains(rule) == false)
                            {
                                rules.Add(rule);

                                if (copies.Contains(rule.Account1) == false)
                                {
                                    copies.Add(rule.Account1);
                                }

                                if (copies.Contains(rule.Account2) == false)
                                {
                                    copies.Add(rule.Account2);
                                }
                            }
                        }

                        // Same removal as in the type overload, applied after each account of the
                        // class.
                        copies.Remove(account);
                    }

                    foreach (var copy in copies)
                    {
                        XmlElement referenceElement = ToXmlElement(xml, copy, true);
                        elemrules.AppendChild(referenceElement);
                    }

                    foreach (var rule in rules)
                    {
                        XmlElement ruleElement = ToXmlElement(xml, rule);
                        elemrules.AppendChild(ruleElement);
                    }
                }
            }

            return xml;
        }

        /// <summary>
        /// Progress here counts the account's rules rather than types or classes.
        /// </summary>
        public XmlDocument CreateTemplate(IAccount account, Progress progress)
		{
			XmlDocument xml = new XmlDocument();

			List<Rule> rules = new List<Rule>();
			List<IAccount> copies = new List<IAccount>();

			XmlElement root = xml.CreateElement("template");
			xml.AppendChild(root);

			XmlElement elemtypes = xml.CreateElement("account_system");
			root.AppendChild(elemtypes);

			XmlElement elemrules = xml.CreateElement("account_rules");
			root.AppendChild(elemrules);

			var type = account.Type;
			if (type.IsDeleted == false &&
				type.IsUserManaged())
			{
				XmlElement typeElement = ToXmlElement(xml, type);
				elemtypes.AppendChild(typeElement);

				var clss = account.Class;
				if (clss.IsDeleted == false &&
					IsUserManaged(clss.Degree))
				{
					XmlElement classElement = ToXmlElement(xml, clss);
					typeElement.AppendChild(classElement);

					// If the account fails this check, the type and class elements are still
					// written without an account beneath them.
					if (account.IsDeleted == false &&
						account.Degree != AccountDegree.OpenItem)
					{
						XmlElement accountElement = ToXmlElement(xml, account, false);
						classElement.AppendChild(accountElement);

						// The rules are materialised once so that count matches the number of
						// callbacks. Each rule is reported, including those skipped below.
						var available = account.GetAvailableRules().ToList();
						int count = available.Count;
						int current = 0;

						foreach(var rule in available)
						{
							if (progress != null) progress(++current, count);

							if (IsUserManaged(rule.Account1.Degree) == false ||
								IsUserManaged(rule.Account2.Degree) == false) continue;

							if (rules.Contains(rule) == false)
							{
								rules.Add(rule);

								if (copies.Contains(rule.Account1) == false)
								{
									copies.Add(rule.Account1);
								}

								if (copies.Contains(rule.Account2) == false)
								{
									copies.Add(rule.Account2);
								}
							}
						}

						// Removed once after all rules, so only this account's partners remain as
						// references.
						copies.Remove(account);

						foreach(var copy in copies)
						{
							XmlElement referenceElement = ToXmlElement(xml, copy, true);
							elemrules.AppendChild(referenceElement);
						}

						foreach(var rule in rules)
						{
							XmlElement ruleElement = ToXmlElement(xml, rule);
							elemrules.AppendChild(ruleElement);
						}
					}
				}
			}

			return xml;
		}
		
		/// <summary>
		/// Only Double (main) accounts carry a booking percentage; all others write 0. The cast requires
		/// every Double-degree account to implement IMainAccount, or it throws InvalidCastException.
		/// </summary>
		static decimal GetPercentBook(IAccount account)
		{
			if (account.Degree == AccountDegree.Double)
				return ((IMainAccount)account).PercentBook;

			return decimal.Zero;
		}

		/// <summary>
		/// Uses the same cast as GetPercentBook, so a Double-degree account must implement
		/// IMainAccount; every other degree writes false.
		/// </summary>
		static bool GetSplit(IAccount account)
		{
			if (account.Degree == AccountDegree.Double)
				return ((IMainAccount)account).Split;

			return false;
		}

		/// <summary>
		/// Unlike GetSplit, this tests the interface rather than the degree, so it does not cast
		/// blindly. Any account that is not an IMainAccount gets DebitOnly.
		/// </summary>
		static SubtotalCondition GetSplitSide(IAccount account)
		{
			if (account is IMainAccount)
				return ((IMainAccount)account).SplitSide;

			return SubtotalCondition.DebitOnly;
		}

		/// <summary>
		/// Returns null for a deleted or non-user-managed type, so callers filter first. The degree
		/// is written as the lower-case enum name, for example Double becomes "double".
		/// </summary>
		static XmlElement ToXmlElement(XmlDocument xml, IAccountType type)
		{
			XmlElement e = null;

			if (type.IsDeleted == false &&
				IsUserManaged(type.ToAccountDegree()))
			{
				e = xml.CreateElement("account_type");
				e.SetAttribute("id", type.Id.ToString());
				// For example, AccountDegree.Internal is written as "internal".
				e.SetAttribute("degree", System.Enum.GetName(typeof(AccountDegree), type.ToAccountDegree()).ToLower());
				e.SetAttribute("number", type.Number);
				e.SetAttribute("name", type.Name);
				e.SetAttribute("description", type.Description);
				// bool.ToString writes "True" or "False".
				e.SetAttribute("openitem", UseOpenItems(type).ToString());
				e.SetAttribute("rule_account_type", GetRuleAccountTypeNumber(type));
			}

			return e;
		}

		/// <summary>
		/// Returns null for a deleted class or one whose degree is not Double or Internal.
		/// Otherwise it writes only id, number and name.
		/// </summary>
		static XmlElement ToXmlElement(XmlDocument xml, AccountClass clss)
		{
			XmlElement e = null;

			if (clss.IsDeleted == false &&
				IsUserManaged(clss.Degree))
			{
				e = xml.CreateElement("account_class");
				e.SetAttribute("id", clss.Id.ToString());
				e.SetAttribute("number", clss.Number);
				e.SetAttribute("name", clss.Name);
			}

			return e;
		}

		/// <summary>
		/// asReference selects the short form, which has id, number and account_type_number and is
		/// used for partner accounts in account_rules. The full form carries name, description,
		/// category, split, split side and percentage.
		/// </summary>
		static XmlElement ToXmlElement(XmlDocument xml, IAccount account, bool asReference)
		{
			XmlElement e = null;

			if (account.IsDeleted == false &&
				IsUserManaged(account.Degree))
			{
				e = xml.CreateElement("account");
				e.SetAttribute("id", account.Id.ToString());
				e.SetAttribute("number", account.Number);

				if (asReference == true)
				{
					e.SetAttribute("account_type_number", account.Type.Number);
				}
				else
				{
					e.SetAttribute("name", account.Name);
					e.SetAttribute("description", account.Description);
					// The category keeps the enum member's casing, unlike degree and rule type,
					// which are lower-cased.
					e.SetAttribute("AccountCategory", System.Enum.GetName(typeof(AccountCategory), account.Category));
					e.SetAttribute("split",GetSplit(account).ToString());
					e.SetAttribute("splitSide", GetSplitSide(account).ToString());
					// decimal.ToString formats with the current culture, so the decimal separator
					// follows the running machine's settings.
					e.SetAttribute("percent", GetPercentBook(account).ToString());
				}
			}

			return e;
		}

		/// <summary>
		/// Returns null unless the rule and both of its accounts are undeleted and each account is
		/// Double or Internal.
		/// </summary>
		static XmlElement ToXmlElement(XmlDocument xml, Rule rule)
		{
			XmlElement e = null;

			if (rule.IsDeleted == false &&
				rule.Account1.IsDeleted == false &&
				IsUserManaged(rule.Account1.Degree) &&
				rule.Account2.IsDeleted == false &&
				IsUserManaged(rule.Account2.Degree))
			{
				e = xml.CreateElement("account_rule");
				// id_1 and id_2 match the id attributes of account elements, whether full or
				// reference.
				e.SetAttribute("id_1", rule.Account1.Id.ToString());
				e.SetAttribute("id_2", rule.Account2.Id.ToString());
				// For example, a RuleType member is written by its enum name in lower case.
				e.SetAttribute("type", System.Enum.GetName(typeof(RuleType), rule.Type).ToLower());
			}

			return e;
		}

		/// <summary>
		/// Only IMainAccountType carries an OpenItem flag; every other type reports false.
		/// </summary>
		static bool UseOpenItems(IAccountType type)
		{
			if (type is IMainAccountType)
				return ((IMainAccountType)type).OpenItem;

			return false;
		}
	}
}
