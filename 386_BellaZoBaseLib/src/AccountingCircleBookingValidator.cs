/*
 * Sorts a list of accounting circles into error categories and the circles that may be booked.
 * Validate runs the checks in a fixed order: well-formedness, already persisted, finish date, lock
 * date (skipped when booking in locked periods is allowed) and locked accounts. Each check appends
 * its failing circles both to its own result list and to the shared _errors list. AllowToBook is
 * the input minus _errors, so a circle may appear in several error lists but never in AllowToBook
 * once it failed any check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	public class AccountingCircleBookingValidator
	{
		private readonly bool _allowDynamicOpenItems;
		private readonly bool _allowToBookInLockedPeriods;
		/// <summary>
		/// Collects failing circles across all checks of one Validate call; AllowToBook is derived
		/// from it.
		/// </summary>
		private readonly List<AccountingCircle> _errors = new List<AccountingCircle>();

		public AccountingCircleBookingValidator(bool allowDynamicOpenItems, bool allowToBookInLockedPeriods)
		{
			_allowDynamicOpenItems = allowDynamicOpenItems;
			_allowToBookInLockedPeriods = allowToBookInLockedPeriods;
		}

		public AccountingCircleBookingValidatorResult Validate(List<AccountingCircle> accountingCircles)
		{
			Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");
			Condition.ArgumentsAreNotNull(accountingCircles, "accountingCircles");

			// Cleared so failures from an earlier call do not exclude circles of this one.
			this._errors.Clear();

			var result = new AccountingCircleBookingValidatorResult();
			this.ValidateWellFormed(accountingCircles, result);
			result.AlreadyBooked.AddRange(this.ValidateNotBooked(accountingCircles));
			result.InjuresDateFinished.AddRange(this.ValidateDateFinished(accountingCircles));
			result.InjuresDateLocked.AddRange(this.ValidateDateLocked(accountingCircles));
			result.InjuresLockedAccounts.AddRange(this.ValidateLockedAccounts(accountingCircles));

			// Except also drops duplicates, so a circle listed twice in the input appears once in
			// AllowToBook.
			result.AllowToBook.AddRange(accountingCircles.Except(this._errors));

			return result;
		}

		/// <summary>
		/// Queries real data for a single day: start and end are both the circle's accounting date.
		/// </summary>
		private static QueryByDateParameter CreateAccountingCircleQuery(AccountingCircle accountingCircle)
		{
			return new QueryByDateParameter(accountingCircle.MandatoryClient, accountingCircle.Assessment, TransactionDataEnum.RealData, accountingCircle.AccountingDate, accountingCircle.AccountingDate);
		}

		/// <summary>
		/// Comparing dates only makes a booking on the finish day itself count. A circle without a
		/// mandatory client never fails this check.
		/// </summary>
		private static bool InjuresDateFinished(AccountingCircle c)
		{
			if (c.MandatoryClient != null && c.AccountingDate.Date <= c.MandatoryClient.DateFinish.Date)
			{
				return IsBookingInMainAccountTypeAmountDifferentZero(c);
			}

			return false;
		}

		private static bool InjuresDateLocked(AccountingCircle c)
		{
			if (c.MandatoryClient != null && c.AccountingDate.Date <= c.MandatoryClient.DateLock.Date)
			{
				return IsBookingInMainAccountTypeAmountDifferentZero(c);
			}

			return false;
		}

		/// <summary>
		/// Any stops at the first matching balance.
		/// </summary>
		private static bool IsBookingInMainAccountTypeAmountDifferentZero(AccountingCircle accountingCircle)
		{
			return accountingCircle.GetSimpleBalances(CreateAccountingCircleQuery(accountingCircle)).Any(IsNonZeroMainBalance);
		}

		private static bool IsNonZeroMainBalance(SimpleBalance balance)
		{
			// Only balances on Double-degree accounts with a nonzero amount count; zero balances
			// or other degrees are ignored.
			return balance.Account.Degree == AccountDegree.Double && balance.Amount != 0M;
		}

		private IEnumerable<AccountingCircle> ValidateDateFinished(IEnumerable<AccountingCircle> accountingCircles)
		{
			var errors = accountingCircles.Where(InjuresDateFinished).ToList();
			this._errors.AddRange(errors);
			return errors;
		}

		private IEnumerable<AccountingCircle> ValidateDateLocked(IEnumerable<AccountingCircle> accountingCircles)
		{
			// When locked periods are allowed, an empty list is used so nothing is added to
			// _errors.
			var errors = this._allowToBookInLockedPeriods
				? new List<AccountingCircle>()
				: accountingCircles.Where(InjuresDateLocked).ToList();
			this._errors.AddRange(errors);
			return errors;
		}

		private IEnumerable<AccountingCircle> ValidateLockedAccounts(IEnumerable<AccountingCircle> accountingCircles)
		{
			var errors = accountingCircles.Where(c => c.GetAccounts().Any(a => a.IsLocked)).ToList();
			this._errors.AddRange(errors);
			return errors;
		}

		private IEnumerable<AccountingCircle> ValidateNotBooked(IEnumerable<AccountingCircle> accountingCircles)
		{
			var errors = accountingCircles.Where(c => c.IsPersisted).ToList();
			this._errors.AddRange(errors);
			return errors;
		}

		private void ValidateWellFormed(IEnumerable<AccountingCircle> accountingCircles, AccountingCircleBookingValidatorResult validatorResult)
		{
			var checker = new AccountingCircleVerifier { AllowDynamicOpenItems = this._allowDynamicOpenItems };
			// One checker is reused for all circles; the lazy Where/Select pipeline calls
			// GetErrors right after IsWellFormed for the same circle, so each message belongs to
			// that circle. ToDictionary throws if the same badly formed circle occurs twice.
			var errorNotWellFormedDictionary = accountingCircles.Where(accountingCircle => !checker.IsWellFormed(accountingCircle)).Select(accountingCircle => new Tuple<AccountingCircle, string>(accountingCircle, checker.GetErrors())).ToList()
				.ToDictionary(e => e.Item1, e => e.Item2);

			validatorResult.NotWellFormed.AddRange(errorNotWellFormedDictionary.Keys);
			validatorResult.SetErrorsNotWellFormed(errorNotWellFormedDictionary);
			this._errors.AddRange(errorNotWellFormedDictionary.Keys);
		}
	}
}
