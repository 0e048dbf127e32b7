/*
 * Runs a protocol report that lists accounting circles, either booked transaction data or drafts,
 * for a chosen date range and filters on each open form. Prepare sets up each new form with date
 * periods, dynamic data sources and default dates, and subscribes to its demand events. A
 * DemandAccountingCircles request reads the form's settings on the UI thread, queries and filters
 * on a worker thread, then passes results back to the form through Invoke. StartReporting's
 * BeginUpdate is paired with FinishReporting's EndUpdate, which runs in a finally block. Start
 * hooks the Booked event so that open forms able to demand subtotals are re-run after a booking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.ComponentModel;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;

namespace BellaZo.Base.ReportProtocol
{
    public sealed class PluginReportProtocol : PluginFunctionForm<FormProtocol>, IPluginReportProtocol
    {
        public PluginReportProtocol()
        {
            MultipleForms = true;

            Caption = Properties.Resources.MenuCaption;
            AccessPath = "report/protocol";
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.Description;

            AccessPathBase = "report";
            AccessCaptionBase = Properties.Resources.MenuCaptionBase;
            AccessDescriptionBase = Properties.Resources.DescriptionBase;
            MenuCaptionBase = Properties.Resources.MenuCaptionBase;
            MenuPathBase = "/c_reports";
            MenuPath = "/c_reports/bellazo-protocol";

            HelpTopic = "278.html";
        }

        #region Requirements
        [Requirement] public IPluginDatePeriods PluginDatePeriods { get; set; }
        [Requirement] public IPluginDrafts PluginDrafts { get; set; }
        [Requirement] public IPluginFilterAccountingCircles PluginFilterAccountingCircles { get; set; }
        [Requirement] public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }
        [Requirement] public IPluginReportException ReportException { get; set; }
        #endregion

        #region IPluginReportProtocol Members
        /// <summary>
        /// The form is shown with SetReportDraft as its setup step. In draft mode the query uses
        /// Dynamic data and the circles come from PluginDrafts.
        /// </summary>
        public void ReportDrafts()
        {
            Show(SetReportDraft);
        }
        #endregion

        #region PluginFunction Members
        public override void Start()
        {
            // Each call to Start attaches the handler again, so a second call would refresh every
            // form twice per booking.
            PluginTransactionDataFacade.Booked += new EventHandler<TypedEventArgs<IEnumerable<AccountingCircle>>>(PluginTransactionDataFacade_Booked);
            return;
        }

        #region Event handlers

        /// <summary>
        /// The booked circles in the event arguments are not used; each form re-runs its own full
        /// query. The event may arrive on any thread, and UpdateIfPossible handles that for each
        /// form.
        /// </summary>
        void PluginTransactionDataFacade_Booked(object sender, EventArgs e)
        {
            foreach (FormProtocol form in GetForms())
                UpdateIfPossible(form);
            return;
        }
        #endregion
        #endregion

        #region Helpers
        protected override void DefineAccess()
        {
            // Each lambda gets the form and the granted flag and stores the flag in the matching
            // Allow property.
            DefineAccess("report/protocol/1execute", Properties.Resources.AccessCaptionExecute,
                Properties.Resources.DescriptionExecute,
                (form, access) => form.AllowExecute = access);

            DefineAccess("report/protocol/2export", Properties.Resources.AccessCaptionExport,
                Properties.Resources.DescriptionExport,
                (form, access) => form.AllowExport = access);

            DefineAccess("report/protocol/3print", Properties.Resources.AccessCaptionPrint,
                Properties.Resources.DescriptionPrint,
                (form, access) => form.AllowPrint = access);
        }

        private static QueryByDateFieldParameter CreateQueryParameter(FormProtocol form)
        {
            IMandatoryClient mandatoryClient = form.MandatoryClient;
            Assessment assessment = form.Assessment;
            // Draft mode always queries Dynamic data, whatever data source the form has selected.
            TransactionDataEnum transactionData = form.ReportModeDraft ? TransactionDataEnum.Dynamic : form.TransactionData;
            // This makes the range cover whole days. If Begin and End both fall on day D at any
            // time, the range is D 00:00:00 to D 23:59:59.
            DateTime beginDate = form.Begin.Date, endDate = form.End.Date.AddDays(1).AddSeconds(-1);
            IAccount account = form.Account;

            var parameter = new QueryByDateFieldParameter(mandatoryClient, assessment, transactionData, beginDate, endDate)
            {
                DateField = form.DateType,
                AssessmentRange = form.AssessmentRange
            };
            // The check reads form.TransactionData, not the draft-adjusted local value, and only
            // skips sources when not all dynamic sources are ticked.
            if (form.TransactionData == TransactionDataEnum.Dynamic && !form.AllDynamicTransactionDataSelected)
                parameter.Skip(form.DynamicTransactionDataSourcesToSkip.Select(si => si.Source).ToArray());
            // A null account adds no filter, so circles on every account match.
            if (account != null)
                parameter.Add(new AccountFilter(account));
            return parameter;
        }

        private static void FinishReporting(FormProtocol form)
        {
            // FinishReporting is called from the worker thread. Invoke blocks that thread until
            // the UI-thread call has run.
            if (form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(() =>
                {
                    FinishReporting(form);
                }));
                return;
            }

            form.UpdateStatus();
            form.EndUpdate();
        }

        private void Form_DemandAccountingCircles(object sender, EventArgs e)
        {
            // The sender must be a FormProtocol, or the cast throws; UpdateIfPossible passes the
            // form itself.
            FormProtocol form = (FormProtocol)sender;
            ReportAsync(form);
            return;
        }

        private void Form_DemandFilter(object sender, TypedEventArgs<IEnumerable<AccountingCircle>> e)
        {
            // ToArray hands the filter plugin a fixed snapshot of the requested circles.
            PluginFilterAccountingCircles.Filter(e.Argument.ToArray());
            return;
        }

        /// <summary>
        /// Every form value is read here on the UI thread before Task.Run, so the worker thread
        /// reaches the form only through Invoke.
        /// </summary>
        private async void ReportAsync(FormProtocol form)
        {
            StartReporting(form);

            QueryByDateFieldParameter query = CreateQueryParameter(form);
            IAccountType accountType = form.AccountType;
            IDocumentType documentType = form.DocumentType;
            User userCreation = form.UserCreation;
            IAccountingUnit accountingUnit= form.AccountingUnit;
            bool draftMode = form.ReportModeDraft;
            await Task.Run(() => Report(form, query, accountType, documentType, userCreation, accountingUnit, draftMode));
        }

        private IEnumerable<AccountingCircle> GetAccountingCircles(QueryByDateFieldParameter query,
            IAccountType accountType, IDocumentType documentType, IAccountingUnit accountingUnit, User userCreation,
            bool reportModeDraft)
        {
            // Both branches apply the same four filters, and a null filter value matches every
            // circle. For example, with only documentType set, only circles with that DocumentType
            // remain. The accounting-unit filter matches if any single row carries the unit.
            return
                reportModeDraft
                    ? PluginDrafts.GetAccountingCircles(query)
                        .Where(c => (userCreation == null || c.UserCreation == userCreation)
                            && (documentType == null || c.DocumentType == documentType)
                            && (accountingUnit == null || c.GetAccountingRows().Any(r => r.AccountingUnit == accountingUnit))
                            && (accountType == null || c.Books(accountType)))
                : PluginTransactionDataFacade.GetAccountingCircles(query)
                        .Where(c => (userCreation == null || c.UserCreation == userCreation)
                            && (documentType == null || c.DocumentType == documentType)
                            && (accountingUnit == null || c.GetAccountingRows().Any(r => r.AccountingUnit == accountingUnit))
                            && (accountType == null || c.Books(accountType)));
        }

        private void Report(FormProtocol form, QueryByDateFieldParameter query,
            IAccountType accountType, IDocumentType documentType, User userCreation, IAccountingUnit accountingUnit,
            bool draftMode)
        {
            // Any failure is reported against the form. The finally block still ends the update
            // begun in StartReporting, so the form is not left stuck in update mode.
            try
            {
                var accountingCircles = GetAccountingCircles(query, accountType, documentType, accountingUnit, userCreation, draftMode).ToArray();
                // The sequence is materialized here, so the query and filtering run on the worker
                // thread before SetCircles moves to the UI thread.
                SetCircles(form, accountingCircles);
            }
            catch (Exception ex)
            {
                ReportException.AskThenReport(ex, form);
            }
            finally
            {
                FinishReporting(form);
            }
        }

        private static void SetCircles(FormProtocol form, IEnumerable<AccountingCircle> accountingCircles)
        {
            // Invoke runs synchronously, so the worker waits until Set has finished before moving
            // on to FinishReporting.
            if(form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(() =>
                {
                    SetCircles(form, accountingCircles);
                }));
                return;
            }
            // Loading has finished at this point, so progress moves to 20 and the status switches
            // from loading to creating the report.
            form.Progress = 20;
            form.Status = ReportsLib.Properties.Resources.StatusCreatingReport;

            form.Set(accountingCircles.ToArray());
        }

        private static void SetReportDraft(FormProtocol form)
        {
            form.SetReportModeDraft();
        }

        private static void StartReporting(FormProtocol form)
        {
            // StartReporting runs on the UI thread before the worker starts; FinishReporting's
            // EndUpdate closes this update.
            form.BeginUpdate();
            form.Status = ReportsLib.Properties.Resources.StatusLoadingAccountingData;
            return;
        }

        private void UpdateIfPossible(FormProtocol form)
        {
            if(form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(() =>
                {
                    UpdateIfPossible(form);
                }));
                return;
            }
            // Forms that cannot demand subtotals are skipped and keep their previous results after
            // a booking.
            if (form.CanDemandSubtotals)
                Form_DemandAccountingCircles(form, EventArgs.Empty);
            return;
        }

        protected override void Prepare(FormProtocol form)
        {
            form.AddDatePeriods(PluginDatePeriods.GetDatePeriods().ToArray());
            form.AddRange(PluginTransactionDataFacade.GetTransactionDataSourcesDynamicData().ToArray());
            // With both dates set to today, the inclusive end computed in CreateQueryParameter
            // makes the default range cover all of today.
            form.Begin = DateTime.Today;
            form.End = DateTime.Today;
            form.TransactionData = TransactionDataEnum.Dynamic;
            // These subscriptions are made per form in Prepare, so each form's events lead back to
            // this plugin.
            form.DemandAccountingCircles += Form_DemandAccountingCircles;
            form.DemandFilter += Form_DemandFilter;
            return;
        }
        #endregion
    }
}
