/*
 * Runs a batch action that completes the booking of an accounting circle. Execute reloads the
 * circle by id and re-checks CanExecute on the fresh record. If the check fails, it shows a
 * warning and stops. Otherwise it clears the book plugin, marks the circle as pending completion
 * and calls the book function with the circle. Init registers the completion access right that
 * CanExecute accepts alongside the general booking right.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.BookCompletions.Properties;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.BookCompletions
{
	[ContextFunction(typeof(AccountingCircle), Resources = typeof(Resources), Caption = nameof(Resources.Caption), Category = ContextFunctionCategory.Batch, Rank = "base-40_book_12_completions")]
	public sealed class PluginCompleteAccountingCircle : Plugin
	{
		#region [PluginBook/Plugin]

		[Requirement]
		public IPluginAuth PluginAuth { get; set; }

		[Requirement]
		public IPluginBook PluginBook { get; set; }

		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

		#endregion
		#region [Public]

		public bool CanExecute(AccountingCircle accountingCircle)
		{
			Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));

			// Cancellation, draft and dynamic circles are rejected before any permission is
			// queried.
			if (accountingCircle.IsCancelation || accountingCircle.IsDraft() || accountingCircle.IsDynamic)
				return false;

			// Either booking right is enough. The rule-management right is then passed into the
			// circle's own check.
			return (PluginAuth.Access("accounting/accounting/1book") || PluginAuth.Access("accounting/accounting/5book_completion")) && accountingCircle.CanCompleteInternalAccountsNotAssignedAccountsAvaiable(PluginAuth.Access("accounting/accounting/manage-rules"));
		}

		#endregion
		#region [Plugin/Override]

		public override void Init()
		{
			PluginAuth.Define("accounting/accounting/5book_completion", Resources.AccessCaptionBookCompletion, Resources.AccessDescriptionBookCompletion);
		}

		public void Execute(AccountingCircle accountingCircle)
		{
			Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));

			// The check runs on the stored record rather than on the caller's possibly stale
			// instance.
			accountingCircle = ReloadAccountingCircle(accountingCircle.Id);

			if (!CanExecute(accountingCircle))
			{
				MessageBox.Show(Resources.MessageTextBookCompletionNotPossible, Resources.MessageCaptionBookCompletions, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// The book state is cleared before the circle is marked pending, and the call then
			// receives that circle as its only list element.
			PluginBook.Clear();
			PluginBook.SetPendingCompletion(accountingCircle);
			((IPluginFunction)PluginBook).Call(new ArrayList {accountingCircle});
		}

		#endregion
		#region [Helper]

		private AccountingCircle ReloadAccountingCircle(int id)
		{
			// Single throws unless exactly one circle comes back for the id.
			return PluginTransactionDataFacade.GetAccountingCircles(new [] { id }).Single();
		}

		#endregion
	}
}
