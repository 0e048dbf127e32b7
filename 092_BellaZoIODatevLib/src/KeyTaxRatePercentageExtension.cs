/*
 * Two helpers for the individual tax-rate keys TaxRateIndividual50 to TaxRateIndividual59.
 * IsIndividualTaxKey tells whether a value is one of those ten. GetSecondPartIndividualTaxKey
 * returns the last digit of the member's number as a string, e.g. TaxRateIndividual53 gives "3".
 * The two agree: exactly the values IsIndividualTaxKey accepts are mapped, and every other value
 * throws, so callers test first.
 */
using System;

namespace BellaZo.IO.Datev.Lib
{
    public static class KeyTaxRatePercentageExtension
    {
        public static string GetSecondPartIndividualTaxKey(this KeyTaxRatePercentage keyTaxRatePercentage)
        {
            switch (keyTaxRatePercentage)
            {
                case KeyTaxRatePercentage.TaxRateIndividual50: return "0";
                case KeyTaxRatePercentage.TaxRateIndividual51: return "1";
                case KeyTaxRatePercentage.TaxRateIndividual52: return "2";
                case KeyTaxRatePercentage.TaxRateIndividual53: return "3";
                case KeyTaxRatePercentage.TaxRateIndividual54: return "4";
                case KeyTaxRatePercentage.TaxRateIndividual55: return "5";
                case KeyTaxRatePercentage.TaxRateIndividual56: return "6";
                case KeyTaxRatePercentage.TaxRateIndividual57: return "7";
                case KeyTaxRatePercentage.TaxRateIndividual58: return "8";
                case KeyTaxRatePercentage.TaxRateIndividual59: return "9";

                // Any value outside the ten individual keys ends here and throws an
                // InvalidOperationException carrying the method name.
                default:
                    throw new InvalidOperationException("GetSecondPartIndividualTaxKey");
            }
        }

        /// <summary>
        /// The same ten values as the switch above, so a true result guarantees
        /// GetSecondPartIndividualTaxKey will not throw.
        /// </summary>
        public static bool IsIndividualTaxKey(this KeyTaxRatePercentage keyTaxRatePercentage)
            => keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateIndividual50
            || keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateIndividual51
            || keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateIndividual52
            || keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateIndividual53
            || keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateIndividual54
            || keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateIndividual55
            || keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateIndividual56
            || keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateIndividual57
            || keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateIndividual58
            || keyTaxRatePercentage == KeyTaxRatePercentage.TaxRateIndividual59;
    }
}
