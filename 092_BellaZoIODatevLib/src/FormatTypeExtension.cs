/*
 * Extension methods that map a FormatType to user-facing captions and to fixed header values (data
 * category, format version, category name) for four kinds: impersonal accounts, personal accounts,
 * book stack and balances. Caption lookups return an empty string for any other kind, while the
 * header-value lookups throw InvalidOperationException. Balances shares the book stack's data
 * category, format version and category name. The two header predicates split the four kinds into
 * a book-stack pair and a simple account pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
    public static class FormatTypeExtension
    {
        /// <summary>
        /// Returns an empty string for kinds outside the four handled ones; isDative only changes
        /// the result for BookStack and Balances. postfixHyphen puts " -" after a caption, as a
        /// status line leads with it.
        /// </summary>
        public static string GetCaptionFormatSpecificationPlural(this FormatType formatType, bool isDative = false, bool postfixHyphen = false)
        {
            // This resolves to the private two-parameter overload, not to itself, because C#
            // prefers a candidate that needs no default arguments filled in.
            var caption = GetCaptionFormatSpecificationPlural(formatType, isDative);
            // The hyphen is added only to a non-empty caption, so an unhandled kind yields ""
            // rather than " -".
            return postfixHyphen && caption.Length > 0 ? caption + " -" : caption;
        }

        private static string GetCaptionFormatSpecificationPlural(FormatType formatType, bool isDative)
        {
            switch (formatType)
            {
                case FormatType.ImpersonalAccounts:
                    return Properties.Resources.CaptionPluralImpersonalAccounts;
                case FormatType.PersonalAccounts:
                    return Properties.Resources.CaptionPluralPersonalAccounts;
                // Only BookStack and Balances have a dative form; the account captions are the
                // same in both cases.
                case FormatType.BookStack:
                    if (!isDative)
                    {
                        return Properties.Resources.CaptionPluralBookings;
                    }

                    return Properties.Resources.CaptionPluralDativeBookings;
                case FormatType.Balances:
                    if (!isDative)
                    {
                        return Properties.Resources.CaptionOpeningBalances;
                    }

                    return Properties.Resources.CaptionDativeOpeningBalances;
            }

            return string.Empty;
        }

        public static string GetCaptionIOProcess(this FormatType formatType)
        {
            switch (formatType)
            {
                case FormatType.ImpersonalAccounts:
                    return Properties.Resources.CaptionPluralImpersonalAccounts;
                case FormatType.PersonalAccounts:
                    return Properties.Resources.CaptionPluralPersonalAccounts;
                case FormatType.BookStack:
                    // This differs from the plural caption only for BookStack, which uses its own
                    // resource. Balances always uses the non-dative opening-balances caption.
                    return Properties.Resources.CaptionBookStack;
                case FormatType.Balances:
                    return Properties.Resources.CaptionOpeningBalances;
            }

            return string.Empty;
        }

        /// <summary>
        /// Mapping: ImpersonalAccounts gives "20", PersonalAccounts gives "16", and both BookStack
        /// and Balances give "21". These are the same tags TranslatorHeaderRow maps back to a
        /// FormatType.
        /// </summary>
        public static string GetDataCategory(this FormatType formatType)
        {
            if (formatType == FormatType.ImpersonalAccounts)
            {
                return "20";
            }

            if (formatType == FormatType.PersonalAccounts)
            {
                return "16";
            }

            if (formatType == FormatType.BookStack)
            {
                return "21";
            }

            if (formatType == FormatType.Balances)
            {
                return "21";
            }

            throw new InvalidOperationException("formatType");
        }

        /// <summary>
        /// Mapping: impersonal "2", personal "4", and "9" for both BookStack and Balances.
        /// </summary>
        public static string GetFormatVersion(this FormatType formatType)
        {
            if (formatType == FormatType.ImpersonalAccounts)
            {
                return "2";
            }

            if (formatType == FormatType.PersonalAccounts)
            {
                return "4";
            }

            if (formatType == FormatType.BookStack)
            {
                return "9";
            }

            if (formatType == FormatType.Balances)
            {
                return "9";
            }

            throw new InvalidOperationException("formatType");
        }

        /// <summary>
        /// Balances reports the book-stack category name, matching its shared data category "21".
        /// </summary>
        public static string GetNameDataCategory(this FormatType formatType)
        {
            if (formatType == FormatType.ImpersonalAccounts)
            {
                return "Kontenbeschriftungen";
            }

            if (formatType == FormatType.PersonalAccounts)
            {
                return "Debitoren/Kreditoren";
            }

            if (formatType == FormatType.BookStack)
            {
                return "Buchungsstapel";
            }

            if (formatType == FormatType.Balances)
            {
                return "Buchungsstapel";
            }

            throw new InvalidOperationException("formatType");
        }

        /// <summary>
        /// Only enum members whose underlying value is below UnKnown are returned, so where a
        /// member sits relative to UnKnown decides whether it counts as supported.
        /// </summary>
        public static IEnumerable<FormatType> GetSupportedFormatTypes()
        {
            return Enum.GetValues(typeof(FormatType)).OfType<FormatType>().Where(ft => ft < FormatType.UnKnown);
        }

        /// <summary>
        /// Balances is excluded, so it can be produced by the other methods but not imported.
        /// </summary>
        public static bool CanUseForImport(this FormatType formatType)
        {
            if (formatType == FormatType.ImpersonalAccounts || formatType == FormatType.PersonalAccounts || formatType == FormatType.BookStack)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// For the four handled kinds, exactly one of this predicate and
        /// IsCorrespondingDatevHeaderSimple is true; for any other kind, both are false.
        /// </summary>
        public static bool IsCorrespondingDatevHeaderBookStack(this FormatType formatType)
        {
            return formatType == FormatType.BookStack || formatType == FormatType.Balances;
        }

        public static bool IsCorrespondingDatevHeaderSimple(this FormatType formatType)
        {
            return formatType == FormatType.ImpersonalAccounts || formatType == FormatType.PersonalAccounts;
        }
    }
}
