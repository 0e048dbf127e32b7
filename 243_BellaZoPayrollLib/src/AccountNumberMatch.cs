/*
 * Compares an account's Number with a given number, first as exact text and then as parsed
 * integers, so that "0042" and "42" both give 42 and match.
 */
using BellaZo.Base.Lib;

namespace BellaZo.Payroll.Lib {
    public static class AccountNumberMatch {

        public static bool MatchNumeric(IInternalAccount accountBellaZo, string number) {
            if (accountBellaZo.Number == number) {
                return true;
            }
            // If either string fails to parse as uint (for example "-5" or "A1"), the result is
            // false unless the texts were identical.
            return 
                uint.TryParse(accountBellaZo.Number, out var objectNumber)
                && uint.TryParse(number, out var otherNumber)
                && objectNumber == otherNumber;
        }

        public static bool MatchNumeric(IInternalAccount accountBellaZo, int number) {
            if (accountBellaZo.Number == number.ToString()) {
                return true;
            }
            // The int overload parses with int, so "-05" matches -5.
            return
                int.TryParse(accountBellaZo.Number, out var objectNumber)
                && objectNumber == number;
        }
    }
}
