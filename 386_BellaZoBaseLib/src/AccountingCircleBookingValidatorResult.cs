/*
 * Holds the outcome of a booking check as one public list per rejection reason plus a list of
 * bookable circles, all filled by the caller. The Any flags and IsAnyError look only at the
 * rejection lists, so AllowToBook plays no part in them. Error texts for malformed circles live in
 * a separate dictionary, filled through SetErrorsNotWellFormed and read per circle.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Ergebnis der Buchungsprüfung: die Buchungssätze je Ablehnungsgrund und die buchbaren. Ein
	/// Buchungssatz kann in mehreren Gruppen stehen.
	/// </summary>
	public class AccountingCircleBookingValidatorResult
	{
		/// <summary>
		/// Holds texts only for circles passed to SetErrorsNotWellFormed; being in NotWellFormed
		/// does not add an entry.
		/// </summary>
		private readonly Dictionary<AccountingCircle, string> _errorsNotWellFormed = new Dictionary<AccountingCircle, string>();

		public List<AccountingCircle> AllowToBook { get; } = new List<AccountingCircle>();

		public List<AccountingCircle> AlreadyBooked { get; } = new List<AccountingCircle>();

		public List<AccountingCircle> InjuresDateFinished { get; } = new List<AccountingCircle>();

		public List<AccountingCircle> InjuresDateLocked { get; } = new List<AccountingCircle>();

		public List<AccountingCircle> InjuresLockedAccounts { get; } = new List<AccountingCircle>();

		public List<AccountingCircle> NotWellFormed { get; } = new List<AccountingCircle>();

		public bool AnyAlreadyBooked => AlreadyBooked.Any();

		public bool AnyInjuresDateFinished => InjuresDateFinished.Any();

		public bool AnyInjuresDateLocked => InjuresDateLocked.Any();

		public bool AnyInjuresLockedAccounts => InjuresLockedAccounts.Any();

		public bool AnyNotWellformed => NotWellFormed.Any();

		/// <summary>
		/// Kein Buchungssatz wurde abgelehnt.
		/// </summary>
		public bool AllowAllToBook => !IsAnyError;

		/// <summary>
		/// AllowToBook is not consulted, so a result with no circles at all counts as free of
		/// errors.
		/// </summary>
		public bool IsAnyError => AnyAlreadyBooked || AnyInjuresDateFinished || AnyInjuresDateLocked || AnyInjuresLockedAccounts || AnyNotWellformed;

		/// <summary>
		/// Jeder abgelehnte Buchungssatz einmal.
		/// </summary>
		public IEnumerable<AccountingCircle> NotAllowedToBook =>
			NotWellFormed.Concat(AlreadyBooked).Concat(InjuresDateFinished).Concat(InjuresDateLocked).Concat(InjuresLockedAccounts).Distinct();

		/// <summary>
		/// Returns an empty string rather than null for a circle with no stored text.
		/// </summary>
		public string GetErrorNotWellformed(AccountingCircle accountingCircle)
		{
			Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));

			return _errorsNotWellFormed.TryGetValue(accountingCircle, out var error) ? error : string.Empty;
		}

		/// <summary>
		/// Die gesperrten Konten aller Buchungssätze, die auf gesperrte Konten buchen.
		/// </summary>
		public IEnumerable<IAccount> GetLockedAccounts()
		{
			// Each circle contributes its own locked accounts; Distinct drops repeats across
			// circles by the accounts' default equality.
			return InjuresLockedAccounts.SelectMany(c => c.GetLockedAccounts()).Distinct();
		}

		public void SetErrorsNotWellFormed(IDictionary<AccountingCircle, string> errors)
		{
			Condition.ArgumentIsNotNull(errors, nameof(errors));

			foreach (var error in errors)
			{
				// The indexer overwrites a circle's existing text instead of throwing on
				// duplicates, and entries from earlier calls that are absent from this dictionary
				// stay.
				_errorsNotWellFormed[error.Key] = error.Value;
			}
		}
	}
}
