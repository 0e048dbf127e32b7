/*
 * Builds a monthly depreciation schedule from a base value and an annual rate percentage. It
 * rounds the annual amount, splits it evenly over exactly twelve periods and then hands the
 * entries to the shared cumulative rounding utility. A zero base gives an empty list.
 */
namespace BellaZo.GARVALIA.GeometricDegressiveDepreciation
{
    using System;
    using System.Collections.Generic;

    using Accountancy.GARVALIA.Base.Utils;
    using BellaZo.GARVALIA.Lib;
    using Properties;

    /// <summary>
    /// Plugin class for geometric degressive depreciation calculation.
    /// 
    /// On each period an equal constant amount is applied.
    /// The geometric degressive depreciation uses a fixed rate based on the base value.
    /// </summary>
    public sealed class PluginGeometricDegressiveDepreciation : PluginWorkingFunction
    {
        public PluginGeometricDegressiveDepreciation()
            : base(Resources.CAPTION, new Guid("0f12aaac-2672-4f7d-ae22-06be851bc939"), true, true, Resources.DESCRIPTION)
        {
        }

        public override List<ChangeInValueAmount> Execute(decimal baseValue, short ratePercentage, int periods)
        {
            // Any period count other than twelve throws, so only monthly schedules are accepted.
            if (periods != 12)
            {
                throw new ArgumentException("periods != 12");
            }

            if (baseValue == decimal.Zero)
            {
                return new List<ChangeInValueAmount>();
            }

            // For example, a base of 1200 at 20 percent gives an annual amount of 240.
            ChangeInValueAmount computedAmount = new ChangeInValueAmount(baseValue * (decimal)ratePercentage / 100m, this.ExponentToRound);
            // Dividing by twelve can leave more digits than the rounding exponent allows: 100 / 12
            // gives 8.333…
            decimal amount = computedAmount.ValueRawRounded / (decimal)periods;

            List<ChangeInValueAmount> result = new List<ChangeInValueAmount>(periods);

            for (int k = 1; k <= periods; k++)
            {
                result.Add(new ChangeInValueAmount(amount, this.ExponentToRound));
            }

            // The entries are rounded together as a series rather than one by one.
            UtilRounding.RoundCumulativeWithMinimalDifference(result, this.ExponentToRound);

            return result;
        }
    }
}
