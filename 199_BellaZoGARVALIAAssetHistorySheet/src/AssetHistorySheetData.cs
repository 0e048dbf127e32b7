/*
 * Holds a report parameter once it is checked: it must not be null, Begin and End must each pass
 * IsCleanDate, and Begin must not fall after End.
 */
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    public class AssetHistorySheetData
    {
        #region Fields

        private ReportParameter _reportParameter;

        #endregion

        #region Constructor

        public AssetHistorySheetData(ReportParameter reportParameter)
        {
            Condition.ArgumentIsNotNull(reportParameter, "reportParameter");
            Condition.ArgumentIs(
                reportParameter.Begin,
                (DateTime b) => { return b.IsCleanDate(); },
                "Begin");
            Condition.ArgumentIs(
                reportParameter.End,
                (DateTime e) => { return e.IsCleanDate(); },
                "End");
            // Equal dates pass this check, so a period whose Begin and End are the same day is
            // accepted.
            Condition.ArgumentIs(
                reportParameter.Begin,
                (DateTime b) => { return b <= reportParameter.End; },
                "Begin <= End");

            _reportParameter = reportParameter;
        }

        #endregion
    }
}
