/*
 * Maps accounting units to three-letter currency tags from a fixed list, and tags back to units.
 * GetTag first tries the unit's Abbreviation as a tag, then the symbols €, $ and £, then the
 * unit's Number. It returns an empty string when none of these match. IsSupported(IAccountingUnit)
 * and GetAccountingUnit both build on GetTag, so they follow the same order.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Linq;

namespace BellaZo.IO.Datev.Lib
{
    public static class SolverCurrencyTag
    {
        private const string _ABBREVIATION_EURO = "€";
        private const string _ABBREVIATION_USD = "$";
        private const string _ABBREVIATION_GBP = "£";
        private const string _TAG_EURO = "EUR";
        private const string _TAG_USD = "USD";
        private const string _TAG_GBP = "GBP";

        /// <summary>
        /// Every symbol constant maps to a tag that is in this list, so a symbol match always
        /// yields a supported tag.
        /// </summary>
        private static readonly string[] _SupportedTags = new string[] { "AFN", "AUD", "CHF", "CNY", "DEM", "GBP", "DKK", "EUR", "KRW", "KWD", "KYD", "NOK", "NZD", "PLN", "RUB", "SAR", "SEK", "TRY", "USD", "ZAR" };

        public static bool IsSupported(string tag)
        {
            Condition.ArgumentIsNotNull(tag, nameof(tag));

            return _SupportedTags.Contains(tag);
        }

        public static bool IsSupported(IAccountingUnit accountingUnit)
        {
            Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));

            return _SupportedTags.Contains(GetTag(accountingUnit));
        }

        public static string GetTag(IAccountingUnit accountingUnit)
        {
            Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));

            var abbreviation = accountingUnit.Abbreviation;
            // For example, Abbreviation "CHF" returns "CHF" at once. Abbreviation "€" is not in
            // the list, so it falls through to the symbol checks and yields "EUR".
            if (_SupportedTags.Contains(abbreviation))
                return _SupportedTags.Single((t) => { return t == abbreviation; });
            else
            {
                if (abbreviation == _ABBREVIATION_EURO)
                    return _TAG_EURO;
                else
                {
                    if (abbreviation == _ABBREVIATION_USD)
                        return _TAG_USD;
                    else
                    {
                        if (abbreviation == _ABBREVIATION_GBP)
                            return _TAG_GBP;
                        else
                        {
                            // The Number is consulted only when the abbreviation is neither a
                            // listed tag nor one of the three symbols.
                            if (_SupportedTags.Contains(accountingUnit.Number))
                                return _SupportedTags.Single((t) => { return t == accountingUnit.Number; });
                        }
                    }
                }
            }

            // The empty string is not in _SupportedTags, so IsSupported(IAccountingUnit) returns
            // false for such a unit.
            return string.Empty;
        }

        /// <summary>
        /// Returns null for an unsupported tag before scanning, so units whose GetTag result is
        /// empty never match.
        /// </summary>
        public static IAccountingUnit GetAccountingUnit(string tag, IAccountingUnit[] accountingUnits)
        {
            Condition.ArgumentIsNotNull(tag, nameof(tag));
            Condition.ArgumentIsNotNull(accountingUnits, nameof(accountingUnits));
            Condition.ArgumentsAreNotNull(accountingUnits, nameof(accountingUnits));
            if (!IsSupported(tag))
                return null;

            // Returns the first unit, in array order, whose derived tag equals the tag, or null
            // when none matches.
            return accountingUnits.FirstOrDefault((au) => GetTag(au) == tag);
        }
    }
}
