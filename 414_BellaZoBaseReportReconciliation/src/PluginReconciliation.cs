/*
 * Hosts the reconciliation report form in the plugin framework. It registers the menu and access
 * entries, fills each form with date periods, and answers the form's requests by running a
 * ReconciliationCalculator that gets its data through a shared TransactionDataCache. Start must
 * run before any reconciliation, because it connects the cache to the transaction data facade.
 * When a booking is reported, the cache is emptied and each open form that can recompute is
 * refreshed on its UI thread. Account type and compensation account settings are written when a
 * form is unprepared.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportReconciliation.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.ReportReconciliation
{
    public sealed class PluginReconciliation : PluginFunctionForm<FormReconciliation>
    {
        /// <summary>
        /// Shared by all forms of this plugin and by every calculator it creates. It is cleared on
        /// each booking.
        /// </summary>
        private readonly TransactionDataCache _cache = new TransactionDataCache(2 * 60);

        public PluginReconciliation()
        {
            MultipleForms = true;
            Caption = Resources.MenuCaption;
            AccessPath = "report/offsetting";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            AccessPathBase = "report";
            AccessCaptionBase = Resources.MenuCaptionBase;
            AccessDescriptionBase = Resources.AccessDescriptionBase;
            MenuCaptionBase = Resources.MenuCaptionBase;
            MenuPathBase = "/c_reports";
            MenuPath = "/c_reports/bellazo-offsetting";
            HelpTopic = "529.html";
        }

        [Requirement]
        public IPluginDatePeriods PluginDatePeriods { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [Requirement]
        public IPluginReportException ReportException { get; set; }

        public override void Start()
        {
            _cache.ReceiveCurrentAccountingCircles = PluginTransactionDataFacade.GetAccountingCircles;
            _cache.ReceiveCurrentSimpleBalances = PluginTransactionDataFacade.GetSimpleBalances;
            PluginTransactionDataFacade.Booked += PluginTransactionDataFacade_Booked;
        }

        protected override void Prepare(FormReconciliation form)
        {
            form.AddDatePeriods(PluginDatePeriods.GetDatePeriods().ToArray());
            form.DemandReconciliation += form_DemandReconciliation;
        }
        protected override void UnPrepare(FormReconciliation form)
        {
            // Runs for each form as it is released, so the stored settings are overwritten by
            // whichever form is released last.
            SaveSettings(form.AccountTypeCompensation, form.AccountTypeNominal, form.CopmensationAccounts.ToArray());
        }

        private void form_DemandReconciliation(object sender, EventArgs e)
        {
            var form = (FormReconciliation)sender;

            // A missing Begin or End date becomes default(DateTime) rather than stopping the
            // request.
            var query = new ReconciliationQuery(form.MandatoryClient, form.CopmensationAccounts, form.NominalAccounts, form.TransactionData, form.Begin.GetValueOrDefault(), form.End.GetValueOrDefault());
            form.BeginUpdate();


            // The continuation runs off the UI thread, so results are marshalled back through
            // Invoke; r.Result rethrows if the calculation faulted, the error is offered for
            // reporting and EndUpdate still runs.
            GetAdjustedReconcillationCalculator().GetReconciliation(query).ContinueWith(r => form.Invoke(new MethodInvoker(delegate
            {
                try
                {
                    form.Set(r.Result);
                }
                catch (Exception ex)
                {
                    ReportException.AskThenReport(ex, form);
                }
                finally
                {
                    form.EndUpdate();
                }
            })));
        }

        private ReconciliationCalculator GetAdjustedReconcillationCalculator()
        {
            // A new calculator is built for each request. Its accounting-circle lookup wraps the
            // synchronous cache call in a task, while the balance lookup is the cache method
            // itself.
            return new ReconciliationCalculator(q => System.Threading.Tasks.Task<AccountingCircleResult>.Factory.StartNew(() => _cache.GetAccountingCircles(q)), _cache.GetSimpleBalances);
        }

        private void PluginTransactionDataFacade_Booked(object sender, EventArgs e)
        {
            // The cache is cleared first so the refreshes below fetch data that includes the new
            // booking instead of cached results.
            _cache.Clear();

            foreach (FormReconciliation form in GetForms())
            {
                UpdateIfPossible(form);
            }
        }

        #region Settings

        private static void SaveSettings(IAccountType accountTypeCompensation, IAccountType accountTypeNominal, IMainAccount[] accountsCompensation)
        {
            // A missing account type is stored as an empty string.
            Settings.Default.CompensationAccountType = accountTypeCompensation?.Number ?? String.Empty;
            Settings.Default.NominalAccountType = accountTypeNominal?.Number ?? String.Empty;
            // The stored list is replaced with the numbers of the current compensation accounts,
            // not merged with them.
            Settings.Default.CompensationAccounts.Clear();
            Settings.Default.CompensationAccounts.AddRange(accountsCompensation.Select(a => a.Number).ToArray());
            Settings.Default.Save();
        }

        #endregion Settings

        #region Updating

        private void UpdateIfPossible(FormReconciliation form)
        {
            // Booked may arrive on another thread. Invoke reruns this method on the form's thread,
            // where InvokeRequired is false, so the recursion stops after one step.
            if (form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(delegate { UpdateIfPossible(form); }));
                return;
            }
            // Forms that cannot reconcile at the moment are left as they are.
            if (form.CanDemandReconciliation)
            {
                form_DemandReconciliation(form, EventArgs.Empty);
            }
        }

        #endregion Updating
    }
}
