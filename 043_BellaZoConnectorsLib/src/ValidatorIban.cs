using Subsembly.Sepa;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// International Bank Account Number
    /// Wrapper for the Sepa IBAN check!
    /// </summary>
    public sealed class ValidatorIban : Validator
    {
        /// <summary>
        /// Blank input gives the missing entry message, other invalid input the IBAN error.
        /// </summary>
        public override string GetError(string value)
        {
            return IsValid(value) ? null : base.GetError(value) ?? BellaZo.Connectors.Lib.Properties.Resources.ErrorBankContactInvalidIban;
        }

        /// <summary>
        /// The whole check, including blank or null input, is left to the Sepa library.
        /// </summary>
        public override bool IsValid(string iban)
        {
            return SepaIBAN.IsValid(iban);
        }
    }
}
