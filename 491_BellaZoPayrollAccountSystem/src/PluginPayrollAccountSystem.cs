/*
 * Answers payroll account questions from stored data. Account types and fixed accounts come from
 * the AccountSystemDefinition with the highest Id, re-read from the model facade on each access;
 * personnel-group, wage-expense and wage-liability rules are resolved the same way, with the
 * highest Id winning. Until a definition exists, Configured is false, the account properties
 * return null, the Is checks return false and the lists are empty. PluginModelFacade must be set
 * before any member is used.
 */
using System.Collections.Generic;
using System.Linq;
using global::MelnoFen.Kernel.Attributes;
using global::MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;
using BellaZo.Payroll.Model;

namespace BellaZo.Payroll.AccountSystem
{
    /// <summary>
    /// The payroll account system: the account types and accounts of the latest stored
    /// AccountSystemDefinition, and the rules (personnel groups, wage-expense and wage-liability
    /// accounts of the wage elements) read through the models.
    /// </summary>
    public sealed class PluginPayrollAccountSystem : Plugin, IPluginPayrollAccountSystem
    {
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public bool Configured => Definition != null;

        public IMainAccountType AccountTypeWageExpenses => Definition?.AccountTypeWageExpenses;

        public IInternalAccountType AccountTypeEmployees => Definition?.AccountTypeEmployees;

        public IInternalAccountType AccountTypePersonnelGroups => Definition?.AccountTypePersonnelGroups;

        public IInternalAccountType AccountTypeBillings => Definition?.AccountTypeBillings;

        public IInternalAccountType AccountTypeCausations => Definition?.AccountTypeCausations;

        public IMainAccount AccountImputedResult => Definition?.AccountImputedResult;

        public IMainAccount AccountOvertimeClearing => Definition?.AccountOvertimeClearing;

        public IMainAccountType AccountTypeWageLiabilities => Definition?.AccountTypeWageLiabilites;

        public IMainAccount AccountWageClearing => Definition?.AccountWageClearing;

        /// <summary>
        /// The definition in force: the one stored last.
        /// </summary>
        private AccountSystemDefinition Definition =>
            PluginModelFacade.Select<AccountSystemDefinition>().OrderBy(d => d.Id).LastOrDefault();

        public bool IsPersonalGroup(IInternalAccount account) =>
            Configured && account != null && account.Type == AccountTypePersonnelGroups;

        public IInternalAccount GetPersonnelGroup(IInternalAccount employee) =>
            employee == null
                ? null
                : PluginModelFacade.Select<PersonnelGroupAccountRule>(r => r.Employee == employee)
                    .OrderBy(r => r.Id).LastOrDefault()?.PersonnelGroup;

        public IEnumerable<IInternalAccount> GetAvailablePersonnelGroups() => AvailableAccounts(AccountTypePersonnelGroups);

        public void SetPersonnelGroup(IInternalAccount employee, IInternalAccount personnelGroup)
        {
            // Each call saves a new rule instead of changing an old one; GetPersonnelGroup then
            // returns the rule with the highest Id.
            PluginModelFacade.Save(new PersonnelGroupAccountRule(employee, personnelGroup));
        }

        public IEnumerable<IInternalAccount> GetEmployees() =>
            Configured ? AccountTypeEmployees.GetAccounts().OfType<IInternalAccount>().ToList() : new List<IInternalAccount>();

        public IEnumerable<IInternalAccount> GetAvailableEmployees() => AvailableAccounts(AccountTypeEmployees);

        public bool IsEmployee(IInternalAccount account) =>
            Configured && account != null && account.Type == AccountTypeEmployees;

        public IEnumerable<IInternalAccount> GetAvailableBillingAccounts() => AvailableAccounts(AccountTypeBillings);

        public IEnumerable<IInternalAccount> GetBillingAccounts() =>
            Configured ? AccountTypeBillings.GetAccounts().OfType<IInternalAccount>().ToList() : new List<IInternalAccount>();

        public bool IsBillingAccount(IInternalAccount account) =>
            Configured && account != null && account.Type == AccountTypeBillings;

        public bool IsWageExpense(IMainAccount account) =>
            Configured && account != null && account.Type == AccountTypeWageExpenses;

        public IEnumerable<IMainAccount> GetAvailableExpenseAccounts() =>
            Configured ? AccountTypeWageExpenses.GetAvailableAccounts().OfType<IMainAccount>().ToList() : new List<IMainAccount>();

        public bool IsWageLiability(IMainAccount account) =>
            Configured && account != null && account.Type == AccountTypeWageLiabilities;

        /// <summary>
        /// The wage elements not booked as a liability (no wage-liability rule).
        /// </summary>
        public IEnumerable<WageElement> GetAvailableWageElementsExpense()
        {
            // Elements that have a wage-liability rule are left out, so an element assigned on the
            // liability side is not offered for an expense rule. GetAvailableWageElementsLiability
            // does the reverse.
            var liabilities = PluginModelFacade.GetAvailable<WageLiabilityAccountRule>().Select(r => r.Element).ToList();
            return PluginModelFacade.GetAvailable<WageElement>().Where(e => !liabilities.Contains(e)).ToList();
        }

        /// <summary>
        /// The wage elements not booked as an expense (no wage-expense rule).
        /// </summary>
        public IEnumerable<WageElement> GetAvailableWageElementsLiability()
        {
            var expenses = PluginModelFacade.GetAvailable<WageExpenseAccountRule>().Select(r => r.Element).ToList();
            return PluginModelFacade.GetAvailable<WageElement>().Where(e => !expenses.Contains(e)).ToList();
        }

        public IEnumerable<IMainAccount> GetAvailableLiabilityAccounts() =>
            Configured ? AccountTypeWageLiabilities.GetAvailableAccounts().OfType<IMainAccount>().ToList() : new List<IMainAccount>();

        public IMainAccount GetLiabilityAccount(WageElement element) =>
            PluginModelFacade.GetAvailable<WageLiabilityAccountRule>()
                .Where(r => r.Element == element).OrderBy(r => r.Id).LastOrDefault()?.LiabilityAccount;

        public IMainAccount GetExpenseAccount(WageElement element, IInternalAccount personnelGroup) =>
            PluginModelFacade.GetAvailable<WageExpenseAccountRule>()
                .Where(r => r.Element == element && r.PersonnelGroup == personnelGroup).OrderBy(r => r.Id).LastOrDefault()?.ExpenseAccount;

        /// <summary>
        /// A liability payroll (no employee) books its elements to their liability accounts, an
        /// employee's payroll to the expense accounts of its personnel group.
        /// </summary>
        public IMainAccount GetWageAccount(WageElement element, Lib.Payroll payrollCandidate) =>
            payrollCandidate.IsLiability
                ? GetLiabilityAccount(element)
                : GetExpenseAccount(element, payrollCandidate.PersonnelGroup);

        public IEnumerable<IInternalAccount> GetAvailableCausationAccounts() => AvailableAccounts(AccountTypeCausations);

        public IEnumerable<IAccountType> GetAccountTypesForAutoCompletion() =>
            Configured
                ? new IAccountType[] { AccountTypeEmployees, AccountTypePersonnelGroups, AccountTypeBillings, AccountTypeCausations }
                : new IAccountType[0];

        private IEnumerable<IInternalAccount> AvailableAccounts(IInternalAccountType type) =>
            type == null ? new List<IInternalAccount>() : type.GetAvailableAccounts().OfType<IInternalAccount>().ToList();
    }
}
