using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// Base for working-function plugins. Subclasses override Execute to produce the value changes.
    /// </summary>
    public abstract class PluginWorkingFunction : global::MelnoFen.Kernel.Classes.Plugin, IPluginWorkingFunction
    {
        private Guid _guid;
        
        protected PluginWorkingFunction(string name, Guid guid, 
            bool isPeriodicalWorking, bool isFixedPeriodRequired, string description) 
        {
            Condition.ArgumentIs(name, n => (!string.IsNullOrEmpty(n)), nameof(name));

            // A Guid's string form is never empty, so this check never throws, not even for
            // Guid.Empty.
            if (string.IsNullOrEmpty(guid.ToString())) { throw new ArgumentException(nameof(guid)); }
            // A fixed period is only allowed when the function is periodical.
            if (!isPeriodicalWorking & isFixedPeriodRequired) { throw new ArgumentException(nameof(isFixedPeriodRequired)); }

            this.Name = name;
            this._guid = guid;
            this.IsPeriodicalWorking = isPeriodicalWorking;
            this.IsFixedPeriodRequired = isFixedPeriodRequired;
            this.Description = description;
            // Subclasses may change this through the protected setter.
            this.ExponentToRound = 2; // Usually you want 2 (cents/pennies) but can change to 0 (Zig Notes) or -1 (eg 20-30 dollars) or -2 (eg. 300-900 pennies)
        }

        protected PluginWorkingFunction(string name, Guid guid, bool isPeriodicalWorking, string description)
            : this(name, guid, isPeriodicalWorking, false, description) {
        }

        public decimal AccumulatedValue { get; protected set; }

        public decimal BreakConditionValue { get; set; }

        public decimal CurrentTimeValue { get; set; }

        public string Description { get; }

        public bool IsFixedPeriodRequired { get; }

        public bool IsPeriodicalWorking { get; }

        public string Name { get; }

        public string PluginId => this._guid.ToString();

        public sbyte ExponentToRound { get; protected set; }

        /// <summary>
        /// Combines the id and the name, e.g. "&lt;guid&gt; - &lt;name&gt;".
        /// </summary>
        public string Vid => this.PluginId + $" - {this.Name}";

        /// <summary>
        /// This method is used to execute period working function on a periodic basis.
        /// </summary>
        /// <param name="baseValue">It is the base value </param>
        /// <param name="periods">How many periods is to be calculated.</param>
        /// <param name="periodsToBreakOff">This is the break up condition period.</param>
        /// <param name="breakUpValue">This is the break up value.</param>
        /// <returns>Returns a list of value changes that indicates the adjustments to be made.</returns>
        public virtual List<ChangeInValueAmount> Execute(decimal baseValue, int periods, int periodsToBreakOff, decimal breakUpValue) {
            // The base version only sets the starting accumulated value and returns an empty list.
            // Overrides that call base get the same start.
            AccumulatedValue = baseValue; // Establish the base value as the starting point of working out is the accumulate value
            return new List<ChangeInValueAmount>(); // Return empty as a place holder to be overwritten/updated based on the plugin funcitonality
        }

        /// <summary>
        /// This method is used to execute period working function that is specified as a rate.
        /// </summary>
        /// <param name="baseValue">It is the base value </param>
        /// <param name="ratePercentage">The rate according to which the accumulated value is to be calculated in an incrementing nature.</param>
        /// <param name="periods">How many periods is to be calculated.</param>
        /// <returns>Returns a list of value changes that indicates the adjustments to be made.</returns>
        public virtual List<ChangeInValueAmount> Execute(decimal baseValue, short ratePercentage, int periods) {
            AccumulatedValue = baseValue; // Establish the base value as the starting point of working out is the accumulate value
            return new List<ChangeInValueAmount>(); // Return empty as a place holder to be overwritten/updated based on the plugin funcitonality
        }

        /// <summary>
        /// Counts periods inclusively at both ends. The Monthly and Yearly cases look only at the
        /// calendar month or year and ignore the day.
        /// </summary>
        protected virtual int CalculateNumberOfPeriodItems(DateTime begin, DateTime end, ChangingPeriodEnum periodType) {
            switch (periodType) {
                case ChangingPeriodEnum.Daily:
                    // From a date to the same date gives 1. Times of day can lower the Days count.
                    return end.Subtract(begin).Days + 1;
                case ChangingPeriodEnum.Monthly:
                    if (begin.Year == end.Year) {
                        return end.Month - begin.Month + 1;
                    }
                    else {
                        // Example: from 2023-11 to 2025-02 gives 2 + 12 + 2 = 16 months.
                        return (12 - begin.Month + 1) + (((end.Year - begin.Year) - 1) * 12) + (end.Month);
                    }
                case ChangingPeriodEnum.Quarterly:
                    // Quarterly and any unknown value return 0 periods.
                    return 0;
                case ChangingPeriodEnum.Yearly:
                    return end.Year - begin.Year + 1;
                default:
                    return 0;
            }
        }
    }
}
