/*
 * Converts between short numeric string accounting keys and KeyTaxRatePercentage values, and
 * answers classification questions about both forms. A plain key is one or two digits. Its
 * general-reversal form is a two-digit key: the first digit is one of the base digits and the
 * second digit is the last digit of the plain key. TranslateToAccountingKeyGeneralReversal builds
 * that form on top of TranslateToAccountingKey, and TranslateToKeyTaxRatePercentage maps the plain
 * and reversal forms back to the same enum value. Combined pre-and-sales-tax cases work as pairs:
 * one enum half plus a combined enum selects a single key. The class holds no state; each member
 * works only on its arguments and the constants.
 */
using System;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Most string predicates compare whole strings with ==, so a key with leading zeros or
    /// surrounding spaces matches nothing; RemoveZeroEmptyInformation strips the zeros, turning
    /// "087" into "87" and "000" into the empty string.
    /// </summary>
    public static class AccountingKeyUtil
    {

        #region const string
        /// <summary>
        /// Keys "1" and "21" are read only by TranslateToKeyTaxRatePercentage, and both yield
        /// SalesTaxFreeWithPreTax.
        /// </summary>
        private const string _KEY_SALES_TAX_FREE_WITH_PRE_TAX = "1";
        private const string _KEY_GENERAL_REVERSAL_SALES_TAX_FREE_WITH_PRE_TAX = "21";

        /// <summary>
        /// Single-digit domestic keys. Each one is also the second digit of its general-reversal
        /// key, e.g. "2" becomes "22" and "9" becomes "29".
        /// </summary>
        public const string KEY_SALES_TAX7 = "2";
        public const string KEY_SALES_TAX19 = "3";
        /// <summary>
        /// Same digit as KEY_BASE_INDIVIDUAL_KEY; the two are told apart by length, because
        /// individual keys must have exactly two characters.
        /// </summary>
        public const string KEY_SALES_TAX16 = "5";
        public const string KEY_PRE_TAX16 = "7";
        public const string KEY_PRE_TAX7 = "8";
        public const string KEY_PRE_TAX19 = "9";


        /// <summary>
        /// TranslateToKeyTaxRatePercentage maps "10"/"60" to SalesTaxInEuDestination and "11"/"61"
        /// to SalesTaxFreeWithPreTaxEu. In each pair the reversal is the plain key with its first
        /// digit replaced by 6.
        /// </summary>
        private const string _KEY_SALES_TAX_IN_EU_DESTINATION = "10";
        private const string _KEY_GENERAL_REVERSAL_SALES_TAX_IN_EU_DESTINATION = "60";
        private const string _KEY_SALES_TAX_FREE_WITH_PRETAX_EU = "11";
        private const string _KEY_GENERAL_REVERSAL_SALES_TAX_FREE_WITH_PRETAX_EU = "61";

        /// <summary>
        /// Both also start with the individual base digit 5, so IsIndividualTaxKeyAffair is true
        /// for them. TranslateToKeyTaxRatePercentage checks the EU cases first, so "58" yields
        /// SalesTax19Eu and "59" yields SalesTax7Eu.
        /// </summary>
        public const string KEY_ONLY_SALES_TAX_19_EU = "58";
        public const string KEY_ONLY_SALES_TAX_7_EU = "59";

        /// <summary>
        /// EU delivery keys; their reversals are "62", "63" and "65".
        /// </summary>
        public const string KEY_SALES_TAX_7_EU_DELIVERY = "12";
        public const string KEY_SALES_TAX_19_EU_DELIVERY = "13";
        public const string KEY_SALES_TAX_16_EU_DELIVERY = "15";

        /// <summary>
        /// Combined pre-and-sales EU keys; their reversals under base 6 are "67", "68" and "69".
        /// </summary>
        public const string KEY_PRE_AND_SALES_TAX_16_EU = "17";
        public const string KEY_PRE_AND_SALES_TAX_7_EU = "18";
        public const string KEY_PRE_AND_SALES_TAX_19_EU = "19";

        /// <summary>
        /// Reversal keys swap the first digit: 12→62, 13→63, 15→65. The only-sales-tax EU keys 58
        /// and 59 take base 7 instead, giving 78 and 79.
        /// </summary>
        private const string _KEY_GENERAL_REVERSAL_SALES_TAX_7_EU_DELIVERY = "62";
        private const string _KEY_GENERAL_REVERSAL_ONLY_SALES_TAX_7_EU = "79";
        private const string _KEY_GENERAL_REVERSAL_SALES_TAX_19_EU_DELIVERY = "63";
        private const string _KEY_GENERAL_REVERSAL_ONLY_SALES_TAX_19_EU = "78";
        private const string _KEY_GENERAL_REVERSAL_SALES_TAX_16_EU_DELIVERY = "65";

        private const string _KEY_GENERAL_REVERSAL_PRE_AND_SALES_TAX_16_EU = "67";
        private const string _KEY_GENERAL_REVERSAL_PRE_AND_SALES_TAX_7_EU = "68";
        private const string _KEY_GENERAL_REVERSAL_PRE_AND_SALES_TAX_19_EU = "69";

        /// <summary>
        /// 13b keys. Their reversals put 3 in front of the second digit: 91→31, 92→32, 94→34,
        /// 95→35.
        /// </summary>
        public const string KEY_PRE_AND_SALES_TAX_7_EU13b = "91";
        public const string KEY_ONLY_SALES_TAX_7_EU13b = "92";
        public const string KEY_PRE_AND_SALES_TAX_19_EU13b = "94";
        public const string KEY_ONLY_SALES_TAX_19_EU13b = "95";

        /// <summary>
        /// To-divide pre-tax keys. Their reversals also use base 3 (96→36 … 99→39) and stay apart
        /// from the 13b reversals by their second digit.
        /// </summary>
        public const string KEY_PRE_TAX_6_5_TO_DIVIDE = "96";
        public const string KEY_PRE_TAX_16_TO_DIVIDE = "97";
        public const string KEY_PRE_TAX_7_TO_DIVIDE = "98";
        public const string KEY_PRE_TAX_19_TO_DIVIDE = "99";

        /// <summary>
        /// First digit of the reversal of a one-digit domestic key, which is placed after it
        /// unchanged, e.g. "2"+"3" = "23" for SalesTax19.
        /// </summary>
        private const string _KEY_BASE_GENERAL_REVERSAL = "2";
        /// <summary>
        /// Prefix shared by the reversals of the to-divide keys (second digits 6–9) and of the 13b
        /// keys (second digits 1, 2, 4, 5); only the second digit keeps them apart.
        /// </summary>
        private const string _KEY_BASE_GENERAL_REVERSAL_TAX_RATE_TO_DIVIDE_OR_EU_13B = "3";
        /// <summary>
        /// Prefix for reversed EU keys in the 1x range: 10–15 and the pre-and-sales keys 17/18/19
        /// become 6x.
        /// </summary>
        private const string _KEY_BASE_GENERAL_REVERSAL_EU = "6";
        /// <summary>
        /// Individual keys are "5" followed by one character; TranslateToKeyTaxRatePercentage reads
        /// "50" to "59".
        /// </summary>
        public const string KEY_BASE_INDIVIDUAL_KEY = "5";
        /// <summary>
        /// Prefix for reversed individual keys ("7x") and for reversed only-sales-tax EU keys,
        /// which keep the second digit of 58 or 59.
        /// </summary>
        private const string _KEY_BASE_GENERAL_REVERSAL_INDIVIDUAL_KEY = "7";

        /// <summary>
        /// IsGeneralReversalAffair matches only this exact string. IsAnyGeneralReversalAffair
        /// accepts every two-character key whose first digit is a reversal base.
        /// </summary>
        public const string KEY_GENERAL_REVERSAL = "20";

        /// <summary>
        /// The reversal of "40" is "80". Its first digit is not a reversal base digit, so
        /// IsAnyGeneralReversalAffair tests it explicitly.
        /// </summary>
        public const string KEY_DISABLE_AUTOMATIC = "40";
        public const string KEY_GENERAL_REVERSAL_DISABLE_AUTOMATIC = "80";

        /// <summary>
        /// The 6.5% and 16% to-divide reversal keys are private and the 7% and 19% ones are public;
        /// TranslateToKeyTaxRatePercentage recognises all four.
        /// </summary>
        private const string _KEY_GENERAL_REVERSAL_PRE_TAX_6_5_TO_DIVIDE = "36";
        private const string _KEY_GENERAL_REVERSAL_PRE_TAX_16_TO_DIVIDE = "37";
        public const string KEY_PART_LEFT_EQUAL_NOT_ASSIGNED = "0";
        public const string KEY_GENERAL_REVERSAL_PRE_TAX_7_TO_DIVIDE = "38";
        public const string KEY_GENERAL_REVERSAL_PRE_TAX_19_TO_DIVIDE = "39";

        /// <summary>
        /// Reversal 13b keys, each formed from a 9x key with 3 in front of its second digit; the
        /// IsGeneralReversal…Paragraph13bAffair predicates read them.
        /// </summary>
        public const string KEY_GENERAL_REVERSAL_PRE_AND_SALES_TAX_7_EU13b = "31";
        public const string KEY_GENERAL_REVERSAL_ONLY_SALES_TAX_7_EU13b = "32";
        public const string KEY_GENERAL_REVERSAL_PRE_AND_SALES_TAX_19_EU13b = "34";
        public const string KEY_GENERAL_REVERSAL_ONLY_SALES_TAX_19_EU13b = "35";

        /// <summary>
        /// Exact match on "36"; lets TranslateToKeyTaxRatePercentage map this reversal to
        /// PreTax6_5ToDivide.
        /// </summary>
        private static bool IsGeneralReversalPreTax6_5ToDivide(string accountingKey)
            => accountingKey == _KEY_GENERAL_REVERSAL_PRE_TAX_6_5_TO_DIVIDE;
        #endregion const string

        // Diese Methode löscht 0 am Anfang des Schlüssels: z. B. 087 -> 87
        public static string RemoveZeroEmptyInformation(string accountingKey)
            => accountingKey.TrimStart("0".ToCharArray());

        /// <summary>
        /// Returns the second character of any key whose length is not one, else the key itself:
        /// "29" gives "9", "9" gives "9" and "123" gives "2". An empty string takes the
        /// Substring(1, 1) path and throws ArgumentOutOfRangeException; null throws
        /// NullReferenceException.
        /// </summary>
        public static string GetTaxKey(string accountingKey)
            => accountingKey.Length != 1 ? accountingKey.Substring(1, 1) : accountingKey.Substring(0, 1);

        /// <summary>
        /// True for "40" and its reversal "80".
        /// </summary>
        public static bool IsAnyDisableAutomaticAffair(string accountingkey) =>
            IsDisableAutomaticAffair(accountingkey) ||
            IsGeneralReversalDisableAutomaticAffair(accountingkey);

        /// <summary>
        /// True for the plain 13b keys 91, 92, 94, 95 and their reversals 31, 32, 34, 35.
        /// </summary>
        public static bool IsAnyEu13bAffair(string accountingkey) =>
            IsEu13bAffair(accountingkey) ||
            IsGeneralReversalEu13bAffair(accountingkey);

        /// <summary>
        /// Adds the keys checked by the private IsAnyEuAffair: 58, 59, 18, 19 and their reversals
        /// 78, 79, 68, 69.
        /// </summary>
        public static bool IsAnyEuOrEu13bAffair(string accountingKey) =>
            IsAnyEu13bAffair(accountingKey) ||
            IsAnyEuAffair(accountingKey);

        /// <summary>
        /// Needs exactly two characters, so one-digit keys and "020" are false even though "20" is
        /// true. Otherwise the first character decides: 2, 3, 6 or 7 mark a reversal, as in "29",
        /// "35", "69" and "74", and "80" is added by its own check. Keys starting with 5 or 9 are
        /// plain keys and yield false. Null throws on Length.
        /// </summary>
        public static bool IsAnyGeneralReversalAffair(string accountingKey)
            => accountingKey.Length != 2
            ? false
            : accountingKey[0].ToString() == _KEY_BASE_GENERAL_REVERSAL ||
              accountingKey[0].ToString() == _KEY_BASE_GENERAL_REVERSAL_TAX_RATE_TO_DIVIDE_OR_EU_13B ||
              accountingKey[0].ToString() == _KEY_BASE_GENERAL_REVERSAL_EU ||
              accountingKey[0].ToString() == _KEY_BASE_GENERAL_REVERSAL_INDIVIDUAL_KEY ||
              IsGeneralReversalDisableAutomaticAffair(accountingKey);

        /// <summary>
        /// True for two characters starting with 5. The length rule separates "5" (SalesTax16) from
        /// "50"–"59". Null throws on Length.
        /// </summary>
        public static bool IsIndividualTaxKeyAffair(string accountingKey)
            => accountingKey.Length != 2
                ? false
                : accountingKey[0].ToString() == KEY_BASE_INDIVIDUAL_KEY;

        /// <summary>
        /// True for two characters starting with 7, which also covers the reversal only-sales-tax
        /// EU keys 78 and 79.
        /// </summary>
        public static bool IsGeneralReversalIndividualTaxKeyAffair(string accountingKey)
            => accountingKey.Length != 2
                ? false
                : accountingKey[0].ToString() == _KEY_BASE_GENERAL_REVERSAL_INDIVIDUAL_KEY;

        /// <summary>
        /// Covers 92, 95, 59 and 58 and their reversals 32, 35, 79 and 78; combined pre-and-sales
        /// keys return false.
        /// </summary>
        public static bool IsAnyOnlySalesTaxEuOrEu13bAffair(string accountingkey) =>
            IsAnyOnlySalesTax7Eu13bAffair(accountingkey) ||
            IsAnyOnlySalesTax19Eu13bAffair(accountingkey) ||
            IsAnyOnlySalesTax7EuAffair(accountingkey) ||
            IsAnyOnlySalesTax19EuAffair(accountingkey);

        /// <summary>
        /// Null, empty and whitespace-only keys count as unassigned.
        /// </summary>
        public static bool IsAssigned(string accountingKey)
            => !string.IsNullOrWhiteSpace(accountingKey);

        /// <summary>
        /// Only TaxRateKey49 is reported as unsupported.
        /// </summary>
        public static bool IsCurrentlyNotSupportedKey(KeyTaxRatePercentage keyTaxRatePercentage)
            => keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateKey49;

        /// <summary>
        /// Plain negation of IsCurrentlyNotSupportedKey.
        /// </summary>
        [Obsolete]
        public static bool IsCurrentlySupportedKey(KeyTaxRatePercentage keyTaxRatePercentage)
            => !IsCurrentlyNotSupportedKey(keyTaxRatePercentage);

        public static bool IsDisableAutomaticAffair(string accountingKey)
            => accountingKey == KEY_DISABLE_AUTOMATIC;

        /// <summary>
        /// Lists only the single pre-tax or sales-tax 13b halves. The combined PreAndSalesTax…Eu13b
        /// values return false, as does every value not listed.
        /// </summary>
        public static bool IsEu13bAffair(KeyTaxRatePercentage keyTaxRatePercentage)
            => keyTaxRatePercentage switch
            {
                KeyTaxRatePercentage.PreTax7Eu13b => true,

                KeyTaxRatePercentage.PreTax19Eu13b => true,

                KeyTaxRatePercentage.PreTax16Eu13b => true,

                KeyTaxRatePercentage.SalesTax7Eu13b => true,

                KeyTaxRatePercentage.SalesTax16Eu13b => true,

                KeyTaxRatePercentage.SalesTax19Eu13b => true,

                _ => false,
            };

        /// <summary>
        /// Sales-tax subset of IsEu13bAffair.
        /// </summary>
        public static bool IsEu13bSalesTaxAffair(KeyTaxRatePercentage keyTaxRatePercentage)
            => keyTaxRatePercentage switch
            {
                KeyTaxRatePercentage.SalesTax7Eu13b => true,

                KeyTaxRatePercentage.SalesTax16Eu13b => true,

                KeyTaxRatePercentage.SalesTax19Eu13b => true,

                _ => false,
            };

        /// <summary>
        /// Single EU halves only; the combined PreAndSalesTax…Eu values and the individual 58/59
        /// values return false here.
        /// </summary>
        public static bool IsEuAffair(KeyTaxRatePercentage keyTaxRatePercentage)
            => keyTaxRatePercentage switch
            {
                KeyTaxRatePercentage.PreTax7Eu => true,

                KeyTaxRatePercentage.PreTax19Eu => true,

                KeyTaxRatePercentage.PreTax16Eu => true,

                KeyTaxRatePercentage.SalesTax7Eu => true,

                KeyTaxRatePercentage.SalesTax16Eu => true,

                KeyTaxRatePercentage.SalesTax19Eu => true,

                _ => false,
            };

        /// <summary>
        /// Besides the three EU sales-tax values, it accepts TaxRateIndividual58 and
        /// TaxRateIndividual59. MapToIndividualKeyIfRequested produces these from SalesTax19Eu and
        /// SalesTax7Eu, so a mapped value is still classified as EU sales tax.
        /// </summary>
        public static bool IsEuSalesTaxAffair(KeyTaxRatePercentage keyTaxRatePercentage)
            => keyTaxRatePercentage switch
            {
                KeyTaxRatePercentage.SalesTax7Eu => true,

                KeyTaxRatePercentage.SalesTax19Eu => true,

                KeyTaxRatePercentage.SalesTax16Eu => true,

                KeyTaxRatePercentage.TaxRateIndividual58 => true,

                KeyTaxRatePercentage.TaxRateIndividual59 => true,

                _ => false,
            };

        /// <summary>
        /// Union of the two enum classifications; combined pre-and-sales values still return false.
        /// </summary>
        public static bool IsEuOrEu13bAffair(KeyTaxRatePercentage keyTaxRatePercentage) =>
            IsEuAffair(keyTaxRatePercentage) ||
            IsEu13bAffair(keyTaxRatePercentage);

        /// <summary>
        /// Also true for TaxRateIndividual58/59 through IsEuSalesTaxAffair.
        /// </summary>
        public static bool IsEuOrEu13bSalesTaxAffair(KeyTaxRatePercentage keyTaxRatePercentage) =>
            IsEuSalesTaxAffair(keyTaxRatePercentage) ||
            IsEu13bSalesTaxAffair(keyTaxRatePercentage);

        /// <summary>
        /// Requires an assigned key of at most four characters. The content is not checked, so
        /// "abcd" passes and "12345" fails.
        /// </summary>
        public static bool IsFormalValid(string accountingKey)
            => IsAssigned(accountingKey) && accountingKey.Length <= 4;

        /// <summary>
        /// True for exact "20" only; compare IsAnyGeneralReversalAffair.
        /// </summary>
        public static bool IsGeneralReversalAffair(string accountingKey)
            => accountingKey == KEY_GENERAL_REVERSAL;

        public static bool IsGeneralReversalDisableAutomaticAffair(string accountingKey)
            => accountingKey == KEY_GENERAL_REVERSAL_DISABLE_AUTOMATIC;

        /// <summary>
        /// These exact-match predicates each test one public 13b key; the private IsAny…Eu13bAffair
        /// helpers combine them with their plain or reversal partners.
        /// </summary>
        public static bool IsGeneralReversalOnlySalesTax19Paragraph13bAffair(string accountingKey)
            => accountingKey == KEY_GENERAL_REVERSAL_ONLY_SALES_TAX_19_EU13b;

        public static bool IsGeneralReversalPreAndSalesTax19Paragraph13bAffair(string accountingKey)
            => accountingKey == KEY_GENERAL_REVERSAL_PRE_AND_SALES_TAX_19_EU13b;

        public static bool IsGeneralReversalPreAndSalesTax7Paragraph13bAffair(string accountingKey)
            => accountingKey == KEY_GENERAL_REVERSAL_PRE_AND_SALES_TAX_7_EU13b;


        public static bool IsOnlySalesTax19Paragraph13bAffair(string accountingKey)
            => accountingKey == KEY_ONLY_SALES_TAX_19_EU13b;

        public static bool IsOnlySalesTax7Paragraph13bAffair(string accountingKey)
            => accountingKey == KEY_ONLY_SALES_TAX_7_EU13b;


        /// <summary>
        /// The four pre-tax values whose keys are 96–99; TranslateToAccountingKeyGeneralReversal
        /// uses this test to choose base 3.
        /// </summary>
        public static bool IsPreTaxToDivideAffair(KeyTaxRatePercentage keyTaxRatePercentage)
            => keyTaxRatePercentage switch
            {
                KeyTaxRatePercentage.PreTax6_5ToDivide => true,

                KeyTaxRatePercentage.PreTax16ToDivide => true,

                KeyTaxRatePercentage.PreTax7ToDivide => true,

                KeyTaxRatePercentage.PreTax19ToDivide => true,

                _ => false,
            };



        /// <summary>
        /// False only for the six combined pre-and-sales values; true for everything else,
        /// including None.
        /// </summary>
        [Obsolete]
        public static bool IsUniquePercentageAccountKey(KeyTaxRatePercentage keyTaxRatePercentage)
             => keyTaxRatePercentage != KeyTaxRatePercentage.PreAndSalesTax7Eu13b &&
                    keyTaxRatePercentage != KeyTaxRatePercentage.PreAndSalesTax16Eu13b &&
                    keyTaxRatePercentage != KeyTaxRatePercentage.PreAndSalesTax19Eu13b &&
                    keyTaxRatePercentage != KeyTaxRatePercentage.PreAndSalesTax7Eu &&
                    keyTaxRatePercentage != KeyTaxRatePercentage.PreAndSalesTax16Eu &&
                    keyTaxRatePercentage != KeyTaxRatePercentage.PreAndSalesTax19Eu;

        /// <summary>
        /// Only SalesTax7Eu and SalesTax19Eu change, to TaxRateIndividual59 and
        /// TaxRateIndividual58. Every other value is returned unchanged, so a second call gives the
        /// same result as the first.
        /// </summary>
        public static KeyTaxRatePercentage MapToIndividualKeyIfRequested(KeyTaxRatePercentage keyTaxRatePercentage)
        {
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax7Eu)
                return KeyTaxRatePercentage.TaxRateIndividual59;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax19Eu)
                return KeyTaxRatePercentage.TaxRateIndividual58;
            return keyTaxRatePercentage;
        }

        /// <summary>
        /// The first argument picks the rate; the optional combined pre-and-sales value says
        /// whether the booking carries both taxes. Domestic and to-divide values ignore the second
        /// argument, but 13b and EU values need it to match exactly. For example, (SalesTax7Eu13b,
        /// None) gives "92", while (SalesTax7Eu13b, PreAndSalesTax7Eu13b) and (PreTax7Eu13b,
        /// PreAndSalesTax7Eu13b) both give "91". Combinations that match no branch reach the
        /// individual-key check and otherwise return the empty string.
        /// </summary>
        public static string TranslateToAccountingKey(KeyTaxRatePercentage keyTaxRatePercentage, KeyTaxRatePercentage keyPreAndSalesTaxEuOrEu13b = KeyTaxRatePercentage.None)
        {
            // Inland
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax7)
                return KEY_SALES_TAX7;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax16)
                return KEY_SALES_TAX16;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax19)
                return KEY_SALES_TAX19;

            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax7)
                return KEY_PRE_TAX7;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax16)
                return KEY_PRE_TAX16;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax19)
                return KEY_PRE_TAX19;

            // To-divide pre-tax keys 96–99; the reversal method reuses their second digit after
            // base 3.
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax6_5ToDivide)
                return KEY_PRE_TAX_6_5_TO_DIVIDE;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax16ToDivide)
                return KEY_PRE_TAX_16_TO_DIVIDE;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax7ToDivide)
                return KEY_PRE_TAX_7_TO_DIVIDE;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax19ToDivide)
                return KEY_PRE_TAX_19_TO_DIVIDE;

            // EU Umsätze 13b
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax7Eu13b && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.None)
                return KEY_ONLY_SALES_TAX_7_EU13b;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax7Eu13b && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.PreAndSalesTax7Eu13b)
                return KEY_PRE_AND_SALES_TAX_7_EU13b;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax7Eu13b && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.PreAndSalesTax7Eu13b)
                return KEY_PRE_AND_SALES_TAX_7_EU13b;

            else if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax19Eu13b && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.None)
                return KEY_ONLY_SALES_TAX_19_EU13b;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax19Eu13b && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.PreAndSalesTax19Eu13b)
                return KEY_PRE_AND_SALES_TAX_19_EU13b;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax19Eu13b && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.PreAndSalesTax19Eu13b)
                return KEY_PRE_AND_SALES_TAX_19_EU13b;

            // EU Umsätze
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax7Eu && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.None)
                return KEY_ONLY_SALES_TAX_7_EU;
            // Only-sales-tax EU keys require None as the second argument: SalesTax19Eu yields "58"
            // and SalesTax7Eu yields "59".
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax19Eu && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.None)
                return KEY_ONLY_SALES_TAX_19_EU;

            // With the combined 7% value, either half yields "18"; the 19% pair below yields "19".
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax7Eu && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.PreAndSalesTax7Eu)
                return KEY_PRE_AND_SALES_TAX_7_EU;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax7Eu && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.PreAndSalesTax7Eu)
                return KEY_PRE_AND_SALES_TAX_7_EU;

            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax19Eu && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.PreAndSalesTax19Eu)
                return KEY_PRE_AND_SALES_TAX_19_EU;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax19Eu && keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.PreAndSalesTax19Eu)
                return KEY_PRE_AND_SALES_TAX_19_EU;

            // Individual values get the base digit 5 in front of the second part supplied by the
            // extension method.
            if (keyTaxRatePercentage.IsIndividualTaxKey())
                return KEY_BASE_INDIVIDUAL_KEY + keyTaxRatePercentage.GetSecondPartIndividualTaxKey();

            // An empty result means no key was found; the reversal method tests for it before
            // taking Substring(1, 1).
            return string.Empty;
        }

        /// <summary>
        /// Keeps the second digit of the plain key and puts a base digit in front of it. Domestic
        /// keys are the exception: the whole one-digit key follows base 2. Traces:
        /// (SalesTax19Eu13b, None) → "95" → "35"; (PreTax7Eu, PreAndSalesTax7Eu) → "18" → "68";
        /// (SalesTax7Eu, None) → "59" → "79"; PreTax19ToDivide → "99" → "39"; PreTax7 → "8" → "28".
        /// </summary>
        public static string TranslateToAccountingKeyGeneralReversal(KeyTaxRatePercentage keyTaxRatePercentage, KeyTaxRatePercentage keyPreAndSalesTaxEuOrEu13b = KeyTaxRatePercentage.None)
        {
            // None has no reversal, so it returns the empty string before any lookup.
            if (keyTaxRatePercentage == KeyTaxRatePercentage.None)
                return string.Empty;

            // 13b halves go first. The plain key is built once to check for empty, because
            // Substring(1, 1) on an empty key would throw, and once more to take its second digit.
            if (IsEu13bAffair(keyTaxRatePercentage))
            {
                if (string.IsNullOrEmpty(TranslateToAccountingKey(keyTaxRatePercentage, keyPreAndSalesTaxEuOrEu13b)))
                    return string.Empty;
                return _KEY_BASE_GENERAL_REVERSAL_TAX_RATE_TO_DIVIDE_OR_EU_13B + TranslateToAccountingKey(keyTaxRatePercentage, keyPreAndSalesTaxEuOrEu13b).Substring(1, 1);
            }

            if (IsEuAffair(keyTaxRatePercentage))
            {
                // A combined EU value selects base 6 over the pair key 18 or 19, giving 68 or 69.
                if (keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.PreAndSalesTax7Eu || keyPreAndSalesTaxEuOrEu13b == KeyTaxRatePercentage.PreAndSalesTax19Eu)
                    return _KEY_BASE_GENERAL_REVERSAL_EU + TranslateToAccountingKey(keyTaxRatePercentage, keyPreAndSalesTaxEuOrEu13b).Substring(1, 1);

                // Without a combined value, the EU half is translated with None, so the
                // only-sales-tax keys 58 and 59 become 78 and 79 under base 7.
                return _KEY_BASE_GENERAL_REVERSAL_INDIVIDUAL_KEY + TranslateToAccountingKey(keyTaxRatePercentage, KeyTaxRatePercentage.None).Substring(1, 1);
            }

            // To-divide keys 96–99 become 36–39, with the same empty check as the 13b branch.
            if (IsPreTaxToDivideAffair(keyTaxRatePercentage))
            {
                if (string.IsNullOrEmpty(TranslateToAccountingKey(keyTaxRatePercentage, KeyTaxRatePercentage.None)))
                    return string.Empty;
                return _KEY_BASE_GENERAL_REVERSAL_TAX_RATE_TO_DIVIDE_OR_EU_13B + TranslateToAccountingKey(keyTaxRatePercentage, KeyTaxRatePercentage.None).Substring(1, 1);
            }

            // Individual values keep the same second part behind base 7 that they get behind base
            // 5 in the plain key.
            if (keyTaxRatePercentage.IsIndividualTaxKey())
                return _KEY_BASE_GENERAL_REVERSAL_INDIVIDUAL_KEY + keyTaxRatePercentage.GetSecondPartIndividualTaxKey();

            // The remaining values are domestic one-digit keys: SalesTax7 "2" becomes "22" and
            // SalesTax19 "3" becomes "23".
            return _KEY_BASE_GENERAL_REVERSAL + TranslateToAccountingKey(keyTaxRatePercentage, KeyTaxRatePercentage.None);
        }

        /// <summary>
        /// Swaps a single EU or 13b half for its partner at the same rate, e.g. SalesTax19Eu13b ↔
        /// PreTax19Eu13b. The 16% EU pair is included; all other values give None.
        /// </summary>
        public static KeyTaxRatePercentage TranslateToCorrespondingKeyTaxRatePercentagePreAndSalesTax(KeyTaxRatePercentage keyTaxRatePercentage)
        {
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax7Eu13b)
                return KeyTaxRatePercentage.PreTax7Eu13b;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax7Eu13b)
                return KeyTaxRatePercentage.SalesTax7Eu13b;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax19Eu13b)
                return KeyTaxRatePercentage.PreTax19Eu13b;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax19Eu13b)
                return KeyTaxRatePercentage.SalesTax19Eu13b;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax7Eu)
                return KeyTaxRatePercentage.PreTax7Eu;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax7Eu)
                return KeyTaxRatePercentage.SalesTax7Eu;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax19Eu)
                return KeyTaxRatePercentage.PreTax19Eu;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax19Eu)
                return KeyTaxRatePercentage.SalesTax19Eu;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax16Eu)
                return KeyTaxRatePercentage.PreTax16Eu;
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreTax16Eu)
                return KeyTaxRatePercentage.SalesTax16Eu;
            return KeyTaxRatePercentage.None;
        }

        /// <summary>
        /// Returns the pre-tax half of a combined value. PreAndSalesTax16Eu13b and every
        /// non-combined value give None.
        /// </summary>
        public static KeyTaxRatePercentage TranslateToFirstKeyTaxRatePercentagePreAndSalesTax(KeyTaxRatePercentage keyTaxRatePercentage)
        {
            if (keyTaxRatePercentage == KeyTaxRatePercentage.PreAndSalesTax19Eu13b)
                return KeyTaxRatePercentage.PreTax19Eu13b;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.PreAndSalesTax7Eu13b)
                return KeyTaxRatePercentage.PreTax7Eu13b;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.PreAndSalesTax19Eu)
                return KeyTaxRatePercentage.PreTax19Eu;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.PreAndSalesTax7Eu)
                return KeyTaxRatePercentage.PreTax7Eu;
            else if (keyTaxRatePercentage == KeyTaxRatePercentage.PreAndSalesTax16Eu)
                return KeyTaxRatePercentage.PreTax16Eu;
            return KeyTaxRatePercentage.None;
        }

        /// <summary>
        /// Maps a plain key and its reversal to the same value, checking groups in a fixed order.
        /// The order matters because the ranges overlap: "58", "59", "78" and "79" also have the
        /// individual-key shape, and the EU checks above the individual branch claim them first.
        /// Keys are compared as whole strings, so "09" or " 9" give None. An empty key gives None;
        /// null throws at the first Length access.
        /// </summary>
        public static KeyTaxRatePercentage TranslateToKeyTaxRatePercentage(string accountingKey)
        {
            // Inland
            if (accountingKey == _KEY_SALES_TAX_FREE_WITH_PRE_TAX || accountingKey == _KEY_GENERAL_REVERSAL_SALES_TAX_FREE_WITH_PRE_TAX)
                return KeyTaxRatePercentage.SalesTaxFreeWithPreTax;

            // Each domestic check also accepts the base-2 reversal: "22" → SalesTax7, "25" →
            // SalesTax16, "23" → SalesTax19; "21" is already taken above.
            if (accountingKey == KEY_SALES_TAX7 || IsGeneralReversalSalesTax7(accountingKey))
                return KeyTaxRatePercentage.SalesTax7;
            if (accountingKey == KEY_SALES_TAX16 || IsGeneralReversalSalesTax16(accountingKey))
                return KeyTaxRatePercentage.SalesTax16;
            if (accountingKey == KEY_SALES_TAX19 || IsGeneralReversalSalesTax19(accountingKey))
                return KeyTaxRatePercentage.SalesTax19;

            // Pre-tax reversals follow the same rule: "28", "27" and "29".
            if (accountingKey == KEY_PRE_TAX7 || IsGeneralReversalPreTax7(accountingKey))
                return KeyTaxRatePercentage.PreTax7;
            if (accountingKey == KEY_PRE_TAX16 || IsGeneralReversalPreTax16(accountingKey))
                return KeyTaxRatePercentage.PreTax16;
            if (accountingKey == KEY_PRE_TAX19 || IsGeneralReversalPreTax19(accountingKey))
                return KeyTaxRatePercentage.PreTax19;

            // To-divide keys 96–99 and their reversals 36–39, each by exact match.
            if (accountingKey == KEY_PRE_TAX_6_5_TO_DIVIDE || IsGeneralReversalPreTax6_5ToDivide(accountingKey))
                return KeyTaxRatePercentage.PreTax6_5ToDivide;
            if (accountingKey == KEY_PRE_TAX_16_TO_DIVIDE || IsGeneralReversalPreTax16ToDivide(accountingKey))
                return KeyTaxRatePercentage.PreTax16ToDivide;
            if (accountingKey == KEY_PRE_TAX_7_TO_DIVIDE || IsGeneralReversalPreTax7ToDivide(accountingKey))
                return KeyTaxRatePercentage.PreTax7ToDivide;
            if (accountingKey == KEY_PRE_TAX_19_TO_DIVIDE || IsGeneralReversalPreTax19ToDivide(accountingKey))
                return KeyTaxRatePercentage.PreTax19ToDivide;

            // EU Umsätze
            if (IsAnyOnlySalesTax7EuAffair(accountingKey))
                return KeyTaxRatePercentage.SalesTax7Eu;
            if (IsAnyOnlySalesTax19EuAffair(accountingKey))
                return KeyTaxRatePercentage.SalesTax19Eu;

            // Combined EU keys 18/68 and 19/69 return the combined value rather than a half.
            if (IsAnyPreAndSalesTax7EuAffair(accountingKey))
                return KeyTaxRatePercentage.PreAndSalesTax7Eu;
            if (IsAnyPreAndSalesTax19EuAffair(accountingKey))
                return KeyTaxRatePercentage.PreAndSalesTax19Eu;

            // EU Umsätze 13b
            if (IsAnyPreAndSalesTax7Eu13bAffair(accountingKey))
                return KeyTaxRatePercentage.PreAndSalesTax7Eu13b;
            // In the 13b group, 91/31 and 94/34 return combined values, while 92/32 and 95/35
            // return the sales-tax half.
            if (IsAnyOnlySalesTax7Eu13bAffair(accountingKey))
                return KeyTaxRatePercentage.SalesTax7Eu13b;
            if (IsAnyPreAndSalesTax19Eu13bAffair(accountingKey))
                return KeyTaxRatePercentage.PreAndSalesTax19Eu13b;
            if (IsAnyOnlySalesTax19Eu13bAffair(accountingKey))
                return KeyTaxRatePercentage.SalesTax19Eu13b;

            // Reached only by two-character keys starting with 5 or 7 that no earlier check took.
            // The second character picks TaxRateIndividual50 to 59, so "53" and "73" both give
            // TaxRateIndividual53; a non-digit second character falls through.
            if (IsIndividualOrGeneralReversalIndividuelTaxKeyAffair(accountingKey))
            {
                if (accountingKey[1].ToString() == "0")
                    return KeyTaxRatePercentage.TaxRateIndividual50;
                else if (accountingKey[1].ToString() == "1")
                    return KeyTaxRatePercentage.TaxRateIndividual51;
                else if (accountingKey[1].ToString() == "2")
                    return KeyTaxRatePercentage.TaxRateIndividual52;
                else if (accountingKey[1].ToString() == "3")
                    return KeyTaxRatePercentage.TaxRateIndividual53;
                else if (accountingKey[1].ToString() == "4")
                    return KeyTaxRatePercentage.TaxRateIndividual54;
                else if (accountingKey[1].ToString() == "5")
                    return KeyTaxRatePercentage.TaxRateIndividual55;
                else if (accountingKey[1].ToString() == "6")
                    return KeyTaxRatePercentage.TaxRateIndividual56;
                else if (accountingKey[1].ToString() == "7")
                    return KeyTaxRatePercentage.TaxRateIndividual57;
                else if (accountingKey[1].ToString() == "8")
                    return KeyTaxRatePercentage.TaxRateIndividual58;
                else if (accountingKey[1].ToString() == "9")
                    return KeyTaxRatePercentage.TaxRateIndividual59;
            }

            // The reversals of 10 and 11 are 60 and 61; each plain/reversal pair maps to one
            // value.
            if (accountingKey == _KEY_SALES_TAX_IN_EU_DESTINATION || accountingKey == _KEY_GENERAL_REVERSAL_SALES_TAX_IN_EU_DESTINATION)
                return KeyTaxRatePercentage.SalesTaxInEuDestination;

            if (accountingKey == _KEY_SALES_TAX_FREE_WITH_PRETAX_EU || accountingKey == _KEY_GENERAL_REVERSAL_SALES_TAX_FREE_WITH_PRETAX_EU)
                return KeyTaxRatePercentage.SalesTaxFreeWithPreTaxEu;

            // Delivery keys 12/62, 15/65 and 13/63.
            if (IsAnySalesTax7EuDeliveryAffair(accountingKey))
                return KeyTaxRatePercentage.SalesTax7EuDelivery;
            if (IsAnySalesTax16EuDeliveryAffair(accountingKey))
                return KeyTaxRatePercentage.SalesTax16EuDelivery;
            if (IsAnySalesTax19EuDeliveryAffair(accountingKey))
                return KeyTaxRatePercentage.SalesTax19EuDelivery;

            // Any key not matched, including "20", "40", "80" and four-character keys, gives None.
            return KeyTaxRatePercentage.None;
        }

        /// <summary>
        /// True for two characters starting with 5 or 7.
        /// </summary>
        private static bool IsIndividualOrGeneralReversalIndividuelTaxKeyAffair(string accountingKing) =>
            IsIndividualTaxKeyAffair(accountingKing) ||
            IsGeneralReversalIndividualTaxKeyAffair(accountingKing);

        /// <summary>
        /// Either half gives the combined value, e.g. PreTax19Eu → PreAndSalesTax19Eu, which
        /// TranslateToAccountingKey(PreTax19Eu, PreAndSalesTax19Eu) turns into "19". The 16% EU
        /// halves and the domestic values give None.
        /// </summary>
        public static KeyTaxRatePercentage TranslateToKeyTaxRatePercentagePreAndSalesTax(KeyTaxRatePercentage keyTaxRatePercentage)
        {
            // + 7% EU 13b
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax7Eu13b || keyTaxRatePercentage == KeyTaxRatePercentage.PreTax7Eu13b)
                return KeyTaxRatePercentage.PreAndSalesTax7Eu13b;
            // + 16%EU 13b
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax16Eu13b || keyTaxRatePercentage == KeyTaxRatePercentage.PreTax16Eu13b)
                return KeyTaxRatePercentage.PreAndSalesTax16Eu13b;
            // + 19%EU13b
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax19Eu13b || keyTaxRatePercentage == KeyTaxRatePercentage.PreTax19Eu13b)
                return KeyTaxRatePercentage.PreAndSalesTax19Eu13b;
            // + 7% EU
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax7Eu || keyTaxRatePercentage == KeyTaxRatePercentage.PreTax7Eu)
                return KeyTaxRatePercentage.PreAndSalesTax7Eu;
            // + 19%EU
            if (keyTaxRatePercentage == KeyTaxRatePercentage.SalesTax19Eu || keyTaxRatePercentage == KeyTaxRatePercentage.PreTax19Eu)
                return KeyTaxRatePercentage.PreAndSalesTax19Eu;

            return KeyTaxRatePercentage.None;
        }

        /// <summary>
        /// Keys 59, 58, 18 and 19 and their reversals 79, 78, 68 and 69.
        /// </summary>
        private static bool IsAnyEuAffair(string accountingkey) =>
            IsAnyOnlySalesTax7EuAffair(accountingkey) ||
            IsAnyOnlySalesTax19EuAffair(accountingkey) ||
            IsAnyPreAndSalesTax7EuAffair(accountingkey) ||
            IsAnyPreAndSalesTax19EuAffair(accountingkey);

        /// <summary>
        /// Each IsAny… helper pairs one plain key with its reversal, so a caller gets the same
        /// answer for both forms.
        /// </summary>
        private static bool IsAnyOnlySalesTax19Eu13bAffair(string accountingKey) =>
            accountingKey == KEY_ONLY_SALES_TAX_19_EU13b ||
            IsGeneralReversalOnlySalesTax19Paragraph13bAffair(accountingKey);

        private static bool IsAnyOnlySalesTax19EuAffair(string accountingKey) =>
            accountingKey == KEY_ONLY_SALES_TAX_19_EU ||
            accountingKey == _KEY_GENERAL_REVERSAL_ONLY_SALES_TAX_19_EU;

        private static bool IsAnyOnlySalesTax7Eu13bAffair(string accountingKey) =>
            accountingKey == KEY_ONLY_SALES_TAX_7_EU13b ||
            IsGeneralReversalOnlySalesTax7Paragraph13bAffair(accountingKey);

        private static bool IsAnyOnlySalesTax7EuAffair(string accountingKey) =>
            accountingKey == KEY_ONLY_SALES_TAX_7_EU ||
            accountingKey == _KEY_GENERAL_REVERSAL_ONLY_SALES_TAX_7_EU;

        /// <summary>
        /// Delivery pairs 12/62, 15/65 and 13/63, used only by TranslateToKeyTaxRatePercentage.
        /// </summary>
        private static bool IsAnySalesTax7EuDeliveryAffair(string accountingKey) =>
            accountingKey == KEY_SALES_TAX_7_EU_DELIVERY ||
            accountingKey == _KEY_GENERAL_REVERSAL_SALES_TAX_7_EU_DELIVERY;

        private static bool IsAnySalesTax16EuDeliveryAffair(string accountingKey) =>
            accountingKey == KEY_SALES_TAX_16_EU_DELIVERY ||
            accountingKey == _KEY_GENERAL_REVERSAL_SALES_TAX_16_EU_DELIVERY;

        private static bool IsAnySalesTax19EuDeliveryAffair(string accountingKey) =>
            accountingKey == KEY_SALES_TAX_19_EU_DELIVERY ||
            accountingKey == _KEY_GENERAL_REVERSAL_SALES_TAX_19_EU_DELIVERY;

        private static bool IsAnyPreAndSalesTax19Eu13bAffair(string accountingKey) =>
            IsPreAndSalesTax19Paragraph13bAffair(accountingKey) ||
            IsGeneralReversalPreAndSalesTax19Paragraph13bAffair(accountingKey);

        private static bool IsAnyPreAndSalesTax19EuAffair(string accountingKey) =>
            accountingKey == KEY_PRE_AND_SALES_TAX_19_EU ||
            accountingKey == _KEY_GENERAL_REVERSAL_PRE_AND_SALES_TAX_19_EU;

        private static bool IsAnyPreAndSalesTax7Eu13bAffair(string accountingKey) =>
            IsPreAndSalesTax7Paragraph13bAffair(accountingKey) ||
            IsGeneralReversalPreAndSalesTax7Paragraph13bAffair(accountingKey);

        private static bool IsAnyPreAndSalesTax7EuAffair(string accountingKey) =>
            accountingKey == KEY_PRE_AND_SALES_TAX_7_EU ||
            accountingKey == _KEY_GENERAL_REVERSAL_PRE_AND_SALES_TAX_7_EU;

        /// <summary>
        /// Plain 13b keys 92, 91, 95 and 94; IsGeneralReversalEu13bAffair tests the reversals.
        /// </summary>
        private static bool IsEu13bAffair(string accountingkey) =>
            IsOnlySalesTax7Paragraph13bAffair(accountingkey) ||
            IsPreAndSalesTax7Paragraph13bAffair(accountingkey) ||
            IsOnlySalesTax19Paragraph13bAffair(accountingkey) ||
            IsPreAndSalesTax19Paragraph13bAffair(accountingkey);

        private static bool IsGeneralReversalEu13bAffair(string accountingKey) =>
            IsGeneralReversalOnlySalesTax7Paragraph13bAffair(accountingKey) ||
            IsGeneralReversalOnlySalesTax19Paragraph13bAffair(accountingKey) ||
            IsGeneralReversalPreAndSalesTax7Paragraph13bAffair(accountingKey) ||
            IsGeneralReversalPreAndSalesTax19Paragraph13bAffair(accountingKey);

        private static bool IsGeneralReversalOnlySalesTax7Paragraph13bAffair(string accountingKey)
                 => accountingKey == KEY_GENERAL_REVERSAL_ONLY_SALES_TAX_7_EU13b;

        /// <summary>
        /// The reversal pre-tax and sales-tax predicates all call IsGeneralReversalSimpleTaxKey
        /// first and then compare the second character with the one-digit key, e.g. "27" matches
        /// KEY_PRE_TAX16.
        /// </summary>
        private static bool IsGeneralReversalPreTax16(string accountingKey)
               => IsGeneralReversalSimpleTaxKey(accountingKey) && accountingKey.Substring(1, 1) == KEY_PRE_TAX16;

        /// <summary>
        /// Exact match on "37".
        /// </summary>
        private static bool IsGeneralReversalPreTax16ToDivide(string accountingKey)
                        => accountingKey == _KEY_GENERAL_REVERSAL_PRE_TAX_16_TO_DIVIDE;

        private static bool IsGeneralReversalPreTax19(string accountingKey)
                => IsGeneralReversalSimpleTaxKey(accountingKey) && accountingKey.Substring(1, 1) == KEY_PRE_TAX19;

        private static bool IsGeneralReversalPreTax19ToDivide(string accountingKey)
                        => accountingKey == KEY_GENERAL_REVERSAL_PRE_TAX_19_TO_DIVIDE;

        private static bool IsGeneralReversalPreTax7(string accountingKey)
                => IsGeneralReversalSimpleTaxKey(accountingKey) && accountingKey.Substring(1, 1) == KEY_PRE_TAX7;

        private static bool IsGeneralReversalPreTax7ToDivide(string accountingKey)
                        => accountingKey == KEY_GENERAL_REVERSAL_PRE_TAX_7_TO_DIVIDE;

        private static bool IsGeneralReversalSalesTax16(string accountingKey)
                => IsGeneralReversalSimpleTaxKey(accountingKey) && accountingKey.Substring(1, 1) == KEY_SALES_TAX16;

        private static bool IsGeneralReversalSalesTax19(string accountingKey)
                => IsGeneralReversalSimpleTaxKey(accountingKey) && accountingKey.Substring(1, 1) == KEY_SALES_TAX19;

        private static bool IsGeneralReversalSalesTax7(string accountingKey)
                => IsGeneralReversalSimpleTaxKey(accountingKey) && accountingKey.Substring(1, 1) == KEY_SALES_TAX7;

        /// <summary>
        /// True for two characters with first character 2. Because &amp;&amp; short-circuits, the
        /// callers' Substring(1, 1) never runs on shorter keys; null still throws on Length.
        /// </summary>
        private static bool IsGeneralReversalSimpleTaxKey(string accountingKey)
                => accountingKey.Length == 2 && accountingKey.Substring(0, 1) == _KEY_BASE_GENERAL_REVERSAL;

        private static bool IsPreAndSalesTax19Paragraph13bAffair(string accountingKey) =>
            accountingKey == KEY_PRE_AND_SALES_TAX_19_EU13b;

        private static bool IsPreAndSalesTax7Paragraph13bAffair(string accountingKey) =>
            accountingKey == KEY_PRE_AND_SALES_TAX_7_EU13b;
    }
}
