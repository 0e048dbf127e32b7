using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// One value change holding its unrounded input, a raw rounded value derived from it, and a
    /// final value set afterwards by cumulative rounding.
    /// </summary>
    public class ChangeInValueAmount
    {
        /// <summary>
        /// This is a constructor for a change in value amount.
        /// </summary>
        /// <param name="valueUnRounded">It is a (signed) decimal representing value that is not rounded. </param>
        /// <param name="decimalPlaces">It is a (signed) sbyte represnting the rounding precision. Currently it ranges between -3 and 3.</param>
        public ChangeInValueAmount(decimal valueUnRounded, sbyte decimalPlaces) {
            ValueUnRounded = valueUnRounded;
            DecimalPlaces = decimalPlaces;
        }

        public sbyte DecimalPlaces { get; private set; }

        /// <summary>
        /// Positive when the raw rounding went down, e.g. 1.006 at 2 places rounds to 1.01 and
        /// gives -0.004.
        /// </summary>
        public decimal RawRoundedDifference => decimal.Subtract(ValueUnRounded, ValueRawRounded);

        public decimal ValueRawRounded {
            get {
                // decimal.Round does not accept negative decimals. To round to tens or hundreds,
                // the value is scaled down, rounded and scaled back, e.g. 1050 / 10 = 105, which
                // stays 105 and gives 1050.
                if (DecimalPlaces < 0) {
                    decimal divisionScalar = Convert.ToDecimal(Math.Pow(10, Math.Abs(DecimalPlaces)));
                    // decimal.Round without a mode rounds half to even, so 1.005 becomes 1.00.
                    return decimal.Round(this.ValueUnRounded / divisionScalar) * divisionScalar;
                }
                return decimal.Round(this.ValueUnRounded, this.DecimalPlaces);
            }
        }

        public decimal ValueFinal { get; set; }

        public decimal ValueUnRounded { get; private set; }

        /// <summary>
        /// ValueRawRounded is derived, so it follows the negated unrounded value without being
        /// stored.
        /// </summary>
        public void NegateValues() {
            this.ValueUnRounded = decimal.Negate(this.ValueUnRounded);
            this.ValueFinal = decimal.Negate(this.ValueFinal);
        }
    }
}
