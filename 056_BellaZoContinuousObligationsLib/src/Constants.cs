/*
 * Holds the fixed identifiers for the continuous-obligations module: a source id, a tag length
 * limit and tag key, menu and access paths built by joining string constants, permission rank
 * names, and a forecast limit in years. Because they are compile-time constants, callers in other
 * assemblies get the values baked in when they are built.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    public static class Constants
    {

         public const string SOURCE_ID_COUNTINOUS_OBLIGATIONS = "2C049BA4-8911-4888-A749-378296FDE1C0";

        public const int MAX_LENGTH_TAGS = 255;

        /// <summary>
        /// nameof yields the simple type name, so this evaluates to
        /// "Tag.ContinuousObligation.ManuelLink".
        /// </summary>
        public const string TAG_MANUAL_LINK_ACCOUNTING_CIRCLE_DUE_DATE_CONTINUOUS_OBLIGATION
            = "Tag." + nameof(ContinuousObligation) + ".ManuelLink";

        public const string MENU_BASE = "/b_accounting";

        /// <summary>
        /// Constant order does not matter in C#, so ACCESS_BASE may be declared below; this
        /// evaluates to "/b_accounting/continuousObligations".
        /// </summary>
        public const string MENU_MANAGEMENT = MENU_BASE + "/" + ACCESS_BASE;

        public const string ACCESS_BASE = "continuousObligations";

        public const string ACCESS_MANAGEMENT = ACCESS_BASE + "/management";

        public const string ACCESS_MANAGEMENT_HISTORY = "/historyContinuousObligation";

        /// <summary>
        /// Evaluates to "continuousObligations/management/deleteContinuousObligation", with no
        /// leading slash.
        /// </summary>
        public const string ACCESS_DELETE_CONTINUOUS_OBLIGATION = ACCESS_MANAGEMENT + "/deleteContinuousObligation";

        public const string RANK_SHOW_CONTINUOUS_OBLIGATION = "continuousobligation-show";

        public const string RANK_SHOW_CONTINUOUS_OBLIGATION_DETAILS = "continuousobligation-show-details";

        public const string RANK_SHOW_CONTINUOUS_OBLIGATION_ACCOUNTING_CIRCLES = "continuousobligation-show-details-accounting_circles";

        public const string RANK_CREATE_CONTINUOUS_OBLIGATION = "continuousobligation-create";

        public const string RANK_LINK_CONTINUOUS_OBLIGATION = "continuousobligation-link";

        public const string RANK_UNLINK_CONTINUOUS_OBLIGATION = "continuousobligation-unlink";

        public const int MAX_FORECAST_YEARS = 5;
    }
}
