/*
 * Collects the outcome of one import run: payrolls to add, delete or report as duplicates, plus
 * wage entries, accountings and billings to add to existing payrolls. Each add method skips items
 * the list already contains, using the element type's equality, so handling the same payroll more
 * than once leaves one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;

namespace BellaZo.Payroll.ImportDatevWage
{
    public class ResultPayrollImportProcessor
    {
        private readonly List<Billing> _billingsToAdd = new List<Billing>();
        private readonly List<Lib.Payroll> _payrollsDuplicates = new List<Lib.Payroll>();
        private readonly List<Lib.Payroll> _payrollsToAdd = new List<Lib.Payroll>();
        private readonly List<Lib.Payroll> _payrollsToDelete = new List<Lib.Payroll>();
        private readonly List<WageAccounting> _wageAccountingsToAdd = new List<WageAccounting>();
        private readonly List<WageEntry> _wageEntriesToAdd = new List<WageEntry>();
        public List<Billing> BillingsToAdd { get { return _billingsToAdd; } }
        /// <summary>
        /// Completed payrolls are not stored but derived from the wage entries: each payroll that
        /// received at least one queued entry appears once.
        /// </summary>
        public IEnumerable<Lib.Payroll> PayrollsCompleted { get { return _wageEntriesToAdd.Select(e => e.Payroll).Distinct(); } }
        public IEnumerable<Lib.Payroll> PayrollsDuplicates { get { return _payrollsDuplicates; } }
        public List<Lib.Payroll> PayrollsToAdd { get { return _payrollsToAdd; } }
        public List<Lib.Payroll> PayrollsToDelete { get { return _payrollsToDelete; } }
        public List<WageAccounting> WageAccountingsToAdd { get { return _wageAccountingsToAdd; } }
        public List<WageEntry> WageEntriesToAdd { get { return _wageEntriesToAdd; } }

        public void Add(WageEntry wageEntry)
        {
            if(!_wageEntriesToAdd.Contains(wageEntry))
                _wageEntriesToAdd.Add(wageEntry);
        }

        public void Add(WageAccounting accounting)
        {
            if(!_wageAccountingsToAdd.Contains(accounting))
                _wageAccountingsToAdd.Add(accounting);
        }

        public void Add(Billing billing)
        {
            if(!_billingsToAdd.Contains(billing))
                _billingsToAdd.Add(billing);
        }

        public void AddAsDuplicate(Lib.Payroll payroll)
        {
            if(!_payrollsDuplicates.Contains(payroll))
                _payrollsDuplicates.Add(payroll);
        }

        public void AddAsNew(Lib.Payroll payroll)
        {
            if(!_payrollsToAdd.Contains(payroll))
                _payrollsToAdd.Add(payroll);
        }

        public void AddToDelete(IEnumerable<Lib.Payroll> payrolls)
        {
            // The list's own Contains is passed as the WhereNot predicate, so payrolls already
            // queued for deletion are left out; this lets several candidates mark the same
            // competitor without duplicates.
            _payrollsToDelete.AddRange(payrolls.WhereNot(_payrollsToDelete.Contains));
        }
    }
}
