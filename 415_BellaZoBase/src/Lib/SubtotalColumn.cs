/*
 * Wraps a grid column together with the number format and the null-balance flag that a subtotal
 * grid uses for it; the constructor sets both values, so the field's initial true is always
 * replaced.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;

using C1.Win.C1FlexGrid;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
  internal class SubtotalColumn
  {
    private readonly Column _column;
    private bool _handleNullBalances = true;

    internal SubtotalColumn(Column column, NumberFormatInfo info, bool handleNullBalances)
    {
      _column = column;
      FormatInfo = info;
      _handleNullBalances = handleNullBalances;
    }

    internal Column Column => _column;

    /// <summary>
    /// The position of the wrapped column in the grid, read live from Column.Index, so it follows
    /// the column if it moves.
    /// </summary>
    internal int DisplayIndex => _column.Index;

    internal NumberFormatInfo FormatInfo { get; set; }

    internal bool HandleNullBalances
    {
      get { return _handleNullBalances; }
      set { _handleNullBalances = value; }
    }
  }
}
