using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Repräsentiert ein Konto.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Konto {Id} ({Type.Number} - {Number}, {Name})")]
	public abstract class Account : NumberNameDescriptionObject<AccountData>, IFormattable, IAccount
	{
		/// <summary>
		/// Format codes accepted by ToString(string, IFormatProvider); "G", null and empty fall
		/// back to "N".
		/// </summary>
		public const string FORMAT_CLIENT_NUMBER_NUMBERNAME = "CNN";
		public const string FORMAT_NAME = "n";
		public const string FORMAT_NUMBERNAME = "N";
		public const string FORMAT_RPIC = "R";
		public const string FORMAT_RPIC_LONG = "RL";
		public const string FORMAT_RPIC_NUMBER_COMPLETE = "RNC";
		public const string FORMAT_RPIC_NUMBER_SINGLE_MANDATORY_CLIENT = "RNS";
		private readonly List<Rule> _rules;

		/// <summary>
		/// Erzeugt ein neues Konto.
		/// </summary>
		/// <param name="accountClass">Kontoklasse, der das Konto zugeordnet ist.</param>
		/// <exception cref="ArgumentNullException"><paramref name="accountClass"/> ist <see langword="null"/>.</exception>
		protected Account(AccountClass accountClass)
			: base(accountClass)
		{
			// Created before the argument check so the list exists even if the base constructor
			// calls back into this object.
			this._rules = new List<Rule>();

			Condition.ArgumentIsNotNull(accountClass, "accountClass");

			this.Class = accountClass;
		}

		public event EventHandler<TypedEventArgs<Rule>> AddedRule;

		/// <summary>
		/// Ruft die Kategorie des Kontos ab.
		/// </summary>
		public AccountCategory Category => this.FromLastData(d => d.Category, AccountCategory.Undefined);

		public AccountClass Class { get; private set; }

		public AccountDegree Degree => this.Type.ToAccountDegree();

		/// <summary>
		/// Ruft einen Wert ab, der angibt, ob Buchungen auf dem Konto gesperrt sind.
		/// </summary>
		public bool IsLocked => this.FromLastData(d => d.IsLocked);

		public IMandatoryClient MandatoryClient => this.Type.MandatoryClient;

		public IAccountType Type => this.Class.Type;

		/// <summary>
		/// Fügt dem Konto eine Regel hinzu.
		/// </summary>
		/// <param name="rule">Regel, die hinzugefügt werden soll.</param>
		/// <exception cref="ArgumentNullException"><paramref name="rule"/> ist <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException">Die Regel berührt dieses Konto nicht.</exception>
		public virtual void Add(Rule rule)
		{
			Condition.ArgumentIsNotNull(rule, "rule");
			// A rule can only be attached to an account it actually references on either side.
			Condition.ArgumentIs(rule, (Rule r) => (r.Account1 == this) || (r.Account2 == this), "rule", "Die Regel berührt dieses Konto nicht.");

			// The hook runs before storing, so an override can still reject the rule by throwing.
			// The deleted handler is attached before the event fires, so subscribers see a fully
			// registered rule.
			this.BeforeAdd(rule);
			this._rules.Add(rule);
			rule.Deleted += this.rule_Deleted;
			this.OnAddedRule(rule);
		}

		/// <summary>
		/// Lässt den Vergleich dieses Knotens mit einem zweiten bestehenden Kontoobjekt zu.
		/// </summary>
		/// <param name="obj">Ein mit dem Konto zu vergleichendes Objekt. </param>
		/// <returns>Ein 32-Bit-Ganzzahlvorzeichen gibt die relative Reihenfolge von dem verglichenen Objekt und diesem Objekt an.
		/// <list type="table">
		/// <listheader>
		/// <term>Rückgabe</term>
		/// <description>Beschreibung</description>
		/// </listheader>
		/// <item>
		/// <term>Kleiner als Null</term>
		/// <description>Dieses Objekt ist kleiner als das verglichene Objekt.</description>
		/// </item>
		/// <item>
		/// <term>Null</term>
		/// <description>Beide Objekt sind absolut gleich.</description>
		/// </item>
		/// <item>
		/// <term>Größer als Null</term>
		/// <description>Dieses Objekt ist größer als das verglichene Objekt.</description>
		/// </item>
		/// </list></returns>
		/// <remarks>Zur Bestimmung der Reihenfolge wird erst die Kontonummer und dann die Datenreihenfolge verwendet.</remarks>
		public override int CompareTo(object obj)
		{
			var otherAccount = obj as IAccount;
			if (otherAccount == null) return 1;

			// Accounts sort by number first, and only equal numbers fall back to the base data
			// ordering. Non-accounts and null sort before this one.
			return (this.Number != otherAccount.Number) ? this.Number.CompareTo(otherAccount.Number) : base.CompareTo(obj);
		}

		/// <summary>
		/// Ruft die gültigen Regeln in allen Abschluss- und Gliederungsbildern ab, die auf dieses Konto verweisen.
		/// </summary>
		/// <returns>Enthält die gültigen Regeln in allen Abschluss- und Gliederungsbildern,
		/// die auf dieses Konto verweisen.</returns>
		/// <remarks>Verweist eine Abschluss- oder Gliederungsklasse nicht auf dieses Konto, <br/>
		/// so wird auch nicht in den untergeordneten Konten danach gesucht.</remarks>
		public IEnumerable<Rule> GetAvailableBranchRules()
		{
			return this.GetAvailableRules().Where(r => r.Type == RuleType.Branch);
		}

		/// <summary>
		/// Ruft die gültigen Regeln in allen Abschluss- und Gliederungsbildern ab, die auf dieses Konto verweisen.
		/// </summary>
		/// <returns>Enthält die gültigen Regeln in allen Abschluss- und Gliederungsbildern,
		/// die auf dieses Konto verweisen.</returns>
		/// <remarks>Verweist eine Abschluss- oder Gliederungsklasse nicht auf dieses Konto, <br/>
		/// so wird auch nicht in den untergeordneten Konten danach gesucht.</remarks>
		public IEnumerable<Rule> GetAvailableRules()
		{
			return this._rules.Available();
		}

		public IEnumerable<Rule> GetAvailableRules(RuleType type, RuleSide side)
		{
			// Filters available rules by type and by whether this account sits on the requested
			// side.
			return this.GetAvailableRules().Where(r => r.Type.Equals(type) && Rule.HasAccount(this, side)(r));
		}

		/// <summary>
		/// Ruft die Regeln ab, in denen dieses Konto berührt wird.
		/// </summary>
		/// <returns>Enthält die Regeln, in denen dieses Konto berührt wird.</returns>
		public IEnumerable<Rule> GetRules()
		{
			return this._rules;
		}

		public IEnumerable<Rule> GetRules(RuleType type)
		{
			return this._rules.Where(r => r.Type.Equals(type));
		}

		/// <summary>
		/// Ruft einen Abschluss probeweise ab.
		/// </summary>
		/// <returns>Enthält die Konten des Abschlusses.</returns>
		public IEnumerable<IAccount> GetSet()
		{
			// Branch-rule counterpart accounts are kept only if their type is among the rule
			// account types of this account's type.
			var result = Rule.GetAccounts(this.GetAvailableBranchRules(), this).ToList();
			var regardedTypes = this.Type.GetRuleAccountTypes().ToList();

			return result.Where(a => regardedTypes.Contains(a.Type));
		}

		public override string ToString()
		{
			var name = (this as INumberNameDescriptionObject).Name;
			// The separator is omitted when the name is empty, e.g. "4000" rather than "4000 - ".
			return this.Number + ((name.Length > 0) ? " - " + name : string.Empty);
		}

		public string ToString(string format, IFormatProvider formatProvider)
		{
			if (string.IsNullOrEmpty(format) || (format == "G"))
			{
				format = "N";
			}

			switch (format)
			{
				case "n": return (this as INumberNameDescriptionObject).Name;
				case "N": return this.ToString();
				case FORMAT_CLIENT_NUMBER_NUMBERNAME: return this.ToStringExtendedIgnoreAccountType();
				case "R": return this.ToStringRpic();
				case FORMAT_RPIC_LONG: return this.ToStringRpicLong();
				case FORMAT_RPIC_NUMBER_SINGLE_MANDATORY_CLIENT: return this.ToStringRpicNumberSingleMandatoryClient();
				case FORMAT_RPIC_NUMBER_COMPLETE: return this.ToStringRpicNumberComplete();
				// Unknown codes throw instead of falling back to a default text.
				default: throw new FormatException(string.Format("Ungültiges Format: '{0}'", format));
			}
		}

		public string ToStringExtendedIgnoreAccountType()
		{
			return this.MandatoryClient.Number + " - " + this.ToString();
		}

		public string ToStringRpic()
		{
			return this.MandatoryClient.Number + " - " + this.Type.Number + " - " + this.ToString();
		}

		public string ToStringRpicLong()
		{
			// Uses the client's own ToString, not its number, which is the difference to the "R"
			// format.
			return this.MandatoryClient + " - " + this.Type.Number + " - " + this.ToString();
		}

		public string ToStringRpicLong(int maxLength)
		{
			string result = this.ToStringRpicLong();

			// Truncates to at most maxLength characters, e.g. a 40-character text with maxLength
			// 30 yields the first 30.
			return (result.Length >= maxLength) ? result.Substring(0, maxLength) : result;
		}

		public string ToStringRpicNumberComplete()
		{
			return this.MandatoryClient.Number + " - " + this.ToStringRpicNumberSingleMandatoryClient();
		}

		public string ToStringRpicNumberSingleMandatoryClient()
		{
			return this.Type.Number + " - " + this.Number;
		}

		public string ToStringSingleMandatoryClient()
		{
			return this.Type.Number + " - " + this.ToString();
		}

		protected virtual void AfterRuleDeleted(Rule rule)
		{
		}

		protected virtual void BeforeAdd(Rule rule)
		{
		}

		private void OnAddedRule(Rule rule)
		{
			if (this.AddedRule != null)
			{
				this.AddedRule(this, new TypedEventArgs<Rule>(rule));
			}
		}

		private void rule_Deleted(object sender, EventArgs e)
		{
			// The sender is always the deleted rule, because only rules added through Add are
			// subscribed.
			this.AfterRuleDeleted((Rule)sender);
		}
	}
}
