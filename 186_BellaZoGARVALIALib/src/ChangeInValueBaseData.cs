/*
 * Carries the inputs for a change in value as read-only objects. ChangeInValueBaseData bundles a
 * base, its function configuration and the schedule values. ChangeInValueDataItem pairs an
 * assessment item with a configuration, an amount and a date. Both types are filled once in their
 * constructors and expose only getters afterwards.
 */
namespace BellaZo.GARVALIA.Lib {
    using BellaZo.GARVALIA.Lib.Properties;
    using BellaZo.MelnoFen.Lib;
    using System;
    using System.ComponentModel.DataAnnotations;

    public class ChangeInValueBaseData
        : UserCreatedObject {

        /// <summary>
        /// Only the two reference arguments are checked; periods, amount and ratePercentage are
        /// stored without range checks, and notice may be null.
        /// </summary>
        public ChangeInValueBaseData(IChangeInValueBase changeInValueBase, IFunctionConfiguration functionConfiguration, DateTime begin, short periods, decimal amount, short ratePercentage, string notice) {
            Condition.ArgumentIsNotNull(changeInValueBase, nameof(changeInValueBase));
            Condition.ArgumentIsNotNull(functionConfiguration, nameof(functionConfiguration));

            this.ChangeInValueBase = changeInValueBase;
            this.FunctionConfiguration = functionConfiguration;
            // Taking Date drops the time of day, so a begin of 14:30 on some day is stored as
            // midnight of that same day.
            this.Begin = begin.Date;
            this.Periods = periods;
            this.Amount = amount;
            this.RatePercentage = ratePercentage;
            this.Notice = notice;
        }

        public decimal Amount { get; }

        /// <summary>
        /// The label is looked up by resource key, and format "d" shows the short date pattern
        /// without a time.
        /// </summary>
        [Display(Name = nameof(Resources.DisplayNameChangeInValueBaseBegin), ResourceType = typeof(Resources))]
        [DisplayFormat(DataFormatString = "d")]
        public DateTime Begin { get; }

        public IChangeInValueBase ChangeInValueBase { get; }

        [Display(Name = nameof(Resources.DisplayNameChangeInValueBaseFunctionConfiguration), ResourceType = typeof(Resources))]
        public IFunctionConfiguration FunctionConfiguration { get; }

        [Display(Name = nameof(Resources.DisplayNameChangeInValueBaseNotice), ResourceType = typeof(Resources))]
        public string Notice { get; }

        [Display(Name = nameof(Resources.DisplayNameChangeInValueBasePeriods), ResourceType = typeof(Resources))]
        public short Periods { get; }

        public short RatePercentage { get; }
    }

    public class ChangeInValueDataItem {
        /// <summary>
        /// Unlike ChangeInValueBaseData, no argument is checked here, and date keeps its time part.
        /// </summary>
        public ChangeInValueDataItem(IAssessmentItemBase assessmentItem, IFunctionConfiguration functionConfiguration, decimal amount, DateTime date) {
            this.AssessmentItem = assessmentItem;
            this.FunctionConfiguration = functionConfiguration;
            this.Amount = amount;
            this.Date = date;
        }

        public decimal Amount { get; }
        public IAssessmentItemBase AssessmentItem { get; }
        public DateTime Date { get; }
        public IFunctionConfiguration FunctionConfiguration { get; }
    }
}
