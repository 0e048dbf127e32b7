using System;
using BellaZo.IO.Datev.Lib.Properties;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// The caption of a DATEV account type and its form in the database (the member's name).
    /// </summary>
    public static class DatevAccountTypeExtension
    {
        public static string ToCaption(this DatevAccountType accountType)
        {
            switch (accountType)
            {
                case DatevAccountType.ImpersonalAccount:
                    return Resources.CaptionImpersonalAccount;
                case DatevAccountType.PersonalAccount:
                    return Resources.CaptionPersonalAccount;
                case DatevAccountType.Cost1Account:
                    return Resources.CaptionCost1Account;
                case DatevAccountType.Cost2Account:
                    return Resources.CaptionCost2Account;
            }
            return accountType.ToString();
        }

        /// <summary>
        /// The caption of an account of the type named by the identifier of its kind (e.g. an
        /// additional account "Leistungsempfänger"); without one, the type's caption.
        /// </summary>
        public static string ToCaption(this DatevAccountType accountType, string identifier) =>
            string.IsNullOrWhiteSpace(identifier) ? accountType.ToCaption() : identifier;

        public static string ToDatabaseStringValue(this DatevAccountType accountType) => accountType.ToString();

        public static DatevAccountType ToEnumValue(this string value) => (DatevAccountType)Enum.Parse(typeof(DatevAccountType), value, true);
    }
}
