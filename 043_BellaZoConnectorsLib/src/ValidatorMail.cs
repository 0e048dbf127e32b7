/*
 * Accepts a mail address when it is non-blank and the framework's MailAddress parser accepts it.
 * Otherwise it picks either a missing-value message or an invalid-address message.
 */
using System.Net.Mail;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Validation for mail addresses.
    /// </summary>
    public class ValidatorMail : Validator
    {
        public override string GetError(string value)
        {
            if (IsValid(value))
            {
                return null;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    return BellaZo.Connectors.Lib.Properties.Resources.ErrorMissingCommunicationMailValue;
                }
                else
                {
                    return BellaZo.Connectors.Lib.Properties.Resources.ErrorCommunicationInvalidMail;
                }
            }
        }

        public override bool IsValid(string value)
        {
            // The blank check must come first, because MailAddress throws ArgumentNullException or
            // ArgumentException for null or empty input, and the catch below would not handle
            // those.
            if (!base.IsValid(value))
            {
                return false;
            }

            try
            {
                var addr = new MailAddress(value);  // throws FormatException if value is not a valid address
                return true;
            }
            catch (System.FormatException)
            {
                return false;
            }
        }
    }
}
