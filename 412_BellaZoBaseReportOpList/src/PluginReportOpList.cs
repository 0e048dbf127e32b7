/*
 * Offers a context-menu report listing the open items of one main account, opened from a balance
 * or through Show. Execute opens a form and fills its selection. It then calls the same loader
 * that the form's DemandBalances event uses. That loader copies the form's selection, runs the
 * query on a background delegate, and hands the resulting OpListData back to the form's thread
 * through Invoke. Start subscribes to booking events, so every open form reloads whenever its
 * CanDemandBalances allows.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportOpList.Properties;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.ReportOpList
{
	[ContextFunction(typeof(Balance), Resources = typeof(Resources), Caption = "MenuCaption", Execute = nameof(ExecuteOnBalance), CanExecute = nameof(CanExecuteOnBalance), Category = ContextFunctionCategory.Report, Rank = "base-40_report_45_open_item_list")]
	public sealed class PluginReportOpList : PluginFunctionForm<FormOpList>, IPluginReportOpenItemList
	{
		#region Constructors

		public PluginReportOpList()
		{
			MultipleForms = true;
			Caption = Resources.MenuCaption;

			AccessPath = "report/oplist";
			AccessCaption = Resources.AccessCaption;
			AccessDescription = Resources.AccessDescription;

			AccessPathBase = "report";
			MenuPathBase = "/c_reports";
			MenuPath = "/c_reports/bellazo-oplist";
			HelpTopic = "277.html";
		}

		#endregion Constructors

		#region Public Properties

		[Requirement]
		public IPluginDatePeriods PluginDatePeriods
		{
			get;
			set;
		}

		[Requirement]
		public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver
		{
			get;
			set;
		}

		[Requirement]
		public IPluginTransactionDataFacade PluginTransactionDataFacade
		{
			get;
			set;
		}

		[Requirement]
		public IPluginReportException ReportException
		{
			get;
			set;
		}

		#endregion Public Properties

		#region Public Methods

		public bool CanExecuteOnBalance(Balance balance)
		{
			// Rejects a selection that spans more than one open-item main account, whether the
			// selection holds the main accounts themselves or open-item accounts of distinct main
			// accounts. For example, two open-item accounts of the same main account collapse to
			// one through Distinct and pass.
			if (balance.Accounts.OfType<IMainAccount>().Where(a => (a.UseOpenItems)).AreMultiple())
			{
				return false;
			}

			if (balance.Accounts.OfType<IOpenItemAccount>().Select(oi => (oi.MainAccount)).Distinct().AreMultiple())
			{
				return false;
			}

			// The balance's own account must still resolve to a main account that uses open items;
			// a null result gives false.
			return GetMainAccount(balance)?.UseOpenItems ?? false;
		}

		public void ExecuteOnBalance(Balance balance)
		{
			IMainAccount mainAccount = GetMainAccount(balance);

			if (mainAccount == null)
			{
				return;
			}

			// The period comes from the balance's BeginProgression and EndProgression.
			Execute(mainAccount, balance.AccountingUnit, balance.Assessment, balance.TransactionData, balance.BeginProgression, balance.EndProgression);
		}

		public void Show(IMainAccount account, IAccountingUnit accountingUnit, Lib.Assessment assessment, TransactionDataEnum transactionData, DateTime? begin, DateTime? end)
		{
			// Main accounts without open items are ignored without any message, matching the
			// CanExecuteOnBalance rule.
			if (!account.UseOpenItems)
			{
				return;
			}

			Execute(account, accountingUnit, assessment, transactionData, begin, end);
		}

		public override void Start()
		{
			// Without this subscription, open lists would not reload after new bookings.
			PluginTransactionDataFacade.Booked += PluginTransactionDataFacade_Booked;
		}

		#endregion Public Methods

		#region Protected Methods

		protected override void DefineAccess()
		{
			// Each access path is applied to its form flag through the setter lambda.
			DefineAccess("report/oplist/1execute", Resources.AccessCaptionExecute, Resources.AccessDescriptionExecute, (form, access) => form.AllowExecute = access);
			DefineAccess("report/oplist/2export", Resources.AccessCaptionExport, Resources.AccessDescriptionExport, (form, access) => form.AllowExport = access);
			DefineAccess("report/oplist/3print", Resources.AccessCaptionPrint, Resources.AccessDescriptionPrint, (form, access) => form.AllowPrint = access);
		}

		protected override void Prepare(FormOpList form)
		{
			form.AddDatePeriods(PluginDatePeriods.GetDatePeriods().ToArray());
			form.AddRange(PluginTransactionDataFacade.GetTransactionDataSourcesDynamicData().ToArray());

			// Requests raised by the form itself go through the same loader as Execute.
			form.DemandBalances += Form_DemandBalances;
		}

		#endregion Protected Methods

		#region Private Methods

		private void Execute(IMainAccount account, IAccountingUnit accountingUnit, Lib.Assessment assessment, TransactionDataEnum transactionData, DateTime? begin, DateTime? end)
		{
			FormOpList form = Show();

			// The fields below are assigned one at a time while change events are off; finally
			// turns them back on even if a setter throws.
			form.IsChangedEventEnabled = false;

			try
			{
				form.Assessment = assessment;

				form.MandatoryClient = account.MandatoryClient;
				form.AccountType = (IMainAccountType)account.Type;
				form.MainAccount = account;
				form.AccountingUnit = accountingUnit;
				form.Begin = begin;
				form.End = end;
				form.TransactionData = transactionData;

				form.ViewNotBalanced = true;
			}
			finally
			{
				form.IsChangedEventEnabled = true;
			}

			// Loads the data once, with the complete selection.
			Form_DemandBalances(form, EventArgs.Empty);
		}

		private void Form_DemandBalances(object sender, EventArgs e)
		{
			FormOpList form = (FormOpList)sender;

			// This BeginUpdate is matched by exactly one EndUpdate on the form's thread, either in
			// the success callback or in the failure path.
			form.BeginUpdate();

			// Saves the current status text so it can be restored once the report is built.
			string status = form.Status;

			form.Status = ReportsLib.Properties.Resources.StatusLoadingAccountingData;

			// The selection is copied into locals so the background query works on fixed values.
			IMandatoryClient mandatoryClient = form.MandatoryClient;
			IMainAccountType accountType = form.AccountType;
			IMainAccount mainAccount = form.MainAccount;
			IAccountingUnit accountingUnit = form.AccountingUnit;
			Lib.Assessment assessment = form.Assessment;
			TransactionDataEnum transactionData = form.TransactionData;

			// A missing Begin or End becomes DateTime.MinValue.
			DateTime begin = form.Begin.GetValueOrDefault();
			DateTime end = form.End.GetValueOrDefault();

			OpListData data = new OpListData(PluginDefaultAccountingUnitResolver.AccountingUnit, accountingUnit, accountType,mainAccount, assessment, transactionData, begin, end);

			data.AccountTypeToGrouping = form.AccountTypeGrouping;

			data.ViewNotBalanced = form.ViewNotBalanced;
			data.ViewDetails = form.ViewDetails;

			MethodInvoker caller = delegate ()
			{
				// With details, the query starts at DateTime.MinValue so the full history is
				// loaded. In that case, begin only serves to drop settled accounts that were last
				// changed before the period.
				QueryByDateFieldParameter query = new QueryByDateFieldParameter(
					mandatoryClient,
					assessment,
					transactionData,
					data.ViewDetails ? DateTime.MinValue : begin,
					end
				);

				// For dynamic transaction data with only some sources selected, the unselected
				// sources are skipped.
				if (form.TransactionData == TransactionDataEnum.Dynamic && !form.AllDynamicTransactionDataSelected)
				{
					query.Skip(form.DynamicTransactionDataSourcesToSkip.Select(si => si.Source).ToArray());
				}

				AccountFilter filter = new AccountFilter(accountType.OpenItemAccountType, false);

				query.Add(filter);

				IEnumerable<FullBalance> balances;

				// Details mode collects the accounting circles and adds each circle's full
				// balances to one accumulator, then filters them to the chosen main account type.
				if (data.ViewDetails)
				{
					if (mainAccount != null)
					{
						query.Add(new AccountFilter(mainAccount));
					}

					Lib.AccountingCircleResult accountingCircles = PluginTransactionDataFacade.GetAccountingCircles(
						query
					);

					FullBalanceAccumulator fullBalances = new FullBalanceAccumulator();

					foreach (AccountingCircle accountingCircle in accountingCircles)
					{
						fullBalances.AddRange(accountingCircle.GetFullBalances(query));
					}

					data.AddRange(accountingCircles.ToArray());
					// Not-balanced keeps every account with a nonzero aggregate, however long it has
					// been open; otherwise only those at zero, and of them only accounts changed
					// since the period start.
					balances = data.ViewNotBalanced
						? fullBalances.GetBalances().Where(b => (b.Account.Type.Main == accountType) && (b.Aggregate != 0))
						: fullBalances.GetBalances().Where(b => (b.Account.Type.Main == accountType) && (b.Aggregate == 0) && (b.LastChange >= begin));
				}
				else
				{
					// Without details, the facade's balances are split only by whether their
					// aggregate is zero.
					balances = data.ViewNotBalanced
						? PluginTransactionDataFacade.GetFullBalances(query).Where(b => (b.Aggregate != 0))
						: PluginTransactionDataFacade.GetFullBalances(query).Where(b => (b.Aggregate == 0));
				}

				if (mainAccount != null)
				{
					// The cast relies on the open-item account filter added to the query above.
					balances = balances.Where(b => (((IOpenItemAccount)b.Account).MainAccount == mainAccount));
				}

				data.AddRange(balances);
			};

			// The callback runs off the UI thread, and EndInvoke rethrows any exception raised
			// inside caller.
			caller.BeginInvoke(ar =>
			{
				try
				{
					try
					{
						caller.EndInvoke(ar);
					}
					catch
					{
						// EndUpdate still runs on the form's thread before the exception goes on
						// to the outer handler, which reports it against the form.
						form.Invoke(new MethodInvoker(form.EndUpdate));
						throw;
					}

					// The report is built on the form's thread. Errors here are only traced, and
					// finally always runs EndUpdate.
					form.Invoke(new MethodInvoker(() =>
					{
						try
						{
							form.Progress = 20;
							form.Status = ReportsLib.Properties.Resources.StatusCreatingReport;

							form.Set(data);

							form.Status = status;
						}
						catch (Exception ee)
						{
							Trace.WriteLine(ee);
						}
						finally
						{
							form.EndUpdate();
						}
					}));
				}
				catch (Exception ee)
				{
					Trace.WriteLine(ee);

					ReportException.AskThenReport(ee, form);
				}
			}, caller);
		}

		private IMainAccount GetMainAccount(Balance balance)
		{
			// Returns the main account itself or the owner of an open-item account; any other
			// account gives null.
			if (balance.Account is IMainAccount mainAccount)
			{
				return mainAccount;
			}

			if (balance.Account is IOpenItemAccount openItemAccount)
			{
				return openItemAccount.MainAccount;
			}

			return null;
		}

		private void PluginTransactionDataFacade_Booked(object sender, EventArgs e)
		{
			// Several forms can be open at once, and each one is considered.
			foreach (FormOpList form in GetForms())
			{
				UpdateIfPossible(form);
			}
		}

		private void UpdateIfPossible(FormOpList form)
		{
			// Booked may arrive on another thread, so the method calls itself again on the form's
			// thread before checking CanDemandBalances.
			if (form.InvokeRequired)
			{
				form.Invoke(new MethodInvoker(() =>
				{
					UpdateIfPossible(form);
				}));

				return;
			}

			if (form.CanDemandBalances)
			{
				Form_DemandBalances(form, EventArgs.Empty);
			}
		}

		#endregion Private Methods
	}
}
