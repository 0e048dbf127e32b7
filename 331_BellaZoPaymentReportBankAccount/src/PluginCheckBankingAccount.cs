/*
 * Checks whether a selection of accounting circles that all book one banking account continues
 * that account's statement balance without gaps. Execute picks the first available banking account
 * booked by every selected circle and maps each circle to the bank movement it is booked against.
 * It then reports circles with no movement and circles whose absolute amount differs from their
 * movement. Finally it replays the linked movements from the earliest movement's pre-balance, adds
 * the signed amounts of unlinked circles, and compares the result with the last movement's balance
 * in a message box. CanExecute uses the same account lookup, so the action is only offered when
 * such an account exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ReportBankAccount.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Payment.ReportBankAccount
{
	/// <summary>
	/// Kontext Aktion für Buchungskreise die einem Bankonto zugeorednet werden können.
	/// Validierung auf Aufeinnanderfolge/Unterbrechung im Bankkontoauszug.
	/// </summary>
	[ContextFunction(typeof(AccountingCircle), Caption = "GetCaption", Category = ContextFunctionCategory.SelectionFunction, Rank = "payment-check_accounting_circles")]
	public class PluginCheckBankingAccount : Plugin
	{
		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[Requirement]
		public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

		public bool CanExecute(IEnumerable<AccountingCircle> accountingCircles)
		{
			// The action is offered only when one available banking account is booked by every
			// selected circle.
			return GetPossibleBankingAccount(accountingCircles.ToArray()) != null;
		}

		public void Execute(IEnumerable<AccountingCircle> accountingCircles)
		{
			// The selection is materialized once, so the account lookup and the assignment lookup
			// see the same circles.
			var sortedCircles = accountingCircles.ToArray();
			var possibleBankingAccount = GetPossibleBankingAccount(sortedCircles);

			if (possibleBankingAccount == null)
			{
				return;
			}
			var dctAssignments = GetAssignments(sortedCircles, possibleBankingAccount);
			// Circles with no bank movement booking map to null; they are shown in a report
			// without awaiting it, and the balance check goes on.
			var notLinked = dctAssignments.Where(kvp => kvp.Value == null).Select(kvp => kvp.Key).ToArray();
			if (notLinked.Any())
			{
				PluginReportAccountingCircles.ShowAsync(notLinked, Resources.TextAccountingCirclesNotLinkedToBankMovement);
			}

			// Absolute values are compared, so a circle of 100 against a movement of -100 counts
			// as matching.
			var notCorrespondingToBankMovement = dctAssignments
				.Where(kvp => kvp.Value != null && Math.Abs(kvp.Key.Amount) != Math.Abs(kvp.Value.Amount))
				.Select(kvp => kvp.Key).ToArray();
			if (notCorrespondingToBankMovement.Any())
			{
				PluginReportAccountingCircles.ShowAsync(notCorrespondingToBankMovement,
					Resources.TextAccountingCirclesNotCorrespondingToBankMovement);
			}

			// Distinct is needed because several circles can share one movement; Id order is taken
			// as statement order, so first supplies the opening pre-balance and last the closing
			// balance.
			var linkedBankMovements = dctAssignments
				.Where(kvp => kvp.Value != null)
				.Select(kvp => kvp.Value).Distinct().OrderBy(bm => bm.Id).ToArray();
			var first = linkedBankMovements.FirstOrDefault();
			var last = linkedBankMovements.LastOrDefault();
			// Several circles may be linked to the same bank movement.
			var dctBmToAc = dctAssignments
				.Where(kvp => kvp.Value != null)
				.ToLookup(kvp => kvp.Value, kvp => kvp.Key);
			// Last is null only when no circle is linked, and then no message is shown at all.
			if (last != null)
			{
				// Each movement adds or subtracts the summed absolute amounts of its circles, with
				// the direction taken from the movement's sign. Example: pre-balance 1000,
				// movement -300 with circles 200 and 100, then movement +50 with one circle of 50,
				// gives 1000 - 300 + 50 = 750.
				var sum = first.PreBalance;
				foreach (var bm in linkedBankMovements)
				{
					if (bm.Amount < Decimal.Zero)
					{
						sum -= dctBmToAc[bm].Sum(ac => Math.Abs(ac.Amount));
					}
					else
					{
						sum += dctBmToAc[bm].Sum(ac => Math.Abs(ac.Amount));
					}
				}
				if (sum != last.Balance || notLinked.Any() || notCorrespondingToBankMovement.Any())
				{
					// Manuell gebuchter Betrag
					var manuallyBooked = Decimal.Zero;
					// Unlinked circles that book the bank account on the debit side raise the
					// expected balance and all others lower it. Example: sum 750, last balance
					// 800, one unlinked debit circle of 50 gives 800, so the check succeeds with
					// hints.
					foreach (var ac in notLinked)
					{
						if (ac.Books(possibleBankingAccount.Account, AccountingSide.Debit))
						{
							manuallyBooked += ac.Amount;
						}
						else
						{
							manuallyBooked -= ac.Amount;
						}
					}
					if (sum + manuallyBooked == last.Balance)
					{
						MessageBox.Show(String.Format(Resources.MessageTextCheckBalanceContinuitySuccessful,
							possibleBankingAccount, possibleBankingAccount.Iban,
							GetHints(notLinked, notCorrespondingToBankMovement)));
					}
					else
					{
						// The difference is shown unsigned and formatted by the default accounting
						// unit.
						var diff = Math.Abs(last.Balance - (sum + manuallyBooked));
						MessageBox.Show(String.Format(Resources.MessageTextCheckBalanceContinuityNotSuccessful, possibleBankingAccount,
							possibleBankingAccount.Iban,
							PluginModelFacade.GetAvailable<IAccountingUnit>().Default().ToString(diff),
							GetHints(notLinked, notCorrespondingToBankMovement)));
					}
				}
				else
				{
					MessageBox.Show(String.Format(Resources.MessageTextCheckBalanceContinuitySuccessful,
						possibleBankingAccount, possibleBankingAccount.Iban,
						GetHints(notLinked, notCorrespondingToBankMovement)));
				}
			}
		}

		public string GetCaption()
		{
			return Resources.CaptionCheckBalanceContinuity;
		}

		private Dictionary<AccountingCircle, BankMovement> GetAssignments(IReadOnlyCollection<AccountingCircle> accountingCircles, BankingAccount bankingAccount)
		{
			// Movements are filtered by entry-date year only, from the year of the earliest to the
			// year of the latest accounting date.
			var bookedBankMovements = GetBookedBankMovements(
				bankingAccount,
				accountingCircles.Min(c => c.AccountingDate),
				accountingCircles.Max(c => c.AccountingDate));

			// Keys are the circles themselves, so ToDictionary throws if the same circle occurs
			// twice in the selection.
			var dctAssignments = accountingCircles.ToDictionary(c => c, c =>
			{
				// The first booking referencing the circle's Id wins; with none, the circle maps
				// to null.
				var bankMovement = bookedBankMovements.FirstOrDefault(bbm => bbm.IdAccountingCircle == c.Id);
				return bankMovement?.BankMovement;
			});

			return dctAssignments;
		}

		private IEnumerable<BankMovementBooking> GetBookedBankMovements(BankingAccount bankingAccount, DateTime begin, DateTime end)
		{
			// The query is deferred, so each FirstOrDefault in GetAssignments enumerates the
			// available bookings again.
			return PluginModelFacade.GetAvailable<BankMovementBooking>().Where(
				bmb =>
				{
					if (bmb.BankMovement.Account == bankingAccount.Account)
					{
						if (bmb.BankMovement.EntryDate.Year >= begin.Year)
						{
							if (bmb.BankMovement.EntryDate.Year <= end.Year)
							{
								return true;
							}
						}
					}
					return false;
				});
		}


		/// <summary>
		/// Builds one sentence per non-empty group, joined by a line break when both groups are
		/// present.
		/// </summary>
		private static string GetHintDetails(AccountingCircle[] notLinked,
			AccountingCircle[] notCorrespondingToBankMovement)
		{
			if (notLinked.Any())
			{
				if (notCorrespondingToBankMovement.Any())
				{
					return
						Resources.TextPartExisting + " " + Resources.TextAccountingCirclesNotLinkedToBankMovement +
						Resources.TextPartDot + Environment.NewLine +
						Resources.TextPartExisting + " " + Resources.TextAccountingCirclesNotCorrespondingToBankMovement +
						Resources.TextPartDot;
				}
				return Resources.TextPartExisting + " " + Resources.TextAccountingCirclesNotLinkedToBankMovement +
				       Resources.TextPartDot;
			}
			if (notCorrespondingToBankMovement.Any())
			{
				return
					Resources.TextPartExisting + " " + Resources.TextAccountingCirclesNotCorrespondingToBankMovement +
					Resources.TextPartDot;
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns an empty string when both groups are empty, leaving the hint slot of the message
		/// blank.
		/// </summary>
		private static string GetHints(AccountingCircle[] notLinked, AccountingCircle[] notCorrespondingToBankMovement)
		{
			var hints = string.Empty;
			if (notLinked.Any() || notCorrespondingToBankMovement.Any())
			{
				hints = String.Format(Resources.TextPartHints, GetHintDetails(notLinked, notCorrespondingToBankMovement));
			}
			return hints;
		}

		private BankingAccount GetPossibleBankingAccount(AccountingCircle[] accountingCircles)
		{
			// The first available banking account whose account is booked by every circle wins.
			return PluginModelFacade.GetAvailable<BankingAccount>().FirstOrDefault(
				ba => accountingCircles.All(c => c.Books(ba.Account)));
		}
	}
}
