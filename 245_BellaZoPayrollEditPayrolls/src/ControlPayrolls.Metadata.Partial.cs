/*
 * Names the grid columns that the payroll control reads and writes by key. The keys must match the
 * column names in the grid's column layout, which is loaded from resources when the control is
 * initialised.
 */
using C1.Win.C1FlexGrid;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.EditPayrolls
{
    public partial class ControlPayrolls
    {
        private const string _COL_YEAR = "ColumnYear";

        private const string _COL_MONTH = "ColumnMonth";

        private const string _COL_EMPLOYEE_NUMBER = "ColumnEmployeeNumber";

        private const string _COL_EMPLOYEE_NAME = "ColumnEmployeeName";

        private const string _COL_WAGE = "ColumnWage";

        private const string _COL_CAUSATION_AMOUNT = "ColumnCausationAmount";

        private const string _COL_CAUSATION_RATE = "ColumnCausationRate";

        private const string _COL_CAUSATION_RESULT = "ColumnCausationResult";

        private const string _COL_BILLING = "ColumnBilling";
    }
}
