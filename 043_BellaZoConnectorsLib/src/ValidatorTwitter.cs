/*
 * Accepts a value only if the base check passes, it starts with "@" and it contains no whitespace;
 * a rejected value gets an empty error string.
 */
using System.Linq;

namespace BellaZo.Connectors.Lib
{
    public sealed class ValidatorTwitter : Validator
    {
        public override string GetError(string value)
        {
            return IsValid(value) ? null : string.Empty;
        }

        public override bool IsValid(string value)
        {
            return base.IsValid(value) && value.StartsWith("@") && !value.Any(c => char.IsWhiteSpace(c));
        }
    }
}
