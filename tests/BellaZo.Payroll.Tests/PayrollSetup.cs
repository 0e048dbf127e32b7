using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Payroll.Lib;
using BellaZo.Payroll.Model;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Payroll.Tests
{
    /// <summary>
    /// The payroll account system of a chart, saved as the program saves: the internal account
    /// types of employees (101, 102), personnel groups (PG1), billings and causations below the
    /// chart's main type, the accounts wage expense 6000, wage tax liability 1741, wage clearing
    /// 1755, imputed result 6999 and overtime clearing 1756, the definition, the employees in PG1,
    /// and the wage elements gross wage (code 100, expense 6000 for PG1), wage tax (code 200,
    /// liability 1741) and bonus ("Sonderzahlung" with the client's number, no code, expense 6000 for PG1); the wage codes (global, as
    /// the DATEV wage list knows them) only when asked for.
    /// </summary>
    internal sealed class PayrollSetup
    {
        private readonly Chart _chart;

        /// <summary>
        /// The account system of the started program.
        /// </summary>
        public static IPluginPayrollAccountSystem AccountSystem =>
            MicroKernel.Singleton.GetPlugins<global::MelnoFen.Kernel.Interfaces.IPlugin>().OfType<IPluginPayrollAccountSystem>().Single();

        /// <summary>
        /// The payrolls of the months of the test's wage list (2026-01 and -02; other tests make
        /// payrolls of other months).
        /// </summary>
        public static bool InTheWageList(Lib.Payroll payroll) => payroll.Year == 2026 && payroll.Month <= 2;

        public PayrollSetup(Chart chart, bool wageCodes = false)
        {
            var facade = Ui.Facade;
            _chart = chart;
            Employees = Type(chart, "10", "Mitarbeiter");
            Groups = Type(chart, "11", "Personalgruppen");
            Billings = Type(chart, "12", "Abrechnungsempfänger");
            Causations = Type(chart, "13", "Verursacher");
            Employee1 = Internal(Employees, "101", "Anna Lohn");
            Employee2 = Internal(Employees, "102", "Bert Lohn");
            Group = Internal(Groups, "PG1", "Verwaltung");
            Expense = Main("6000", "Löhne", AccountCategory.Nominal);
            Tax = Main("1741", "Verbindlichkeiten Lohnsteuer", AccountCategory.Asset);
            Clearing = Main("1755", "Lohnverrechnung", AccountCategory.Asset);
            facade.Save(new AccountSystemDefinition(chart.Type, chart.Type, Employees, Groups, Billings, Causations,
                Clearing, Main("6999", "Kalkulatorisches Ergebnis", AccountCategory.Nominal), Main("1756", "Überstunden", AccountCategory.Asset)));
            facade.Save(new PersonnelGroupAccountRule(Employee1, Group), new PersonnelGroupAccountRule(Employee2, Group));

            Gross = Element("Bruttolohn");
            if (wageCodes) facade.Save(new WageCodeWageElementLink(Gross, "100"));
            facade.Save(new WageExpenseAccountRule(Gross, Group, Expense));
            WageTax = Element("Lohnsteuer");
            if (wageCodes) facade.Save(new WageCodeWageElementLink(WageTax, "200"));
            facade.Save(new WageLiabilityAccountRule(WageTax, Tax));
            Bonus = Element("Sonderzahlung " + chart.Client.Number);
            facade.Save(new WageExpenseAccountRule(Bonus, Group, Expense));
        }

        public WageElement Bonus { get; }

        public MainAccount Clearing { get; }

        public InternalAccount Employee1 { get; }

        public InternalAccount Employee2 { get; }

        public IInternalAccountType Employees { get; }

        public IInternalAccountType Billings { get; }

        public IInternalAccountType Causations { get; }

        public IInternalAccountType Groups { get; }

        public MainAccount Expense { get; }

        public WageElement Gross { get; }

        public InternalAccount Group { get; }

        public MainAccount Tax { get; }

        public WageElement WageTax { get; }

        public static IInternalAccountType Type(Chart chart, string number, string name)
        {
            var facade = Ui.Facade;
            var type = chart.Client.CreateInternalAccountType(chart.Type, false);
            facade.Save(type);
            facade.Save(new InternalAccountTypeData(type, number, name, "", null));
            return type;
        }

        public static InternalAccount Internal(IInternalAccountType type, string number, string name)
        {
            var facade = Ui.Facade;
            var accountClass = new AccountClass(type);
            facade.Save(accountClass);
            facade.Save(new AccountClassData(accountClass, number, name, ""));
            var account = new InternalAccount(accountClass);
            facade.Save(account);
            facade.Save(new AccountData(account, number, name, "", new DateTime(2000, 1, 1), AccountCategory.Nominal, SubtotalCondition.Normal));
            return account;
        }

        public MainAccount Main(string number, string name, AccountCategory category)
        {
            var facade = Ui.Facade;
            var account = new MainAccount(_chart.Class);
            facade.Save(account);
            facade.Save(new AccountData(account, number, name, "", new DateTime(2000, 1, 1), category, SubtotalCondition.Normal));
            return account;
        }

        public static WageElement Element(string name)
        {
            var facade = Ui.Facade;
            var element = new WageElement();
            facade.Save(element);
            facade.Save(new WageElementData(element, name));
            return element;
        }
    }
}
