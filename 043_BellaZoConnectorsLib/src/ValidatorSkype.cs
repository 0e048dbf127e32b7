/*
 * Checks Skype names for syntax only, reporting blank input as missing and any other failure as an
 * invalid name.
 */
using System.Text.RegularExpressions;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Check skype names for valid syntax
    /// </summary>
    /// <see cref="http://msdn.microsoft.com/en-us/library/office/bb933152.aspx"/>
    public sealed class ValidatorSkype : Validator
    {
        public override string GetError(string value)
        {
            return IsValid(value) ? null : base.GetError(value) ?? BellaZo.Connectors.Lib.Properties.Resources.ErrorCommunicationInvalidSkypeName;
        }

        public override bool IsValid(string value)
        {
            // A name must start with a letter, followed by letters, digits, hyphens or dots,
            // ignoring case, and be 6 to 32 characters long. "abc.def1" passes, while "1abcdef"
            // and "abc" fail.
            return base.IsValid(value) &&
                   Regex.IsMatch(value, @"^[a-z]+[a-z0-9-.]*$", RegexOptions.IgnoreCase) &&
                   value.Length >= 6 &&
                   value.Length <= 32;
        }
    }
}
