/*
 * Decides, for each imported payroll, whether to keep a matching existing payroll, complete an
 * existing empty one, or take the candidate as new. It records the outcome in a
 * ResultPayrollImportProcessor and writes nothing itself. Existing payrolls, wage accounts,
 * personnel groups and billing and causation rules all come from delegates given to the
 * constructor, and the existing payrolls are fetched again on every lookup. Process resets the
 * shared result, walks the candidates in order and sends each to one of three handlers. Each
 * handler marks the competing payrolls it does not keep for deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.ImportDatevWage
{
    public class PayrollImportProcessor
    {
        /// <summary>
        /// Raised once per candidate before that candidate is handled, so the last report for n
        /// candidates is n-1 of n.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ReportProgress;

        private readonly Func<IEnumerable<BillingAccountRule>> _getAvailableBillingAccountRules;
        private readonly Func<IEnumerable<CausationAccountRule>> _getAvailableCausationAccountRules;
        private readonly Func<IEnumerable<Lib.Payroll>> _getAvailablePayrolls;
        private readonly Func<IInternalAccount, IInternalAccount> _getPersonnelGroupAccount;
        private readonly Func<WageElement, Lib.Payroll, IMainAccount> _getWageAccount;
        /// <summary>
        /// Holds the outcome of the current Process call; it is replaced at the start of Process
        /// and filled by the three handler methods.
        /// </summary>
        private ResultPayrollImportProcessor _result;

        public PayrollImportProcessor(Func<IEnumerable<Lib.Payroll>> getAvailablePayrolls,
            Func<WageElement, Lib.Payroll, IMainAccount> getWageAccount,
            Func<IInternalAccount, IInternalAccount> getPersonnelGroupAccount,
            Func<IEnumerable<BillingAccountRule>> getAvailableBillingAccountRules,
            Func<IEnumerable<CausationAccountRule>> getAvailableCausationAccountRules)
        {
            // Throws ArgumentNullException for the first null delegate, so a constructed instance
            // never holds a null delegate.
            Assert(getAvailablePayrolls, getWageAccount, getPersonnelGroupAccount, getAvailableBillingAccountRules,
                getAvailableCausationAccountRules);

            _getAvailablePayrolls = getAvailablePayrolls;
            _getWageAccount = getWageAccount;
            _getPersonnelGroupAccount = getPersonnelGroupAccount;
            _getAvailableBillingAccountRules = getAvailableBillingAccountRules;
            _getAvailableCausationAccountRules = getAvailableCausationAccountRules;
        }

        private void OnReportProgress(int current, int max)
        {
            // The null check lets Process run when nobody has subscribed; ProgressEventArgs
            // receives the maximum first and the current count second.
            if(ReportProgress!=null)
                ReportProgress(this, new ProgressEventArgs(max, current, string.Empty));
        }

        public ResultPayrollImportProcessor Process(IEnumerable<Lib.Payroll> payrollsToImport,
            CancellationTokenSource cancellationTokenSource = null)
        {
            _result = new ResultPayrollImportProcessor();

            // Counting enumerates the candidates once before the loop enumerates them again; with
            // three candidates cnt is 3 and progress reports 0, 1 and 2.
            var cnt = payrollsToImport.Count();
            var i = 0;
            // Cancellation is checked before each candidate; once it is requested the remaining
            // candidates are skipped and the partial result is still returned.
            foreach(var p in payrollsToImport.TakeWhile(pr => !IsCancellationRequested(cancellationTokenSource)))
            {
                OnReportProgress(i++, cnt);
                
                // Order matters: an existing payroll with equal wage entries wins over completion,
                // and the candidate is only taken as new when neither case applies.
                if(MatchAnExistingPayroll(p))
                    IgnoreCandidateKeepExistingPayroll(p);
                else if(ExistsPayrollForCompletion(p))
                    IgnoreCandidateCompleteAnExistingPayroll(p);
                else
                    UseCandidateDeleteExisting(p);
            }

            return _result;
        }


        private static void Assert(Func<IEnumerable<Lib.Payroll>> getAvailablePayrolls,
            Func<WageElement, Lib.Payroll, IMainAccount> getWageAccount,
            Func<IInternalAccount, IInternalAccount> getPersonnelGroupAccount,
            Func<IEnumerable<BillingAccountRule>> getAvailableBillingAccountRules,
            Func<IEnumerable<CausationAccountRule>> getAvailableCausationRules)
        {
            if(getAvailablePayrolls == null)
                throw new ArgumentNullException("getAvailablePayrolls");
            if(getWageAccount == null)
                throw new ArgumentNullException("getWageAccount");
            if(getPersonnelGroupAccount == null)
                throw new ArgumentNullException("getPersonnelGroupAccount");
            if(getAvailableBillingAccountRules == null)
                throw new ArgumentNullException("getAvailableBillingAccountRules");
            if(getAvailableCausationRules == null)
                throw new ArgumentNullException("getAvailableCausationRules");
        }

        /// <summary>
        /// Competing payrolls are the existing ones that the candidate's Competes accepts, sorted
        /// by Id so that LastOrDefault in the callers picks the one with the highest Id, or null if
        /// none compete.
        /// </summary>
        private IEnumerable<Lib.Payroll> CompetingPayrollsFor(Lib.Payroll payroll)
        {
            return GetExistingPayrolls()
                .Where(payroll.Competes)
                .OrderBy(p => p.Id);
        }

        private void CreatePayrollDataSetPersonnelGroup(Lib.Payroll importCandidate)
        {
            // The delegate maps the employee to a personnel group; a PayrollData entry carrying
            // the candidate's average causation rate is added only when that group differs from
            // the candidate's current one.
            var personnelGroup = _getPersonnelGroupAccount(importCandidate.Employee);
            if(personnelGroup != importCandidate.PersonnelGroup)
                importCandidate.Add(new PayrollData(importCandidate, personnelGroup,
                    importCandidate.AverageCausationRate));
        }

        private WageAccounting CreateWageAccountingToAdd(WageElement element, Lib.Payroll payrollCandidate)
        {
            var account = _getWageAccount(element, payrollCandidate);

            // A null account means the element gets no accounting, and callers drop these nulls.
            return account == null ? null : new WageAccounting(payrollCandidate, element, account);
        }

        private bool ExistsPayrollForCompletion(Lib.Payroll importCandidate)
        {
            // Only the highest-Id competitor is checked: with competitors of Id 4 (with entries)
            // and 7 (without), 7 is chosen and completion applies; if 7 holds entries it does not,
            // whatever 4 holds.
            var competingPayroll = CompetingPayrollsFor(importCandidate).LastOrDefault();

            return competingPayroll != null && !competingPayroll.WageEntries.Any();
        }

        private Lib.Payroll FindExistingPayrollThatEquals(Lib.Payroll payroll)
        {
            // Of the competitors whose wage entries equal the candidate's, the one with the
            // highest Id is returned.
            return CompetingPayrollsFor(payroll).LastOrDefault(payroll.WageEntryEquals);
        }

        private IEnumerable<Lib.Payroll> GetExistingPayrolls()
        {
            return _getAvailablePayrolls();
        }

        private void IgnoreCandidateCompleteAnExistingPayroll(Lib.Payroll importCandidate)
        {
            var existingPayrolls = CompetingPayrollsFor(importCandidate);

            // This is the highest-Id competitor without wage entries that
            // ExistsPayrollForCompletion found, as long as the delegate returns the same payrolls
            // again.
            var toComplete = existingPayrolls.LastOrDefault();

            // The candidate's wage entries, accountings and billings are rebuilt against
            // toComplete and queued in the result; the candidate itself is neither added nor
            // marked as a duplicate.
            foreach(var entry in importCandidate.WageEntries)
                _result.Add(new WageEntry(toComplete, entry.Element, entry.Amount));

            foreach(var accounting in importCandidate.WageElements.Select(element =>
                CreateWageAccountingToAdd(element, toComplete))
                .Where(accounting => accounting != null))
                _result.Add(accounting);

            // Only billing rules for the candidate's employee are applied, each with its own
            // project and weighting.
            foreach(var r in _getAvailableBillingAccountRules().Where(r => r.Employee == importCandidate.Employee))
                _result.Add(new Billing(toComplete, r.Project, r.Weighting));

            // Every other competitor is queued for deletion, leaving toComplete as the only one
            // kept.
            _result.AddToDelete(existingPayrolls.Except(new[] { toComplete }));
        }


        private void IgnoreCandidateKeepExistingPayroll(Lib.Payroll importCandidate)
        {
            var existingPayrolls = CompetingPayrollsFor(importCandidate);

            // Process only calls this after MatchAnExistingPayroll found such a payroll, and
            // Except then removes just this one from the delete list.
            var existingPayroll = FindExistingPayrollThatEquals(importCandidate);

            _result.AddToDelete(existingPayrolls.Except(new[] { existingPayroll }));

            // The candidate is not imported but is listed as a duplicate of the payroll that is
            // kept.
            _result.AddAsDuplicate(importCandidate);
        }

        private static bool IsCancellationRequested(CancellationTokenSource cancellationTokenSource)
        {
            return cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested;
        }

        private bool MatchAnExistingPayroll(Lib.Payroll payroll)
        {
            return FindExistingPayrollThatEquals(payroll) != null;
        }

        private void UseCandidateDeleteExisting(Lib.Payroll importCandidate)
        {
            var existingPayrolls = CompetingPayrollsFor(importCandidate);

            // The highest-Id competitor, if any, supplies causations and data to the candidate
            // before the candidate is added.
            var existingPayroll = existingPayrolls.LastOrDefault();

            if(existingPayroll != null)
            {
                Lib.Payroll.CopyCausation(existingPayroll, importCandidate);
                Lib.Payroll.CopyData(existingPayroll, importCandidate);
            }
            else
            {
                // Without a competitor, a non-liability candidate gets a personnel group entry
                // from the delegate; liability payrolls get none.
                if(!importCandidate.IsLiability)
                    CreatePayrollDataSetPersonnelGroup(importCandidate);
            }

            // Accountings are attached to the candidate itself here, unlike the completion path,
            // which queues them in the result.
            foreach(var element in importCandidate.WageElements)
            {
                var accounting = CreateWageAccountingToAdd(element, importCandidate);

                if(accounting != null)
                    importCandidate.Add(accounting);
            }

            foreach(var r in _getAvailableBillingAccountRules().Where(r => r.Employee == importCandidate.Employee))
                importCandidate.Add(new Billing(importCandidate, r.Project, r.Weighting));

            // Causation rules apply only when the candidate still has no causations, so causations
            // copied from a competitor take precedence over the rules.
            if(!importCandidate.GetAvailableCausations().Any())
                foreach(var r in _getAvailableCausationAccountRules().Where(r => r.Employee == importCandidate.Employee))
                    importCandidate.Add(new Causation(importCandidate, r.Project, r.Weighting));
            
            _result.AddAsNew(importCandidate);

            // All competitors, including the one copied from, are queued for deletion because the
            // candidate replaces them.
            _result.AddToDelete(existingPayrolls);
        }
    }
}
