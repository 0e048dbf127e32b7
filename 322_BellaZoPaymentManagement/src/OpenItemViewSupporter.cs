/*
 * Holds the in-memory state behind an open-item payment view: open-item and main-account balances,
 * payment instructions, payment settings, bank movements, contact links and the user's input per
 * row. Callers fill it through the Add and Set overloads and set the filter flags as properties.
 * They then query it for visibility, grouping and sorting, highlighting and paying subtotals. An
 * open item is always reached by casting a balance's Account to IOpenItemAccount. Its main
 * account, then the payment setting of that account's mandatory client, then the mandate, are
 * derived from it in that order. Input state lives on two levels, balance rows and term-of-payment
 * rows, and removing balance rows also drops the term-of-payment rows of the same open item.
 */
namespace BellaZo.Payment.Management {
	using C1.Win.C1FlexGrid;
	using global::BellaZo.Base.Lib;
	using global::BellaZo.Connectors.Lib;
	using global::BellaZo.Payment.Lib;
	using global::BellaZo.MelnoFen.Lib;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	public class OpenItemViewSupporter {
		private readonly List<BankingAccount> _bankingAccounts;
		private readonly List<Instruction> _instructions;
		/// <summary>
		/// User input per balance row; Add(RowArgsBalance) checks that no row for the same balance
		/// exists yet, so lookups by balance expect at most one match.
		/// </summary>
		private readonly List<RowArgsBalance> _openItemBalanceData;
		private readonly List<SimpleBalance> _openItemBalances;
		private readonly List<SimpleBalance> _mainAccountsBalances;
		private readonly List<PaymentSetting> _paymentSettings;
		private readonly List<RowArgs> _termOfPaymentData;
		/// <summary>
		/// Replaced as a whole by Add(Dictionary), never merged.
		/// </summary>
		private Dictionary<IAccount, Contact> _accountLinks;
		/// <summary>
		/// Replaced as a whole by SetExpanded; IsExpanded checks membership here.
		/// </summary>
		private List<IMainAccount> _expanded;
		/// <summary>
		/// Replaced as a whole by Set(BankMovement[]); used for subtotals and for matching
		/// transmitted instructions.
		/// </summary>
		private IEnumerable<BankMovement> _movements;

		public OpenItemViewSupporter() {
			_bankingAccounts = new List<BankingAccount>();
			_instructions = new List<Instruction>();
			_openItemBalanceData = new List<RowArgsBalance>();
			_openItemBalances = new List<SimpleBalance>();
			_mainAccountsBalances = new List<SimpleBalance>();
			_paymentSettings = new List<PaymentSetting>();
			_termOfPaymentData = new List<RowArgs>();
			_accountLinks = new Dictionary<IAccount, Contact>();
			_expanded = new List<IMainAccount>();
			_movements = new List<BankMovement>();
			// Default grouping order is the main account's Number; setting SortFunction to null
			// keeps the order in which GroupBy meets the accounts.
			SortFunction = g => g.Key.Number;
		}

		public IEnumerable<BankingAccount> BankingAccounts => _bankingAccounts;
		public bool CreditOpenItemVisible { get; set; }

		/// <summary>
		/// Exclusive or: true only when exactly one of debit and credit is shown, e.g. debit true
		/// and credit false gives true, both true gives false.
		/// </summary>
		public bool DebitOrCreditOpenItemVisible => DebitOpenItemVisible && !CreditOpenItemVisible || CreditOpenItemVisible && !DebitOpenItemVisible;
		public User CurrentUser { get; set; }
		public bool DebitOpenItemVisible { get; set; }
		public bool DebitOpenItemWithOutMandateVisible { get; set; }
		public bool OnlyAcceptedVisible { get; set; }
		public bool OnlyAllocatedVisible { get; set; }
		public bool OpenItemWithoutBankContactVisible { get; set; }
		public int AcceptOnlyDaysBefore { get; set; }
		public bool ReverseSort { get; set; }
		public Func<IGrouping<IMainAccount, SimpleBalance>, IComparable>? SortFunction { get; set; }

		/// <summary>
		/// Keeps the caller's dictionary instance instead of copying its entries, so later changes
		/// to it show up in GetContact.
		/// </summary>
		public void Add(Dictionary<IAccount, Contact> links) {
			Condition.ArgumentIsNotNull(links, nameof(links));
			_accountLinks = links;
		}

		public void Add(BankingAccount[] bankingAccounts) {
			Condition.ArgumentIsNotNull(bankingAccounts, nameof(bankingAccounts));
			_bankingAccounts.AddRange(bankingAccounts);
		}

		public void AddOpenItemBalances(SimpleBalance[] balances) {
			Condition.ArgumentIsNotNull(balances, nameof(balances));
			_openItemBalances.AddRange(balances);
		}
		public void AddMainAccountBalances(SimpleBalance[] balances) {
			Condition.ArgumentIsNotNull(balances, nameof(balances));
			_mainAccountsBalances.AddRange(balances);
		}

		public void Add(Instruction[] instructions) {
			Condition.ArgumentIsNotNull(instructions, nameof(instructions));
			_instructions.AddRange(instructions);
		}

		public void Add(RowArgsBalance rowArgs) {
			Condition.ArgumentIsNotNull(rowArgs, "inputStateLevelBalance");
			// Rejects a second row for a balance that already has input data.
			Condition.ArgumentIs(rowArgs, a => _openItemBalanceData.None(d => d.Balance == rowArgs.Balance), "args");
			_openItemBalanceData.Add(rowArgs);
		}

		public void Add(PaymentSetting[] settings) {
			Condition.ArgumentIsNotNull(settings, nameof(settings));
			// Each setting must not be marked deleted, otherwise the check fails for the whole
			// array.
			Condition.ArgumentsAre(
				settings,
				s => !s.IsDeleted,
				nameof(settings));
			_paymentSettings.AddRange(settings);
		}

		public void Add(RowArgs rowArgs) {
			Condition.ArgumentIsNotNull(rowArgs, "inputStateLevelTermOfPayment");
			_termOfPaymentData.Add(rowArgs);
		}

		public List<RowArgsBalance> GetAcceptedOpenItemBalanceData() {
			return _openItemBalanceData.Where(args => args.Accepted).ToList();
		}

		public List<RowArgsBalance> GetNewAcceptedOpenItemBalanceData() {
			return _openItemBalanceData.Where(args => args.IsNewAccepted).ToList();
		}

		public List<RowArgsBalance> GetAllocatedOpenItemBalanceData() {
			return _openItemBalanceData.Where(args => args.Allocated).ToList();
		}

		public List<RowArgsBalance> GetAllocatedAndModifiedOpenItemBalanceData() {
			return _openItemBalanceData.Where(args => args.Allocated && args.Modified).ToList();
		}

		public List<RowArgsBalance> GetAllOpenItemBalanceData() {
			return _openItemBalanceData.ToList();
		}

		public IEnumerable<SimpleBalance> GetOpenItemBalances(IMainAccount mainAccount) {
			return _openItemBalances.Where(b => GetMainAccount(b) == mainAccount);
		}

		/// <summary>
		/// Null when no main-account balance was added for this account.
		/// </summary>
		public SimpleBalance? GetBalance(IMainAccount mainAccount) {
			return _mainAccountsBalances.FirstOrDefault(b => b.Account == mainAccount);
		}

		/// <summary>
		/// Highlights only in a single-sided view, when the account's balance lies on the other
		/// side: the debit view highlights a credit balance, the credit view a debit balance. A
		/// missing balance gives false.
		/// </summary>
		public bool UpdateStyleToHighlighted(IMainAccount mainAccount) {
			Condition.ArgumentIsNotNull(mainAccount, nameof(mainAccount));
			if (!DebitOrCreditOpenItemVisible) {
				return false;
			}

			SimpleBalance? balance = GetBalance(mainAccount);
			if (DebitOpenItemVisible) {
				return balance?.IsCredit ?? false;
			}

			return balance?.IsDebit ?? false;
		}

		public IEnumerable<IGrouping<IMainAccount, SimpleBalance>> GetOpenItemBalancesGroupedByMainAccountAndSorted() {
			// Lazy query: it reads the current balances each time it is enumerated. Reverse runs
			// after OrderBy, so accounts with equal keys also swap order.
			IEnumerable<IGrouping<IMainAccount, SimpleBalance>> query = _openItemBalances.GroupBy(b => GetOpenItem(b).MainAccount);
			if (SortFunction != null) {
				query = query.OrderBy(SortFunction);
				if (ReverseSort) {
					query = query.Reverse();
				}
			}

			return query;
		}

		public decimal GetBankingAccountSubtotal(IMainAccount mainAccount) {
			Condition.ArgumentIsNotNull(mainAccount, nameof(mainAccount));
			// Takes the balance of the movement with the highest Id for this account; with no
			// movement LastOrDefault yields 0.
			return _movements.Where(bm => bm.Account == mainAccount)
				.OrderBy(bm => bm.Id)
				.Select(bm => bm.Balance)
				.LastOrDefault();
		}

		public Contact? GetContact(SimpleBalance balance) {
			return GetContact(GetMainAccount(balance));
		}

		/// <summary>
		/// A balance without a mandate matches only instructions whose Mandate is also null.
		/// </summary>
		public Instruction? GetInstructionIfNotTransmitted(SimpleBalance balance) {
			Condition.ArgumentIsNotNull(balance, nameof(balance));
			IOpenItemAccount openItem = GetOpenItem(balance);
			IInternalAccount? mandate = GetMandate(balance);
			return _instructions.FirstOrDefault(i => !i.Transmitted && i.OpenItem == openItem && i.Mandate == mandate);
		}

		public static IMainAccount GetMainAccount(SimpleBalance balance) {
			return GetOpenItem(balance).MainAccount;
		}

		public IInternalAccount? GetMandate(SimpleBalance balance) {
			IMainAccount account = GetMainAccount(balance);
			// The setting's Mandates value is compared with the Type of the balance's internal
			// accounts; without a setting or a Mandates value there is no mandate.
			PaymentSetting? setting = GetPaymentSetting(account.MandatoryClient);
			if (setting == null || setting.Mandates == null) {
				return null;
			}

			return balance.Accounts
				.OfType<IInternalAccount>()
				.FirstOrDefault(a => a.Type == setting.Mandates);
		}

		public IEnumerable<Instruction> GetNotTransmittedInstructionsWithBalanceZero(Instruction[] ominousInstructions) {
			// The second Where also filters the added instructions, so only untransmitted ones
			// remain from both sources.
			Instruction[] notTransmitted =
				_instructions.Where(i => !i.Transmitted)
				.Concat(ominousInstructions)
				.Where(i => !i.Transmitted)
				.ToArray();
			// The result has two disjoint parts: instructions whose open item has a zero balance
			// and whose mandate is null or equals the balance's second account, and instructions
			// whose open item has no balance at all.
			List<SimpleBalance> zeroBalances = _openItemBalances.Where(b => b.Amount == decimal.Zero).ToList();
			return notTransmitted
				.Where(i => zeroBalances.Any(b => i.OpenItem == b.Account && (i.Mandate == null || b.Accounts[1] == i.Mandate)))
				.Concat(notTransmitted.Where(i => _openItemBalances.None(b => b.Account == i.OpenItem)));
		}

		public static IOpenItemAccount GetOpenItem(SimpleBalance balance) {
			return (IOpenItemAccount)balance.Account;
		}

		/// <summary>
		/// Sums Paying over rows that are both allocated and accepted, which is at most the
		/// allocated-only sum when Paying values are non-negative.
		/// </summary>
		public decimal GetPayingAcceptedForClientBankAccount(IMainAccount bankAccount) {
			Condition.ArgumentIsNotNull(bankAccount, nameof(bankAccount));
			return GetOpenItemBalanceDataForClientBankAccount(bankAccount)
				.Where(op => op.Allocated && op.Accepted)
				.Sum(op => op.Paying);
		}

		public decimal GetPayingAllocatedForClientBankAccount(IMainAccount bankAccount) {
			Condition.ArgumentIsNotNull(bankAccount, nameof(bankAccount));
			return GetOpenItemBalanceDataForClientBankAccount(bankAccount)
				.Where(op => op.Allocated)
				.Sum(op => op.Paying);
		}

		public decimal GetPayingOrderedForClientBankAccount(IMainAccount bankAccount) {
			Condition.ArgumentIsNotNull(bankAccount, nameof(bankAccount));
			// Only unbooked movements count as evidence.
			var openMovements = _movements.Where(m => !m.Booked).ToList();
			// Sums transmitted, still open instructions from this bank account, leaving out any
			// that an unbooked movement matches with a rating above 0.9.
			return _instructions
				.Where(i =>
					i.Source == bankAccount
					&& i.Transmitted
					&& i.IsOpen
					&& openMovements.None(m => new InstructionEvidence(m, i).Rating > 0.9M))
				.Sum(i => i.Paying);
		}

		public decimal GetPayingOverAllForClientBankAccount(IMainAccount bankAccount) {
			Condition.ArgumentIsNotNull(bankAccount, nameof(bankAccount));
			return GetOpenItemBalanceDataForClientBankAccount(bankAccount)
				.Sum(op => op.Paying);
		}

		public PaymentSetting? GetPaymentSetting(IMandatoryClient mandatoryClient) {
			Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));
			// When several settings share a client, the one added last wins.
			return _paymentSettings.LastOrDefault(s => s.MandatoryClient == mandatoryClient);
		}

		public RowArgsBalance? GetReferenceToBalanceData(SimpleBalance balance) {
			Condition.ArgumentIsNotNull(balance, nameof(balance));
			return _openItemBalanceData.FirstOrDefault(d => d.Balance == balance);
		}

		public RowArgsBalance? GetReferenceToBalanceData(RowArgs termOfPayment) {
			Condition.ArgumentIsNotNull(termOfPayment, nameof(termOfPayment));
			// Finds the balance row whose lookup carries this term-of-payment row as UserData;
			// rows without a lookup are skipped.
			return _openItemBalanceData
				.Where(d => d.Lookup.IsNotNull() && d.Lookup.UserData is RowArgs)
				.FirstOrDefault(d => ((RowArgs)d.Lookup.UserData!) == termOfPayment);
		}

		/// <summary>
		/// Returns the instruction of every modified row that has one, whatever its Transmitted
		/// state.
		/// </summary>
		public List<Instruction> GetRejected() {
			return _openItemBalanceData
				.Where(args => args.Modified && args.Instruction != null)
				.Select(args => args.Instruction!)
				.ToList();
		}

		public IEnumerable<RowArgs> GetTermOfPaymentData(IOpenItemAccount openItem) {
			return _termOfPaymentData.Where(data => (data.OpenItem == openItem));
		}

		public IEnumerable<SimpleBalance> GetVisibleBalances(IEnumerable<SimpleBalance> balances) {
			return balances.Where(IsVisible).ToList();
		}

		public bool HasBalanceData(SimpleBalance balance) {
			Condition.ArgumentIsNotNull(balance, nameof(balance));
			return _openItemBalanceData.Any(d => d.Balance == balance);
		}

		/// <summary>
		/// Same matching as GetNotTransmittedInstructionsWithBalanceZero, answered as a yes or no.
		/// </summary>
		public bool HasNotTransmittedInstructionWithBalanceZero(Instruction[] ominousInstructions) {
			Instruction[] notTransmitted =
				_instructions.Where(i => !i.Transmitted)
				.Concat(ominousInstructions.Where(i => !i.Transmitted))
				.ToArray();
			return _openItemBalances.Where(b => b.Amount == decimal.Zero).ToList()
				.Any(b => notTransmitted.Any(i =>
					i.OpenItem == b.Account && (i.Mandate == null || b.Accounts[1] == i.Mandate)))
				|| notTransmitted.Any(i => _openItemBalances.None(b => b.Account == i.OpenItem));
		}

		public bool HasPossibleConcurrentTransmittedInstruction(RowArgs termOfPayment) {
			return _instructions.Any(i => IsPossibleConcurrentTransmittedInstruction(i, termOfPayment));
		}

		public bool IsExpanded(IMainAccount mainAccount) {
			Condition.ArgumentIsNotNull(mainAccount, nameof(mainAccount));
			return _expanded.Contains(mainAccount);
		}

		public bool IsVisible(SimpleBalance balance) {
			Condition.ArgumentIsNotNull(balance, nameof(balance));
			// Zero balances are never shown.
			if (balance.Amount == decimal.Zero) {
				return false;
			}

			// A negative AcceptOnlyDaysBefore turns the term check off.
			if (AcceptOnlyDaysBefore >= 0 && !GetOpenItem(balance).GetTermsIsRelevant(AcceptOnlyDaysBefore)) {
				return false;
			}

			// A negative amount is a credit item.
			if (balance.Amount < decimal.Zero && !CreditOpenItemVisible) {
				return false;
			}

			// A positive amount is a debit item. It is shown only if its own kind is enabled: with
			// a mandate it needs DebitOpenItemVisible, without one it needs
			// DebitOpenItemWithOutMandateVisible. For example, 50 with a mandate stays hidden when
			// only the without-mandate flag is set.
			if (balance.Amount > decimal.Zero && !DebitOpenItemVisible && !DebitOpenItemWithOutMandateVisible) {
				return false;
			}

			if (balance.Amount > decimal.Zero && GetMandate(balance) != null && !DebitOpenItemVisible) {
				return false;
			}

			if (balance.Amount > decimal.Zero && GetMandate(balance) == null && !DebitOpenItemWithOutMandateVisible) {
				return false;
			}

			// With OnlyAllocatedVisible set, a balance needs a pending untransmitted instruction
			// to be shown.
			if (HasNoneNotTransmittedInstruction(balance) && OnlyAllocatedVisible) {
				return false;
			}

			RowArgsBalance? detail = _openItemBalanceData.FirstOrDefault(bd => bd.Balance == balance);
			// With OnlyAcceptedVisible set, a balance without an input row counts as not accepted.
			if (OnlyAcceptedVisible
				&& (detail == null || !detail.Accepted)
				) {
				return false;
			}

			return true;
		}

		public bool IsVisible(IMainAccount mainAccount) {
			Condition.ArgumentIsNotNull(mainAccount, nameof(mainAccount));
			// A main account is shown when at least one of its open-item balances is shown.
			return GetOpenItemBalances(mainAccount).Any(IsVisible);
		}

		public bool IsVisibleWhenMissingBankContact(IMainAccount mainAccount) {
			// The flag shows the account regardless of contacts; otherwise it needs a linked
			// contact with at least one bank contact.
			if (OpenItemWithoutBankContactVisible) {
				return true;
			}

			Contact? contact = GetContact(mainAccount);
			return contact != null && contact.BankContacts.Any();
		}

		public void Remove(Instruction[] instructions) {
			Condition.ArgumentIsNotNull(instructions, nameof(instructions));
			// Skips instructions that are not held; List.Remove drops only the first occurrence of
			// each.
			foreach (Instruction instruction in instructions.Where(i => _instructions.Contains(i))) {
				_instructions.Remove(instruction);
			}
		}

		public void RemoveBalancesForOpenItemsOf(IMainAccount mainAccount) {
			// ToList takes a snapshot so that removing does not change the sequence being
			// iterated.
			foreach (SimpleBalance balance in _openItemBalances.Where(balance => GetMainAccount(balance) == mainAccount).ToList()) {
				_openItemBalances.Remove(balance);
			}
		}

		public void RemoveUserInputStateFor(IMainAccount mainAccount) {
			Condition.ArgumentIsNotNull(mainAccount, nameof(mainAccount));
			// Each removed balance row also removes the term-of-payment rows of its open item.
			foreach (RowArgsBalance item in _openItemBalanceData.Where(a => GetMainAccount(a.Balance) == mainAccount).ToList()) {
				_openItemBalanceData.Remove(item);
				RemoveInputStateOnLevelTermOfPayment(item.Balance);
			}
		}

		/// <summary>
		/// Leaves the balance-level rows in place, unlike ResetUserInputState.
		/// </summary>
		public void ResetTermOfPaymentData() {
			_termOfPaymentData.Clear();
		}

		public void ResetUserInputState() {
			_openItemBalanceData.Clear();
			_termOfPaymentData.Clear();
		}

		public void Set(BankMovement[] movements) {
			Condition.ArgumentIsNotNull(movements, nameof(movements));
			_movements = movements.ToList();
		}

		public void SetExpanded(IMainAccount[] mainAccounts) {
			Condition.ArgumentIsNotNull(mainAccounts, nameof(mainAccounts));
			_expanded = mainAccounts.ToList();
		}

		private Contact? GetContact(IAccount? account) {
			if (account == null) {
				return null;
			}

			// A missing link leaves contact null.
			_accountLinks.TryGetValue(account, out Contact? contact);
			return contact;
		}

		private IEnumerable<RowArgsBalance> GetOpenItemBalanceDataForClientBankAccount(IMainAccount bankAccount) {
			// Selects rows by their Source, the paying bank account, not by the open item's main
			// account.
			return GetAllOpenItemBalanceData()
				.Where(op => op.Source == bankAccount);
		}

		private bool HasNoneNotTransmittedInstruction(SimpleBalance balance) {
			return GetInstructionIfNotTransmitted(balance) == null;
		}

		private bool IsPossibleConcurrentTransmittedInstruction(
			Instruction instruction,
			RowArgs termOfPayment) {
			// A transmitted instruction for the same open item whose paying amount equals the
			// absolute clearing counts as concurrent while its transmission plus 10 days is after
			// the term date. For example, with transmission on the 1st, a term date of the 5th
			// gives true and one of the 12th gives false. A missing timestamp falls back to the
			// type's default value.
			if (instruction.OpenItem == termOfPayment.OpenItem
				&& instruction.Transmitted
				&& instruction.PayingAmount == Math.Abs(termOfPayment.Clearing)) {
				return instruction.TransmissionTimestamp.GetValueOrDefault().AddDays(10) > termOfPayment.Date;
			}

			return false;
		}

		private void RemoveInputStateOnLevelTermOfPayment(SimpleBalance balance) {
			// Matches by open item only, so every term-of-payment row of that open item is
			// removed.
			foreach (RowArgs item in _termOfPaymentData.Where(i => i.OpenItem == GetOpenItem(balance)).ToList()) {
				_termOfPaymentData.Remove(item);
			}
		}
	}
}
