using System;
using System.Text.RegularExpressions;

namespace BellaZo.Connectors.Lib
{
    public sealed class ValidatorWeb : Validator
    {
        public override string GetError(string value)
        {
            return IsValid(value) ? null : base.GetError(value) ?? "Fehler";
        }

        public override bool IsValid(string value)
        {
            return base.IsValid(value) &&
                   Uri.IsWellFormedUriString(value, UriKind.Absolute) &&
                   Regex.IsMatch(value, "^(http://|https://)", RegexOptions.IgnoreCase);
        }
    }
}
