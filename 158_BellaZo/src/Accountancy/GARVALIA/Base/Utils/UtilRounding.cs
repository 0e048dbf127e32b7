using BellaZo.GARVALIA.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Accountancy.GARVALIA.Base.Utils
{
    /// <summary>
    /// Shared rounding helpers for series of value changes. Every method is static and keeps no
    /// state between calls.
    /// </summary>
    public static class UtilRounding
    {
        /// <summary>
        /// Gives the smallest step for an exponent, e.g. 2 gives 0.01, 0 gives 1 and -1 gives 10.
        /// The value goes through double before it becomes decimal.
        /// </summary>
        public static decimal CalculateRoundingThreshold(sbyte exponentToRound) {
            return Convert.ToDecimal(1/Math.Pow(10, exponentToRound));
        }

        /// <summary>
        /// It is to round currency amount but have the calculated cumultative rounding differences (ie. change in alues) as close to zero as possible.
        /// <para>This requires an exponent, which is implemented for precision: ie. 2 for USD and EURO, 0 for ZAR, -1 to round to the nearest 10 (eg. 1050 to 1100).</para>
        /// <para>The output of this method is the difference between the total unrounded and the total final changes.</para>
        /// </summary>
        /// <param name="changeInValueAmount">It is an (ordered) list of the value changes.</param>
        /// <param name="exponentToRound">The exponent to round to. Between -3 and 3 exponents should be sufficient.</param>
        /// <returns>The return value is the total unrounded value amounts minus the total final value amounts.</returns>
        public static decimal RoundCumulativeWithMinimalDifference(List<ChangeInValueAmount> changeInValueAmount, sbyte exponentToRound) {
            // One threshold is one unit at the rounding precision. A value is moved by at most
            // this much away from its raw rounded value.
            decimal roundingThreshold = CalculateRoundingThreshold(exponentToRound);
            // Carries the rounding difference not yet applied from one item to the next, so the
            // order of the list changes the result.
            decimal outstandingRoundingAdjustments = 0;
            decimal negativeRoundingThreshold = decimal.Negate(roundingThreshold);

            // For each value change, carry the rounding difference forward and adjust by one threshold once it is reached.
            foreach (ChangeInValueAmount valueChange in changeInValueAmount) {
                // Example at exponent 2: a carry of 0.004 plus a difference of 0.003 gives 0.007.
                // That stays below 0.01, so nothing is adjusted and 0.007 is carried on.
                decimal totalRoundingDifference = decimal.Add(outstandingRoundingAdjustments, valueChange.RawRoundedDifference);
                int signOfTotalRoundingDifference = decimal.Compare(totalRoundingDifference, 0);
                if (signOfTotalRoundingDifference > 0) {
                    // When the carry reaches a whole unit, this item takes one extra unit and the
                    // carry drops by that unit. The carry therefore stays inside one threshold on
                    // either side of zero.
                    if (decimal.Compare(totalRoundingDifference, roundingThreshold) >= 0) {
                        valueChange.ValueFinal = decimal.Add(valueChange.ValueRawRounded, roundingThreshold);
                        outstandingRoundingAdjustments = decimal.Subtract(totalRoundingDifference, roundingThreshold);
                    }
                    else {
                        valueChange.ValueFinal = valueChange.ValueRawRounded;
                        outstandingRoundingAdjustments = totalRoundingDifference;
                    }
                }
                else if (signOfTotalRoundingDifference < 0) {
                    // This is the mirror of the positive case. One unit is taken off this item and
                    // the negative carry moves back toward zero.
                    if (decimal.Compare(totalRoundingDifference, negativeRoundingThreshold) <= 0) {
                        valueChange.ValueFinal = decimal.Subtract(valueChange.ValueRawRounded, roundingThreshold);
                        outstandingRoundingAdjustments = decimal.Add(totalRoundingDifference, roundingThreshold);
                    }
                    else { // TotalRoundingDifference > negative threshold
                        valueChange.ValueFinal = valueChange.ValueRawRounded;
                        outstandingRoundingAdjustments = totalRoundingDifference;
                    }
                }
                else if (signOfTotalRoundingDifference == 0) {
                    valueChange.ValueFinal = valueChange.ValueRawRounded;
                    outstandingRoundingAdjustments = totalRoundingDifference;
                }
            }

            // The totals are summed after the loop so that every ValueFinal has been set first. An
            // empty list gives 0 for both totals and a result of 0.
            decimal totalUnRounded = changeInValueAmount.Aggregate(0M, (current, item) => decimal.Add(current, item.ValueUnRounded));
            decimal totalFinal = changeInValueAmount.Aggregate(0M, (current, item) => decimal.Add(current, item.ValueFinal));

            return decimal.Subtract(totalUnRounded, totalFinal);
        }
    }
}
