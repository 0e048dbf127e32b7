/*
 * Turns DATEV book-stack rows into payrolls, one per employee account, year and month, with one
 * wage entry per row. BuildPayrolls starts a fresh result. For each row it reuses a matching
 * payroll already in that result or creates and registers a new one, then adds the row's entry. A
 * row whose wage element or employee account cannot be found throws InvalidOperationException,
 * which ends the whole build.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.Payroll.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Payroll.ImportDatevWage 
{
    public class PayrollBuilder 
    {
        /// <summary>
        /// This is replaced on each BuildPayrolls call, and the helpers below read it during the
        /// build.
        /// </summary>
        private ResultPayrollBuilder _builderResult;
        /// <summary>
        /// Per instance, so each builder keeps its own lists.
        /// </summary>
        private List<IInternalAccount> _employeeAccounts;
        private List<WageElement> _wageElements;
        public PayrollBuilder(IEnumerable<WageElement> wageElements, IEnumerable<IInternalAccount> employeeAccounts)
        {
            _wageElements = wageElements.ToList();
            _employeeAccounts = employeeAccounts.ToList();
        }
        public ResultPayrollBuilder BuildPayrolls(IEnumerable<IIORowDatevBookStack> importData)
        {
            _builderResult = new ResultPayrollBuilder();
            foreach (var importRow in importData)
                Apply(GetPayrollWhenExists(importRow) ?? CreateAndAddPayroll(importRow), importRow);
            return _builderResult;
        }
        private void Apply(Lib.Payroll payroll, IIORowDatevBookStack row)
        {
            var wageEntry = new WageEntry(payroll, GetWageElement(row), GetAmount(row));
            payroll.Add(wageEntry);
            _builderResult.AddProcessed(row, payroll);
        }
        /// <summary>
        /// Credit amounts keep their sign and any other side is negated, so a debit row of 100
        /// becomes -100.
        /// </summary>
        private static decimal GetAmount(IIORowDatevBookStack row) =>
            row.AccountingSide != AccountingSide.Credit ? -1 * row.Amount : row.Amount;
        private Lib.Payroll CreateAndAddPayroll(IIORowDatevBookStack row)
        {
            var payroll = new Lib.Payroll(row.AccountingDate.Year, row.AccountingDate.Month, GetEmployeeAccount(GetEmployeeAccountInformation(row)));

            _builderResult.Add(payroll);
            return payroll;
        }
        private IInternalAccount GetEmployeeAccount(IDatevAccount datevAccount)
        {
            // A row with neither a cost center nor a cost object gets a null employee. Such rows
            // then share payrolls keyed only by month and year.
            if (datevAccount is null)
                return default;

            // The first account whose number matches numerically wins.
            var internalAccount = _employeeAccounts.FirstOrDefault(a => AccountNumberMatch.MatchNumeric(a, datevAccount.AccountNumber.Value));

            if (internalAccount is null)
                throw new System.InvalidOperationException(@"Employee account not found!");

            return internalAccount;
        }
        private static IDatevAccount GetEmployeeAccountInformation(IIORowDatevBookStack row)
        {
            if (!row.HasCostCenter && !row.HasCostObject)
                return default;

            // The cost center is preferred when both are present, and the cost object is used only
            // when there is no cost center.
            return row.HasCostCenter == false ? row.AccountCostObject : row.AccountCostCenter;
        }
        private Lib.Payroll GetPayrollWhenExists(IIORowDatevBookStack row)
        {
            var account = GetEmployeeAccount(GetEmployeeAccountInformation(row));
            return _builderResult.Payrolls.FirstOrDefault(pr => pr.Employee == account && pr.Month == row.AccountingDate.Month && pr.Year == row.AccountingDate.Year);
        }
        private WageElement GetWageElement(IIORowDatevBookStack row)
        {
            WageElement wageElement = _wageElements
                .FirstOrDefault(we => we.GetAvailableWageCodeLinks().Any(link => link.WageCode == row.AccountContra.AccountNumber.ToString()));

            if (wageElement is null)
                throw new System.InvalidOperationException();

            return wageElement;
        }
    }
}
