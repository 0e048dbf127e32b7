/*
 * Exports history to an Excel workbook: WriteToExcel creates the workbook, writes either one
 * combined worksheet or one worksheet per target, then saves. Each worksheet is named from a
 * resource caption or from its target's caption, and gets a title header from the resources.
 */
using MelnoFen.History.Classes;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using BellaZo.MelnoFen.ShowHistory.Properties;

namespace BellaZo.MelnoFen.ShowHistory
{
    internal class ExcelExporterHistory :ExcelExporterRoot
    {
        private readonly ExcelExporterHistoryParameter _parameters;
        /// <summary>
        /// Null parameters are rejected here because every write path reads SingelWorkSheet and
        /// Targets from them.
        /// </summary>
        public ExcelExporterHistory(ExcelExporterHistoryParameter parameters)
        {
            BellaZo.MelnoFen.Lib.Condition.ArgumentIsNotNull(parameters, "parameters");
            _parameters = parameters;
        }

        public override void WriteToExcel(string file)
        {
            this.CreateWorkBook(file);
            // Zero or one target gives a single combined sheet; more than one target takes the
            // per-target loop, one sheet each.
            if (_parameters.SingelWorkSheet)
            {
                WriteWorkSheet();
            }
            else
            {
                WriteWorkSheets();
            }
            this.Save();
        }

        private void WriteWorkSheet(HistoryObjectItemProxy target = null)
        {

            // In single-sheet mode target is null, so the resource caption names the sheet;
            // otherwise the target's Caption does.
            this.CreateWorksheet(_parameters.SingelWorkSheet ? Resources.SingleWorkSheetCaption : target?.Caption);
            this.WriteShapeHeader(2, 4, Resources.WorkbookTitle);
            this.CurrentRowIndex++;

        }

        private IEnumerable<Tuple<string, string>> GetHeaderDetails(HistoryObjectItemProxy proxHistoryObject)
        {
            return new LinkedList<Tuple<string, string>>();
        }

        private void WriteWorkSheets()
        {
            foreach (var actTarget in _parameters.Targets)
            {
                WriteWorkSheet(actTarget);
            }
        }
    }
}
