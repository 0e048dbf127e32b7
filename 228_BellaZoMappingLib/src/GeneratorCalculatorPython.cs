/*
 * Evaluates formula columns as IronPython expressions over the values of the other columns. The
 * constructor compiles one expression per formula column and maps every column number to a Python
 * variable name. Complete then runs the formulas in number order within one scope and writes each
 * result back into the passed dictionary, so a later formula can read an earlier one's result. Any
 * exception is traced and ends the run, which leaves the formulas that come after it uncomputed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using IronPython.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using BellaZo.MelnoFen.Lib;
namespace BellaZo.Mapping.Lib
{
    public class GeneratorCalculatorPython : IGeneratorCalculator
    {
        private readonly List<ColumnVariable> _columnVariables;

        private readonly List<IColumn> _formulaColumns;

        private readonly ScriptEngine _engine = Python.CreateEngine();

        private readonly Dictionary<IColumn, CompiledCode> _sources = new Dictionary<IColumn, CompiledCode>();

        public GeneratorCalculatorPython(IEnumerable<IColumn> columns)
        {
            // Sorting by number sets the order in which Complete evaluates, and so which earlier
            // results a formula can see.
            _formulaColumns = columns
                .Where(c => c.Type == ColumnType.Formula)
                .OrderByNumber()
                .ToList();

            _columnVariables = columns
                .Select(c => new ColumnVariable
                {
                    Column = c,
                    Variable = GetVariableName(c)
                })
                .ToList();

            foreach (var column in _formulaColumns)
            {
                CompiledCode compiledSource;

                try
                {
                    var source = _engine.CreateScriptSourceFromString(column.Formula, SourceCodeKind.Expression);
                    compiledSource = source.Compile();
                }
                catch (SyntaxErrorException)
                {
                    // A formula that fails to parse is replaced by the constant expression 0, so
                    // its column always evaluates to zero.
                    var source = _engine.CreateScriptSourceFromString("0", SourceCodeKind.Expression);
                    compiledSource = source.Compile();
                }

                _sources.Add(column, compiledSource);
            }
        }

        public void Complete(IDictionary<IColumn, decimal> values)
        {
            try
            {
                // A single scope is shared by all formulas, so variables bound for an earlier
                // formula stay visible to later ones.
                var runtime = _engine.Runtime.CreateScope();

                foreach (var column in _formulaColumns)
                {
                    foreach (var columnVariable in GetBaseVariables(column))
                        runtime.SetVariable(columnVariable.Variable, values[columnVariable.Column]);

                    values[column] = _sources[column].Execute<decimal>(runtime);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
        }

        private IEnumerable<ColumnVariable> GetBaseVariables(IColumn column)
        {
            // Numbers are compared as strings, so a column numbered "10" counts as lower than one
            // numbered "9".
            return _columnVariables.Where(
                cv => cv.Column.Number.CompareTo(column.Number) < 0 || cv.Column.Type == ColumnType.Data);
        }

        /// <summary>
        /// Removes dashes and dots and adds an underscore before a leading digit, so "1.2-3"
        /// becomes "_123" and "A.1" becomes "A1".
        /// </summary>
        private static string GetVariableName(IColumn column)
        {
            var result = column.Number;

            result = result.Replace("-", string.Empty).Replace(".", string.Empty);
            result = Regex.IsMatch(result, "^[0-9]") ? "_" + result : result;

            return result;
        }

        private struct ColumnVariable
        {
            public IColumn Column;

            public string Variable;
        }
    }
}
