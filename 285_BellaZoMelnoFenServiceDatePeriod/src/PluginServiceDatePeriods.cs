/*
 * Builds an ordered list of named date periods, each anchored on today's date and labelled with a
 * resource string, and offers it through IPluginDatePeriods.
 */
using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ServiceDatePeriods.Properties;
using System;
using System.Collections.Generic;

namespace BellaZo.MelnoFen.ServiceDatePeriods
{
	public sealed class PluginServiceDatePeriods : Plugin, IPluginDatePeriods
	{
		/// <summary>
		/// Builds a new list on each call, in the order the entries are added: 18 periods when both
		/// guards below pass, 17 when one fails, and 16 on 1 January.
		/// </summary>
		public IEnumerable<DatePeriod> GetDatePeriods()
		{
			List<DatePeriod> res = new List<DatePeriod>() {
				DatePeriod.GetYear(DateTime.Today, Resources.CurrentYear)
			};

			// Skipped in January, so from February on this entry sits second, right after the
			// current-year entry.
			if (DateTime.Today.Month > 1)
				res.Add(DatePeriod.GetYearUntilPreviousMonth(DateTime.Today, Resources.CurrentYearUntilPreviousMonth));
			res.Add(DatePeriod.GetYearUntilMonth(DateTime.Today, Resources.CurrentYearUntilThisMonth));
			res.Add(DatePeriod.GetYearUntil(DateTime.Today, Resources.CurrentYearUntilToday));
			res.Add(DatePeriod.GetQuarter(DateTime.Today, Resources.CurrentQuarter));
			res.Add(DatePeriod.GetMonth(DateTime.Today, Resources.CurrentMonth));
			// Skipped on the first day of any month, and otherwise placed directly after the
			// current-month entry.
			if (DateTime.Today.Day > 1)
				res.Add(DatePeriod.GetMonthUntil(DateTime.Today, Resources.CurrentMonthUntilToday));
			res.Add(DatePeriod.GetWeek(DateTime.Today, Resources.CurrentWeek));
			res.Add(DatePeriod.Get(DateTime.Today, Resources.CurrentDay));
			// Steps back one calendar day, so on 1 March this gives the last day of February.
			res.Add(DatePeriod.Get(DateTime.Today.AddDays(-1), Resources.PreviousDay));
			res.Add(DatePeriod.GetPreviousWeek(DateTime.Today, Resources.PreviousWeek));
			res.Add(DatePeriod.GetPreviousMonth(DateTime.Today, Resources.PreviousMonth));
			res.Add(DatePeriod.GetPreviousQuarter(DateTime.Today, Resources.PreviousQuarter));
			res.Add(DatePeriod.GetPreviousYear(DateTime.Today, Resources.PreviousYear));
			res.Add(DatePeriod.GetFollowingMonth(DateTime.Today, Resources.FollowingMonth));
			res.Add(DatePeriod.GetFollowingQuarter(DateTime.Today, Resources.FollowingQuarter));
			res.Add(DatePeriod.GetFollowingYear(DateTime.Today, Resources.FollowingYear));
			res.Add(DatePeriod.GetYearFrom(DateTime.Today, Resources.RemainingYear));

			return res;
		}
	}
}
