/*
 * Builds a plan's rows and positions from tab-separated text, one entry per non-blank line. Each
 * line holds a kind marker, a number, a name and an optional description. The constructor parses
 * only when every line passes IsValidRow; otherwise the lists stay empty and the plan is
 * untouched. Each created object goes both into the plan and into this parser's list. Parents are
 * matched only against rows read earlier, so a parent row must appear above its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib;

public sealed class PlanTemplateParser
  {
  /// <summary>
  /// Prefixes must match the first column exactly, case included.
  /// </summary>
  private static readonly string[] _PositionPrefixes = ["P", "Position"];
  private static readonly string[] _RowPrefixes = ["Z", "Zeile"];
  private readonly string _template;
  private readonly List<IPosition> _positions = [];
  private readonly List<IRow> _rows = [];

  public PlanTemplateParser(IPlan plan, string template)
    {
    _template = template;

    if (IsValid())
      {
      foreach (var columns in GetTemplateRows(template).Select(r => r.Split('\t')).ToList())
        {
        // The number is truncated to 22 characters before it is used for parent matching.
        var number = columns[1].LeftMax(22);
        var name = columns[2].LeftMax(100);
        // The parent is the longest already-read row number that prefixes this number up to a
        // separator ("-./_"), e.g. "1.2.3" goes under "1.2" rather than "1" and "10" not under
        // "1"; null when no row matches.
        var parentRow = _rows.Where(r => number.StartsWith(r.Number) && (number.Length == r.Number.Length || !char.IsLetterOrDigit(r.Number[r.Number.Length - 1]) || !char.IsLetterOrDigit(number[r.Number.Length]))).OrderByDescending(r => r.Number.Length).FirstOrDefault();

        if (_RowPrefixes.Contains(columns[0]))
          {
          // Row descriptions may be up to 1024 characters, while position descriptions are cut to
          // 200.
          var description = columns.Length > 3 ? columns[3].LeftMax(1024) : string.Empty;
          var row = new Row(plan);
          var rowData = new RowData(row, parentRow, number, name, description);

          row.Add(rowData);
          plan.Add(row);
          _rows.Add(row);
          continue;
          }

        if (_PositionPrefixes.Contains(columns[0]))
          {
          var description = columns.Length > 3 ? columns[3].LeftMax(200) : string.Empty;
          var position = new Position(plan);
          // Positions take the matched row as their parent but are never added to _rows, so
          // nothing can be nested under a position. Each position starts with
          // LimitationEnum.Greater.
          var positionData = new PositionData(position, parentRow, number, name, description, LimitationEnum.Greater);

          position.Add(positionData);
          plan.Add(position);
          _positions.Add(position);
          continue;
          }
        }
      }
    }

  /// <summary>
  /// These return the internal lists themselves, not copies.
  /// </summary>
  public List<IPosition> GetPositions() => _positions;

  public List<IRow> GetRows() => _rows;

  /// <summary>
  /// An empty template has no lines, so All returns true and the template counts as valid.
  /// </summary>
  public static bool IsValid(string template) => GetTemplateRows(template).All(IsValidRow);

  public bool IsValid() => GetTemplateRows(_template).All(IsValidRow);

  /// <summary>
  /// Trimming also removes a trailing '\r' left by CRLF line endings.
  /// </summary>
  private static IEnumerable<string> GetTemplateRows(string template) => template.Split('\n').Select(r => r.Trim()).Where(r => r != string.Empty);

  /// <summary>
  /// A valid line needs at least three tab-separated columns, a known prefix and a number accepted
  /// by Util.IsValidNumber.
  /// </summary>
  private static bool IsValidRow(string row)
    {
    if (row == string.Empty)
      {
      return true;
      }

    var columns = row.Split('\t').Select(c => c.Trim()).ToArray();

    if (columns.Length < 3)
      {
      return false;
      }

    if (!_RowPrefixes.Contains(columns[0]) && !_PositionPrefixes.Contains(columns[0]))
      {
      return false;
      }

    if (!Util.IsValidNumber(columns[1]))
      {
      return false;
      }

    return true;
    }
  }
