using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Spezialisierung einer Buchungszeile zur Abkapselung von quadrupeln Buchungszeilen.
	/// Im Regelfall entspricht eine BuchungsZeile einem Quadrupel für die Kombination eines Kontos.
	/// </summary>
	public abstract class AccountingRow : UserDeletableObject
	{
		#region Felder und Konstanten

		private const string _MSG_DETAILS_SEPARATOR = "\n-- Details: --\n";
		private const string _MSG_INVALID_ROW_ACCOUNT = "Die Buchungszeile enthält mindestens eine nicht valide Kontenzuordnung.";
		private const string _MSG_MISSING_ROW_ACCOUNT = "Für eine Kontenart fehlt die Kontenzuordnung.";

		private readonly List<AccountingRowAccount> _rowAccounts = new List<AccountingRowAccount>();

		#endregion

		#region Lifecycle

		/// <summary>
		/// Geschützter Konstruktor als Schutz gegen Fehlinitialisierung.
		/// </summary>
		[Obsolete]
		protected AccountingRow() { }

		/// <summary>
		/// Standardkonstruktor.
		/// </summary>
		/// <param name="amount">Die Wertstellung nach Buchungszeile.</param>
		/// <param name="accountingUnit">Die Referenz auf die Währung der Buchung.</param>
		/// <param name="quantity">Die Menge der Buchung.</param>
		protected AccountingRow(decimal amount, IAccountingUnit accountingUnit, decimal quantity)
		{
			// Amount and quantity are not range-checked, so negative values are accepted. Only the
			// accounting unit is required.
			Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));

			Amount = amount;
			AccountingUnit = accountingUnit;
			Quantity = quantity;
		}

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Die Referenz auf die Währung der Buchung.
		/// </summary>
		public IAccountingUnit AccountingUnit { get; set; }

		/// <summary>
		/// Die Wertstellung nach Buchungszeile.
		/// </summary>
		public decimal Amount { get; set; }

		/// <summary>
		/// Die Referenz auf das Buchungszeilenkonto auf der Haben-Seite.
		/// </summary>
		public IMainAccount CreditAccount => (IMainAccount)MainRowAccountCredit.GetIfNotNull(a => a.Account);

		/// <summary>
		/// Die Referenz auf das Buchungszeilenkonto auf der Soll-Seite.
		/// </summary>
		public IMainAccount DebitAccount => (IMainAccount)MainRowAccountDebit.GetIfNotNull(a => a.Account);

		/// <summary>
		/// Errechneter Einzelnpreis/ Einkaufs-Preis/ Einstands-Preis.
		/// (Betrag / Menge).
		/// </summary>
		public decimal Factor => Quantity != decimal.Zero ? decimal.Round(Amount / Quantity, 4, MidpointRounding.AwayFromZero) : decimal.Zero;

		/// <summary>
		/// Gibt an ob die Buchungszeile Bestandteil einer Teilung ist.
		/// Im Sinne der kaufmännischen Buchung handelt es sich bei der Teilung um splittbare Kontenarten.
		/// Eine häufige kaufmännische Teilung ist die Umsatzsteuer.
		/// </summary>
		public bool IsSplit => MainRowAccountDebit?.Source != null || MainRowAccountCredit?.Source != null;

		/// <summary>
		/// Die Haupt-Buchungszeilenkonto, das einer potenziellen Teilung zugrunde liegt.
		/// Im Sinne der kaufmännischen Buchung handelt es sich bei der Teilung um splittbare Kontenarten.
		/// Eine häufige kaufmännische Teilung ist die Umsatzsteuer.
		/// </summary>
		public AccountingRowAccount MainRowAccountCredit => GetMainAccountingRowAccount(AccountingSide.Credit);

		/// <summary>
		/// Die Haupt-Buchungszeilenkonto, das einer potenziellen Teilung zugrunde liegt.
		/// Im Sinne der kaufmännischen Buchung handelt es sich bei der Teilung um splittbare Kontenarten.
		/// Eine häufige kaufmännische Teilung ist die Umsatzsteuer.
		/// </summary>
		public AccountingRowAccount MainRowAccountDebit => GetMainAccountingRowAccount(AccountingSide.Debit);

		/// <summary>
		/// Der Geschäftspartner der Buchungszeile.
		/// </summary>
		public IMandatoryClient MandatoryClient => GetAccountingRowAccounts().Select(a => a.MandatoryClient).Distinct().SingleOrDefault();

		/// <summary>
		/// Die Menge der bebuchten ArtikelVersion.
		/// </summary>
		public decimal Quantity { get; set; }

		#endregion

		#region Operationen

		/// <summary>
		/// Hinzufügen einer BuchungszeilenKontozuordung.
		/// </summary>
		/// <param name="accountingRowAccount">Die BuchungszeilenKonto - Zuordnung.</param>
		public void Add(AccountingRowAccount accountingRowAccount)
		{
			Condition.ArgumentIsNotNull(accountingRowAccount, nameof(accountingRowAccount));
			// The assignment must already point back at this row. Duplicates are not checked, so
			// the same assignment can be added twice.
			Condition.ArgumentIs(accountingRowAccount, a => a.AccountingRow == this, nameof(accountingRowAccount), "Falsche Buchungszeile");

			_rowAccounts.Add(accountingRowAccount);
		}

		/// <summary>
		/// Hinzufügen einer Kontenzuordnung.
		/// </summary>
		/// <param name="accountingSide">Soll oder Haben.</param>
		/// <param name="account">Das zu buchende Konto.</param>
		public AccountingRowAccount Add(AccountingSide accountingSide, IAccount account)
		{
			Condition.ArgumentIsNotNull(account, nameof(account));
			Condition.ArgumentIs(accountingSide, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(accountingSide), "Nur Soll oder Haben zulässig");

			// The new assignment is constructed with this row as its owner, so it passes the
			// ownership check in Add.
			var rowAccount = new AccountingRowAccount(this, account, accountingSide);
			Add(rowAccount);

			return rowAccount;
		}

		/// <summary>
		/// Hinzufügen mehrerer Buchungszeilenkonten.
		/// </summary>
		/// <param name="side">Seite.</param>
		/// <param name="accounts">Konten.</param>
		public IEnumerable<AccountingRowAccount> Add(AccountingSide side, params IAccount[] accounts)
		{
			Condition.ArgumentIs(side, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(side), "Nur Soll oder Haben zulässig");
			Condition.ArgumentIsNotNull(accounts, nameof(accounts));
			// An empty params array is rejected, so every call adds at least one assignment.
			Condition.ArgumentIs(accounts, @as => @as.Any(), nameof(accounts), "Es muss wenigstens ein Konto zugeordnet werden.");

			// ToList forces the adds to run immediately. A lazy Select would add nothing until the
			// result was enumerated, and would add again on every enumeration.
			return accounts.Select(a => Add(side, a)).ToList();
		}

		/// <summary>
		/// Überprüfen, ob das angegebene Konto Bestandteil der Buchungszeile ist.
		/// um herauszufinden, ob dieser Datensatz für die Buchung der angegebenen BuchungsKonto gelten soll.
		/// </summary>
		/// <param name="account">zuordnende Konto.</param>
		/// <returns>- Buchungten oder nicht</returns>
		public bool Books(IAccount account)
		{
			Condition.ArgumentIsNotNull(account, nameof(account));

			return _rowAccounts.Any(a => a.Account == account);
		}

		/// <summary>
		/// Überprüfen, ob das angegebene Konto in der entsprechenden BuchungsArt - Seite Bestandteil der Buchungszeile ist.
		/// um herauszufinden, ob dieser Datensatz für die Buchung der angegebenen BuchungsKonto gelten soll.
		/// </summary>
		/// <param name="account">zuordnende Konto.</param>
		/// <param name="side">Buchungsart-Seite.</param>
		/// <returns>Buchungten oder nicht.</returns>
		public bool Books(IAccount account, AccountingSide side)
		{
			Condition.ArgumentIsNotNull(account, nameof(account));
			Condition.ArgumentIs(side, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(side), "Nur Soll oder Haben zulässig");

			return _rowAccounts.Any(a => a.Account == account && a.Side == side);
		}

		/// <summary>
		/// Überprüfen, ob das angegebene Konto in der entsprechenden BuchungsArt - Seite Bestandteil der Buchungszeile ist.
		/// um herauszufinden, ob dieser Datensatz für die Buchung der angegebenen BuchungsKonto gelten soll.
		/// </summary>
		/// <param name="accountType">zuordnende BuchungsArt.</param>
		/// <param name="side">Seite der Buchungsart.</param>
		/// <returns>Buchungten oder nicht.</returns>
		public bool Books(IAccountType accountType, AccountingSide side)
		{
			Condition.ArgumentIsNotNull(accountType, nameof(accountType));
			Condition.ArgumentIs(side, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(side), "Nur Soll oder Haben zulässig");

			return _rowAccounts.Any(a => a.AccountType == accountType && a.Side == side);
		}

		/// <summary>
		/// Überprüfen, ob die angegebene Kontenart auf der entsprechenden BuchungsArt - Seite Bestandteil der Buchungszeile ist.
		/// um herauszufinden, ob dieser Datensatz für die Buchung der angegebenen Kontenart gelten soll.
		/// </summary>
		/// <param name="accountTypeType">zuordnende BuchungsArt.</param>
		/// <returns>Buchungten oder nicht.</returns>
		public bool Books(IAccountType accountTypeType)
		{
			Condition.ArgumentIsNotNull(accountTypeType, "accountType");

			return _rowAccounts.Any(a => a.AccountType == accountTypeType);
		}

		/// <summary>
		/// Überprüfen, ob die Buchungszeile ein Konto des als Parameter übergebenen Grades enthält.
		/// </summary>
		/// <param name="degree">zu vergleichende Gradzahl eines Kontos.</param>
		/// <returns>Buchungten oder nicht.</returns>
		public bool Books(AccountDegree degree)
		{
			// This checks across both sides; the side is not considered.
			return _rowAccounts.Any(a => a.AccountDegree == degree);
		}

		/// <summary>
		/// Überprüfen, ob die Buchungszeile in der angegebenen BuchungsEinheit gebucht ist.
		/// </summary>
		/// <param name="accountingUnit">zuordnende BuchungsEinheit.</param>
		/// <returns>Buchungten oder nicht.</returns>
		public bool Books(IAccountingUnit accountingUnit)
		{
			Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));

			// This compares references only; it does not look at the assignments.
			return AccountingUnit == accountingUnit;
		}

		/// <summary>
		/// Überprüfen, ob alle angegebenen Konten Bestandteil der Buchungszeile sind.
		/// </summary>
		/// <param name="accounts">zuordnende Konto.</param>
		/// <returns>- Buchungten oder nicht</returns>
		public bool BooksAll(params IAccount[] accounts)
		{
			Condition.ArgumentIsNotNull(accounts, nameof(accounts));

			// An empty array yields true, because All over no elements is true.
			return accounts.All(Books);
		}

		/// <summary>
		/// Überprüfen, ob das angegebene Konto in der entsprechenden BuchungsArt - Seite Bestandteil der Buchungszeile ist.
		/// </summary>
		/// <param name="accounts">zuordnende Konto.</param>
		/// <param name="accountingSide">Buchungsart-Seite.</param>
		/// <returns>Buchungten oder nicht.</returns>
		public bool BooksAll(IAccount[] accounts, AccountingSide accountingSide)
		{
			Condition.ArgumentIsNotNull(accounts, nameof(accounts));
			Condition.ArgumentIs(accountingSide, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(accountingSide), "Nur Soll oder Haben zulässig");

			// An empty array yields true here as well.
			return accounts.All(a => Books(a, accountingSide));
		}

		/// <summary>
		/// Überprüfen, ob mindestens eines der angegebenen Konten Bestandteil der Buchungszeile ist.
		/// </summary>
		/// <param name="accounts">zuordnende Konto.</param>
		/// <returns>- Buchungten oder nicht</returns>
		public bool BooksAny(params IAccount[] accounts)
		{
			Condition.ArgumentIsNotNull(accounts, nameof(accounts));

			// An empty array yields false, because Any over no elements is false.
			return accounts.Any(Books);
		}

		/// <summary>
		/// Stellt dar, ob es sich um eine Ausgleichsbuchung offener Posten auf demselben Konto handelt.
		/// Dazu sind zwingend zwei offene Beträge auf beiden Seiten der Buchungszeile erforderlich.
		/// </summary>
		/// <returns>Ausgleichsbuchung oder nicht.</returns>
		public bool BooksOpenItemClearing()
		{
			// Both sides must hold open-item assignments, and the main accounts must be the same
			// account on both sides.
			return DebitAccount == CreditAccount &&
						 GetOpenItemAccountingRowAccounts(AccountingSide.Debit).Any() &&
						 GetOpenItemAccountingRowAccounts(AccountingSide.Credit).Any();
		}

		/// <summary>
		/// Überprüft, ob die Teilung im angegebenen Bereich  null Prozent enthält.
		/// </summary>
		/// <param name="accountingSide">Buchungsseite.</param>
		/// <returns>true - wenn Prozentanteil null ist und etwaiger Betrag ebenfalls null ist.</returns>
		public bool BooksSplitPercentageZero(AccountingSide accountingSide)
		{
			// Here the side is checked through IsAssigned, where the other members compare against
			// Debit and Credit directly.
			Condition.ArgumentIs(accountingSide, s => s.IsAssigned(), nameof(accountingSide), "Nur Soll oder Haben zulässig");

			// A side without a split is reported as false, not as a zero percentage.
			if (!HasSplit(accountingSide))
			{
				return false;
			}

			AccountingRow split = GetSplit(accountingSide);

			// The split row's percentage is read from its debit or credit main account according
			// to the requested side. Both its percentage and its amount must be zero for the
			// result to be true.
			return (accountingSide == AccountingSide.Debit ? split.DebitAccount.PercentBook : split.CreditAccount.PercentBook) == decimal.Zero &&
						 split.Amount == decimal.Zero;
		}

		/// <summary>
		/// Überprüfen, ob die Buchungszeile eine bestimmte Buchungszeilenkontozuordnung enthält.
		/// </summary>
		/// <param name="accountingRowAccount">BuchungszeilenKonto - Zuordnung.</param>
		public bool Contains(AccountingRowAccount accountingRowAccount)
		{
			Condition.ArgumentIsNotNull(accountingRowAccount, nameof(accountingRowAccount));

			return _rowAccounts.Contains(accountingRowAccount);
		}

		/// <summary>
		/// Vergleichen, ob eine angegebene Buchungszeile mit dieser Buchungszeile identisch ist.
		/// </summary>
		/// <param name="other">Buchungszeile zum Vergleich.</param>
		/// <returns>true - wenn identisch sonst false.</returns>
		public bool Equals(AccountingRow other)
		{
			Condition.ArgumentIsNotNull(other, nameof(other));

			// Row accounts are compared in both directions as sets. Each one in either row must
			// have an equal one in the other row. Duplicates are therefore not counted, so rows
			// with two and with one copy of the same assignment compare equal if the rest matches.
			return other.MandatoryClient == MandatoryClient &&
						 other.AccountingUnit == AccountingUnit &&
						 other.Amount == Amount &&
						 other.Quantity == Quantity &&
						 other.Factor == Factor &&
						 other.GetAccountingRowAccounts().All(ara => _rowAccounts.Any(ara2 => ara2.Equals(ara))) &&
						 _rowAccounts.All(ara => other.GetAccountingRowAccounts().Any(ara2 => ara2.Equals(ara)));
		}

		/// <summary>
		/// Auflösen eines Kontos anhand des vorhandene BuchungsKonto, der BuchungsArt und der BuchungsSeite.
		/// </summary>
		/// <param name="accountType">BuchungsArt des zu buchenden Kontos.</param>
		/// <param name="side">Haben oder Soll.</param>
		/// <returns>Konto oder NULL.</returns>
		public IAccount GetAccount(IAccountType accountType, AccountingSide side)
		{
			Condition.ArgumentIsNotNull(accountType, nameof(accountType));
			Condition.ArgumentIs(side, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(side), "Nur Soll oder Haben zulässig");

			// SingleOrDefault throws when two assignments share the same type and side. When there
			// is none, the result is null.
			return _rowAccounts.Where(a => (a.Side == side && a.AccountType == accountType)).Select(a => a.Account).SingleOrDefault();
		}

		/// <summary>
		/// Ausgeben der Buchungszeilenkontozuordung anhand des BuchungsKonto, der BuchungsArt und der BuchungsSeite.
		/// </summary>
		/// <param name="accountType">baustein des zu buchenden Kontos.</param>
		/// <param name="side">Haben oder Soll.</param>
		/// <returns>BuchungszeilenKonto - Zuordung oder NULL.</returns>
		public AccountingRowAccount GetAccountingRowAccount(IAccountType accountType, AccountingSide side)
		{
			Condition.ArgumentIsNotNull(accountType, nameof(accountType));
			Condition.ArgumentIs(side, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(side), "Nur Soll oder Haben zulässig");

			// The same uniqueness rule applies here as in GetAccount: more than one match throws.
			return _rowAccounts.SingleOrDefault(a => a.Side == side && a.AccountType == accountType);
		}

		/// <summary>
		/// Ausgeben der Liste mit BuchungszeilenKonto - Zuordung.
		/// </summary>
		public IEnumerable<AccountingRowAccount> GetAccountingRowAccounts()
		{
			return _rowAccounts.AsEnumerable();
		}

		/// <summary>
		/// Ausgeben der Liste mit BuchungszeilenKonto - Zuordung, gefiltert nach BuchungsSeite.
		/// </summary>
		/// <param name="accountingSide">Soll-Seite oder HabenSeite.</param>
		/// <returns>Die BuchungszeilenKonto - Zuordnungen der angegebenen Seite.</returns>
		public IEnumerable<AccountingRowAccount> GetAccountingRowAccountsBySide(AccountingSide accountingSide)
		{
			return GetAccountingRowAccounts().Where(a => a.Side == accountingSide);
		}

		/// <summary>
		/// Ausgeben der Liste mit BuchungszeilenKonto - Zuordung, sortiert nach der Kontenid.
		/// </summary>
		public IEnumerable<AccountingRowAccount> GetAccountingRowAccountsOrderedById()
		{
			// The order is given by OrderById on the assignments. It does not depend on the order
			// in which they were added.
			return GetAccountingRowAccounts().OrderById();
		}

		/// <summary>
		/// Max-Anteil des Splits auf den Buchungszeilen für Soll und Haben.
		/// Im Sinne der kaufmännischen Buchung handelt es sich bei der Teilung um splittbare Kontenarten.
		/// Eine häufige kaufmännische Teilung ist die Umsatzsteuer.
		/// </summary>
		/// <returns>Der Dezimalwert des Splittanteils </returns>
		public decimal GetSplitAmountMax()
		{
			if (!HasSplit())
			{
				return decimal.Zero;
			}

			if (!HasSplitOnBothSides())
			{
				// Only one side is split here, so the parameterless GetSplit is allowed.
				return GetSplit().Amount;
			}

			// When both sides are split, the debit split is used unless its percentage and amount
			// are both zero. In that case the credit split is used.
			return !BooksSplitPercentageZero(AccountingSide.Debit) ? GetSplit(AccountingSide.Debit).Amount : GetSplit(AccountingSide.Credit).Amount;
		}

		/// <summary>
		/// Gibt den Betrag inklusive des Splittanteils zurück.
		/// </summary>
		/// <returns>Betrag inklusive Splittanteil.</returns>
		public decimal GetAmountIncludeSplit()
		{
			return Amount + GetSplitAmountMax();
		}

		/// <summary>
		/// Alle bebuchten Konten zu einer Betragsrichtung ausgeben.
		/// </summary>
		/// <param name="accountTypes">Die Kontenarten, auf denen gebucht wurde.</param>
		/// <param name="accountingSide">Seite, auf der gebucht wurde.</param>
		/// <returns>Nur bebuchte Konten der angegebenen Seite.</returns>
		public IEnumerable<IAccount> GetBookedAccounts(IAccountType[] accountTypes, AccountingSide accountingSide)
		{
			// The result is evaluated lazily, so it reflects the assignments that exist when it is
			// enumerated. A type that is not booked on the side is filtered out, so null is never
			// returned for it.
			return accountTypes.Where(accountType => Books(accountType, accountingSide)).Select(accountType => GetAccount(accountType, accountingSide));
		}

		/// <summary>
		/// Ausgeben der Liste mit BuchungszeilenKonto - Zuordung der Kontenart Internal.
		/// </summary>
		public IEnumerable<AccountingRowAccount> GetInternalAccountingRowAccounts()
		{
			return GetAccountingRowAccounts().Where(a => a.AccountDegree == AccountDegree.Internal);
		}

		/// <summary>
		/// Ausgeben der Liste mit allen Konten der BuchungszeilenKonten - Zuordung der Kontenart Internal.
		/// </summary>
		/// <param name="accountingSide">Seite, auf der gebucht wurde.</param>
		/// <returns>Alle Konten der Buchungszeile.</returns>
		public IEnumerable<IInternalAccount> GetInternalAccounts(AccountingSide accountingSide)
		{
			Condition.ArgumentIs(accountingSide, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(accountingSide), "Nur Soll oder Haben zulässig");

			// OfType drops accounts of Internal degree whose object does not implement
			// IInternalAccount.
			return GetInternalAccountingRowAccounts().Where(ra => ra.Side == accountingSide).Select(ra => ra.Account).OfType<IInternalAccount>();
		}

		/// <summary>
		/// Ausgeben der BuchungszeilenKonto - Zuordung für ein Hauptkonto einer angegebenen Seite.
		/// Eine Buchungszeile enthält für das Hauptkonto immer maximal eine Kontenzuordnung.
		/// </summary>
		/// <param name="accountingSide">Seite, auf der gebucht wurde.</param>
		/// <returns>BuchungszeilenKonto - Zuordnung des Hauptkontos oder NULL.</returns>
		public AccountingRowAccount GetMainAccountingRowAccount(AccountingSide accountingSide)
		{
			// SingleOrDefault throws if a side holds more than one Double-degree assignment, so
			// each side may carry at most one main account. With none, the result is null.
			return GetAccountingRowAccounts().SingleOrDefault(a => a.AccountDegree == AccountDegree.Double && a.Side == accountingSide);
		}

		/// <summary>
		/// Ausgeben der Hauptkontenart anhand des Buchungsteils(Soll, Haben).
		/// </summary>
		/// <param name="side">Soll, Haben.</param>
		/// <returns>Kontenart.</returns>
		public IMainAccountType GetMainType(AccountingSide side)
		{
			Condition.ArgumentIs(side, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(side), "Nur Soll oder Haben zulässig");

			// This takes the first assignment on the side in insertion order, which need not be
			// the Double-degree main assignment. The result is null when the side has no
			// assignment.
			return _rowAccounts.FirstOrDefault(r => r.Side == side)?.AccountType.Main;
		}

		/// <summary>
		/// Alle BuchungszeilenDifferenzKonten -Zuordungen ausgeben.
		/// </summary>
		/// <returns>Alle Konten der Buchungszeile.</returns>
		public IEnumerable<AccountingRowAccount> GetOpenItemAccountingRowAccounts()
		{
			return GetAccountingRowAccounts().Where(a => a.AccountDegree == AccountDegree.OpenItem);
		}

		/// <summary>
		/// Ausgeben der Liste der BuchungszeilenDifferenzKonten-Zuordung.
		/// </summary>
		/// <param name="side">Habenseite oder Sollseite.</param>
		/// <returns>BuchungszeilenKonto - Zuordnung.</returns>
		public IEnumerable<AccountingRowAccount> GetOpenItemAccountingRowAccounts(AccountingSide side)
		{
			Condition.ArgumentIs(side, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(side), "Nur Soll oder Haben zulässig");

			return GetAccountingRowAccounts().Where(ra => ra.AccountDegree == AccountDegree.OpenItem && ra.Side == side);
		}

		/// <summary>
		/// Die Buchungszeile zurückgeben, der die Splittzeile im Anspruch genommen hat.
		/// </summary>
		public AccountingRow GetSource()
		{
			if (!IsSplit)
			{
				return null;
			}

			// The debit side is consulted first, and credit only when debit gives no source.
			return GetSource(AccountingSide.Debit) ?? GetSource(AccountingSide.Credit);
		}

		/// <summary>
		/// Die Buchungszeile zurückgeben, der die Splittzeile im Anspruch genommen hat.
		/// </summary>
		/// <param name="accountingSide">Seite der Splittbuchungszeile.</param>
		/// <returns>AbbuchenBuchungszeile.</returns>
		public AccountingRow GetSource(AccountingSide accountingSide)
		{
			Condition.ArgumentIs(accountingSide, side => side == AccountingSide.Debit || side == AccountingSide.Credit, nameof(accountingSide), "");
			return GetMainAccountingRowAccount(accountingSide)?.Source?.AccountingRow;
		}

		/// <summary>
		/// Die angeforderte Split-Buchungszeile der angegebenen Seite zurückgeben.
		/// Im Sinne der kaufmännischen Buchung handelt es sich bei der Teilung  um splittbare Kontenarten.
		/// Eine häufige kaufmännische Teilung ist die Umsatzsteuer.
		/// </summary>
		/// <param name="accountingSide">Soll oder Haben.</param>
		/// <returns>SplittBuchungszeile oder null.</returns>
		public AccountingRow GetSplit(AccountingSide accountingSide)
		{
			if (HasSplit(accountingSide))
			{
				// Single throws if the side holds more than one assignment with a split, so at
				// most one split per side is allowed.
				return _rowAccounts.Where(a => a.Side == accountingSide).Single(a => a.Split != null).Split.AccountingRow;
			}

			return null;
		}

		/// <summary>
		/// Die SplittBuchungszeile mit der Haben- oder Soll-Karte zurückgeben.
		/// Im Sinne der kaufmännischen Buchung handelt es sich bei der Teilung  um splittbare Kontenarten.
		/// Eine häufige kaufmännische Teilung ist die Umsatzsteuer.
		/// </summary>
		/// <returns>buchungszeile.</returns>
		public AccountingRow GetSplit()
		{
			// A row split on both sides has two split rows, and this overload cannot choose
			// between them, so the call is refused.
			Condition.IsValidOperationIf(!HasSplitOnBothSides(), "Aufruf bei Verzweigung auf Soll- und Habenseite unzulässig!");

			// At most one side can match here, so the order of the two lookups only decides which
			// side is tried first.
			return GetSplit(AccountingSide.Debit) ?? GetSplit(AccountingSide.Credit);
		}

		/// <summary>
		/// Den treibenden Split-Bestandteil der angegebenen Buchungszeile auswerten.
		/// Bei einer splittenden Buchungszeile darf es nur ein Split-Konto im Spiel sein. Dieses Konto gibt es nur auf Soll- oder Haben-Seite.
		/// Umgekehrt ist es möglich, dass auf der anderen Seite unsplittbare Konten angesprochen werden.
		/// Diese Methode findet heraus, auf welcher Seite der zweite Saldo herausgerechnet werden muss.
		/// </summary>
		public AccountingSide GetSplitSide()
		{
			Condition.IsValidOperationIf(HasSplit(), "Die Buchungszeile muss eine Zuordnung zu einer Splittbuchungszeile besitzen");
			Condition.IsValidOperationIf(!HasSplitOnBothSides(), "Aufruf bei Verzweigung auf Soll- und Habenseite unzulässig!");

			// The preconditions guarantee that exactly one side is split, so "not debit" means
			// credit.
			return !HasSplit(AccountingSide.Debit) ? AccountingSide.Credit : AccountingSide.Debit;
		}

		/// <summary>
		/// Stellt fest, ob die Buchungszeile eine Teilung enthält.
		/// Im Sinne der kaufmännischen Buchung handelt es sich bei der Teilung um splittbare Kontenarten.
		/// Eine häufige kaufmännische Teilung ist die Umsatzsteuer.
		/// </summary>
		/// <returns>Teilung vorhanden oder nicht.</returns>
		public bool HasSplit()
		{
			return HasSplit(AccountingSide.Debit) || HasSplit(AccountingSide.Credit);
		}

		/// <summary>
		/// Stellt fest, ob die Buchungszeile auf der angegebenen Seite eine Teilung enthält.
		/// Im Sinne der kaufmännischen Buchung handelt es sich bei der Teilung um splittbare Kontenarten.
		/// Eine häufige kaufmännische Teilung ist die Umsatzsteuer.
		/// </summary>
		/// <param name="accountingSide">Die Buchungsseite.</param>
		/// <returns>Teilung vorhanden oder nicht.</returns>
		public bool HasSplit(AccountingSide accountingSide)
		{
			Condition.ArgumentIs(accountingSide, s => s == AccountingSide.Debit || s == AccountingSide.Credit, nameof(accountingSide), "Nur Soll oder Haben zulässig");

			return GetAccountingRowAccountsBySide(accountingSide).Any(a => a.Split != null);
		}

		/// <summary>
		/// Stellt fest, ob die Buchungszeile auf beiden Seiten eine Teilung enthält.
		/// </summary>
		/// <returns>Teilung vorhanden oder nicht.</returns>
		public bool HasSplitOnBothSides()
		{
			return HasSplit(AccountingSide.Debit) && HasSplit(AccountingSide.Credit);
		}

		/// <summary>
		/// Überprüfen, ob alle abhängigen Datensätze angelegt wurden.
		/// </summary>
		public bool IsComplete()
		{
			// An empty row counts as complete, because All over no elements is true.
			return _rowAccounts.All(rowAccount => rowAccount.IsComplete());
		}

		/// <summary>
		/// Prüft, ob die Buchungszeile valide ist.
		/// Die Prüfung besteht darin, dass die Buchungszeile alle Kontenarten enthalten muss, die maßgeblich sind. "Eine Soll- und eine Haben-Zuordnug".
		/// </summary>
		/// <param name="details">Falls Prüfung false liefert, sind hier die nähere Infos zu finden.</param>
		/// <returns>Valide oder nicht.</returns>
		public bool IsValid(out string details)
		{
			// The checks run in a fixed order: first the presence of both main accounts, then
			// every type required by the debit main account, then every type required by the
			// credit main account, then the validity of each assignment. The first failure ends
			// the check, and its message is reported.
			if (DebitAccount == null || CreditAccount == null)
			{
				details = _MSG_MISSING_ROW_ACCOUNT;
				return false;
			}

			foreach (IAccountType t in ((IAccount)DebitAccount).Type.GetSet())
			{
				if (_rowAccounts.All(a => a.AccountType != t))
				{
					details = _MSG_MISSING_ROW_ACCOUNT;
					return false;
				}
			}

			foreach (IAccountType currentAccountType in ((IAccount)CreditAccount).Type.GetSet())
			{
				if (_rowAccounts.All(a => a.AccountType != currentAccountType))
				{
					details = _MSG_MISSING_ROW_ACCOUNT;
					return false;
				}
			}

			foreach (AccountingRowAccount accountingRowAccount in _rowAccounts)
			{
				// The out parameter receives the assignment's own message, which is then placed
				// after the row-level message and separator.
				if (!accountingRowAccount.IsValid(out details))
				{
					details = "Die Buchungszeile enthält mindestens eine nicht valide Kontenzuordnung." + _MSG_DETAILS_SEPARATOR + details;

					return false;
				}
			}

			// On success, details is an empty string rather than null.
			details = string.Empty;

			return true;
		}

		/// <summary>
		/// Den Betrag der Buchungszeile um den angegebenen Wert vermindern, minimal bis auf null.
		/// </summary>
		/// <param name="amount">abzuziehende Wertstellung.</param>
		/// <param name="quantity">abzuziehende Menge.</param>
		public void SubtractToMinZero(decimal amount, decimal quantity)
		{
			// Subtracting exactly the full Amount, or more, also lands here, so Amount never goes
			// negative. Quantity and any split row are zeroed along with it, and the quantity
			// argument is not used in either branch.
			if (Amount - amount <= decimal.Zero)
			{
				Amount = decimal.Zero;
				Quantity = decimal.Zero;

				// Debit takes precedence. If the row has splits on both sides, only the debit
				// split is zeroed.
				AccountingRow split = GetSplit(AccountingSide.Debit) ?? GetSplit(AccountingSide.Credit);
				if (split != null)
				{
					split.Amount = decimal.Zero;
					split.Quantity = decimal.Zero;
				}
			}
			else
			{
				// The factor must be read before Amount changes, because Factor is derived from
				// Amount. For example, Amount 100 and Quantity 4 give a factor of 25. Subtracting
				// 40 leaves Amount 60, and Quantity becomes 60 / 25 = 2.4. Reading it after the
				// subtraction would give 60 / 4 = 15 and leave Quantity at 4.
				var factor = Factor;
				Amount -= amount;

				// A zero factor means Quantity was zero, so Quantity stays as it is and only
				// Amount goes down.
				if (factor != decimal.Zero)
				{
					Quantity = decimal.Round(Amount / factor, 4, MidpointRounding.AwayFromZero);
				}

				AccountingRow split = GetSplit(AccountingSide.Debit) ?? GetSplit(AccountingSide.Credit);
				if (split != null)
				{
					// The split row's own factor is also taken before its Amount is overwritten
					// below, for the same reason as above.
					factor = split.Factor;
					// The percentage comes from the split row's main account on the side where
					// this row holds the split. Debit is checked first.
					IMainAccount mainAccount = HasSplit(AccountingSide.Debit) ? split.DebitAccount : split.CreditAccount;

					// The split amount is recomputed from the reduced Amount instead of being
					// reduced by a share of the subtracted value. For example, Amount 60 with
					// PercentBook 19 gives 60 * 19 / 100 = 11.4, which is then rounded by the
					// accounting unit.
					split.Amount = AccountingUnit.Round(Amount * mainAccount.PercentBook / 100);
					if (factor != decimal.Zero)
					{
						split.Quantity = decimal.Round(split.Amount / factor, 4, MidpointRounding.AwayFromZero);
					}
				}
			}
		}

		/// <summary>
		/// Die Bezeichnung abpfragen.
		/// </summary>
		public override string ToString()
		{
			// AccountingUnit has a public setter and can become null later, so a raw Amount string
			// is used as the fallback.
			return $"{DebitAccount} ./. {CreditAccount} {(AccountingUnit != null ? AccountingUnit.ToString(Amount) : Amount.ToString())}";
		}

		#endregion
	}
}
