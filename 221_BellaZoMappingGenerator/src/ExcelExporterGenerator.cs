/*
 * Exports a report's generator tree to an Excel worksheet: detail rows naming the report, several
 * header rows describing its available columns, then one row per tree node with account values or
 * sum formulas for groups. WriteToExcel drives the export and calls AddRow recursively for each
 * root node in number order. AddRow advances the shared CurrentRowIndex, and the rows it leaves
 * behind feed the sum and difference formulas. SetHiddenColumns must be called before
 * WriteToExcel, since _hidden starts null and is read while the header rows are written.
 */
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.Generator.Properties;
using BellaZo.MelnoFen.Lib;

using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Mapping.Generator
{
    public sealed class ExcelExporterGenerator : ExcelExporterBase
    {
        #region Constants

        /// <summary>
        /// Constants may reference later ones. Resolved, they give outline level 1, number 2, name
        /// 3, data 4 and details 2, so detail text starts in the number column.
        /// </summary>
        const int _COLUMN_DATA = _COLUMN_NAME + 1;
        const int _COLUMN_DETAILS = _COLUMN_NUMBER;
        const int _COLUMN_NAME = _COLUMN_NUMBER + 1;
        const int _COLUMN_NUMBER = _COLUMN_OUTLINE_LEVEL + 1;
        const int _COLUMN_OUTLINE_LEVEL = 1;
        const int _ROW_DETAILS = 3;

        #endregion

        #region Fields

        readonly Lib.Generator _generator;
        readonly IRow _part;
        readonly IReport _report;
        /// <summary>
        /// Null until SetHiddenColumns is called; WriteHeaderRowColumns reads it to hide data
        /// columns.
        /// </summary>
        List<IColumn> _hidden;
        /// <summary>
        /// Starts empty so IsCollapsed works even when SetCollapsed is never called.
        /// </summary>
        List<INumberNameDescriptionObject> _collapsed = new List<INumberNameDescriptionObject>();

        #endregion

        #region Constructors

        public ExcelExporterGenerator(IAccountingUnit defaultAccountingUnit, IReport report, Lib.Generator generator, IRow part) : base(defaultAccountingUnit)
        {
            Condition.ArgumentIsNotNull(report, "report");
            Condition.ArgumentIsNotNull(generator, "generator");

            _report = report;
            _generator = generator;
            _part = part;
        }

        #endregion

        #region Methods

        public void SetCollapsed(List<INumberNameDescriptionObject> collapsed)
        {
            Condition.ArgumentIsNotNull(collapsed, "collapsed");

            _collapsed = collapsed;
        }

        public void SetHiddenColumns(IEnumerable<IColumn> hidden)
        {
            Condition.ArgumentIsNotNull(hidden, "hidden");

            _hidden = hidden.ToList();
        }

        public override void WriteToExcel(string file)
        {
            CreateWorkBook(file);
            CreateWorksheet(_report.Name);

            WriteHeaderRow(_COLUMN_DETAILS, Resources.AccessCaption, _report.ToString());

            CurrentRowIndex = _ROW_DETAILS;

            WriteDetailRow(_COLUMN_DETAILS, Lib.Properties.Resources.DisplayNameReport, _report.ToString());
            if (_part != null)
                WriteDetailRow(_COLUMN_DETAILS, "Teilbereich", _part.ToString());

            var columnCounter = _report.ColumnSchema.GetAvailableColumns().Count();

            // Widths follow the layout: 2 for the outline column, 10 for number, 30 for name, then
            // 15 per data column, so a report with 5 columns gets 8 widths.
            SetColumnWidths(new List<int> { 2, 10, 30 }.Concat(Enumerable.Repeat(15, columnCounter)).ToArray());
            HideColumns(_COLUMN_OUTLINE_LEVEL);

            CurrentRowIndex++;

            WriteHeaderRowColumns();

            RepeatRowsUntil(CurrentRowIndex);
            RepeatColumnsUntil(_COLUMN_NUMBER);

            var firstRowForData = CurrentRowIndex;

            // firstDataRows maps each root group that wrote rows to the row holding its total.
            var sortedTree = _generator.GetRootNodes().OrderByNumber().ToList();
            var firstDataRows = new Dictionary<GeneratorTreeNode, int>();

            foreach (var node in sortedTree)
            {
                var topRow = CurrentRowIndex;
                AddRow(node, 0, columnCounter, false);
                // A group that was skipped as all zero writes no row, so it is left out of the
                // difference row, which takes each group's sum: its Σ row, the last it wrote, or
                // the group row itself when that holds the sum (collapsed or without children).
                if (topRow != CurrentRowIndex)
                    firstDataRows.Add(node, IsCollapsed(node) || node.Nodes.None() ? topRow : CurrentRowIndex - 1);
            }

            if (firstDataRows.AreMultiple())
            {
                var formulas = new List<string>();

                // Each data column's formula adds or subtracts every group's total row: Factor 1
                // gives "+" and any other factor "-". Groups at rows 8 and 20 with factors 1 and
                // -1 give "+X8-X20", where X is the name of that column.
                for (var col = _COLUMN_DATA; col < _COLUMN_DATA + columnCounter; col++)
                    formulas.Add(firstDataRows.Aggregate("", (current, rr) => $"{current}{(rr.Key.Factor == 1M ? "+" : "-")}{GetExcelColumnName(col)}{rr.Value}"));

                WriteStrings(_COLUMN_DETAILS, "Δ");
                WriteFormulas(_COLUMN_DATA, formulas.ToArray());
                CurrentRowIndex++;
            }

            // Colouring and currency format cover the data columns from the first node row to
            // CurrentRowIndex, which includes any difference row.
            SetTextColors(firstRowForData, _COLUMN_DATA, CurrentRowIndex, _COLUMN_DATA + columnCounter);
            SetColumnFormatCurrency(Enumerable.Range(_COLUMN_DATA, columnCounter).ToArray());

            Save();
        }

        /// <summary>
        /// Writes one node and, for groups, its subtree, leaving CurrentRowIndex on the row after
        /// the last one written.
        /// </summary>
        void AddRow(GeneratorTreeNode node, int outlineLevel, int columnCount, bool collapsed)
        {
            // Unless all null values are shown, an all-zero node writes nothing and leaves
            // CurrentRowIndex unchanged, which is how WriteToExcel detects skipped groups.
            if (NullValueVisibility != NullValueVisibility.All && node.AllZero())
                return;

            var isAccount = node.Object is ILinkedAccount;

            WriteStrings(_COLUMN_DETAILS, node.Number, node.Name);

            if (isAccount)
            {
                SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, outlineLevel, collapsed, true, -1);
                // Values are sorted by their key's Number to fix their column order and multiplied
                // by the node's Factor, so a factor of -1 writes negated amounts.
                WriteCurrencies(_COLUMN_DATA,
                                node.ValuesForAggregate.OrderBy(p => p.Key.Number)
                                                       .Select(p => p.Value * node.Factor)
                                                       .ToArray());

                CurrentRowIndex++;
                return;
            }

            // collapse belongs to this node, while the collapsed argument says an ancestor is
            // collapsed; children receive both combined as one flag.
            var collapse = IsCollapsed(node);

            SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, outlineLevel, collapsed, false, -1);
            // The group row is reserved first, so after the loop the descendant rows run from
            // firstRow + 1 to CurrentRowIndex - 1.
            var firstRow = CurrentRowIndex;
            CurrentRowIndex++;

            foreach (var child in node.Nodes.OrderByNumber())
                AddRow(child, outlineLevel + 1, columnCount, collapsed || collapse);

            if (collapse || node.Nodes.None())
            {
                // Collapsed or childless groups keep their sums on the group row itself. The count
                // is the number of descendant rows: a group on row 10 with CurrentRowIndex 15
                // afterwards covers 4 rows.
                WriteSumIfFormulas(firstRow, _COLUMN_DATA, outlineLevel + 1, CurrentRowIndex - firstRow - 1, columnCount);

                // Descendant rows stay in the sheet so the formulas can reach them, but they are
                // hidden.
                if (node.Nodes.Any())
                    for (var r = firstRow + 1; r < CurrentRowIndex; r++)
                        HideRows(r);
            }
            else
            {
                // Otherwise a Σ row one outline level deeper follows the children. For each data
                // column it sums the rows between the group row and itself at the children's
                // outline level.
                SetOutlineLevel(_COLUMN_OUTLINE_LEVEL, outlineLevel + 1, collapsed, true, outlineLevel);
                WriteStrings(_COLUMN_DETAILS, "Σ", node.Name);
                for (var c = 0; c < columnCount; c++)
                    WriteSumIfFormula(CurrentRowIndex, _COLUMN_DATA + c, firstRow + 1, CurrentRowIndex - 1, outlineLevel + 1, _COLUMN_DATA + c, DefaultAccountingUnit);
                CurrentRowIndex++;
            }
        }

        bool IsCollapsed(GeneratorTreeNode node)
        {
            // A node object that doesn't implement the interface is looked up as null.
            return _collapsed.Contains(node.Object as INumberNameDescriptionObject);
        }

        IEnumerable<string> GetHeaderRowForAssessment()
        {
            return _report.ColumnSchema.GetAvailableColumns()
                          .Select(c => c.Type == ColumnType.Data && c.Assessment != null ? c.Assessment.ToString() : string.Empty);
        }

        IEnumerable<string> GetHeaderRowForNumber()
        {
            // Written from the number column, so the two captions fill the number and name columns
            // and the column numbers begin at the data column.
            return new List<string> { MelnoFen.Lib.Properties.Resources.DisplayNameNumber, MelnoFen.Lib.Properties.Resources.DisplayNameName }.Concat(_report.ColumnSchema.GetAvailableColumns().Select(c => c.Number));
        }

        IEnumerable<string> GetHeaderRowForPeriodsOrFormulas()
        {
            // Data columns show their period as begin-end dates, with a missing date falling back
            // to the DateTime default; other columns show their formula.
            return _report.ColumnSchema.GetAvailableColumns().Select(c => c.Type == ColumnType.Data ? $"{c.Begin.GetValueOrDefault().ToMelnoFenDateString()}-{c.End.GetValueOrDefault().ToMelnoFenDateString()}" : c.Formula);
        }

        IEnumerable<string> GetHeaderRowForTransactionData()
        {
            return _report.ColumnSchema.GetAvailableColumns().Select(c => c.Type == ColumnType.Data ? c.TransactionData.ToDisplayName() : string.Empty);
        }

        IEnumerable<string> GetHeaderRowFormFilters()
        {
            return _report.ColumnSchema.GetAvailableColumns().Select(c => c.Type == ColumnType.Data && c.Account != null ? c.Account.ToString() : string.Empty);
        }

        void WriteHeaderRowColumns()
        {
            WriteHeaderRowColumns(_COLUMN_NUMBER, GetHeaderRowForNumber().ToArray());
            WriteHeaderRowColumns(_COLUMN_DATA, _report.ColumnSchema.GetAvailableColumns().Select(c => c.Name).ToArray());
            WriteHeaderRowColumns(_COLUMN_DATA, GetHeaderRowForPeriodsOrFormulas().ToArray());
            // Optional header rows appear only when the report uses assessments, dynamic data or
            // filter accounts; each row has one entry per available column, blank for non-data
            // columns.
            if (_report.HasSpecialAssessments)
                WriteHeaderRowColumns(_COLUMN_DATA, GetHeaderRowForAssessment().ToArray());
            if (_report.HasDynamicData)
                WriteHeaderRowColumns(_COLUMN_DATA, GetHeaderRowForTransactionData().ToArray());
            if (_report.HasFilterAccounts)
                WriteHeaderRowColumns(_COLUMN_DATA, GetHeaderRowFormFilters().ToArray());

            // The counter walks the available columns in the same order as the data columns, so
            // each hidden schema column maps to its sheet column.
            var counter = _COLUMN_DATA;
            foreach (var column in _report.ColumnSchema.GetAvailableColumns())
            {
                if (_hidden.Contains(column))
                    HideColumns(counter);

                counter++;
            }
        }

        #endregion
    }
}
