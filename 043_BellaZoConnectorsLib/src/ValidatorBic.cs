/*
 * Checks bank identifier codes by shape only. Blank input gets the missing-entry message, and any
 * other failure gets the invalid-BIC message.
 */
using System.Text.RegularExpressions;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Bank identifier code
    /// @see http://de.wikipedia.org/wiki/Business_Identifier_Code
    /// </summary>
    public class ValidatorBic : Validator
    {
        public override string GetError(string value)
        {
            return IsValid(value) ? null : base.GetError(value) ?? BellaZo.Connectors.Lib.Properties.Resources.ErrorBankContactInvalidBic;
        }

        /// <summary>
        /// The code must have exactly 8 or 11 characters: six uppercase letters, then uppercase
        /// letters or digits, e.g. "AAAABBCC" or "AAAABBCC123". Lowercase letters fail.
        /// </summary>
        public override bool IsValid(string bic)
        {
            return base.IsValid(bic) &&
                (bic.Length == 8 || bic.Length == 11) &&
                Regex.IsMatch(bic, @"^[A-Z]{6}[A-Z0-9]{2,5}$");
        }
    }
}
