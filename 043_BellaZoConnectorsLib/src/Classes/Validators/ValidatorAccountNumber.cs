using System.Text.RegularExpressions;
using BellaZo.Connectors.Lib.Properties;

namespace BellaZo.Connectors.Lib.Classes.Validators
{
    /// <summary>
    /// Provide an account number validator
    /// </summary>
    public sealed class ValidatorAccountNumber : Validator
    {
        #region Methods

        /// <summary>
        /// Check if a value is valid
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>Error</returns>
        public override string GetError(string value)
        {
            // Null, empty or whitespace-only input is reported as missing before the pattern
            // check, so IsValid never sees null from here.
            if (string.IsNullOrWhiteSpace(value))  return Resources.ErrorMissingBankContactNumber;
            if (!this.IsValid(value))               return Resources.ErrorBankContactInvalidNumber;
            return null;
        }

        /// <summary>
        /// Check if a value is valid
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>true if valid</returns>
        public override bool IsValid(string value)
        {
            // Accepts one to ten ASCII digits only; a leading zero counts, and spaces, dashes or
            // an IBAN fail.
            return Regex.IsMatch(value, "^[0-9]{1,10}$");
        }
        #endregion
    }
}
