/*
 * Holds one imported wage row: amount, side, wage element code and name, employee number, year,
 * month and source row number. Every value is fixed at construction except WasImported, which has
 * a public setter so callers can flag the row later.
 */
using BellaZo.Base.Lib;

namespace BellaZo.Payroll.ImportDatevWage 
{
    public class ImportRowFormatDatev86 
    {
        /// <summary>
        /// No checks are made here, so null strings and a zero year or month are stored as given.
        /// </summary>
        public ImportRowFormatDatev86(decimal amount, AccountingSide accountingSide, string wageElementCode,
            string employeeNumber, uint year, uint month, string wageElementName, uint rowNumber)
        {
            Amount = amount;
            AccountingSide = accountingSide;
            WageElementCode = wageElementCode;
            EmployeeNumber = employeeNumber;
            Year = year;
            Month = month;
            WageElementName = wageElementName;
            RowNumber = rowNumber;
        }
        public decimal Amount { get; private set; }
        public AccountingSide AccountingSide { get; private set; }
        public string EmployeeNumber { get; private set; }
        public uint Month { get; private set; }
        public uint RowNumber { get; private set; }
        public string WageElementCode { get; private set; }
        public string WageElementName { get; private set; }
        /// <summary>
        /// This is false until a caller sets it.
        /// </summary>
        public bool WasImported { get; set; }
        public uint Year { get; private set; }
    }
}
