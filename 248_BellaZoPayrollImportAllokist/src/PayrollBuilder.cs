/*
 * Checks imported pages against employee and project accounts and turns them into Payroll objects.
 * Each of the three setters copies its input and reruns UpdateReady, so Ready and Errors reflect
 * the current pages, employees and projects in whatever order they are set. Ready is true only
 * when there is at least one page and every employee and project number on every page matches an
 * account. GetPayrolls looks up accounts for those same numbers, so it should be called once Ready
 * is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Payroll.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.ImportAllokist
{
    public class PayrollBuilder
    {
        public IEnumerable<IInternalAccount> Employees
        {
            get { return _employees.AsEnumerable(); }
            set
            {
                var items = value.ToList();
                _employees.Clear();
                _employees.AddRange(items);
                UpdateReady();
            }
        }

        public String Errors { get; private set; }

        public IEnumerable<AllokistPage> Pages
        {
            get { return _pages.AsEnumerable(); }
            set
            {
                var items = value.ToList();
                _pages.Clear();
                _pages.AddRange(items);
                UpdateReady();
            }
        }

        public IEnumerable<IInternalAccount> Projects
        {
            get { return _projects.AsEnumerable(); }
            set
            {
                var items = value.ToList();
                _projects.Clear();
                _projects.AddRange(items);
                UpdateReady();
            }
        }

        public bool Ready { get; private set; }

        private IEnumerable<int> FindInvalidEmployeeNumbers()
        {
            // Takes the distinct employee numbers of all pages and passes them through WhereNot
            // with IsValidEmployeeNumber. UpdateReady treats any number left over as unmatched.
            // The project version works the same way over GetProjectNumbers.
            return _pages.SelectMany(p => p.EmployeeNumbers).Distinct().ToList().WhereNot(IsValidEmployeeNumber);
        }

        private IEnumerable<String> FindInvalidProjectNumbers()
        {
            return _pages.SelectMany(p => p.GetProjectNumbers()).Distinct().ToList().WhereNot(IsValidProjectNumber);
        }

        private IInternalAccount GetEmployeeAccount(int number)
        {
            return _employees.UniqueOrDefault(HasNumber(number));
        }

        private IInternalAccount GetProjectAccount(String number)
        {
            return _projects.UniqueOrDefault(p => p.Number == number);
        }

        private static Func<IInternalAccount, bool> HasNumber(int number)
        {
            return account => HasNumber(account, number);
        }

        /// <summary>
        /// An account matches when its Number parses to the given number, or when Number minus its
        /// Type's Number equals it. For example, Number "1234" with type Number "1000" matches both
        /// 1234 and 234. A Number that is not an integer never matches. The type Number is parsed
        /// only after the direct comparison fails.
        /// </summary>
        private static bool HasNumber(IInternalAccount account, int number)
        {
            int actualNumber;
            if (!Int32.TryParse(account.Number, out actualNumber))
            {
                return false;
            }
            if (actualNumber == number)
            {
                return true;
            }
            int typeNumber;
            if (!Int32.TryParse(account.Type.Number, out typeNumber))
            {
                return false;
            }
            return actualNumber - typeNumber == number;
        }

        private bool IsValidEmployeeNumber(int number)
        {
            return GetEmployeeAccount(number) != null;
        }

        private bool IsValidProjectNumber(String number)
        {
            return GetProjectAccount(number) != null;
        }

        private void UpdateReady()
        {
            // Errors is rebuilt from scratch on each call. With no pages, it holds only the
            // no-sheets message and the account checks are skipped.
            Errors = String.Empty;
            if (!_pages.Any())
            {
                Ready = false;
                Errors = "Es wurden keine gültigen Tabellenblätter gefunden.";
                return;
            }
            var invalidEmployees = FindInvalidEmployeeNumbers();
            var invalidProjects = FindInvalidProjectNumbers();
            if (invalidEmployees.Any())
            {
                Errors += "Folgende Mitarbeiternummern konnten nicht zugeordnet werden: ";
                Errors += invalidEmployees.Select(i => i.ToString()).Concat(", ");
                Errors += "\n";
            }
            if (invalidProjects.Any())
            {
                Errors += "Folgende Projektnummern konnten nicht zugeordnet werden: " + invalidProjects.Concat(", ");
                Errors += "\n";
            }
            Ready = !invalidEmployees.Any() && !invalidProjects.Any();
        }

        /// <summary>
        /// Lazily yields one payroll per page and listed employee with at least one stored project,
        /// in page order and then employee order. Employees with no stored hours produce none.
        /// </summary>
        public IEnumerable<Lib.Payroll> GetPayrolls()
        {
            foreach(var page in _pages)
            {
                foreach (var employeeNumber in page.EmployeeNumbers.ToList())
                {
                    if (page.GetProjectNumbers(employeeNumber).Any())
                    {
                        yield return CreatePayroll(page, employeeNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Inside the BellaZo.Payroll namespaces a bare Payroll names the namespace, hence
        /// Lib.Payroll. Calling .Value on the rate requires a stored rate for this employee, which
        /// the parser sets for every listed employee.
        /// </summary>
        private Lib.Payroll CreatePayroll(AllokistPage page, int employeeNumber)
        {
            var payroll = new Lib.Payroll(page.Year, page.Month, GetEmployeeAccount(employeeNumber));
            payroll.Add(new PayrollData(payroll, null, page.GetAverageCausationRate(employeeNumber).Value));
            foreach (var projectNumber in page.GetProjectNumbers(employeeNumber))
            {
                var account = GetProjectAccount(projectNumber);
                var hours = page.GetHours(employeeNumber, projectNumber);
                payroll.Add(new Lib.Causation(payroll, account, hours));
            }
            return payroll;
        }

        private readonly List<IInternalAccount> _employees = new List<IInternalAccount>();
        private readonly List<AllokistPage> _pages = new List<AllokistPage>();
        private readonly List<IInternalAccount> _projects = new List<IInternalAccount>();
    }
}
