/*
 * Provides LINQ extensions over plan sequences: one reports whether any plan restricts report
 * access, and the other lazily filters the plans to those granting the given user report access.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
	public static class IEnumerablePlanExtension
	{
		public static bool ExistsAnyRestrictedReportAccess(this IEnumerable<IPlan> plans)
		{
			return plans.Any(p => p.RestrictedReportAccess);
		}

		public static IEnumerable<IPlan> GetReportAccessIsGranted(this IEnumerable<IPlan> plans, User user)
        {
			return plans.Where(p => p.GetReportAccessIsGranted(user));
        }
    }
}
