/*
 * Registers the trial balance report under the reports menu, with separate execute, export and
 * print rights that switch the matching features on the form. Prepare fills each new form with the
 * default accounting unit, the date periods and the dynamic transaction data sources, and
 * subscribes to DemandSubtotals; UnPrepare removes that handler. On demand, Form_DemandSubtotals
 * builds one query per account type, fetches all full balances in one call and hands them back to
 * the form.
 */
using System;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportBalanceList.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportBalanceList
{
	/// <summary>
	/// The trial balance (Saldenliste) of a client from the report menu: the full balances of the
	/// accounts of the chosen degree, by account type, with their subtotals.
	/// </summary>
	public sealed class PluginReportBalanceList : PluginFunctionForm<FormBalanceList>
	{
		public PluginReportBalanceList()
		{
			// Several balance list windows may be open at the same time.
			MultipleForms = true;

			Caption = Resources.MenuCaption;
			AccessPath = Constants.ACCESS_REPORT_BALANCE_LIST;
			AccessCaption = Resources.AccessCaption;
			AccessDescription = Resources.Description;
			AccessPathBase = Constants.ACCESS_REPORT;
			AccessCaptionBase = Resources.CaptionBase;
			AccessDescriptionBase = Resources.DescriptionBase;
			MenuCaptionBase = Resources.CaptionBase;
			MenuPathBase = Constants.MENU_REPORTS;
			MenuPath = Constants.MENU_REPORT_BALANCE_LIST;
		}

		[Requirement]
		public IPluginDatePeriods PluginDatePeriods { get; set; }

		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

		protected override void DefineAccess()
		{
			DefineAccess(Constants.ACCESS_REPORT_BALANCE_LIST_EXECUTE, Resources.CaptionExecute, Resources.DescriptionExecute, (form, access) =>
				form.AllowExecute = access);
			DefineAccess(Constants.ACCESS_REPORT_BALANCE_LIST_EXPORT, Resources.CaptionExport, Resources.DescriptionExport, (form, access) =>
				form.AllowExport = access);
			DefineAccess(Constants.ACCESS_REPORT_BALANCE_LIST_PRINT, Resources.CaptionPrint, Resources.DescriptionPrint, (form, access) =>
				form.AllowPrint = access);
		}

		protected override void Prepare(FormBalanceList form)
		{
			form.DefaultAccountingUnit = PluginModelFacade.Default<IAccountingUnit>();
			form.AddDatePeriods(PluginDatePeriods.GetDatePeriods().ToArray());
			form.AddRange(PluginTransactionDataFacade.GetTransactionDataSourcesDynamicData().ToArray());
			form.DemandSubtotals += Form_DemandSubtotals;
		}

		protected override void UnPrepare(FormBalanceList form)
		{
			form.DemandSubtotals -= Form_DemandSubtotals;
		}

		/// <summary>
		/// One query for each account type of the degree, so that every balance stands for one
		/// account (or for the postings without an account of the type).
		/// </summary>
		private void Form_DemandSubtotals(object sender, EventArgs e)
		{
			var form = (FormBalanceList)sender;
			var mandatoryClient = form.MandatoryClient;
			// A missing begin or end date becomes default(DateTime).
			var begin = form.Begin.GetValueOrDefault();
			var end = form.End.GetValueOrDefault();

			// The finally block ends the update even when a query throws, so the form is never
			// left in update mode.
			form.BeginUpdate();
			try
			{
				var queries = mandatoryClient.GetAvailableAccountTypesByDegree(form.AccountDegree).Select(accountType =>
				{
					var query = new QueryByDateParameter(mandatoryClient, form.Assessment, form.TransactionData, begin, end);
					// Sources are skipped only for dynamic data with a partial selection;
					// otherwise every source is queried.
					if (form.TransactionData == TransactionDataEnum.Dynamic && !form.AllDynamicTransactionDataSelected)
					{
						query.Skip(form.DynamicTransactionDataSourcesToSkip.Select(si => si.Source).ToArray());
					}
					query.Add(new AccountFilter(accountType, true));
					return query;
				}).ToArray();

				// All queries go to the facade in one call, and each query then serves as the key
				// to read back its own balances.
				var result = PluginTransactionDataFacade.GetFullBalances(queries);
				// The balances keep the order of the account types, because SelectMany walks the
				// queries in order.
				var balances = queries.SelectMany(q => result.GetBalances(q)).ToList();
				form.Set(mandatoryClient, form.AccountDegree, form.AccountingUnit, balances);
			}
			finally
			{
				form.EndUpdate();
			}
		}
	}
}
