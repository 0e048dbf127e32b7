/*
 * Links booked accounting circles to matching bank movements and deletes untransmitted
 * instructions once a cancellation clears their open items. Handle and Pipe(AccountingCircle)
 * apply the same two checks: one for circles that book a single banking account plus one open-item
 * account, one for persisted cancellations whose open items carry untransmitted instructions.
 * Pipe(List) moves or drops existing links when circles are cancelled or replaced. The _last field
 * carries state between calls, from a cancellation's DeleteLinks to the next CreateLink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.Pipe.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Pipe
{
	public sealed class PluginPipe : PluginBookPipe
	{
		#region properties

		[Requirement]
		public IPluginContactFacade PluginContactFacade { get; set; }
		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }
		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

		#endregion

		#region instance variables

		/// <summary>
		/// Bank movement of the most recently deleted link. CreateLink links this movement again
		/// without asking when it is the best match with a rating above 90, clears the field after
		/// saving a link, and warns with this movement as the expected one when no link is made.
		/// </summary>
		private BankMovement _last;

		#endregion

		#region base overrides

		public override bool Handle(AccountingCircle accountingCircle)
		{
			Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");

			return IsManageLinkToBankMovementRequested(accountingCircle) || IsManageNotTransmittedInstructionRequested(accountingCircle);
		}

		public override void Pipe(List<AccountingCircleModification> modifications)
		{
			Condition.ArgumentIsNotNull(modifications, "modifications");
			Condition.ArgumentsAreNotEmpty(modifications, "modifications");
			Condition.ArgumentsAreNotNull(modifications, "modifications");

			List<BankMovementBooking> remove = new List<BankMovementBooking>();
			List<BankMovementBooking> save = new List<BankMovementBooking>();

			// Keyed by circle id, so at most one link per circle is allowed; a duplicate key makes
			// ToDictionary throw.
			Dictionary<int, BankMovementBooking> links = PluginModelFacade.GetAvailable<BankMovementBooking>().ToDictionary(l => l.IdAccountingCircle);

			// A cancellation only drops the link. A replacement moves it to the new circle by
			// deleting it and saving a new link with the same bank movement. Modifications without
			// a link are skipped.
			foreach (AccountingCircleModification modification in modifications.Where(m => m.IsCancellationOnly || m.IsReplacement))
			{
				BankMovementBooking link;

				if (!links.TryGetValue(modification.Existing.Id, out link))
				{
					continue;
				}

				remove.Add(link);

				if (modification.IsReplacement)
				{
					save.Add(new BankMovementBooking(link.BankMovement, modification.Created.Id));
				}
			}

			// save only gets entries when remove does, so checking remove covers both lists.
			if (remove.Any())
			{
				PluginModelFacade.SaveAndDelete(save, remove);
			}
		}

		public override void Pipe(AccountingCircle accountingCircle)
		{
			Condition.ArgumentIsNotNull(accountingCircle, "accountingCircle");

			// For a cancellation both blocks can run: links are deleted first, then instructions
			// are handled.
			if (IsManageLinkToBankMovementRequested(accountingCircle))
			{
				if (accountingCircle.IsCancelation)
				{
					DeleteLinks(accountingCircle);
				}

				else
				{
					CreateLink(accountingCircle);
				}
			}

			if (IsManageNotTransmittedInstructionRequested(accountingCircle))
			{
				ManageNotTransmittedInstructions(accountingCircle);
			}
		}

		#endregion

		#region private methods

		private bool BooksOpenItemForNotTransmittedInstruction(AccountingCircle accountingCircle)
		{
			return GetNotTransmittedInstructions(accountingCircle).Any();
		}

		private bool BooksSingleBankingAccount(AccountingCircle accountingCircle)
		{
			return PluginModelFacade.GetAvailable<BankingAccount>().Select(ba => ba.Account).Where(accountingCircle.Books).IsSingle();
		}

		private void CreateLink(AccountingCircle accountingCircle)
		{
			// Single() relies on the checks in IsManageLinkToBankMovementRequested; without them
			// it throws when zero or several banking accounts are booked.
			IMainAccount account = PluginModelFacade.GetAvailable<BankingAccount>().Select(ba => ba.Account).Where(accountingCircle.Books).Single();
			IOpenItemAccount openItem = accountingCircle.GetAccounts().OfType<IOpenItemAccount>().Single();

			// Candidates are unbooked movements on the same account whose entry date equals the
			// accounting date. With none, the method returns before any warning about _last.
			List<BankMovement> available = PluginModelFacade.Select<BankMovement>().Where(m => m.Account == account && !m.Booked && m.EntryDate == accountingCircle.AccountingDate).ToList();
			if (available.None())
			{
				return;
			}

			Contact contact = PluginContactFacade.GetContact(openItem.MainAccount);

			// The list is non-empty here, so First finds the highest-rated candidate.
			AccountEvidence evidence = available.Select(m => new AccountEvidence(m, openItem.MainAccount, contact) { OpenItem = openItem }).OrderByDescending(e => e.Rating).First();
			if (evidence.Rating > 0M)
			{
				BankMovement bankMovement = evidence.Movement;
				// Magnitudes are compared, so a movement of -150.00 matches a circle of 150.00. A
				// movement of 150.00 against a circle of 149.99 shows the warning and returns
				// without a link or the _last warning.
				if (Math.Abs(bankMovement.Amount) != Math.Abs(accountingCircle.Amount))
				{
					MessageBoxEx.Show(GetMessageTextAmountsNotEqual(accountingCircle, bankMovement, evidence), Resources.MessageQuestionCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				// && binds tighter than ||, so the check reads (same movement as _last and rating
				// > 90) or the user answered Yes. Short-circuiting shows the dialog only when the
				// automatic case fails.
				if (ReferenceEquals(_last, bankMovement) && evidence.Rating > 90 || MessageBoxEx.Show(GetQuestionTextCreateLink(accountingCircle, bankMovement, evidence), Resources.MessageQuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					BankMovementBooking link = new BankMovementBooking(bankMovement, accountingCircle.Id);
					PluginModelFacade.Save(link);

					_last = null;

					return;
				}
			}

			// Reached when the best rating is not positive or the user declines; _last stays set.
			if (_last != null)
			{
				MessageBoxEx.Show(GetMessageTextBankMovementToLinkExpected(accountingCircle, _last), Resources.MessageQuestionCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private static string GetMessageTextBankMovementToLinkExpected(AccountingCircle accountingCircle, BankMovement bankMovement)
		{
			// Newlines in the purpose become "\n\t\t", so continuation lines stay indented inside
			// the message.
			return string.Format(
				Resources.MessageTextBankMovementExpected,
				string.Format(Resources.MessagePartAccountingCircle, accountingCircle.AccountingDate, accountingCircle.DocumentNumber, accountingCircle.DefaultAccountingUnit.ToString(accountingCircle.Amount)),
				string.Format(Resources.MessagePartExpectedBankMovement, string.Format(Resources.MessagePartBankMovementDetail, bankMovement.EntryDate, bankMovement.Purpose.Replace("\n", "\n\t\t"), accountingCircle.DefaultAccountingUnit.ToString(bankMovement.Amount)))
			);
		}

		private static string GetMessageTextAmountsNotEqual(AccountingCircle accountingCircle, BankMovement bankMovement, AccountEvidence evidence)
		{
			return string.Format(
				Resources.MessageTextAmountsNotEqual,
				string.Format(Resources.MessagePartAccountingCircle, accountingCircle.AccountingDate, accountingCircle.DocumentNumber, accountingCircle.DefaultAccountingUnit.ToString(accountingCircle.Amount)),
				string.Format(Resources.MessagePartBankMovementEvidenceExists, bankMovement.EntryDate, bankMovement.Purpose.Replace("\n", "\n\t\t"), accountingCircle.DefaultAccountingUnit.ToString(bankMovement.Amount), evidence.Rating)
			);
		}

		private static string GetQuestionTextCreateLink(AccountingCircle accountingCircle, BankMovement bankMovement, AccountEvidence evidence)
		{
			return string.Format(
				Resources.MessageQuestionText,
				string.Format(Resources.MessagePartAccountingCircle, accountingCircle.AccountingDate, accountingCircle.DocumentNumber, accountingCircle.DefaultAccountingUnit.ToString(accountingCircle.Amount)),
				string.Format(Resources.MessagePartBankMovementEvidenceExists, bankMovement.EntryDate, bankMovement.Purpose.Replace("\n", "\n\t\t"), accountingCircle.DefaultAccountingUnit.ToString(bankMovement.Amount), evidence.Rating)
			);
		}

		private void DeleteLinks(AccountingCircle accountingCircle)
		{
			// Links are found through IdCanceled, the circle this cancellation reverses. If there
			// are several, _last keeps the movement of the last one.
			List<BankMovementBooking> links = PluginModelFacade.GetAvailable<BankMovementBooking>().Where(l => l.IdAccountingCircle == accountingCircle.IdCanceled).ToList();
			if (links.Any())
			{
				_last = links.Last().BankMovement;
				PluginModelFacade.Delete(links.ToArray());
			}
		}

		private IEnumerable<Instruction> GetNotTransmittedInstructions(AccountingCircle accountingCircle)
		{
			// Lazy query: each enumeration calls GetAvailable again, once in Handle's check and
			// again in ManageNotTransmittedInstructions.
			return PluginModelFacade.GetAvailable<Instruction>().Where(i => !i.Transmitted && accountingCircle.Books(i.OpenItem));
		}

		private bool IsManageLinkToBankMovementRequested(AccountingCircle accountingCircle)
		{
			return accountingCircle.IsPersisted && BooksSingleBankingAccount(accountingCircle) && accountingCircle.GetAccounts().OfType<IOpenItemAccount>().IsSingle();
		}

		private bool IsManageNotTransmittedInstructionRequested(AccountingCircle accountingCircle)
		{
			// Cheap flag checks come first, so the instruction query runs only for persisted
			// cancellations that have open-item accounts.
			return accountingCircle.IsPersisted && accountingCircle.IsCancelation && accountingCircle.GetAccounts().OfType<IOpenItemAccount>().Any() && BooksOpenItemForNotTransmittedInstruction(accountingCircle);
		}

		private void ManageNotTransmittedInstructions(AccountingCircle accountingCircle)
		{
			// Grouping by the account type of each open item's main account runs one balance query
			// per type.
			List<IGrouping<IAccountType, Instruction>> grouping = GetNotTransmittedInstructions(accountingCircle).ToList().GroupBy(i => i.OpenItem.MainAccount.Type).ToList();

			List<Instruction> instructions = new List<Instruction>();

			foreach (IGrouping<IAccountType, Instruction> group in grouping)
			{
				QueryByDateParameter parameter = new QueryByDateParameter(accountingCircle.MandatoryClient);
				parameter.Add(new AccountFilter(group.Select(i => i.OpenItem)));

				List<SimpleBalance> balances = PluginTransactionDataFacade.GetSimpleBalances(parameter).ToList();
				// Instructions whose open item has no balance in the results are collected and
				// then deleted.
				instructions.AddRange(group.WhereNot(i => balances.Any(b => b.Account == i.OpenItem)));
			}

			if (instructions.Any())
			{
				PluginModelFacade.Delete(instructions.ToArray());
			}
		}

		#endregion
	}
}
