/*
 * One node of the report's row tree. It wraps a schema row for number, name and description, keeps
 * a parent link and the accounts assigned to the row, and holds eight balance columns that start
 * at zero. Balances returns the dictionary itself, so callers fill or overwrite the columns in
 * place. Children are appended through Add and returned in insertion order, which gives the tree
 * its shape and the order in which rows are output.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    public class ReportRow : IReportRow, INumberNameDescriptionObject
    {
        public ReportRow(IRow baseRow, IReportRow parentRow, IEnumerable<IAccount> rowAccounts)
        {
            Condition.ArgumentIsNotNull(baseRow, "baseRow");

            BaseRow = baseRow;
            ParentRow = parentRow;
            // A null account list becomes an empty array, so HasRowAccount is false and
            // enumeration never fails.
            RowAccounts = rowAccounts ?? new IAccount[0];
            InitializeBalanceDictionary();
        }

        /// <summary>
        /// Sized by the shared column count so row keys line up with those filled by
        /// ReportGenerator.GetBalances.
        /// </summary>
        private readonly Dictionary<int, decimal> _balances = new Dictionary<int, decimal>(ReportGenerator.COUNT_BALANCES_COLUMNS);
        private readonly List<IReportRow> _childRows = new List<IReportRow>();

        public Dictionary<int, decimal> Balances
        {
            get
            {
                return _balances;
            }
        }
        public IRow BaseRow { get; }
        public string Description { get { return BaseRow.Description; } }
        public bool HasAnyChildRow { get { return _childRows.Any(); } }
        /// <summary>
        /// Same result as HasAnyChildRow.
        /// </summary>
        public bool HasChild { get { return _childRows.Any(); } }
        public bool HasRowAccount { get { return RowAccounts.Any(); } }
        /// <summary>
        /// A row without a parent is a root; CalculateOutlineLevels counts levels by following
        /// these parent links.
        /// </summary>
        public bool IsRootRow { get { return ParentRow.IsNull(); } }
        public string Name { get { return BaseRow.Name; } }
        public string Number { get { return BaseRow.Number; } }
        public IReportRow ParentRow { get; }
        public IEnumerable<IAccount> RowAccounts { get; }

        public void Add(IReportRow child)
        {
            _childRows.Add(child);
        }

        public IEnumerable<IReportRow> GetChildRows()
        {
            // Returns the live list, so rows added later also appear to whoever enumerates it.
            return _childRows;
        }

        private void InitializeBalanceDictionary()
        {
            for (var i = 0; i < ReportGenerator.COUNT_BALANCES_COLUMNS; i++)
            {
                _balances.Add(i, 0.00m);
            }
        }
    }
}
