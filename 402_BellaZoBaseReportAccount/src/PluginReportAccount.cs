/*
 * Provides the account report: it opens account report forms, fills them with date periods and
 * transaction data sources, and reacts to their load, print, export and mass-export requests. A
 * load request builds a date query from the form's current settings, fetches accounting circles
 * and the full balance on background threads, and hands the rows back to the form on its UI
 * thread. After Start subscribes to the facade's Booked event, each booking is checked against
 * every open form, and only forms whose settings match a booked circle are reloaded. Mass export
 * shows a selection dialog and then prepares one balance and one row set per chosen account.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportAccount.Properties;
using BellaZo.Base.ReportsLib;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using System.Threading.Tasks;

namespace BellaZo.Base.ReportAccount
{
	public sealed partial class PluginReportAccount : PluginFunctionForm<FormAccount>, IPluginReportAccount
	{
		// Constructor

		public PluginReportAccount() 
		{
			MultipleForms = true; 

			Caption = Resources.MenuCaption;
			AccessPath = "report/account";
			AccessCaption = Resources.AccessCaption;
			AccessDescription = Resources.Description;
			AccessPathBase = "report";
			AccessCaptionBase = Resources.CaptionBase;
			AccessDescriptionBase = Resources.DescriptionBase;
			MenuCaptionBase = Resources.CaptionBase;
			MenuPathBase = "/c_reports";
			MenuPath = "/c_reports/bellazo-2account";
			// The shortcut is stored as text in the resources and parsed into the Keys enum.
			ShortcutKeys = Resources.Shortcut.Parse<Keys>();
			HelpTopic = "271.html";
		}

		// Properties

		[Requirement]
		public IPluginDatePeriods PluginDatePeriods { get; set; }

		[Requirement]
		public IPluginProgress PluginProgress { get; set; }

		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

		[Requirement]
		public IPluginReportException ReportException { get; set; }

		// Methoden

		public void Show(IAccount account)
		{
			Condition.ArgumentIsNotNull(account, "account");

			Show(form =>
			{
				form.Select(account);
			});
		}

		public void Show(IAccount account, IAccountingUnit accountingUnit, Assessment assessment, TransactionDataEnum transactionData, DateTime? begin, DateTime? end)
		{
			Condition.ArgumentIsNotNull(account, "account");

			Show(form =>
			{
				form.AccountingUnit = accountingUnit;
				form.Assessment = assessment;
				form.TransactionData = transactionData;
				// A null begin or end becomes default(DateTime) through GetValueOrDefault.
				form.Begin = begin.GetValueOrDefault();
				form.End = end.GetValueOrDefault();
				// Select runs last, after unit, assessment, data source and period have been set
				// on the form.
				form.Select(account);
			});
		}

		public override void Start()
		{
			// Booked can fire for any booking; the handler decides per form whether a reload is
			// needed.
			PluginTransactionDataFacade.Booked += PluginTransactionDataFacade_Booked;
		}

		// Access

		protected override void DefineAccess()
		{
			// Each right gets its own access path below report/account, and its lambda copies the
			// granted flag onto every form.
			DefineAccess("report/account/1execute", Resources.CaptionExecute, Resources.DescriptionExecute, (form, access) =>
				form.AllowExecute = access);
			DefineAccess("report/account/2export", Resources.CaptionExport, Resources.DescriptionExport, (form, access) =>
				form.AllowExport = access);
			DefineAccess("report/account/3print", Resources.CaptionPrint, Resources.DescriptionPrint, (form, access) =>
				form.AllowPrint = access);
			DefineAccess("report/account/4consolidate", Resources.CaptionConsolidate, Resources.DescriptionConsolidate, (form, access) =>
				form.ShowConsolidated = access);
		}

		// Hilfsroutinen

		protected override void Prepare(FormAccount form)
		{
			// Periods and dynamic data sources are added before the demand handlers are attached.
			form.AddDatePeriods(PluginDatePeriods.GetDatePeriods().ToArray());

			form.AddRange(PluginTransactionDataFacade.GetTransactionDataSourcesDynamicData().ToArray());
			form.DemandAccountingCircles += Form_DemandAccountingCircles;
			form.DemandMassExportPrint += Form_DemandMassExportPrint;
			form.DemandPrint += Form_DemandPrint;
			form.DemandExportToExcel += Form_DemandExportToExcel;
		}

		private void Form_DemandExportToExcel(object sender, EventArgs e)
		{
			var form = (FormAccount)sender;

			form.GetExcelExporter().StartExport(form.Text, GetSuggestionFileName(form.Account), false);
		}

		private string GetSuggestionFileName(IAccount account)
		{
			return Resources.CaptionAccount + " " + account.ToStringRpicLong();
		}

		private static QueryByDateFieldParameter CreateQueryParameter(FormAccount form)
		{
			var begin = form.Begin.GetValueOrDefault();
			// End is widened to the last second of its day so bookings on that day are included,
			// e.g. an end at 00:00 becomes 23:59:59 of the same date.
			var end = form.End.GetValueOrDefault().AddDays(1).AddSeconds(-1);
			var assessment = form.Assessment;
			var accountType = form.AccountType;
			var transactionData = form.TransactionData;

			var query = new QueryByDateFieldParameter(accountType.MandatoryClient, assessment, transactionData, begin, end)
			{
				AssessmentRange = form.AssessmentRange
			};

			// Sources are skipped only for dynamic transaction data with a partial selection;
			// otherwise the query keeps every source.
			if (
				form.TransactionData == TransactionDataEnum.Dynamic && 
				!form.AllDynamicTransactionDataSelected)
			{
				query.Skip(form.DynamicTransactionDataSourcesToSkip
					.Select(si => si.Source).ToArray());
			}

			query.Add(new AccountFilter(accountType, form.Account));

			return query;
		}

		private Tuple<FullBalance, List<AccountingCircle>> GetFullBalanceAndCircles(
			QueryByDateFieldParameter query, IAccount account)
		{
			// Circles and balance are fetched in parallel on the same query; reading Result blocks
			// until both finish and surfaces a task failure as an AggregateException.
			var circlesTask = Task<List<AccountingCircle>>.Factory.StartNew(() =>
				PluginTransactionDataFacade.GetAccountingCircles(query).ToList());

			var balanceTask = Task<FullBalance>.Factory.StartNew(() =>
			{
				// SingleOrDefault throws when more than one balance comes back; when none comes
				// back, an empty balance for this account with the default accounting unit is
				// used.
				var balance = PluginTransactionDataFacade.GetFullBalances(query).SingleOrDefault() ??
					new FullBalance(PluginModelFacade.Default<IAccountingUnit>(), query.Assessment, query.Begin, query.End,
						new List<AccountOption> { new AccountOption(account) }, query.TransactionData);

				// For Nominal-category accounts the pre-balance is reset; other categories keep
				// it.
				if (account.Category == AccountCategory.Nominal)
					balance.ResetPreBalance();

				return balance;
			});

			return Tuple.Create(balanceTask.Result, circlesTask.Result);
		}

		private FullBalance GetFullBalanceAndProgressionAccountingRows(
			QueryByDateFieldParameter query, IAccount account, IAccountingUnit accountingUnit, bool consolidated,
			out IEnumerable<AccountingRowAccount> rowAccounts)
		{
			var circlesAndBalance = GetFullBalanceAndCircles(query, account);
			var balance = circlesAndBalance.Item1;
			var accountingCircles = circlesAndBalance.Item2;

			if (consolidated)
			{
				// The consolidated path requires the account to be an IMainAccount, otherwise the
				// cast throws; the consolidator then supplies both the balance and the rows.
				var consolidator = CreateConsolidator((IMainAccount)account, balance, accountingCircles);

				balance = consolidator.GetBalance();
				rowAccounts = consolidator.GetRowAccounts();
			}
			else
				rowAccounts = accountingCircles.SelectMany(c => c.GetAccountingRowAccounts(account));

			if (accountingUnit != null)
				rowAccounts = rowAccounts.Where(a => a.AccountingRow.AccountingUnit == accountingUnit);

			return balance;
		}

		/// <summary>
		/// Decides whether a booked circle concerns a form, checked in order: a circle dated after
		/// the form's End never matches, dynamic mode accepts everything else, dynamic circles are
		/// rejected otherwise, then unit, assessment (compared only when both sides have one) and
		/// finally the account must be booked.
		/// </summary>
		private static bool MatchSettings(FormAccount form, AccountingCircle accountingCircle)
		{
			if (form.End < accountingCircle.AccountingDate)
				return false;

			if (form.TransactionData == TransactionDataEnum.Dynamic)
				return true;

			if (accountingCircle.IsDynamic)
				return false;

			if (form.AccountingUnit != null && !accountingCircle.Books(form.AccountingUnit))
				return false;

			if (accountingCircle.Assessment != null && form.Assessment != null &&
				accountingCircle.Assessment != form.Assessment)
			{
				return false;
			}

			if (!accountingCircle.Books(form.Account))
				return false;

			return true;
		}

		private void PluginTransactionDataFacade_Booked(object sender, TypedEventArgs<IEnumerable<AccountingCircle>> e)
		{
			foreach (var form in GetForms())
				UpdateIfPossibleAndAppropriate(form, e.Argument);
		}

		private void UpdateIfPossibleAndAppropriate(FormAccount form, IEnumerable<AccountingCircle> accountingCircles)
		{
			// Booked may arrive off the UI thread, so the method re-enters itself synchronously on
			// the form's thread and returns.
			if (form.InvokeRequired)
			{
				form.Invoke(new MethodInvoker(() => UpdateIfPossibleAndAppropriate(form, accountingCircles)));
				return;
			}

			// Any stops at the first matching circle, so one match is enough to trigger a full
			// reload.
			if (form.CanDemandAccountingCircles &&
				accountingCircles.Any(c => MatchSettings(form, c)))
			{
				Form_DemandAccountingCircles(form, EventArgs.Empty);
			}
		}

		private void Form_DemandAccountingCircles(object sender, EventArgs e)
		{
			// The form's settings are read here on the UI thread, before the background work
			// starts, and passed to it as locals.
			var form = (FormAccount)sender;
			var query = CreateQueryParameter(form);
			var account = form.Account;
			var accountingUnit = form.AccountingUnit;
			var consolidated = form.Consolidated;

			// BeginUpdate must be paired with EndUpdate on both the success and the failure path
			// below.
			form.BeginUpdate();

			form.Status = ReportsLib.Properties.Resources.StatusLoadingAccountingData;
			form.Progress = 10;

			FullBalance balance = null;
			IEnumerable<AccountingRowAccount> rowAccounts = new List<AccountingRowAccount>();

			// The delegate writes into the captured balance and rowAccounts locals, which are read
			// only after EndInvoke returns.
			MethodInvoker caller = () =>
				balance = GetFullBalanceAndProgressionAccountingRows(query, account, accountingUnit, consolidated, out rowAccounts);

			// The work runs on a pool thread, and this callback also runs there; EndInvoke
			// rethrows any exception from the load, sending it to the outer catch.
			caller.BeginInvoke(ar =>
			{
				try
				{
					caller.EndInvoke(ar);

					// Results are handed to the form only while CanAccess is true.
					if (form.CanAccess)
					{
						form.Invoke(new MethodInvoker(() =>
						{
							try
							{
								form.Progress = 30;
								form.Status = ReportsLib.Properties.Resources.StatusCreatingReport;
								form.Account = account;
								form.AccountingUnit = accountingUnit;
								form.Set(rowAccounts.ToArray(), balance);
							}
							catch (Exception ex) { Trace.WriteLine(ex); }
							finally
							{
								// Progress and EndUpdate are applied only while the form is not
								// disposed, even if setting the rows failed.
								if (!form.IsDisposed)
								{
									form.Progress = 100;
									form.UpdateStatus();
									form.EndUpdate();
								}
							}
						}));
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex);

					// A failed load still has to balance the BeginUpdate above while the form
					// can be reached.
					try
					{
						if (form.CanAccess)
						{
							form.Invoke(new MethodInvoker(() =>
							{
								if (!form.IsDisposed)
								{
									form.Progress = 100;
									form.UpdateStatus();
									form.EndUpdate();
								}
							}));
						}
					}
					catch (Exception endEx) { Trace.WriteLine(endEx); }

					// The user is asked about reporting the error only after the update has been
					// closed.
					ReportException.AskThenReport(ex, form);
				}
			}, caller);
		}

		/// <summary>
		/// Serves as the exporter's additional setup for mass export: it pre-fills a dialog from
		/// the current report parameter, writes the choices back on OK and returns whether the
		/// export may go on; cancelling returns false.
		/// </summary>
		private bool SetupExport(ExcelExporterRoot exporter)
		{
			var exporterAccount = (ExcelExporterAccount)exporter;
			var parameter = (ReportParameterAccount)exporterAccount.ReportParameter;

			var form = new FormMassExport();

			var assessments = PluginModelFacade.GetAvailable<Assessment>();
			form.AddRange(assessments);
			form.Assessment = parameter.Assessment;
			// Selectors are shown only when there is a choice: assessments when any exist, clients
			// and units when there are several.
			form.VisibleAssessment = assessments.Any();

			var mandatoryClients = PluginModelFacade.GetAvailable<IMandatoryClient>();
			form.AddRange(mandatoryClients);
			form.MandatoryClient = parameter.MandatoryClient;
			form.VisibleMandatoryClient = mandatoryClients.AreMultiple();

			form.AccountDegree = parameter.AccountDegree;
			form.AccountType = parameter.AccountType;

			var accountingUnits = PluginModelFacade.GetAvailable<IAccountingUnit>();
			form.AddRange(accountingUnits);
			form.AccountingUnit = parameter.ExplicitAccountingUnit;
			form.VisibleAccountingUnit = accountingUnits.AreMultiple();

			form.Quantified = parameter.Quantified;

			form.ShowCancelation = exporterAccount.ReportParameter.ShowCancelation;
			form.StrikeoutCancelation = exporterAccount.ReportParameter.StrikeoutCancelation;
			form.ShowCompressed = exporterAccount.ReportParameter.ShowCompressed;

			form.TransactionData = exporterAccount.ReportParameter.TransactionData;

			form.Begin = exporterAccount.ReportParameter.Begin;

			form.End = exporterAccount.ReportParameter.End;

			form.AddRange(
					MelnoFen.Lib.Properties.Resources.TextReportDefault,
					MelnoFen.Lib.Properties.Resources.TextReportPreset1,
					MelnoFen.Lib.Properties.Resources.TextReportPreset2,
					MelnoFen.Lib.Properties.Resources.TextReportAuditing);

			if (form.ShowDialog() == DialogResult.OK)
			{
				exporter.SelectedExport = form.SelectedReport;
				parameter.AccountType = form.AccountType;
				parameter.Assessment = form.Assessment;
				parameter.Begin = form.Begin;
				parameter.End = form.End;
				parameter.TransactionData = form.TransactionData;
				parameter.ExplicitAccountingUnit = form.AccountingUnit;
				parameter.Quantified = form.Quantified;
				parameter.ShowCancelation = form.ShowCancelation;
				parameter.StrikeoutCancelation = form.StrikeoutCancelation;
				parameter.ShowCompressed = form.ShowCompressed;
				// The skip option is not stored in the parameter but passed straight to the
				// preparation.
				var skipNotBookedAccounts = form.SkipNotBookedAccounts;

				exporter.FileNameFromAdditionalSetup = GetSuggestionFileName(parameter);

				return PrepareMassExport(parameter, form.GetAccounts().ToArray(), skipNotBookedAccounts, exporterAccount);
			}
			
			return false;
		}

		/// <summary>
		/// Uses one query for all requested accounts with one fetch each of circles and balances,
		/// then builds a tuple per account in account-number order; any exception is traced and
		/// returns false.
		/// </summary>
		private bool PrepareMassExport(
			ReportParameterAccount parameter, IAccount[] requestedAccounts, bool skipNotBookedAccounts,
			ExcelExporterAccount exporterAccount)
		{
			try
			{
				var queryByDateParameter = new QueryByDateFieldParameter(
					parameter.AccountType.MandatoryClient, parameter.Assessment, parameter.TransactionData,
					parameter.Begin, parameter.End);

				var accounts = requestedAccounts.OrderByNumber().ToArray();
				queryByDateParameter.Add(new AccountFilter(accounts));

				var accountingCircleResult = PluginTransactionDataFacade.GetAccountingCircles(queryByDateParameter);
				var fullBalanceResult = PluginTransactionDataFacade.GetFullBalances(queryByDateParameter);

				var list = new List<Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>>>();

				foreach (var current in accounts)
				{
					// With skipping on, an account is kept only if some circle books it; e.g. of
					// two requested accounts with only the first booked, only the first appears.
					if (!skipNotBookedAccounts || accountingCircleResult.Any(c => c.Books(current)))
					{
						// Single throws if a matching balance covers more than one account; the
						// catch then turns this into false.
						var balance = fullBalanceResult.SingleOrDefault(
							s => s.Accounts.Single() == current) ??
							new FullBalance(PluginModelFacade.Default<IAccountingUnit>(), 
								parameter.Assessment, parameter.Begin, parameter.End,
								new[] { new AccountOption(current) }.ToList(), parameter.TransactionData);

						if (current.Category == AccountCategory.Nominal)
							balance.ResetPreBalance();

						// With an explicit unit the balance is made partial for that unit, and
						// below only rows of that unit are kept.
						if (parameter.ExplicitAccountingUnit.IsNotNull())
							balance.SetPartial(parameter.ExplicitAccountingUnit, parameter.Quantified);

						list.Add(Tuple.Create(
							current, balance,
							accountingCircleResult.SelectMany(c => c.GetAccountingRowAccounts(current).Where(ra =>
								parameter.ExplicitAccountingUnit.IsNull() ||
								ra.AccountingRow.AccountingUnit == parameter.ExplicitAccountingUnit).ToList())));
					}
				}

				exporterAccount.TuplesAccountFullBalanceAccountingRowAccounts = list.ToArray();

				return true;
			}
			catch (Exception e)
			{
				Trace.WriteLine(e);

				return false;
			}
		}

		private void Form_DemandMassExportPrint(object sender, EventArgs e)
		{
			var exporter = ((FormAccount)sender).GetExcelExporter();

			exporter.AdditionalSetup = SetupExport;

			// The name is the mass-export caption plus today's short date, with every dot (in the
			// caption too) replaced by a dash.
			exporter.PrintPreview((Resources.CaptionMassExport + "-" + DateTime.Today.ToShortDateString()).Replace(".", "-"), true);
		}

		/// <summary>
		/// Builds "caption - client - KA account-type-number - begin - end" from the parameter's
		/// values.
		/// </summary>
		private static string GetSuggestionFileName(ReportParameterAccount reportParameter)
		{
			var suggestionFileName = new StringBuilder();

			suggestionFileName.Append(Resources.CaptionMassExport);
			suggestionFileName.Append(" - ");
			suggestionFileName.Append(reportParameter.MandatoryClient);
			suggestionFileName.Append(" - ");
			suggestionFileName.Append("KA");
			suggestionFileName.Append(" ");
			suggestionFileName.Append(reportParameter.AccountType.Number);
			suggestionFileName.Append(" - ");
			suggestionFileName.Append(reportParameter.Begin.ToShortDateString());
			suggestionFileName.Append(" - ");
			suggestionFileName.Append(reportParameter.End.ToShortDateString());
			return suggestionFileName.ToString();
		}

		private void Form_DemandPrint(object sender, EventArgs e)
		{
			var form = (FormAccount)sender;

			// Uses the same single-account file name as the Excel export.
			form.GetExcelExporter().PrintPreview(GetSuggestionFileName(form.Account), false);
		}
	}
}
