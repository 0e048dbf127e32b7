/*
 * Accepts phone and fax numbers made of digits, spaces, hyphens, parentheses and an optional
 * leading plus.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Validation rule for phone numbers and faxes.
    /// </summary>
    public class ValidatorPhone : Validator
    {
        public override string GetError(string value)
        {
            return IsValid(value) ? null : base.GetError(value) ?? "Fehler";
        }

        public override bool IsValid(string value)
        {
            if (!base.IsValid(value))
            {
                return false;
            }

            string phonenumber = value.Trim();

            // After trimming, the number may start with "+", must then start with a digit or "("
            // and must end with a digit, so it needs at least two characters. Only the counts of
            // "(" and ")" are compared. Example: "+49 (0)30 123-456" passes.
            if (Regex.IsMatch(phonenumber, @"^\+?[0-9(]+[0-9 ()-]*[0-9]+$"))
            {
                return (phonenumber.Count(c => c == '(') == phonenumber.Count(c => c == ')'));
            }
            return false;
        }
    }
}
