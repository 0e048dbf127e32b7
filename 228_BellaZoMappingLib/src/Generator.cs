/*
 * Collects balances per column, builds a node tree from them once and flattens that tree into
 * rows. AddBalances fills the shared dictionary that GeneratorTree reads, so balances must be
 * added before the first call to GetRootNodes or GetRows. Both results are cached, so the row part
 * passed on the first call decides the tree and later arguments are ignored. Root nodes come back
 * ordered by number, and rows come out depth-first, each parent before its children.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
namespace BellaZo.Mapping.Lib
{
    public sealed class Generator
    {
        private readonly IReport _report;

        /// <summary>
        /// Repeated AddBalances calls for one column append to its list, so supplying the same
        /// balances twice keeps both copies.
        /// </summary>
        private readonly Dictionary<IColumn, List<FullBalance>> _balances =
            new Dictionary<IColumn, List<FullBalance>>();

        /// <summary>
        /// Null until the first GetRootNodes call, then reused for every later call.
        /// </summary>
        private List<GeneratorTreeNode> _rootNodes;
        private List<GeneratorRow> _rows;

        public Generator(IReport report)
        {
            Condition.ArgumentIsNotNull(report, nameof(report));

            _report = report;
        }

        public void AddBalances(IColumn column, IEnumerable<FullBalance> balances)
        {
            if (!_balances.ContainsKey(column))
                _balances.Add(column, new List<FullBalance>());

            _balances[column].AddRange(balances);
        }

        public void GenerateRows(IRow part)
        {
            var rootNodes = GetRootNodes(part);

            // Starting from an empty path, a root numbered 1 with a child numbered 2 gives the
            // paths "/1" and "/1/2".
            _rows = ToRows(rootNodes, string.Empty).ToList();
        }

        public IEnumerable<GeneratorTreeNode> GetRootNodes(IRow part)
        {
            if (_rootNodes != null) return _rootNodes.OrderByNumber();

            var calculator = new GeneratorCalculatorPython(_report.ColumnSchema.GetAvailableColumns());
            var tree = new GeneratorTree(_report, _balances, calculator, part);
            _rootNodes = tree.GetRootNodes().ToList();

            return _rootNodes.OrderByNumber();
        }

        public IEnumerable<GeneratorTreeNode> GetRootNodes()
        {
            return GetRootNodes(null).OrderByNumber();
        }

        public IEnumerable<GeneratorRow> GetRows()
        {
            return GetRows(null);
        }

        public IEnumerable<GeneratorRow> GetRows(IRow row)
        {
            // Rows are built only on the first call, so the row passed in later has no effect.
            if (_rows == null)
                GenerateRows(row);

            return _rows.AsEnumerable();
        }

        private static IEnumerable<GeneratorRow> ToRows(IEnumerable<GeneratorTreeNode> nodes, string path)
        {
            foreach (var node in nodes)
            {
                yield return node.ToRow(path + "/" + node.Number);

                // Recursing right after yielding the parent keeps each subtree directly under its
                // parent row.
                foreach (var row in ToRows(node.Nodes, path + "/" + node.Number))
                    yield return row;
            }
        }
    }
}
