/*
 * Builds one reversing accounting circle for a source circle that touched an open item of the main
 * account fixed in the constructor. The constructor checks its inputs are non-null and requires
 * the accounting unit to be the default one. CreateAccountingCircle finds the open-item row and
 * collects the opposite-side rows of simple main accounts from a single contra circle. It checks
 * that the main account's sum equals the open balance, then spreads that amount over those rows.
 * Each contra row gets one reverse row, or two when a split account is involved, and the result
 * carries data copied from the source circle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Base.Lib;
using BellaZo.Payment.ReverseProjection.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.ReverseProjection
{
	public sealed class ReverseProjectionCreator
	{
		private readonly IAccountingUnit _defAccountingUnit;
		private readonly IMainAccount _diffAccount;
		private readonly IDocumentType _documentType;
		private readonly User _userCreation;

		public ReverseProjectionCreator(IAccountingUnit defAccountingUnit, IDocumentType documentType, User userCreation, IMainAccount diffAccount)
		{
			Condition.ArgumentIsNotNull(defAccountingUnit, "defAccountingUnit");
			Condition.ArgumentIs(defAccountingUnit, u => u.IsDefault, "defAccountingUnit");
			Condition.ArgumentIsNotNull(documentType, "documentType");
			Condition.ArgumentIsNotNull(userCreation, "userCreation");
			Condition.ArgumentIsNotNull(diffAccount, "diffAccount");

			this._defAccountingUnit = defAccountingUnit;
			this._documentType = documentType;
			this._userCreation = userCreation;
			this._diffAccount = diffAccount;
		}

		/// <summary>
		/// Returns null when it skips a circle: no contra circles or matching rows, rows from
		/// several contra circles, no balance, a sum mismatch or a different split account.
		/// </summary>
		public AccountingCircle CreateAccountingCircle(AccountingCircle diffAccountingCircle, AccountingCircle[] contraAccountingCircles, SimpleBalance[] balances)
		{
			Condition.ArgumentIsNotNull(diffAccountingCircle, "diffAccountingCircle");
			Condition.ArgumentIsNotNull(contraAccountingCircles, "contraAccountingCircles");
			Condition.ArgumentIsNotNull(balances, "balances");

			if (contraAccountingCircles.None())
			{
				return null;
			}

			// First() throws when the source circle has no row on an available open item of the
			// main account.
			AccountingRowAccount diffOpenItemRowAccount = diffAccountingCircle.GetAccountingRowAccounts().Where(a => this._diffAccount.GetAvailableOpenItems().Contains(a.Account)).First();

			// Only non-split main accounts without open items on the side opposite the open item
			// take part in the reversal.
			IList<AccountingRowAccount> mainAndSimpleAccountingRowAccounts = contraAccountingCircles.SelectMany(c => c.GetAccountingRowAccounts()).Where(IsMainAndSimple).ToList().Where(a => !(a.Side == diffOpenItemRowAccount.Side)).ToList();
			if (mainAndSimpleAccountingRowAccounts.None())
			{
				return null;
			}
			// Rows spread over more than one distinct contra circle are not reversed.
			if (mainAndSimpleAccountingRowAccounts.Select(a => ((AccountingCircleRow)a.AccountingRow).AccountingCircle).Distinct().AreMultiple())
			{
				return null;
			}

			SimpleBalance balance = balances.FirstOrDefault(b => b.Account == diffOpenItemRowAccount.Account);
			if (balance.IsNull())
			{
				return null;
			}

			// The amounts on the main account in the source circle must equal its open balance
			// exactly.
			Decimal sumBothSides = diffAccountingCircle.GetAccountingRowAccounts().Where(a => a.Account == this._diffAccount).Sum(a => a.SideAmount);
			if (sumBothSides != balance.Amount)
			{
				// Payment already processed, so do nothing
				return null;
			}

			// The split part is added only after the comparison, so the check uses the unsplit sum
			// while the distributed total includes the split.
			if (diffOpenItemRowAccount.Main.Split != null)
			{
				sumBothSides += diffOpenItemRowAccount.Main.Split.SideAmount;
			}

			IOpenItemAccount diffDebitOpenItemAccount = (IOpenItemAccount)diffOpenItemRowAccount.Account;
			AccountingSide diffOpenItemAccountSide = diffOpenItemRowAccount.Side;
			// When the open item itself has a split, the contra split account must be the same
			// account.
			IMainAccount splitAccount = GetFirstSplitAccount(mainAndSimpleAccountingRowAccounts);
			if (diffOpenItemRowAccount.Main.Split != null && splitAccount != diffOpenItemRowAccount.Main.Split.Account)
			{
				return null;
			}

			AccountingCircle reverseContraAccountingCircle = new AccountingCircle(this._defAccountingUnit, null, this._documentType, this._userCreation);
			Decimal sumCantraSides;
			sumCantraSides = 0.0m;
			foreach (AccountingRowAccount rowAccount in mainAndSimpleAccountingRowAccounts)
			{
				// Each row gets a share in proportion to its amount. At two-decimal rounding, a
				// total of 100 over three equal rows gives 33.33 each.
				Decimal amountSide = this._defAccountingUnit.Round(sumBothSides * rowAccount.Amount / mainAndSimpleAccountingRowAccounts.Sum(a1 => a1.Amount));
				sumCantraSides += amountSide;
				// The last row absorbs the rounding remainder: in that example 99.99 was
				// distributed, so the last share becomes 33.34.
				if (rowAccount == mainAndSimpleAccountingRowAccounts.Last() && sumCantraSides != sumBothSides)
				{
					// Add//subtract floatingPointError
					amountSide += sumBothSides - sumCantraSides;
				}

				// The cast throws if a sibling's account is not an IInternalAccount.
				IEnumerable<IInternalAccount> siblings = rowAccount.GetSiblings().Select(a1 => a1.Account).Cast<IInternalAccount>();
				if (splitAccount == null)
				// No split: One row in offset booking
				{
					var row1 = new AccountingCircleRow(reverseContraAccountingCircle, amountSide, this._defAccountingUnit, amountSide);
					reverseContraAccountingCircle.Add(row1);

					// Open Item in Same Side
					row1.Add(diffOpenItemAccountSide, this._diffAccount, diffDebitOpenItemAccount);
					// The contra account and its siblings go on the side opposite the open item,
					// which reverses the source entry.
					row1.Add(diffOpenItemAccountSide.Switch(), rowAccount.Account);
					foreach (IInternalAccount internalAccount in siblings)
					{
						row1.Add(diffOpenItemAccountSide.Switch(), internalAccount);
					}
				}

				// Split: Two rows in offset booking
				else
				{
					// The split part is PercentBook percent on top of the main part. With
					// PercentBook 25 and amountSide 125, splitBookAmount is 125 × 25 / 125 = 25.
					Decimal splitBookAmount = amountSide * (splitAccount.PercentBook / (splitAccount.PercentBook + 100));
					Decimal splitAmount = this._defAccountingUnit.Round(splitBookAmount);
					// Taking the remainder keeps the two rows summing exactly to amountSide, here
					// 100 + 25.
					Decimal mainAmount = amountSide - splitAmount;
					AccountingCircleRow row1 = new AccountingCircleRow(reverseContraAccountingCircle, mainAmount, this._defAccountingUnit, mainAmount);
					reverseContraAccountingCircle.Add(row1);

					// Open Item in Same Side
					AccountingRowAccount accountingRowAccount1 = row1.Add(diffOpenItemAccountSide, this._diffAccount, diffDebitOpenItemAccount).First();
					AccountingRowAccount accountingRowAccount2 = row1.Add(diffOpenItemAccountSide.Switch(), rowAccount.Account);
					foreach (IInternalAccount internalAccount in siblings)
					{
						row1.Add(diffOpenItemAccountSide.Switch(), internalAccount);
					}

					AccountingCircleRow row2 = new AccountingCircleRow(reverseContraAccountingCircle, splitAmount, this._defAccountingUnit, splitAmount);
					reverseContraAccountingCircle.Add(row2);

					// Open Item in Same Side (Split)
					if (diffOpenItemRowAccount.Main.Split != null)
					{
						AccountingRowAccount accountingRowAccount3 = row2.Add(diffOpenItemAccountSide, diffOpenItemRowAccount.Main.Split.Account);
						accountingRowAccount1.Split = accountingRowAccount3;
						accountingRowAccount3.Source = accountingRowAccount1;
					}
					else
					{
						row2.Add(diffOpenItemAccountSide, this._diffAccount, diffDebitOpenItemAccount);
					}

					// Different Account in Opposite Side
					AccountingRowAccount accountingRowAccount4 = row2.Add(diffOpenItemAccountSide.Switch(), splitAccount);
					accountingRowAccount2.Split = accountingRowAccount4;
					accountingRowAccount4.Source = accountingRowAccount2;
				}
			}

			// Dates, document number and text come from the source circle, and the memo comes from
			// the resource.
			reverseContraAccountingCircle.Add(this.CreateData(diffAccountingCircle));

			return reverseContraAccountingCircle;
		}

		private AccountingCircleData CreateData(AccountingCircle accountingCircle)
			=> new AccountingCircleData(accountingCircle.AccountingDate, accountingCircle.DocumentDate, accountingCircle.DocumentNumber, accountingCircle.Text, Resources.Memo, this._userCreation);

		/// <summary>
		/// The split's main account is taken from the first contra row that has a Split.
		/// </summary>
		private static IMainAccount GetFirstSplitAccount(IEnumerable<AccountingRowAccount> accountingRowAccounts)
			=> accountingRowAccounts.FirstOrDefault(a => a.Split != null).GetIfNotNull(a => a.Split.MainAccount);

		private static Boolean IsMain(AccountingRowAccount accountingRowAccount)
			=> accountingRowAccount.Account != null && accountingRowAccount.Account.Degree == AccountDegree.Double;

		/// <summary>
		/// True only for a double-degree main account with neither Split nor UseOpenItems set.
		/// </summary>
		private static Boolean IsMainAndSimple(AccountingRowAccount accountingRowAccount)
		{
			if (!IsMain(accountingRowAccount))
			{
				return false;
			}

			IMainAccount mainAccount = (IMainAccount)accountingRowAccount.Account;
			return !mainAccount.Split && !mainAccount.UseOpenItems;
		}
	}
}
