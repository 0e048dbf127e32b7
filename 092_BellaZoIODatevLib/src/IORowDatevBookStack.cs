/*
 * Represents one imported DATEV booking row with its main, contra and internal accounts, amounts,
 * dates, document numbers and accounting key. SetRequired loads the core fields; a general
 * reversal tag of "1" negates the amount and flips the side at that point and records the
 * inversion. SwitchAccountingSideInverseAmounts and ResetAccountingSideAndAmountInversion toggle
 * that state, and the ToString helpers undo it so the text shows the values as imported. DATEV
 * accounts are turned into BellaZo accounts through the account mappings held in the import
 * information. An accounting circle stored through Set, together with its validation flag, decides
 * CanImportFinal.
 */
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BellaZo.IO.Datev.Lib
{
	public partial class IORowDatevBookStack : IORowDatev, IIORowDatevBookStack
	{
		/// <summary>
		/// Created once per row and bound to it. FullImportInformation and the ImportInformation
		/// override both return this same object, so flags written through one are seen through the
		/// other.
		/// </summary>
		private readonly IImportInformationBookStack _importInformation;
		/// <summary>
		/// Stays null until Set stores a circle, and GetAccountingCircle refuses to return it while
		/// it is null.
		/// </summary>
		private AccountingCircle _accountingCircle;

		public string TagGerneralReversalAffair { get; private set; } = string.Empty;



		/// <summary>
		/// The string fields start empty rather than null and the inversion flag starts cleared.
		/// AccountingKey and AccountingKeyTransmitted stay unset until SetRequired.
		/// </summary>
		public IORowDatevBookStack(uint rowNumber) : base(rowNumber)
		{
			_importInformation = new ImportInformationBookStack(this);
			DocumentNumber = string.Empty;
			DocumentNumber2 = string.Empty;
			ExplicitOpenItemNumber = string.Empty;
			BookingText = string.Empty;
			TagCurrency = string.Empty;
			TagCurrencyBase = string.Empty;
			AccountingGuid = Guid.Empty;
			MandateReferenceId = string.Empty;
			AreAccountingSideAndAmountByImportInverted = false;
		}

		/// <summary>
		/// Account is the first added impersonal or personal account and AccountContra is the last.
		/// If only one such account was added, both return the same object; if none was added, both
		/// are null.
		/// </summary>
		public IDatevAccount Account => GetDatevAccounts().FirstOrDefault(da => da.AccountType == DatevAccountType.ImpersonalAccount || da.AccountType == DatevAccountType.PersonalAccount);

		public IDatevAccount AccountContra => GetDatevAccounts().LastOrDefault(da => da.AccountType == DatevAccountType.ImpersonalAccount || da.AccountType == DatevAccountType.PersonalAccount);

		/// <summary>
		/// Cost1 accounts serve as the cost center and Cost2 accounts as the cost object. Only the
		/// first account of each type is used.
		/// </summary>
		public IDatevAccount AccountCostCenter => GetDatevAccounts().FirstOrDefault(da => da.AccountType == DatevAccountType.Cost1Account);

		public IDatevAccount AccountCostObject => GetDatevAccounts().FirstOrDefault(da => da.AccountType == DatevAccountType.Cost2Account);

		public AccountingCircle AccountingCircleForBellaZoId { get; private set; }

		/// <summary>
		/// The service date wins whenever it is set; otherwise the document date is used.
		/// IsDocumentDateAssigned therefore tests this combined date.
		/// </summary>
		public DateTime AccountingDate
		{
			get
			{
				if (!HasServiceDate)
				{
					return DocumentDate;
				}
				else
				{
					return ServiceDate;
				}
			}
		}

		public Guid AccountingGuid { get; set; }

		public string AccountingKey { get; set; }
		public string AccountingKeyTransmitted { get; private set; }

		public AccountingSide AccountingSide { get; private set; }

		public IEnumerable<IDatevAccount> AdditionalInternalAccounts => GetDatevAccounts().Where(da => da.AccountType == DatevAccountType.AdditionalInternalAccount);

		public IEnumerable<IDatevAccount> AllInternalAccounts => GetDatevAccounts().Where(a => a.AccountType == DatevAccountType.Cost1Account || a.AccountType == DatevAccountType.Cost2Account || a.AccountType == DatevAccountType.AdditionalInternalAccount);

		public decimal Amount { get; private set; }

		public decimal AmountBase { get; set; }

		public bool AreAccountingSideAndAmountByImportInverted { get; private set; }

		/// <summary>
		/// Relies on the missing-or-invalid flags in the import information, not on whether Account
		/// or AccountContra are non-null.
		/// </summary>
		public bool AreMainAccountsAssigned => !FullImportInformation.MissingOrInvalidAccount && !FullImportInformation.MissingOrInvalidAccountContra;

		public bool BillingDataFromCareApplication => AdditionalInternalAccounts.Any();

		public string BookingText { get; set; }

		/// <summary>
		/// Adds two conditions to the base CanImport: the accounting circle passed validation, and
		/// the row is not marked as coming from an earlier BellaZo export.
		/// </summary>
		public bool CanImportFinal => CanImport && IsAccountingCircleSuccessfullyValidated && !SkipImportIsFromPreviousBellaZoExport;

		public decimal Discount { get; set; }

		public DateTime DocumentDate { get; private set; }

		public string DocumentNumber { get; set; }

		public string DocumentNumber2 { get; set; }

		public decimal ExchangeRate { get; set; }

		public string ExplicitOpenItemNumber { get; set; }

		/// <summary>
		/// An explicit exchange rate takes precedence. Otherwise, with Amount 100 and AmountBase
		/// 110 the factor is 1.1. If either amount is zero the factor is 1. Inversion negates both
		/// amounts, so the ratio stays the same; ExchangeRate is never negated.
		/// </summary>
		public decimal FactorToDefaultAccountingUnit
		{
			get
			{
				if (ExchangeRate != default)
				{
					return ExchangeRate;
				}
				else if (Amount != default && AmountBase != default)
				{
					return AmountBase / Amount;
				}
				else
				{
					return decimal.One;
				}
			}
		}

		public IImportInformationBookStack FullImportInformation => _importInformation;

		public bool HasAccountingCircle => _accountingCircle != null;

		public bool HasAccountingGuid
		{
			get
			{
				return !AccountingGuid.Equals(Guid.Empty);
			}
		}

		public bool HasAccountingKey => AccountingKeyUtil.IsAssigned(AccountingKey);

		public bool HasAnyBellaZoInternalAccount => GetBellaZoInternalAccounts().Any();

		/// <summary>
		/// Returns false before reading Account or AccountContra whenever either main account is
		/// flagged missing or invalid.
		/// </summary>
		public bool HasAutomaticAccount
		{
			get
			{
				if (!AreMainAccountsAssigned)
				{
					return false;
				}
				return Account.IsAutomatic || AccountContra.IsAutomatic;
			}
		}
		public bool HasCostCenter => AccountCostCenter != null;

		public bool HasCostObject => AccountCostObject != null;

		/// <summary>
		/// Any non-zero discount counts, whatever its sign, so an inverted negative discount is
		/// still reported.
		/// </summary>
		public bool HasDiscount => Math.Abs(Discount) > 0.00M;

		public bool HasDocumentNumber => !string.IsNullOrWhiteSpace(DocumentNumber);

		private bool HasExplicitOpenItemNumber => !string.IsNullOrEmpty(ExplicitOpenItemNumber);

		/// <summary>
		/// Mirrors the first two branches of FactorToDefaultAccountingUnit. When this is false, the
		/// factor falls back to 1.
		/// </summary>
		public bool HasFactorToDefaultAccountingUnit => ExchangeRate != 0.0M || (Amount != 0.0M && AmountBase != 0.0M);

		public bool HasMandateAccount => MandateAccount != null;

		public bool HasMandateReferenceId => !string.IsNullOrEmpty(MandateReferenceId);

		public bool HasOpenItemNumber => !string.IsNullOrEmpty(OpenItemNumber);

		public bool HasBellaZoIdentity => BellaZoIdentity > 0;

		/// <summary>
		/// An unset DateTime equals MinValue, so only an assigned date is later than it.
		/// </summary>
		public bool HasServiceDate => ServiceDate > DateTime.MinValue;

		public bool HasTagCurrency => !string.IsNullOrWhiteSpace(TagCurrency);

		public bool HasTagCurrencyBase => !string.IsNullOrEmpty(TagCurrencyBase);

		public override IImportInformation ImportInformation => _importInformation;

		public bool IsAccountingCircleSuccessfullyValidated => FullImportInformation.IsAccountingCircleSuccessfullyValidated;

		/// <summary>
		/// Undefined, and any value other than Debit or Credit, counts as unassigned.
		/// </summary>
		public bool IsAccoutingSideAssigned => AccountingSide == AccountingSide.Debit || AccountingSide == AccountingSide.Credit;

		public bool IsAmountSalesAssigned => Amount != 0.0M;

		public bool IsDocumentDateAssigned => AccountingDate > DateTime.MinValue;

		public bool IsOpeningBalance { get; set; }

		public bool IsOpenItemLock { get; set; }

		public IInternalAccount MandateAccount { get; private set; }

		public string MandateReferenceId { get; set; }

		/// <summary>
		/// The open item number is taken in this order: ExplicitOpenItemNumber, then
		/// DocumentNumber2, then DocumentNumber. For example, an empty explicit number with
		/// DocumentNumber2 "R7" yields "R7". The first two are tested with IsNullOrEmpty, so a
		/// whitespace-only value still counts as set.
		/// </summary>
		public string OpenItemNumber
		{
			get
			{
				if (HasExplicitOpenItemNumber)
				{
					return ExplicitOpenItemNumber;
				}
				else if (! string.IsNullOrEmpty(DocumentNumber2))
				{
					return DocumentNumber2;
				}
				else
				{
					return DocumentNumber;
				}
			}
		}

		public int BellaZoIdentity { get; set; }

		public DateTime ServiceDate { get; set; }

		public bool SkipImportIsFromPreviousBellaZoExport => FullImportInformation.SkipImportIsFromPreviousBellaZoExport;

		public string TagCurrency { get; set; }

		public string TagCurrencyBase { get; set; }

		/// <summary>
		/// Only returns a circle after Set has stored a non-null one. The guard uses the
		/// missing-accounting-circle message.
		/// </summary>
		public AccountingCircle GetAccountingCircle()
		{
			Condition.IsValidOperationIf(_accountingCircle.IsNotNull(), Properties.Resources.ExceptionMessageMissingAccountingCircle);
			return _accountingCircle;
		}

		public string AccountingSideToStringLong()
		{
			if (!IsAccoutingSideAssigned)
			{
				return string.Empty;
			}
			if (AccountingSide == AccountingSide.Debit)
			{
				return Properties.Resources.CaptionLongSideDebit;
			}
			else
			{
				return Properties.Resources.CaptionLongSideCredit;
			}
		}

		/// <summary>
		/// Falls back to the abbreviation of the given default unit when TagCurrency is null, empty
		/// or whitespace.
		/// </summary>
		public string TagCurrencyToAbbreviation(IAccountingUnit @default)
		{
			if (!HasTagCurrency)
			{
				return @default.Abbreviation;
			}
			else
			{
				return TagCurrency;
			}
		}

		/// <summary>
		/// Returns null when there is no cost center. Otherwise the mapped BellaZo account is
		/// returned, which becomes null through the as cast if it is not an IInternalAccount.
		/// </summary>
		public IInternalAccount GetBellaZoAccountCostCenter()
		{
			if (!HasCostCenter)
			{
				return null;
			}
			else
			{
				return GetBellaZoInternalAccount(AccountCostCenter);
			}
		}

		public IInternalAccount GetBellaZoAccountCostObject()
		{
			if (!HasCostObject)
			{
				return null;
			}
			else
			{
				return GetBellaZoInternalAccount(AccountCostObject);
			}
		}

		/// <summary>
		/// Internal accounts without a mapping are skipped. Unlike the as cast in
		/// GetBellaZoInternalAccount, Cast throws an InvalidCastException when a mapped account is
		/// not an IInternalAccount.
		/// </summary>
		public IEnumerable<IInternalAccount> GetBellaZoInternalAccounts() => AllInternalAccounts.Where(a => ImportInformation.HasAccountMapping(a)).Select(a => ImportInformation.GetAccountMapping(a).AccountBellaZo).Cast<IInternalAccount>();

		private IInternalAccount GetBellaZoInternalAccount(IDatevAccount account) => ImportInformation.GetAccountMapping(account).AccountBellaZo as IInternalAccount;

		/// <summary>
		/// Throws whenever the import information flags the main account as missing or invalid.
		/// Otherwise it returns the mapped account, or null if that is not an IMainAccount.
		/// </summary>
		public IMainAccount GetBellaZoMainAccount()
		{
			if (FullImportInformation.MissingOrInvalidAccount)
			{
				throw new InvalidOperationException();
			}
			return ImportInformation.GetAccountMapping(Account).AccountBellaZo as IMainAccount;
		}

		/// <summary>
		/// Every precondition is checked before the lookup. Asking for the row's own side returns
		/// the main account, and asking for the opposite side returns the contra account. For
		/// example, a Debit row asked for Credit yields the mapped AccountContra.
		/// </summary>
		public IMainAccount GetBellaZoMainAccountBySide(AccountingSide accountingSide)
		{
			if (accountingSide == AccountingSide.Undefined)
			{
				throw new InvalidOperationException($"{nameof(accountingSide)} == {nameof(AccountingSide)}.{nameof(AccountingSide.Undefined)}");
			}
			if (!AreMainAccountsAssigned)
			{
				throw new InvalidOperationException($"! {nameof(AreMainAccountsAssigned)}");
			}
			if (!ImportInformation.HasAccountMapping(Account) || !ImportInformation.HasAccountMapping(AccountContra))
			{
				throw new InvalidOperationException($"! {nameof(ImportInformation)}.{nameof(ImportInformation.HasAccountMapping)}({nameof(Account)}) || ! {nameof(ImportInformation)}.{nameof(ImportInformation.HasAccountMapping)}({nameof(AccountContra)})");
			}
			if (!IsAccoutingSideAssigned)
			{
				throw new InvalidOperationException($"! {nameof(IsAccoutingSideAssigned)}");
			}
			if (accountingSide == AccountingSide)
			{
				return GetBellaZoMainAccount();
			}
			else
			{
				return GetBellaZoMainAccountContra();
			}
		}

		public IMainAccount GetBellaZoMainAccountContra()
		{
			if (FullImportInformation.MissingOrInvalidAccountContra)
			{
				throw new InvalidOperationException();
			}
			return ImportInformation.GetAccountMapping(AccountContra).AccountBellaZo as IMainAccount;
		}

		/// <summary>
		/// This method and SwitchAccountingSideInverseAmounts work as a pair. Switching is allowed
		/// only while the row is not inverted and resetting only while it is, so the flag always
		/// matches the current signs. Because negation undoes itself, Amount 50 Debit becomes -50
		/// Credit and then 50 Debit again.
		/// </summary>
		public void ResetAccountingSideAndAmountInversion()
		{
			Condition.IsValidOperationIf(AreAccountingSideAndAmountByImportInverted);
			InternalSwitchAccountingSideInverseAmounts();
			AreAccountingSideAndAmountByImportInverted = false;
		}

		public void SwitchAccountingSideInverseAmounts()
		{
			Condition.IsValidOperationIf(!AreAccountingSideAndAmountByImportInverted);
			InternalSwitchAccountingSideInverseAmounts();
			AreAccountingSideAndAmountByImportInverted = true;
		}

		/// <summary>
		/// Negates Amount, AmountBase and Discount, but not ExchangeRate.
		/// </summary>
		private void InternalSwitchAccountingSideInverseAmounts()
		{
			AccountingSide = AccountingSide.Switch();
			Amount *= -1;
			AmountBase *= -1;
			Discount *= -1;
		}

		/// <summary>
		/// Stores the circle even when it is null, together with the validation result. Error text
		/// is overwritten only when the new errors are not blank, so an earlier message survives an
		/// empty call.
		/// </summary>
		public void Set(AccountingCircle accountingCircle, bool validationSuccesful, string errors = null)
		{
			_accountingCircle = accountingCircle;
			FullImportInformation.IsAccountingCircleSuccessfullyValidated = validationSuccesful;
			if (!string.IsNullOrWhiteSpace(errors))
			{
				FullImportInformation.ErrorsAccountingCircleValidation = errors;
			}
		}

		/// <summary>
		/// Requires a positive BellaZoIdentity. A null circle is ignored, so any previously stored
		/// circle is kept.
		/// </summary>
		public void SetAccountingCircleForBellaZoIdentity(AccountingCircle accountingCircle)
		{
			Condition.IsValidOperationIf(HasBellaZoIdentity);
			if (accountingCircle == null)
			{
				return;
			}
			AccountingCircleForBellaZoId = accountingCircle;
		}

		/// <summary>
		/// The missing-mandate flag always follows the new value, so passing null sets it and
		/// passing an account clears it.
		/// </summary>
		public void SetMandateAccount(IInternalAccount account)
		{
			MandateAccount = account;
			FullImportInformation.MissingMandateAccount = MandateAccount.IsNull();
		}

		/// <summary>
		/// A general reversal tag of exactly "1" negates the amount and flips the side before they
		/// are stored, and marks the row as inverted and as a reversal. AmountBase and Discount are
		/// not touched here. Adding account before accountContra is what lets Account (first) and
		/// AccountContra (last) tell them apart.
		/// </summary>
		public void SetRequired(IDatevAccount account, IDatevAccount accountContra, decimal amountSales, AccountingSide accountingSide, DateTime documentDate, string accountingKey, string accountingKeyTransmitted, string tagGeneralReversal)
		{
			if (tagGeneralReversal == "1")
			{
				amountSales *= -1;
				accountingSide = accountingSide.Switch();
				AreAccountingSideAndAmountByImportInverted = true;
				IsGeneralReversalAffair = true;
			}
			if (account != null)
			{
				Add(account);
			}
			if (accountContra != null)
			{
				Add(accountContra);
			}
			Amount = amountSales;
			AccountingSide = accountingSide;
			DocumentDate = documentDate;
			AccountingKey = accountingKey;
			AccountingKeyTransmitted = accountingKeyTransmitted;
		}

		/// <summary>
		/// The parts appear in a fixed order, each ending in "; ", with a line break after the
		/// accounting side. Parts whose value is absent contribute an empty string.
		/// </summary>
		public string ToStringTranslated()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(AmountToString());
			stringBuilder.AppendLine(AccountingSideToString());
			stringBuilder.Append(AccountToString());
			stringBuilder.Append(AccountContraToString());
			stringBuilder.Append(AccountingKeyToString());
			stringBuilder.Append(AccountingDateToString());
			stringBuilder.Append(DocumentFieldToString());
			stringBuilder.Append(DocumentField2ToString());
			stringBuilder.Append(DiscountToString());
			stringBuilder.Append(BookingTextToString());
			stringBuilder.Append(CostCenterToString());
			stringBuilder.Append(CostObjectToString());
			stringBuilder.Append(MandateReferenceIdToString());
			stringBuilder.Append(AccountingGuidToString());
			stringBuilder.Append(BellaZoIdentityToString());
			return stringBuilder.ToString();
		}

		private string MandateReferenceIdToString()
		{
			if (!HasMandateReferenceId)
			{
				return string.Empty;
			}
			return Properties.Resources.CaptionMandateReferenceId + ": " + MandateReferenceId + SeparatorWithSpace();
		}

		private string AccountingGuidToString()
		{
			if (!HasAccountingGuid)
			{
				return string.Empty;
			}
			return Properties.Resources.CaptionDatevAccountingGuid + ": " + AccountingGuid.ToString() + SeparatorWithSpace();
		}

		private string BellaZoIdentityToString()
		{
			if (!HasBellaZoIdentity)
			{
				return string.Empty;
			}
			return Properties.Resources.CaptionBellaZoIdentity + ": " + BellaZoIdentity + SeparatorWithSpace();
		}

		private string CostObjectToString()
		{
			if (!HasCostObject)
			{
				return string.Empty;
			}
			return Properties.Resources.CaptionCost2Account + ": " + AccountCostObject.AccountNumber.ToString() + SeparatorWithSpace();
		}

		private string CostCenterToString()
		{
			if (!HasCostCenter)
			{
				return string.Empty;
			}
			return Properties.Resources.CaptionCost1Account + ": " + AccountCostCenter.AccountNumber.ToString() + SeparatorWithSpace();
		}

		private static string SeparatorWithSpace() => "; ";

		private string BookingTextToString()
		{
			if (string.IsNullOrEmpty(BookingText))
			{
				return string.Empty;
			}
			return Properties.Resources.CaptionBookingText + ": " + BookingText + SeparatorWithSpace();
		}

		/// <summary>
		/// Shows the discount with its sign as imported, undoing any inversion.
		/// </summary>
		private string DiscountToString()
		{
			decimal discount = AreAccountingSideAndAmountByImportInverted ? -1 * Discount : Discount;
			if (!HasDiscount)
			{
				return string.Empty;
			}
			return Properties.Resources.CaptionDiscountAmount + ": " + discount + SeparatorWithSpace();
		}

		private string DocumentField2ToString()
		{
			if (string.IsNullOrEmpty(DocumentNumber2))
			{
				return string.Empty;
			}
			return string.Format(Properties.Resources.CaptionDocumentField, 2) + ": " + DocumentNumber2 + SeparatorWithSpace();
		}

		private string DocumentFieldToString()
		{
			if (!HasDocumentNumber)
			{
				return string.Empty;
			}
			return string.Format(Properties.Resources.CaptionDocumentField, 1) + ": " + DocumentNumber + SeparatorWithSpace();
		}

		private string AccountingDateToString() => Properties.Resources.CaptionAccountingDate + ": " + AccountingDate.ToShortDateString() + SeparatorWithSpace();

		private string AccountingKeyToString()
		{
			if (!HasAccountingKey)
			{
				return string.Empty;
			}
			return Properties.Resources.CaptionAccountingKey + ": " + AccountingKey + SeparatorWithSpace();
		}

		private string AccountContraToString() => Properties.Resources.CaptionAccountContra + ": " + AccountContra.AccountNumber.ToString() + SeparatorWithSpace();

		private string AccountToString() => Properties.Resources.CaptionAccount + ": " + Account.AccountNumber.ToString() + SeparatorWithSpace();

		/// <summary>
		/// Flips the side back when the row is inverted, so the imported side is shown.
		/// </summary>
		private string AccountingSideToString() => (AreAccountingSideAndAmountByImportInverted ? AccountingSide.Switch() : AccountingSide).ToDisplayName() + SeparatorWithSpace();

		/// <summary>
		/// For example, an amount of 100 imported with the reversal tag is stored as -100 but shown
		/// as 100.
		/// </summary>
		private string AmountToString()
		{
			decimal amountSales = AreAccountingSideAndAmountByImportInverted ? -1 * Amount : Amount;
			return Properties.Resources.CaptionSales + ": " + amountSales + SeparatorWithSpace();
		}

		/// <summary>
		/// Set only by SetRequired. ResetAccountingSideAndAmountInversion clears the inversion flag
		/// but leaves this one unchanged.
		/// </summary>
		public bool IsGeneralReversalAffair { get; private set; }
		public IAccountingKey AssignedAccountingKey { get; set; }
		public IAccountingKey AssignedAccountingKeySub1 { get; set; }
		public IAccountingKey AssignedAccountingKeySub2 { get; set; }
	}
}
