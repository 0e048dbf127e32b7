/*
 * Offers a context function on a main account that builds and books reversing accounting circles
 * for the account's open-item balances. Handle shows the function only for an account with an open
 * item class that is the Difference of an available PaymentSetting. Call loads the nonzero
 * balances of the account's available open items and the non-cancelled circles on those accounts.
 * It passes each circle, with its contra circles, to a ReverseProjectionCreator and validates the
 * results. The user then either books them or gets a preview report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using MelnoFen.Kernel.Attributes;

using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ReverseProjection.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.ReverseProjection
{
	public sealed partial class PluginReverseProjection : TemplatePluginContextFunction<IMainAccount>
	{
		public PluginReverseProjection()
			: base()
		{
			// Singular and plural captions use the same resource, so the menu text does not change
			// with the selection count.
			this.CaptionSingular = Resources.MenuCaption;
			this.CaptionPlural = Resources.MenuCaption;
			this.Category = ContextFunctionCategory.System;
		}

		#region member variables
		/// <summary>
		/// Call and Handle read every service through these properties, so they must be set before
		/// either method runs.
		/// </summary>
		[Requirement]
		public IPluginAuth PluginAuth { get; set; }
		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }
		[Requirement]
		public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }
		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }
		#endregion

		#region protected methods
		protected override void Call(IMainAccount diffMainAccount)
		{
			// The balances are materialised because they are enumerated several times below and
			// handed to the creator once per circle.
			IList<SimpleBalance> balances = this.GetOpenItemBalances(diffMainAccount).ToList();

			if (balances.None())
			{
				MessageBox.Show(Resources.MessageBoxTextNothing, Resources.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				return;
			}

			// Only accounts with a nonzero balance are queried. This check also ensures
			// GetAccountingCircles gets at least one account, since it reads the first one.
			IEnumerable<AccountingCircle> contraAccountingCircles = this.GetAccountingCircles(balances.Select(s => s.Account)).Where(c => !c.IsCancelation);
			// ToArray runs the creator once, so Any, Validate, Count, Book and the preview all see
			// the same set.
			IEnumerable<AccountingCircle> reverseAccountingCircles = this.CreateReverseAccountingCircles(diffMainAccount, contraAccountingCircles, balances).ToArray();

			if (reverseAccountingCircles.Any())
			{
				// A failed validation ends the call with neither booking nor preview.
				if (!this.Validate(reverseAccountingCircles))
				{
					return;
				}

				// Button2 makes No the default, so pressing Enter shows the preview instead of
				// booking.
				if (MessageBox.Show(String.Format(Resources.MessageBoxText, reverseAccountingCircles.Count(), balances.Select(s => s.Account).Count()), Resources.MessageBoxCaption,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					this.PluginTransactionDataFacade.Book(reverseAccountingCircles.ToList());
				}
				else
				{
					// Answering No previews the circles rather than cancelling.
					this.PluginReportAccountingCircles.ShowAsync(reverseAccountingCircles, Resources.MessageBoxCaption + ": " + Resources.TextPreview);
				}
			}
			else
			{
				// Balances exist, but the creator rejected every circle.
				MessageBox.Show(String.Format(Resources.MessageBoxTextFail, balances.Select(s => s.Account).Count()), Resources.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		protected override Boolean Handle(IMainAccount mainAccount)
		{
			if (mainAccount.OpenItemClass == null)
			{
				return false;
			}

			if (this.PluginModelFacade.Select<PaymentSetting>(s => s.Difference == mainAccount).Available().Any())
			{
				return true;
			}

			return false;
		}
		#endregion

		#region private methods
		/// <summary>
		/// Null results from the creator mark skipped circles and are dropped. ToList runs the
		/// whole projection while the defaults and current user read here are still in scope.
		/// </summary>
		private IEnumerable<AccountingCircle> CreateReverseAccountingCircles(IMainAccount diffMainAccount, IEnumerable<AccountingCircle> accountingCircles, IEnumerable<SimpleBalance> balances)
		{
			// The creator's constructor throws unless the default accounting unit is flagged
			// IsDefault and the other values are non-null.
			IAccountingUnit defAccountingUnit = this.PluginModelFacade.Default<IAccountingUnit>();
			IDocumentType documentType = this.PluginModelFacade.Default<IDocumentType>();
			User userCreation = this.PluginAuth.Current;
			ReverseProjectionCreator creator = new ReverseProjectionCreator(defAccountingUnit, documentType, userCreation, diffMainAccount);

			return accountingCircles.Select(accountingCircle => new
				{
					accountingCircle = accountingCircle,
					contraAccountingCircles = this.GetContraAccountingCircles(diffMainAccount, accountingCircle)
				}
			).Select(a => creator.CreateAccountingCircle(a.accountingCircle, a.contraAccountingCircles.ToArray(), balances.ToArray())).Where(reverse => reverse != null).ToList();
		}

		/// <summary>
		/// The accounts must not be empty, because First() throws on an empty sequence. The client
		/// comes from the first account only.
		/// </summary>
		private IEnumerable<AccountingCircle> GetAccountingCircles(IEnumerable<IAccount> accounts)
		{
			QueryByDateFieldParameter parameter = new QueryByDateFieldParameter(accounts.First().MandatoryClient) { TransactionData = TransactionDataEnum.Both };
			parameter.Add(new AccountFilter(accounts));

			return this.PluginTransactionDataFacade.GetAccountingCircles(parameter);
		}

		private IEnumerable<AccountingCircle> GetContraAccountingCircles(IMainAccount mainAccount, AccountingCircle accountingCircle)
		{
			// First() throws if the circle has no row account on one of the main account's
			// available open items.
			AccountingRowAccount diffOpenItemRowAccount = accountingCircle.GetAccountingRowAccounts().Where(ra => mainAccount.GetAvailableOpenItems().Contains(ra.Account)).First();
			// Contra accounts are the double-degree accounts in the same row on the side opposite
			// the open item.
			IList<IAccount> contraAccounts = diffOpenItemRowAccount.AccountingRow.GetAccountingRowAccounts().Where(a => a.AccountDegree == AccountDegree.Double && !(a.Side == diffOpenItemRowAccount.Side)).Select(a => a.Account).ToList();
			// No contra accounts gives an empty list, and the creator returns null for that
			// circle.
			IEnumerable<AccountingCircle> contraAccountingCircles = contraAccounts.Any() ? this.GetAccountingCircles(contraAccounts).Where(c => !c.IsCancelation) : new List<AccountingCircle>();

			return contraAccountingCircles;
		}

		private IEnumerable<SimpleBalance> GetOpenItemBalances(IMainAccount mainAccount)
		{
			IOpenItemAccount[] openItemAccounts = mainAccount.GetAvailableOpenItems().ToArray();
			if (openItemAccounts.None())
			{
				// An empty array avoids running a query whose filter has no accounts.
				return new SimpleBalance[0];
			}

			QueryByDateFieldParameter parameter = new QueryByDateFieldParameter(mainAccount.MandatoryClient) { TransactionData = TransactionDataEnum.Both };
			parameter.Add(new AccountFilter(openItemAccounts));

			// Zero balances are dropped, so settled open items never produce a reverse circle.
			return this.PluginTransactionDataFacade.GetSimpleBalances(parameter).Where(b => b.Amount != Decimal.Zero);
		}
		#endregion
	}
}
