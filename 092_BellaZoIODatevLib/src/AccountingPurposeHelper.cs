/*
 * Checks accounting-purpose strings against the AccountingPurpose enum in its integer-text form.
 * Blank or whitespace-only input counts both as supported and as common-or-independent, so the
 * combined check accepts only a non-blank enum value other than Independent. Null input throws
 * through the argument guard.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
    public static class AccountingPurposeHelper
    {
        public static readonly string TagAccountingPurposeIndependent = AccountingPurpose.Independent.ValueToString();

        public static bool IsSupportedAccountingPurpose(string value)
        {
            Condition.ArgumentIsNotNull(value, nameof(value));
            if (value.Trim().Length == 0)
            {
                return true;
            }
            // Compares the raw, untrimmed input to each member's integer text, so surrounding
            // spaces make a value unsupported.
            return Enum.GetValues(typeof(AccountingPurpose)).Cast<object>().Any(@enum => ((AccountingPurpose)@enum).ValueToString() == value);
        }

        public static bool IsAccountingPurposeCommonOrIndependent(string value)
        {
            Condition.ArgumentIsNotNull(value, nameof(value));
            return value.Trim().Length == 0 || AccountingPurpose.Independent.ValueToString() == value;
        }

        public static bool IsSupportedAccountingPurposeDifferentAccountingPurposeIndependent(string value)
        {
            Condition.ArgumentIsNotNull(value, nameof(value));
            return IsSupportedAccountingPurpose(value) && !IsAccountingPurposeCommonOrIndependent(value);
        }
    }
}
