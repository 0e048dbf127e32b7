/*
 * Collects the outcome of validating a wage import: whether there is data, whether the employee
 * account information is unique, and four lists of problem items. The Are properties treat a null
 * list the same as an empty one, meaning no problem of that kind. ValidToCreatePayrolls combines
 * all of these into a single gate.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.IO.Datev.Lib;

namespace BellaZo.Payroll.ImportDatevWage
{
    public class ResultValidationDatevWageImportData
    {
        public bool AreNotLinkedWageCodes
        {
            get
            {
                return null != NotLinkedWageCodes
                       && NotLinkedWageCodes.Any();
            }
        }

        /// <summary>
        /// Defaults to false, so a fresh instance is not valid to create payrolls until a caller
        /// sets it.
        /// </summary>
        public bool AreImportData { get; set; }

        public bool AreUnknownEmployeeAccounts
        {
            get
            {
                return null != UnknownEmployeeAccounts
                       && UnknownEmployeeAccounts.Any();
            }
        }

        public bool AreWageCodesExpenseConflictToLiability
        {
            get
            {
                return null != WageCodesExpenseConflictToLiability
                       && WageCodesExpenseConflictToLiability.Any();
            }
        }

        public bool AreWageCodesLiabilityConflictsToExpense
        {
            get
            {
                return null != WageCodesLiabiltityConflictToExpense
                       && WageCodesLiabiltityConflictToExpense.Any();
            }
        }

        public IEnumerable<string> NotLinkedWageCodes { get; set; }

        /// <summary>
        /// Defaults to false, which counts as unique until a caller sets it.
        /// </summary>
        public bool NotUniqueEmployeeAccountInformation { get; set; }

        private bool UniqueEmployeeAccountInformation { get { return !NotUniqueEmployeeAccountInformation; } }

        public IEnumerable<IDatevAccount> UnknownEmployeeAccounts { get; set; }

        /// <summary>
        /// True only when there is data, the information is unique and all four lists are null or
        /// empty. For example, with AreImportData true and NotLinkedWageCodes holding one code, the
        /// result is false.
        /// </summary>
        public bool ValidToCreatePayrolls
        {
            get
            {
                return AreImportData
                       && UniqueEmployeeAccountInformation
                       && !AreUnknownEmployeeAccounts

                       && !AreNotLinkedWageCodes

                       && !AreWageCodesExpenseConflictToLiability
                       && !AreWageCodesLiabilityConflictsToExpense;
            }
        }

        public IEnumerable<string> WageCodesExpenseConflictToLiability { get; set; }

        public IEnumerable<string> WageCodesLiabiltityConflictToExpense { get; set; }
    }
}
