/*
 * Turns commitments into AccountingCircle postings booked on the default accounting unit. A circle
 * is built either for a whole commitment, covering the remaining amounts of every resolvable
 * position, or for one position and a quantity. For each position, AddAccountingRows writes a main
 * row, a split row when both sides have split accounts, and a difference row when the commitment's
 * split of main and split amounts differs from the position's. Rows then get accounting texts,
 * internal accounts and open items, and split rows are linked to their main rows. Open items come
 * from a static cache shared by all builders.
 */
using System;
using System.Linq;
using BellaZo.Base.BookLib;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Lib
{
	public sealed class AccountingCircleBuilder
	{
		/// <summary>
		/// Static, so open items created by one builder or call are reused by later ones.
		/// </summary>
		private static readonly DynamicOpenItemCache _Cache = new DynamicOpenItemCache();

		private readonly bool _preview;

		private readonly IAccountingUnit _defAccountingUnit;

		/// <summary>
		/// Only a default accounting unit is accepted; preview changes the data written into new
		/// open items.
		/// </summary>
		public AccountingCircleBuilder(IAccountingUnit defAccountingUnit, bool preview)
		{
			Condition.ArgumentIsNotNull(defAccountingUnit, "defAccountingUnit");
			Condition.ArgumentIs(defAccountingUnit, (IAccountingUnit au) => au.IsDefault, "! defAccountingUnit.IsDefault", "");
			_defAccountingUnit = defAccountingUnit;
			_preview = preview;
		}

		public AccountingCircle CreateAccountingCircle(ICommitment commitment, IPosition positionToResolve, int quantityToResolve)
		{
			return CreateAccountingCircle(commitment.DocumentType, commitment, positionToResolve, quantityToResolve);
		}

		/// <summary>
		/// Returns null when the commitment has no root assignment or nothing is left to resolve.
		/// </summary>
		public AccountingCircle CreateAccountingCircle(ICommitment commitment, IDocumentType documentType)
		{
			if (!commitment.HasRootAssignment())
			{
				return null;
			}
			System.Collections.Generic.List<IPosition> positions = commitment.GetResolvablePositions().ToList();
			if (!positions.Any())
			{
				return null;
			}
			AccountingCircle circle = new AccountingCircle(_defAccountingUnit, null, documentType, commitment.UserCreation)
			{
				TimeCreation = commitment.TimeCreation
			};
			// Only this whole-commitment path sets Source.Id, to this fixed identifier.
			circle.Source.Id = "2459E0F1-51C6-488D-BF42-E1C057B49140";
			circle.Source.Reference = commitment.Id;
			// With auto generation the number starts empty and is filled by DocumentNumberBuilder
			// after all rows exist; a blank memo falls back to the resource display name.
			string documentNumber = (documentType.AutoGeneration ? string.Empty : commitment.DocumentNumber);
			string memo = ((!string.IsNullOrWhiteSpace(commitment.AccountingMemo)) ? commitment.AccountingMemo : Properties.Resources.DisplayNameComitment);
			AccountingCircleData data = new AccountingCircleData(commitment.AccountingDate, commitment.DocumentDate, documentNumber, commitment.AccountingText, memo, commitment.UserCreation);
			circle.Add(data);
			foreach (IPosition position in positions)
			{
				// Quantity 0 means each position's remaining amounts are resolved.
				AddAccountingRows(commitment, circle, position, 0);
			}
			if (documentType.AutoGeneration)
			{
				DocumentNumberBuilder.UpdateDocumentNumber(circle, 0);
			}
			return circle;
		}

		public AccountingCircle CreateAccountingCircle(ICommitment commitment)
		{
			return CreateAccountingCircle(commitment, commitment.DocumentType);
		}

		/// <summary>
		/// Single-position path: null when the commitment has no root assignment or the position is
		/// already resolved.
		/// </summary>
		public AccountingCircle CreateAccountingCircle(IDocumentType documentType, ICommitment commitment, IPosition positionToResolve, int quantityToResolve)
		{
			if (!commitment.HasRootAssignment())
			{
				return null;
			}
			if (positionToResolve.IsResolved)
			{
				return null;
			}
			AccountingCircle accountingCircle = new AccountingCircle(_defAccountingUnit, null, documentType, commitment.UserCreation);
			accountingCircle.Source.Reference = commitment.Id;
			AddAccountingCircleData(accountingCircle, commitment, documentType);
			AddAccountingRows(commitment, accountingCircle, positionToResolve, quantityToResolve);
			return accountingCircle;
		}

		/// <summary>
		/// Commitments that yield null are dropped and the result is built into a list at once.
		/// </summary>
		public System.Collections.Generic.IEnumerable<AccountingCircle> CreateAccountingCircles(System.Collections.Generic.IEnumerable<ICommitment> commitments)
		{
			return (from c in commitments.Select(CreateAccountingCircle)
			where c != null
			select c).ToList();
		}

		private static void AddAccountingCircleData(AccountingCircle accountingCircle, ICommitment commitment, IDocumentType documentType)
		{
			// Unlike the whole-commitment path, auto generation writes "*" here and the memo is
			// taken unchanged.
			string documentNumber = (documentType.AutoGeneration ? "*" : commitment.DocumentNumber);
			AccountingCircleData data = new AccountingCircleData(commitment.AccountingDate, commitment.DocumentDate, documentNumber, commitment.AccountingText, commitment.AccountingMemo, commitment.UserCreation);
			accountingCircle.Add(data);
		}

		/// <summary>
		/// Compares the position's own main and split amounts with the commitment's. Example:
		/// remaining 119 with split 19 gives a position main part of 100; if GetSplitAmount(119)
		/// returned 19, the commitment main part is 100 too, so the rows are main 100 and split 19
		/// with no difference; if it returned 0, the commitment main part is 119, mainAmount 100,
		/// and a remainder row of 19 is added.
		/// </summary>
		private void AddAccountingRows(ICommitment commitment, AccountingCircle circle, IPosition position, int quantityToResolve)
		{
			decimal amountToResolve;
			decimal amountSplitToResolve;
			if (quantityToResolve != 0)
			{
				amountToResolve = GetAmountToResolveExplicit(position, quantityToResolve);
				amountSplitToResolve = GetAmountSplitToResolveExplicit(position, quantityToResolve);
			}
			else
			{
				amountToResolve = position.GetRemainingAmountTotal();
				amountSplitToResolve = position.GetRemainingAmountSplit();
			}
			// Net amounts are grossed up with the commitment split account's PercentBook: 100 at
			// 19 becomes 119.
			if (position.AmountType == AmountType.Net && commitment.GetSplitAccount() != null)
			{
				amountToResolve *= Decimal.One + commitment.GetSplitAccount().PercentBook / 100m;
			}
			decimal amountMainToResolve = amountToResolve - amountSplitToResolve;
			// All amounts are made non-negative so Min and Max compare sizes, and the sign is
			// applied again to each row value; a negative total gives negative rows, and a zero
			// total sets them all to zero.
			int sign = Math.Sign(amountToResolve);
			amountToResolve *= sign;
			amountSplitToResolve *= sign;
			amountMainToResolve *= sign;
			decimal commitmentSplitAmount = commitment.GetSplitAmount(amountToResolve);
			decimal commitmentMainAmount = amountToResolve - commitmentSplitAmount;
			// mainAmount is the overlap of both main parts; difference is how far the larger one
			// exceeds it.
			decimal mainAmount = Math.Min(amountMainToResolve, commitmentMainAmount);
			decimal splitAmount = Math.Min(amountSplitToResolve, commitmentSplitAmount);
			decimal difference = Math.Max(amountMainToResolve, commitmentMainAmount) - mainAmount;
			AccountingAssignment<ICommitment> rootAssignment = commitment.GetRootAssignment();
			AccountingAssignment<Position> positionRootAssignment = position.GetRootAssignment();
			IAccount commitmentAccount = rootAssignment.Account;
			IMainAccount rootAccount = position.GetRootAccount();
			decimal value = mainAmount * sign;
			// Main row from the commitment's root account to the position's root account; the cast
			// requires the commitment's root account to be a main account.
			AccountingCircleRow mainRow = circle.Add(commitment.Type.AccountingSide, (IMainAccount)commitmentAccount, rootAccount, value, _defAccountingUnit, value);
			AddAccountingText(commitment, mainRow, rootAssignment, positionRootAssignment);
			AddInternals(commitment, mainRow, position);
			AddDynamicOpenItems(commitment, mainRow);
			IMainAccount splitAccount = commitment.GetSplitAccount();
			IMainAccount positionSplitAccount = position.GetSplitAccount();
			bool hasSplits = splitAccount != null && positionSplitAccount != null;
			// The split row is written only when both commitment and position have a split
			// account, and it is linked to the main row on both sides.
			if (hasSplits)
			{
				value = splitAmount * sign;
				AccountingCircleRow splitRow = circle.Add(commitment.Type.AccountingSide, splitAccount, positionSplitAccount, value, _defAccountingUnit, value);
				AddAccountingText(commitment, splitRow, GetSplitAssignment(commitment), position.GetSplitAssignment());
				SetSplit(mainRow, splitRow, AccountingSide.Debit);
				SetSplit(mainRow, splitRow, AccountingSide.Credit);
			}
			if (!(difference != Decimal.Zero))
			{
				return;
			}
			// If the position's main part is larger, the excess goes from the commitment split
			// account to the position root account with position internals. Otherwise it goes from
			// the commitment account to the position split account with commitment internals only.
			// Either row is linked to the main row only when no split row exists.
			if (amountMainToResolve > mainAmount)
			{
				value = difference * sign;
				AccountingCircleRow differenceRow = circle.Add(commitment.Type.AccountingSide, splitAccount, rootAccount, value, _defAccountingUnit, value);
				AddAccountingText(commitment, differenceRow, GetSplitAssignment(commitment), positionRootAssignment);
				AddInternals(commitment, differenceRow, position);
				AddDynamicOpenItems(commitment, differenceRow);
				if (!hasSplits)
				{
					SetSplit(mainRow, differenceRow, commitment.Type.AccountingSide);
				}
				return;
			}
			value = difference * sign;
			AccountingCircleRow remainderRow = circle.Add(commitment.Type.AccountingSide, (IMainAccount)commitmentAccount, positionSplitAccount, value, _defAccountingUnit, value);
			AddAccountingText(commitment, remainderRow, rootAssignment, position.GetSplitAssignment());
			AddInternals(commitment, remainderRow);
			AddDynamicOpenItems(commitment, remainderRow);
			if (!hasSplits)
			{
				SetSplit(mainRow, remainderRow, commitment.Type.AccountingSide.Switch());
			}
		}

		/// <summary>
		/// The commitment's text goes on the side given by the commitment type's accounting side
		/// and the position's text on the other: for a Debit type, the commitment text goes on the
		/// debit main account and the position text on the credit one.
		/// </summary>
		private static void AddAccountingText(ICommitment commitment, AccountingCircleRow row, AccountingAssignment<ICommitment> assignmentCommitment, AccountingAssignment<Position> assignmentPosition)
		{
			AccountingRowAccount commitmentRowAccount = ((commitment.Type.AccountingSide != AccountingSide.Debit) ? row.MainRowAccountCredit : row.MainRowAccountDebit);
			AccountingRowAccount positionRowAccount = ((commitment.Type.AccountingSide != AccountingSide.Credit) ? row.MainRowAccountCredit : row.MainRowAccountDebit);
			commitmentRowAccount.Text = assignmentCommitment.AccountingText;
			positionRowAccount.Text = assignmentPosition.AccountingText;
		}

		/// <summary>
		/// Each side whose account uses open items gets one from the shared cache with the
		/// commitment id as reference; outside preview it passes "*" and an empty text, and in
		/// preview the circle's document number and text.
		/// </summary>
		private void AddDynamicOpenItems(ICommitment commitment, AccountingCircleRow row)
		{
			string reference = commitment.Id.ToString();
			if (row.DebitAccount.UseOpenItems)
			{
				IOpenItemAccount debitOpenItem = ((!_preview) ? _Cache.GetOrCreateOpenItem(row.DebitAccount, reference, "*", string.Empty, string.Empty, commitment.AccountingDate, commitment.UserCreation) : _Cache.GetOrCreateOpenItem(row.DebitAccount, reference, row.AccountingCircle.DocumentNumber, row.AccountingCircle.Text, string.Empty, commitment.AccountingDate, commitment.UserCreation));
				row.Add(AccountingSide.Debit, debitOpenItem);
			}
			if (row.CreditAccount.UseOpenItems)
			{
				IOpenItemAccount creditOpenItem = ((!_preview) ? _Cache.GetOrCreateOpenItem(row.CreditAccount, reference, "*", string.Empty, string.Empty, commitment.AccountingDate, commitment.UserCreation) : _Cache.GetOrCreateOpenItem(row.CreditAccount, reference, row.AccountingCircle.DocumentNumber, row.AccountingCircle.Text, string.Empty, commitment.AccountingDate, commitment.UserCreation));
				row.Add(AccountingSide.Credit, creditOpenItem);
			}
		}

		private static void AddInternals(ICommitment commitment, AccountingCircleRow row, IPosition position)
		{
			AddInternals(position, row);
			AddInternals(commitment, row);
		}

		/// <summary>
		/// Position internal accounts go on the side opposite the commitment type's side, and
		/// commitment internals on that side itself.
		/// </summary>
		private static void AddInternals(IPosition position, AccountingCircleRow row)
		{
			System.Collections.Generic.IEnumerable<AccountingAssignment<Position>> assignments = from a in position.GetAssignments()
			where a.Account is IInternalAccount
			select a;
			foreach (AccountingAssignment<Position> assignment in assignments)
			{
				row.Add(AccountingSideExtension.Switch(position.Commitment.Type.AccountingSide), assignment.Account).Text = assignment.AccountingText;
			}
		}

		private static void AddInternals(ICommitment commitment, AccountingCircleRow row)
		{
			System.Collections.Generic.IEnumerable<AccountingAssignment<ICommitment>> assignments = from a in commitment.GetAssignments()
			where a.Account is IInternalAccount
			select a;
			foreach (AccountingAssignment<ICommitment> assignment in assignments)
			{
				row.Add(commitment.Type.AccountingSide, assignment.Account).Text = assignment.AccountingText;
			}
		}

		/// <summary>
		/// Split part of quantity times amount. Net: 100 at 19 percent gives 100*19/100 = 19;
		/// gross: 119 gives 119*19/119 = 19.
		/// </summary>
		private static decimal GetAmountSplitToResolveExplicit(IPosition position, int quantityToResolve)
		{
			decimal amount = (position.Amount * quantityToResolve);
			decimal percentBook = position.GetPercentBook();
			decimal divisor = ((position.AmountType != AmountType.Net) ? (100m + percentBook) : 100m);
			return amount * (percentBook / divisor);
		}

		/// <summary>
		/// Net amounts are grossed up with PercentCalc, so 100 at 19 gives 119; gross amounts are
		/// returned unchanged.
		/// </summary>
		private static decimal GetAmountToResolveExplicit(IPosition position, int quantityToResolve)
		{
			decimal amount = (position.Amount * quantityToResolve);
			if (position.AmountType == AmountType.Net)
			{
				amount *= (100m + position.GetPercentCalc()) / 100m;
			}
			return amount;
		}

		/// <summary>
		/// The one split assignment that has an account: null if there is none, and an exception if
		/// there are several.
		/// </summary>
		private static AccountingAssignment<ICommitment> GetSplitAssignment(ICommitment commitment)
		{
			return commitment.GetAssignments().SingleOrDefault((AccountingAssignment<ICommitment> a) => a.Account != null && a.Split);
		}

		private static void SetSplit(AccountingCircleRow row, AccountingCircleRow rowSplit, AccountingSide side)
		{
			// Each row must have exactly one main account on that side; Single throws otherwise.
			AccountingRowAccount rowAccount = row.GetAccountingRowAccountsBySide(side).Single((AccountingRowAccount a) => a.AccountDegree == AccountDegree.Double);
			AccountingRowAccount splitRowAccount = rowSplit.GetAccountingRowAccountsBySide(side).Single((AccountingRowAccount a) => a.AccountDegree == AccountDegree.Double);
			// Links both ways: the main row account points to its split counterpart, and the split
			// one points back through Source.
			rowAccount.Split = splitRowAccount;
			splitRowAccount.Source = rowAccount;
		}
	}
}
