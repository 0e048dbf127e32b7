/*
 * Offers two context actions that open the banking account report. One acts on a single accounting
 * circle and opens the account at the bank movement the circle is booked against. The other acts
 * on a main account and opens the banking account assigned to it. Both require the same
 * permission, and the circle action also rejects draft and dynamic circles and circles without a
 * bank movement booking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
	/// Kontext-Funktion für einen Buchungskreis
	/// Öffnen des Bankkontos zum EntryDate der Kontenbewegung.
	/// </summary>
	[ContextFunction(typeof (AccountingCircle), Resources = typeof (Resources),
		Caption = "GetCaptionOnAccountingCircle",
		Category = ContextFunctionCategory.Chart,
		Rank = "payment-show_banking_account-1",
		CanExecute = "CanExecuteOnAccountingCircles",
		Execute = "ExecuteOnAccountingCircles")]
	// Kontext Funktion für einen Sachkonto (IMainAccount).
	// Öffnen des Bankkontos.
	[ContextFunction(typeof (IMainAccount), Resources = typeof (Resources), Caption = "CaptionOnBankingAccount",
		Category = ContextFunctionCategory.Chart,
		Rank = "payment-show_banking_account-0",
		CanExecute = "CanExecuteOnMainAccount",
		Execute = "ExecuteOnMainAccount")]
	public sealed class PluginReportBankingAccountFromContext : Plugin
	{
		
		[Requirement]
		public IPluginAuth PluginAuth { get; set; }

		[Requirement]
		public IPluginModelFacade PluginModelFacade { get; set; }

		[Requirement]
		public IPluginReportBankingAccount PluginReportBankingAccount { get; set; }


		public bool CanExecuteOnAccountingCircles(IEnumerable<AccountingCircle> accountingCircles)
		{
			var circles = accountingCircles.ToArray();
			// Unless IsSingle holds for the selection, the action is not offered, so Single below
			// sees exactly one circle.
			if (!circles.IsSingle())
			{
			 return false;
			}
			var cir = circles.Single();
			if (!AccessGranted || cir.IsDraft() || cir.IsDynamic)
			{
				return false;
			}
			// This guarantees that GetBankMovement finds a booking for the circle when the action
			// runs.
			return PluginModelFacade.GetAvailable<BankMovementBooking>().Any(b => b.IdAccountingCircle == cir.Id);
			
		}

		public void ExecuteOnAccountingCircles(IEnumerable<AccountingCircle> accountingCircles)
		{
			var bankMovement = GetBankMovement(accountingCircles.Single());
			// When several banking accounts use the movement's account, the last available one is
			// used; with none, null is passed to the report.
			var bankingAccount =
				PluginModelFacade.GetAvailable<BankingAccount>()
					.LastOrDefault(ba => ba.Account == bankMovement.Account);
	
			PluginReportBankingAccount.Show(bankingAccount, bankMovement);
		}

		public void ExecuteOnMainAccount(IMainAccount account)
		{
			// CanExecuteOnMainAccount ensures at least one banking account exists for this account
			// before this runs.
			var bankingAccount = PluginModelFacade.GetAvailable<BankingAccount>().LastOrDefault(a=>a.Account == account);
			PluginReportBankingAccount.Show(bankingAccount);
			

		}

		public bool CanExecuteOnMainAccount(IMainAccount account)
		{
			return AccessGranted&&PluginModelFacade.GetAvailable<BankingAccount>().Any(a => a.Account == account);
		}

		public string GetCaptionOnAccountingCircle(AccountingCircle accountingCircle)
		{
			var bm = GetBankMovement(accountingCircle);
			// The "Y" standard format renders the entry date as a year-month value.
			return String.Format(Resources.CaptionOnAccountingCircle, bm.EntryDate.ToString("Y"));
		}

		private BankMovement GetBankMovement(AccountingCircle accountingCircle)
		{
			// Single throws when the circle has no booking or more than one.
			return
				PluginModelFacade.GetAvailable<BankMovementBooking>()
					.Single(b => b.IdAccountingCircle == accountingCircle.Id)
					.BankMovement;
		}

		private bool AccessGranted
		{
			// The permission is queried on every access, not cached.
			get { return PluginAuth.Access("report/bankaccount_statement/execute"); }
		}
	}
}
