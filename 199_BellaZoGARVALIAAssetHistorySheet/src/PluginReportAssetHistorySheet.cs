using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.AssetHistorySheet.Properties;
using BellaZo.GARVALIA.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    /// <summary>
    /// PlugIn-Function-Class of the "Asset History Sheet".
    /// </summary>
    public sealed class PluginReportAssetHistorySheet : PluginFunctionForm<FormAssetHistorySheet>
    {
        /// <summary>
        /// Progress reported once the balances are loaded: 75 when two query tasks ran in parallel
        /// (any basis other than RealReceiptsOnly), 50 when a single task ran; ProcessResult picks
        /// one by that same comparison.
        /// </summary>
        private const int _PROGRESS_DATA_LOADED_MULTIPLE_TASK = 75;
        private const int _PROGRESS_DATA_LOADED_SINGLE_TASK = 50;

        /// <summary>
        /// Initialize a new instance of the <see cref="BellaZo.GARVALIA.AssetHistorySheet.PluginReportAssetHistorySheet" /> class.
        /// </summary>
        public PluginReportAssetHistorySheet()
        {
            // Several report forms may be open at once, so all per-report state is kept in the
            // ReportGenerator passed to each task rather than in fields of this class.
            MultipleForms = true;
            Caption = Resources.Caption;
            AccessPath = "report/z-asset_history_sheet";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            MenuCaptionBase = Resources.MenuCaptionBase;
            MenuPathBase = "/c_reports";
            MenuPath = "/c_reports/z_garvalia-asset_history_sheet";
        }

        /// <summary>
        /// Gets or sets access to an already loaded <see cref="T:BellaZo.MelnoFen.Lib.IPluginDatePeriods" />.
        /// </summary>
        [Requirement]
        public IPluginDatePeriods PluginDatePeriods { get; set; }

        /// <summary>
        /// Gets or sets access to an already loaded <see cref="T:BellaZo.MelnoFen.Lib.IPluginReportException" />.
        /// </summary>
        [Requirement]
        public IPluginReportException PluginReportException { get; set; }

        /// <summary>
        /// Gets or sets access to an already loaded <see cref="T:BellaZo.Base.Lib.IPluginTransactionDataFacade" />.
        /// </summary>
        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        /// <summary>
        /// Prepare event of an associated form.
        /// </summary>
        /// <param name="form">
        /// Associated form.
        /// </param>
        protected override void Prepare(FormAssetHistorySheet form)
        {
            // Periods are added before any handlers are attached, so filling the form here raises
            // nothing to this class.
            form.Add(PluginDatePeriods.GetDatePeriods().ToArray());
            form.SelectedProceedingChanged += Form_SelectedProceedingChanged;
            form.DemandReportData += Form_DemandReportData;
            // Row schemata depend on the proceeding; this first fill covers the proceeding
            // selected when the form opens, and later changes go through
            // Form_SelectedProceedingChanged.
            form.Add(GetRowSchemata(form.SelectedProceeding));
            form.Changed += Form_Changed;
        }

        /// <summary>
        /// UnPrepare event of an associated form.
        /// </summary>
        /// <param name="form">
        /// Associated form.
        /// </param>
        protected override void UnPrepare(FormAssetHistorySheet form)
        {
            // Handlers are detached in reverse order of Prepare so a closed form keeps no
            // reference to this plug-in.
            form.Changed -= Form_Changed;
            form.DemandReportData -= Form_DemandReportData;
            form.SelectedProceedingChanged -= Form_SelectedProceedingChanged;
        }

        /// <summary>
        /// Assign the balances to the associated columns (this function can be called from any thread, because events are used).
        /// </summary>
        /// <param name="generator">
        /// Report Generator.
        /// </param>
        private void AssignColumnsRealAndDynamicData(object generator)
        {
            ReportGenerator reportGenerator = (ReportGenerator)generator;
            ReportParameter param = reportGenerator.ReportParameter;

            // ------------------------------------------ Balances ----------------------------------------------
            QueryByDateParameter queryParameter = CreateQueryParameter(param, TransactionDataEnum.Both);
            // Two AccountFilters are added: assessment item main accounts (without subordinate
            // items) and the dynamic-data column accounts.
            queryParameter.Add(new AccountFilter(param.Proceeding.GetAvailableAssessmentItems().Select(ai => ai.MainAccount)));
            queryParameter.Add(new AccountFilter(GetColumnAccountsWithDynamicData(param.Proceeding)));
            // AddColumnBalances is called from a pool thread here and may run at the same time as
            // the call from AssignColumnsRealData on the same generator.
            reportGenerator.AddColumnBalances(PluginTransactionDataFacade.GetFullBalances(new[] { queryParameter }));
            // --------------------------------------------------------------------------------------------------
        }

        /// <summary>
        /// Assign the balances to the associated columns (this function can be called from any thread, because events are used).
        /// </summary>
        /// <param name="generator">
        /// Report Generator.
        /// </param>
        private void AssignColumnsRealData(object generator)
        {
            ReportGenerator reportGenerator = (ReportGenerator)generator;
            ReportParameter param = reportGenerator.ReportParameter;

            // ------------------------------------------ Balances ----------------------------------------------
            QueryByDateParameter parameter = CreateQueryParameter(param, TransactionDataEnum.RealData);
            // Unlike the expected-receipts query, this one includes subordinate assessment items.
            parameter.Add(new AccountFilter(param.Proceeding.GetAvailableAssessmentItemsSubordinateIncluded().Select(ai => ai.MainAccount)));
            // Dynamic accounts are added only when the basis is RealReceiptsOnly; otherwise
            // AssignColumnsRealAndDynamicData queries them separately under RealReceiptsExpected.
            parameter.Add(new AccountFilter(GetColumnAccounts(param.Proceeding, param.TransactionDataBasis == TransactionDataEnum.RealData)));
            reportGenerator.AddColumnBalances(PluginTransactionDataFacade.GetFullBalances(new[] { parameter }));
            // --------------------------------------------------------------------------------------------------
        }

        /// <summary>
        /// Create a <see cref="T:BellaZo.Base.Lib.QueryByDateParameter" /> with the given <see cref="T:BellaZo.Base.Lib.TransactionDataEnum" />.
        /// </summary>
        /// <param name="reportParameter">
        /// ReportParameter for data access.
        /// </param>
        /// <param name="transactionDataBasis">
        /// TransactionDataEnum to be used for data access.
        /// </param>
        /// <returns>
        /// Created query parameter.
        /// </returns>
        private static QueryByDateParameter CreateQueryParameter(ReportParameter reportParameter, TransactionDataEnum transactionDataBasis)
        {
            // Every query shares the proceeding's mandatory client, the assessment schema and the
            // Begin..End range; only the transaction data basis differs.
            return new QueryByDateParameter(reportParameter.Proceeding.MandatoryClient, reportParameter.AssessmentSchema, transactionDataBasis, reportParameter.Begin, reportParameter.End);
        }

        /// <summary>
        /// Executes report generation in several tasks, basing on Wait.
        /// </summary>
        /// <param name="generator">
        /// Report Generator being executed.
        /// </param>
        /// <param name="scheduler">
        /// Task scheduler to be used to synchronize.
        /// </param>
        /// <param name="cancellationTokenSource">
        /// The source for the cancellation to be invoked if the user wants to interrupt the report creation.
        /// </param>
        private void ExecuteInMultipleTask(ReportGenerator generator, TaskScheduler scheduler, CancellationTokenSource cancellationTokenSource)
        {
            // ------------------- Perform asynchronous data retrieval (in parallel) ----------------------
            Task.WaitAll(new[]
            {
                Task.Factory.StartNew(AssignColumnsRealAndDynamicData, generator, cancellationTokenSource.Token),
                Task.Factory.StartNew(AssignColumnsRealData, generator, cancellationTokenSource.Token),
            }, cancellationTokenSource.Token);
            // --------------------------------------------------------------------------------------------

            // -------------------------- Execute result processing itself ------------------------------
            Task.Factory.StartNew(ProcessResult, generator, cancellationTokenSource.Token, TaskCreationOptions.None, scheduler);
            // ------------------------------------------------------------------------------------------
        }

        /// <summary>
        /// Executes report generation in a single task, basing on ContinueWith.
        /// </summary>
        /// <param name="generator">
        /// Report Generator being executed.
        /// </param>
        /// <param name="scheduler">
        /// Task scheduler to be used to synchronize.
        /// </param>
        /// <param name="cancellationTokenSource">
        /// The source for the cancellation to be invoked if the user wants to interrupt the report creation.
        /// </param>
        private void ExecuteInSingleTask(ReportGenerator generator, TaskScheduler scheduler, CancellationTokenSource cancellationTokenSource)
        {
            // ------------------- Perform asynchronous data retrieval (and successor tasks) -------------
            Task.Factory.StartNew(AssignColumnsRealData, generator, cancellationTokenSource.Token, TaskCreationOptions.None, scheduler).ContinueWith(t =>
            {
                // A failed data task is reported as in the multi-task catch of ExecuteReport, and
                // the form is not filled with the missing balances.
                if (t.IsFaulted)
                {
                    PluginReportException.AskThenReport(t.Exception, generator.Form);
                    generator.Form.EndUpdate();
                    return;
                }

                ProcessResult(generator);
            }, scheduler);
            // --------------------------------------------------------------------------------------------
        }

        /// <summary>
        /// Execute the report generation and result acquisition.
        /// </summary>
        /// <param name="form">
        /// Associated form.
        /// </param>
        private void ExecuteReport(FormAssetHistorySheet form)
        {
            // Every path after this must reach EndUpdate: the early return below, ProcessResult,
            // or ShowException.
            form.BeginUpdate();
            form.Status = Resources.StatusReportStarted;

            // ------------------------------------ ReportGenerator setup ---------------------------------
            ReportParameter reportParameter = GetReportParameter(form);
            IProceeding proceeding = reportParameter.Proceeding;
            // Checked without dynamic accounts: if no items exist or only dynamic columns exist,
            // nothing is queried and the user is warned instead.
            if (proceeding.GetAvailableAssessmentItems().None() || GetColumnAccounts(proceeding, false).None())
            {
                form.Status = Resources.NoneEvaluableData;
                form.EndUpdate();
                MessageBox.Show(Resources.NoneEvaluableData, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                return;
            }

            // The form goes into the generator so that ProcessResult and ShowException can marshal
            // back to it from any thread.
            ReportGenerator generator = new ReportGenerator(reportParameter, form);
            // -------------------------------------------------------------------------

            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // This source is never cancelled in this class, so its token only ties the tasks
            // together.
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

            // ExecuteInMultipleTask blocks the UI thread in Task.WaitAll, so a query failure
            // arrives here as an AggregateException; in single-task mode failures never reach this
            // catch.
            try
            {
                // Perform asynchronous data retrieval (in parallel) and successor tasks
                if (reportParameter.TransactionDataBasis == TransactionDataEnum.RealData)
                {
                    ExecuteInSingleTask(generator, scheduler, cancellationTokenSource);
                }
                else
                {
                    ExecuteInMultipleTask(generator, scheduler, cancellationTokenSource);
                }
            }
            catch (Exception exception)
            {
                PluginReportException.AskThenReport(exception, form);
                form.EndUpdate();
            }
        }

        /// <summary>
        /// Form_Changed event of associated form's.
        /// </summary>
        /// <param name="sender">
        /// Source.
        /// </param>
        /// <param name="e">
        /// Arguments.
        /// </param>
        private static void Form_Changed(object sender, EventArgs e)
        {
            ((FormAssetHistorySheet)sender).ResetGrid();
        }

        /// <summary>
        /// Form_DemandReportData event of associated form's.
        /// </summary>
        /// <param name="sender">
        /// Source.
        /// </param>
        /// <param name="e">
        /// Arguments.
        /// </param>
        private void Form_DemandReportData(object sender, EventArgs e)
        {
            ExecuteReport((FormAssetHistorySheet)sender);
        }

        /// <summary>
        /// Form_SelectedProceedingChanged event of associated form's.
        /// </summary>
        /// <param name="sender">
        /// Source.
        /// </param>
        /// <param name="e">
        /// Arguments.
        /// </param>
        private void Form_SelectedProceedingChanged(object sender, EventArgs e)
        {
            FormAssetHistorySheet form = (FormAssetHistorySheet)sender;
            // Row schemata are reloaded because the valid ones depend on the assessment item
            // accounts of the new proceeding; the grid is cleared because it showed the old
            // selection.
            form.Add(GetRowSchemata(form.SelectedProceeding));
            form.ResetGrid();
        }

        /// <summary>
        /// Get <see cref="T:BellaZo.Base.Lib.IAccount" />s of the columns of the report.
        /// </summary>
        /// <param name="proceeding">
        /// <see cref="T:BellaZo.GARVALIA.Lib.IProceeding" /> whose <see cref="T:BellaZo.Base.Lib.IAccount" />s are required.
        /// </param>
        /// <param name="includeAccountsWithDynamicData">
        /// Indicates whether to include <see cref="T:BellaZo.Base.Lib.IAccount"/>s with dynamic data.
        /// </param>
        /// <returns>
        /// <see cref="T:BellaZo.Base.Lib.IAccount" />s of columns of report.
        /// </returns>
        private static IEnumerable<IInternalAccount> GetColumnAccounts(IProceeding proceeding, bool includeAccountsWithDynamicData)
        {
            // The capacity of 5 matches the number of configuration types added; the list still
            // grows past it.
            List<IInternalAccount> accounts = new List<IInternalAccount>(5);

            accounts.AddRange(proceeding.GetAvailableAccounts(AccountConfigurationType.Acquisition));
            accounts.AddRange(proceeding.GetAvailableAccounts(AccountConfigurationType.Retirement));
            accounts.AddRange(proceeding.GetAvailableAccounts(AccountConfigurationType.Transfer));
            accounts.AddRange(proceeding.GetAvailableAccounts(AccountConfigurationType.Appreciation));
            if (includeAccountsWithDynamicData)
            {
                accounts.AddRange(proceeding.GetAvailableAccounts(AccountConfigurationType.Depreciation));
            }

            return accounts;
        }

        /// <summary>
        /// Get <see cref="T:BellaZo.Base.Lib.IAccount" />s of the columns of the report with dynamic data.
        /// </summary>
        /// <param name="proceeding">
        /// <see cref="T:BellaZo.GARVALIA.Lib.IProceeding" /> whose <see cref="T:BellaZo.Base.Lib.IAccount" />s are required.
        /// </param>
        /// <returns>
        /// <see cref="T:BellaZo.Base.Lib.IAccount" />s of columns of report with dynamic data.
        /// </returns>
        private static IEnumerable<IInternalAccount> GetColumnAccountsWithDynamicData(IProceeding proceeding)
        {
            return proceeding.GetAvailableAccounts(AccountConfigurationType.Depreciation);
        }

        /// <summary>
        /// Gets missing <see cref="T:BellaZo.Base.Lib.IAccount"/>s.
        /// </summary>
        /// <param name="rowSchema">
        /// The <see cref="T:BellaZo.Mapping.Lib.IRowSchema" /> whose <see cref="T:BellaZo.Base.Lib.IAccount"/> is searched for.
        /// </param>
        /// <param name="proceeding">
        /// The <see cref="T:BellaZo.GARVALIA.Lib.IProceeding" /> whose <see cref="T:BellaZo.Base.Lib.IAccount"/> is used to remove found missing <see cref="T:BellaZo.Base.Lib.IAccount"/>s.
        /// </param>
        /// <returns>
        /// <see cref="T:BellaZo.Base.Lib.IAccount" />s of the proceeding that are missing in the row schema.
        /// </returns>
        private static IEnumerable<IAccount> GetMissingAccounts(IRowSchema rowSchema, IProceeding proceeding)
        {
            // With no row schema, GetRowAccounts returns every assessment item account, so none
            // can be missing.
            if (rowSchema.IsNull())
            {
                return Array.Empty<IAccount>();
            }

            return proceeding.GetAccountsAvailableAssessmentItems().Except(GetRowAccounts(rowSchema, proceeding));
        }

        /// <summary>
        /// Get the <see cref="T:BellaZo.GARVALIA.AssetHistorySheet.ReportParameter" /> from the given form.
        /// </summary>
        /// <param name="form">
        /// Instance of the <see cref="T:BellaZo.GARVALIA.AssetHistorySheet.FormAssetHistorySheet" /> describing the given report.
        /// </param>
        /// <returns>
        /// <see cref="T:BellaZo.GARVALIA.AssetHistorySheet.ReportParameter" />.
        /// </returns>
        private static ReportParameter GetReportParameter(FormAssetHistorySheet form)
        {
            // Begin and End fall back to default(DateTime) when the form has no value; nothing
            // here checks that Begin is before End.
            return new ReportParameter(form.SelectedProceeding, form.SelectedAssessmentSchema, form.SelectedRowSchema)
            {
                Begin = form.Begin.GetValueOrDefault(),
                End = form.End.GetValueOrDefault(),
                TransactionDataBasis = form.TransactionData,
                AccountsAssigned = GetRowAccounts(form.SelectedRowSchema, form.SelectedProceeding).ToList(),
                AccountsMissing = GetMissingAccounts(form.SelectedRowSchema, form.SelectedProceeding).ToList(),
            };
        }

        /// <summary>
        /// Get the <see cref="T:BellaZo.Base.Lib.IAccount" />s of the row schema.
        /// </summary>
        /// <param name="rowSchema">
        /// The <see cref="T:BellaZo.Mapping.Lib.IRowSchema" /> whose <see cref="T:BellaZo.Base.Lib.IAccount"/> is searched for.
        /// </param>
        /// <param name="proceeding">
        /// The <see cref="T:BellaZo.GARVALIA.Lib.IProceeding" /> whose <see cref="T:BellaZo.Base.Lib.IAccount"/>s are intersected with those of the row schema.
        /// </param>
        /// <returns>
        /// <see cref="T:BellaZo.Base.Lib.IAccount" />s of the row schema.
        /// </returns>
        private static IEnumerable<IAccount> GetRowAccounts(IRowSchema rowSchema, IProceeding proceeding)
        {
            // A null row schema means every assessment item account counts as assigned; otherwise
            // only those also used by the schema.
            return rowSchema.IsNull() ? proceeding.GetAccountsAvailableAssessmentItems() : rowSchema.GetCurrentlyUsedAccounts().Intersect(proceeding.GetAccountsAvailableAssessmentItems());
        }

        /// <summary>
        /// Get the <see cref="T:BellaZo.Mapping.Lib.IRowSchema" />s that apply to the given <paramref name="proceeding" />.
        /// </summary>
        /// <param name="proceeding">
        /// <see cref="T:BellaZo.GARVALIA.Lib.IProceeding" /> whose <see cref="T:BellaZo.Mapping.Lib.IRowSchema" /> are required.
        /// </param>
        /// <returns>
        /// <see cref="T:BellaZo.Mapping.Lib.IRowSchema" />s that apply to the given <paramref name="proceeding" />.
        /// </returns>
        private IEnumerable<IRowSchema> GetRowSchemata(IProceeding proceeding)
        {
            if (proceeding.IsNull())
            {
                // A new empty list is returned, so the form receives an empty set of schemata when
                // no proceeding is selected.
                return new List<IRowSchema>();
            }

            IEnumerable<IMainAccount> accountsAssessmentItems = proceeding.GetAccountsAvailableAssessmentItems();
            // A row schema is offered only if it uses at least one assessment item account of the
            // proceeding. The result is lazy and is evaluated when the form enumerates it.
            return PluginModelFacade.GetAvailable<IRowSchema>().Where(rs => rs.GetCurrentlyUsedAccounts().Intersect(accountsAssessmentItems).Any());
        }

        /// <summary>
        /// Process the result of the report generation (this function can be called from any thread, because events are used).
        /// </summary>
        /// <param name="generator">
        /// Report Generator being executed.
        /// </param>
        private static void ProcessResult(object generator)
        {
            // This overload matches the Action<object> that StartNew expects and catches errors,
            // because an exception inside a task would otherwise be lost.
            ReportGenerator reportGenerator = (ReportGenerator)generator;
            try
            {
                ProcessResult(reportGenerator);
            }
            catch (Exception exception)
            {
                ShowException(reportGenerator.Form, exception);
            }
        }

        /// <summary>
        /// Process the result of the report generation (this function can only be called in the UI thread).
        /// </summary>
        /// <param name="generator">
        /// Report Generator being executed.
        /// </param>
        private static void ProcessResult(ReportGenerator generator)
        {
            if (generator.Form.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the call, so this method only returns
                // when the form has been filled.
                generator.Form.Invoke(new MethodInvoker(() => { ProcessResult(generator); }));
                return;
            }

            generator.Form.Progress = generator.ReportParameter.TransactionDataBasis == TransactionDataEnum.RealData ? _PROGRESS_DATA_LOADED_SINGLE_TASK : _PROGRESS_DATA_LOADED_MULTIPLE_TASK;
            generator.Form.Status = Resources.StatusCreatingReport;
            // The form's Set builds the grid from the generator; Status is cleared afterwards so
            // that StatusCreatingReport shows only while this runs.
            generator.Form.Set(generator);
            generator.Form.Status = string.Empty;
            generator.Form.EndUpdate();
        }

        /// <summary>
        /// Inform the user about an exception (this function can only be called in the UI thread).
        /// </summary>
        /// <param name="form">
        /// Associated form.
        /// </param>
        /// <param name="exception">
        /// <see cref="T:System.Exception" /> to be reported.
        /// </param>
        private static void ShowException(FormAssetHistorySheet form, Exception exception)
        {
            if (form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(() => { ShowException(form, exception); }));
                return;
            }

            MessageBox.Show(form, exception.Message, Resources.ExceptionMessageUnexpectedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            form.Status = string.Empty;
            // EndUpdate is called only while an update is active, so an error raised after
            // ProcessResult has already ended it does not end it twice.
            if (form.Updating)
            {
                form.EndUpdate();
            }
        }
    }
}
