/*
 * Holds a history export's inputs: the modifications, copied to an array on construction, a begin
 * and end time, a settable user restriction, and the targets that choose between single-sheet and
 * per-target output.
 */
using System;
using MelnoFen.History.Classes;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.ShowHistory
{
    internal class ExcelExporterHistoryParameter
    {
        public ExcelExporterHistoryParameter(IEnumerable<Modification> modifications, DateTime begin, DateTime end)
        {
            BellaZo.MelnoFen.Lib.Condition.ArgumentIsNotNull(modifications, "modifications");
            Modifications = modifications.ToArray();
            Begin = begin;
            End = end;
        }
        internal DateTime Begin { get; }
        internal DateTime End { get; }
        internal Modification[] Modifications { get; }
        internal bool SingelWorkSheet => !Targets.AreMultiple();
        internal User UserRestriction { get; set; }
        /// <summary>
        /// Starts as an empty array rather than null, so SingelWorkSheet can be read before any
        /// targets are assigned.
        /// </summary>
        internal HistoryObjectItemProxy[] Targets { get; set; } = new HistoryObjectItemProxy[0];
    }
}
