/*
 * Builds the column headers of the asset history sheet from a nullable begin and end date. Each
 * value header has three title lines: a running column label, a caption from the resources, and a
 * date or date range caption built from the two dates. The grid set always has eight headers at
 * positions 3 to 10, and a flag chooses which of two pairs fills positions 7 and 8. The Excel set
 * puts single-title number and name headers at positions 1 and 2 in front of the grid set.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    public class ColumnHeaderProvider
    {
        #region Fields

        /// <summary>
        /// Null dates are not rejected; each caption then formats the default DateTime through
        /// GetValueOrDefault.
        /// </summary>
        private DateTime? _begin;
        private DateTime? _end;

        #endregion

        #region Constructor

        public ColumnHeaderProvider(DateTime? begin, DateTime? end)
        {
            _begin = begin;
            _end = end;
        }

        #endregion

        #region Public_methods

        /// <summary>
        /// This is a lazy iterator, so headers are built only as the caller enumerates them, and
        /// the captions read _begin and _end at that time.
        /// </summary>
        public IEnumerable<ColumnHeader> GetColumnHeadersForC1FlexGrind(bool customizeColumnDepreciation)
        {
            yield return CreateHeaderColumnHistoricalPurchaseCostsUntilBegin();
            yield return CreateHeaderAcquisitionInReportPeriod();
            yield return CreateHeaderRetirementInReportPeriod();
            yield return CreateHeaderTransferInReportPeriod();

            // Both branches yield positions 7 and 8 with the labels "5" and "6", so the book value
            // columns after them keep their places whichever branch runs.
            if (customizeColumnDepreciation)
            {
                yield return CreateHeaderAppreciationMinusDissolveSpecialItemCumulative();
                yield return CreateHeaderDissolveSpecialItemInReportPeriod();
            }
            else
            {
                yield return CreateHeaderAppreciationMinusDepreciationCumulative();
                yield return CreateHeaderDepreciationInReportPeriod();
            }

            yield return CreateHeaderBookValueReportPeriodBegin();
            yield return CreateHeaderBookValueReportPeriodEnd();
        }

        /// <summary>
        /// With the two leading headers this yields ten headers whose positions run from 1 to 10
        /// without gaps.
        /// </summary>
        public IEnumerable<ColumnHeader> GetColumnHeadersForExcelExport(bool customizeColumnDepreciation)
        {
            yield return CreateHeaderColumnNumber();
            yield return CreateHeaderColumnName();
            foreach (ColumnHeader header in GetColumnHeadersForC1FlexGrind(customizeColumnDepreciation))
            {
                yield return header;
            }
        }

        #endregion

        #region Private_methods

        private ColumnHeader CreateHeaderAcquisitionInReportPeriod()
        {
            return new ColumnHeader(new string[]
            {
                "2",
                Properties.Resources.ColumnCaptionAcquisitions,
                GetCaptionPartReportPeriod()
            }, 4, 15);
        }

        /// <summary>
        /// Only the end date appears here, because the value is cumulative up to the end of the
        /// period.
        /// </summary>
        private ColumnHeader CreateHeaderAppreciationMinusDepreciationCumulative()
        {
            return new ColumnHeader(new string[]
            {
                "5",
                Properties.Resources.ColumnCaptionAppreciation + " - " + Properties.Resources.ColumnCaptionDepreciation,
                Properties.Resources.ColumnCaptionPartCumulative + " " + Properties.Resources.ColumnCaptionpartUntil2 + " " + _end.GetValueOrDefault().ToShortDateString()
            }, 7, 15);
        }

        private ColumnHeader CreateHeaderAppreciationMinusDissolveSpecialItemCumulative()
        {
            return new ColumnHeader(new string[]
            {
                "5",
                Properties.Resources.ColumnCaptionAppreciation + " - " + Properties.Resources.ColumnCaptionDissolve,
                Properties.Resources.ColumnCaptionPartCumulative + " " + Properties.Resources.ColumnCaptionpartUntil2 + " " + _end.GetValueOrDefault().ToShortDateString()
            }, 7, 15);
        }

        /// <summary>
        /// The begin book value uses _begin and the end book value below uses _end, with the same
        /// caption prefix.
        /// </summary>
        private ColumnHeader CreateHeaderBookValueReportPeriodBegin()
        {
            return new ColumnHeader(new string[]
            {
                "7",
                Properties.Resources.ColumnCaptionBookValue,
                Properties.Resources.ColumnCaptionPartUntil1 + " " + _begin.GetValueOrDefault().ToShortDateString()
            }, 9, 15);
        }

        private ColumnHeader CreateHeaderBookValueReportPeriodEnd()
        {
            return new ColumnHeader(new string[]
            {
                "8",
                Properties.Resources.ColumnCaptionBookValue,
                Properties.Resources.ColumnCaptionPartUntil1 + " " + _end.GetValueOrDefault().ToShortDateString()
            }, 10, 15);
        }

        private ColumnHeader CreateHeaderColumnHistoricalPurchaseCostsUntilBegin()
        {
            return new ColumnHeader(new string[]
            {
                "1",
                Properties.Resources.ColumnCaptionHistoricalPurchaseCosts,
                Properties.Resources.ColumnCaptionPartUntil1 + " " + _begin.GetValueOrDefault().ToShortDateString()
            }, 3, 15);
        }

        /// <summary>
        /// This header has one title, so GetTitleAtRow returns the same caption for every header
        /// row. Its width of 30 is twice that of the value columns.
        /// </summary>
        private ColumnHeader CreateHeaderColumnName()
        {
            return new ColumnHeader(new string[] { global::BellaZo.MelnoFen.Lib.Properties.Resources.DisplayNameName }, 2, 30);
        }

        private ColumnHeader CreateHeaderColumnNumber()
        {
            return new ColumnHeader(new string[] { global::BellaZo.MelnoFen.Lib.Properties.Resources.DisplayNameNumber }, 1, 10);
        }

        private ColumnHeader CreateHeaderDepreciationInReportPeriod()
        {
            return new ColumnHeader(new string[]
            {
                "6",
                Properties.Resources.ColumnCaptionDepreciation,
                GetCaptionPartReportPeriod()
            }, 8, 15);
        }

        private ColumnHeader CreateHeaderDissolveSpecialItemInReportPeriod()
        {
            return new ColumnHeader(new string[]
            {
                "6",
                Properties.Resources.ColumnCaptionDissolve,
                GetCaptionPartReportPeriod()
            }, 8, 15);
        }

        private ColumnHeader CreateHeaderRetirementInReportPeriod()
        {
            return new ColumnHeader(new string[]
            {
                "3",
                Properties.Resources.ColumnCaptionRetirements,
                GetCaptionPartReportPeriod()
            }, 5, 15);
        }

        private ColumnHeader CreateHeaderTransferInReportPeriod()
        {
            return new ColumnHeader(new string[]
            {
                "4",
                Properties.Resources.ColumnCaptionTransfers,
                GetCaptionPartReportPeriod()
            }, 6, 15);
        }

        /// <summary>
        /// Joins both dates in the current culture's short date format with a hyphen between them.
        /// If both values are null, each half shows the default DateTime.
        /// </summary>
        private string GetCaptionPartReportPeriod()
        {
            return _begin.GetValueOrDefault().ToShortDateString() + "-" + _end.GetValueOrDefault().ToShortDateString();
        }

        #endregion
    }
}
