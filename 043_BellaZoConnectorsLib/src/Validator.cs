/*
 * Base validator and factory. The base rule only rejects null, empty or whitespace input, and the
 * static methods pick a subclass by communication type or by property name and run it. GetError
 * returns null when the value passes and a localised message otherwise.
 */
using System;

namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// Validation rule as local static method to choose the correct validation rule
    /// </summary>
    public class Validator
    {
        /// <summary>
        /// Subclasses call this base version to get the missing-entry message for blank input and
        /// null otherwise, then supply their own message through the null-coalescing operator.
        /// </summary>
        public virtual string GetError(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                return BellaZo.Connectors.Lib.Properties.Resources.ErrorMissingEntry;
            }
            return null;
        }

        public virtual bool IsValid(string value)
        {
            return !String.IsNullOrWhiteSpace(value);
        }

        public static string GetError(CommunicationType type, string value)
        {
            return GetValidator(type).GetError(value);
        }

        /// <summary>
        /// Phone, mobile and fax share the phone rule, and unlisted types fall back to the base
        /// non-blank check. Each call returns a new instance.
        /// </summary>
        public static Validator GetValidator(CommunicationType type)
        {
            switch (type)
            {
                case CommunicationType.Phone:
                case CommunicationType.Mobile:
                case CommunicationType.Fax:
                    return new ValidatorPhone();
                case CommunicationType.Mail:
                    return new ValidatorMail();
                case CommunicationType.Skype:
                    return new ValidatorSkype();
                case CommunicationType.Web:
                    return new ValidatorWeb();
                case CommunicationType.Twitter:
                    return new ValidatorTwitter();
                default:
                    return new Validator();
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive; any other name, such as "bic", gets only the
        /// non-blank check.
        /// </summary>
        public static Validator GetValidator(string propertyName)
        {
            switch (propertyName)
            {
                case "Bic":
                    return new ValidatorBic();
                case "Iban":
                    return new ValidatorIban();
                case "Number":
                    return new Classes.Validators.ValidatorAccountNumber();
                default:
                    return new Validator();
            }
        }

        public static bool IsValid(CommunicationType type, string value)
        {
            return Validator.GetValidator(type).IsValid(value);
        }
    }
}
