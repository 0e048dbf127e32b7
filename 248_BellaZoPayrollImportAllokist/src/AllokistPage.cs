/*
 * Holds one month's sheet of imported hours: a year and month, an ordered list of employee
 * numbers, an average rate per employee, and hours per employee and project number.
 * EmployeeNumbers must be set before SetAverageCausationRate, which rejects numbers not in that
 * list. SetHours stores values under any employee number. ToString renders the page as text, with
 * one block per listed employee and that employee's project hours indented below.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.ImportAllokist
{
    public class AllokistPage
    {
        public AllokistPage(int year, int month)
        {
            Year = year;
            Month = month;
        }

        public IEnumerable<int> EmployeeNumbers
        {
            get { return _employeeNumbers.AsEnumerable(); }
            // The incoming sequence is copied with ToList before the clear, so a value computed
            // lazily from this page's own list still yields its items. Replacing the list does not
            // remove rates or hours already stored.
            set
            {
                var numbers = value.ToList();
                _employeeNumbers.Clear();
                _employeeNumbers.AddRange(numbers);
            }
        }

        public int Month { get; private set; }

        public int Year { get; private set; }

        /// <summary>
        /// Throws ArgumentException when the number is not in EmployeeNumbers. A later call for the
        /// same employee overwrites the stored rate.
        /// </summary>
        public void SetAverageCausationRate(int employeeNumber, decimal averageCausationRate)
        {
            if (!_employeeNumbers.Contains(employeeNumber))
            {
                throw new ArgumentException("employeeNumber");
            }
            _averageCausationRates[employeeNumber] = averageCausationRate;
        }

        public void SetHours(int employeeNumber, string projectNumber, decimal value)
        {
            _hours[employeeNumber, projectNumber] = value;
        }

        public decimal GetHours(int employeeNumber, string projectNumber)
        {
            return _hours[employeeNumber, projectNumber];
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append("Allokist-Blatt ");
            builder.Append(Year);
            builder.Append("/");
            builder.Append(Month);
            builder.AppendLine();
            foreach (var employeeNumber in _employeeNumbers)
            {
                builder.Append("Mitarbeiter ");
                builder.Append(employeeNumber);
                builder.Append(", Stundensatz=");
                // A rate that was never set comes back as null, and appending a null nullable
                // writes nothing, so the line then ends right after "Stundensatz=".
                builder.Append(GetAverageCausationRate(employeeNumber));
                builder.AppendLine();
                foreach (var projectNumber in _hours.GetKeysSecond(employeeNumber))
                {
                    builder.Append("  Projekt ");
                    builder.Append(projectNumber);
                    builder.Append(": ");
                    builder.Append(_hours[employeeNumber, projectNumber]);
                    builder.Append("h");
                    builder.AppendLine();
                }
            }
            return builder.ToString();
        }

        public decimal? GetAverageCausationRate(int employeeNumber)
        {
            // Returns null rather than throwing for an employee with no stored rate, so callers
            // can tell a missing rate from a rate of zero.
            if (!_averageCausationRates.ContainsKey(employeeNumber))
            {
                return null;
            }
            return _averageCausationRates[employeeNumber];
        }

        public IEnumerable<string> GetProjectNumbers()
        {
            return _hours.GetKeysSecond();
        }

        public IEnumerable<string> GetProjectNumbers(int employeeNumber)
        {
            return _hours.GetKeysSecond(employeeNumber);
        }

        private readonly Dictionary<int, decimal> _averageCausationRates = new Dictionary<int, decimal>();
        private readonly List<int> _employeeNumbers = new List<int>();
        private readonly HashGrid<int, string, decimal> _hours = new HashGrid<int, string, decimal>();
    }
}
