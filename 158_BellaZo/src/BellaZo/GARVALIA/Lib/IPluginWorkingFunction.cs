using MelnoFen.Kernel.Interfaces;
using System.Collections.Generic;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// Contract that working-function plugins expose to the plugin kernel.
    /// </summary>
    public interface IPluginWorkingFunction : IPlugin
    {
        /// <summary>
        /// It is the description of the plugin.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// It is the combined, critical identifiable information for this instance of the type.
        /// </summary>
        string Vid { get; }

        /// <summary>
        /// The plugin's Guid in string form.
        /// </summary>
        string PluginId { get; }

        /// <summary>
        /// It is the caption/name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// It is a flag determining whether this plugin is a periodical plugin or not.
        /// </summary>
        bool IsPeriodicalWorking { get; }

        /// <summary>
        /// This flag indicates if a specific time or fixed time was specified.
        /// </summary>
        bool IsFixedPeriodRequired { get; }

        /// <summary>
        /// This indicates if the time delta (ie. say days) represents the time delta in days, eg. days.
        /// </summary>
        decimal CurrentTimeValue { get; set; }

        /// <summary>
        /// Set from the base value by Execute and read-only through this interface.
        /// </summary>
        decimal AccumulatedValue { get; }

        decimal BreakConditionValue { get; set; }

        /// <summary>
        /// The exponent passed to cumulative rounding, e.g. 2 for cents.
        /// </summary>
        sbyte ExponentToRound { get; }

        /// <summary>
        /// Periodic variant that takes a break-off period and a break-up value.
        /// </summary>
        List<ChangeInValueAmount> Execute(decimal baseValue, int periods, int periodsToBreakOff, decimal breakUpValue);

        /// <summary>
        /// Rate-based variant, with the rate given as a whole-number percentage.
        /// </summary>
        List<ChangeInValueAmount> Execute(decimal baseValue, short ratePercentage, int periods);
    }

}
