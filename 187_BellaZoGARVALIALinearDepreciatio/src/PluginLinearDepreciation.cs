/*
 * Builds a straight-line depreciation schedule. The base value's magnitude is split evenly over
 * the periods, and each period's unrounded share is capped so the remaining value stays at or
 * above the break-up value. The loop stops at the break-off period or once that floor is reached.
 * The shares are then rounded cumulatively, and any difference is added to the last entry.
 */
using Accountancy.GARVALIA.Base.Utils;
using BellaZo.GARVALIA.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.GARVALIA.LinearDepreciation
{
    public class PluginLinearDepreciation : PluginWorkingFunction
    {
        public PluginLinearDepreciation(string name, Guid guid, bool isPeriodicalWorking, string description) : base(name, guid, isPeriodicalWorking, description) { }
        public PluginLinearDepreciation() : base(Properties.Resources.Caption, new Guid("d75016eb-7cef-4000-a6ac-aad558c9ef2c"), true, Properties.Resources.Description) { }

        public override List<ChangeInValueAmount> Execute(decimal baseValue, int periods, int periodsToBreakOff, decimal breakUpValue)
        {
            // A zero period count or zero base gives an empty schedule, which also prevents the
            // division by zero below.
            if (periods == 0 || baseValue == 0)
            {
                return new List<ChangeInValueAmount>();
            }
            if (periods < periodsToBreakOff)
            {
                periodsToBreakOff = periods;
            }

            if (baseValue.CompareTo(0) < 0)
            {
                baseValue = decimal.Negate(baseValue);
            }

            ChangeInValueAmount changeInValuePerPeriod = new ChangeInValueAmount(baseValue / periods, ExponentToRound);
            List<ChangeInValueAmount> roundedAmountValueList = new List<ChangeInValueAmount>();
            decimal remainingValueUnrounded = baseValue;
            decimal minimalDifference;
            for (int period = 1; period <= periods; period++)
            {
                decimal calculatedValue = changeInValuePerPeriod.ValueUnRounded;
                // Example: base 1000, 3 periods, break-up 100. Each share is 333.33…, so in period
                // 3 only 233.33… is taken, leaving exactly 100.
                if ((remainingValueUnrounded - breakUpValue) < changeInValuePerPeriod.ValueUnRounded)
                {
                    calculatedValue = remainingValueUnrounded - breakUpValue;
                }
                decimal updatedRemainingValue = decimal.Subtract(remainingValueUnrounded, calculatedValue);

                // If subtracting would push the remaining value below zero, the whole remaining
                // value is recorded instead.
                roundedAmountValueList.Add(updatedRemainingValue < 0 ? new ChangeInValueAmount(remainingValueUnrounded, ExponentToRound) : new ChangeInValueAmount(calculatedValue, ExponentToRound));
                remainingValueUnrounded = updatedRemainingValue;
                if (period == periodsToBreakOff || remainingValueUnrounded <= 0 || remainingValueUnrounded <= breakUpValue)
                {
                    break;
                }
            }

            minimalDifference = UtilRounding.RoundCumulativeWithMinimalDifference(roundedAmountValueList, ExponentToRound);
            if (decimal.Compare(minimalDifference, 0) != 0)
            {
                var lastChangeInValue = roundedAmountValueList.LastOrDefault();
                // The difference is applied only when the full term is computed, and it is rounded
                // to two decimals regardless of ExponentToRound.
                if (periodsToBreakOff == periods && lastChangeInValue != null)
                {
                    lastChangeInValue.ValueFinal = decimal.Add(lastChangeInValue.ValueFinal, Math.Round(minimalDifference, 2));
                }
            }
            return roundedAmountValueList;
        }
    }
}
