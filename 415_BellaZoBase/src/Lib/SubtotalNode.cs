/*
 * Builds a tree of subtotal nodes in which leaves hold decimal values keyed by a column id and
 * inner nodes get theirs by summing their children. A root is made with the parameterless
 * constructor, and every further node comes from AddChild, which records its parent. Values are
 * written through the indexer on leaves only, because the setter throws once a node has children.
 * RecalculateHidden and RecalculateValue are then called on an inner node and recurse into its
 * subtree. Row and SumRow link a node to grid rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
  internal class SubtotalNode
  {
    private readonly List<SubtotalNode> _children = new List<SubtotalNode>();
    private readonly List<SubtotalDetailRow> _detailRows = new List<SubtotalDetailRow>();
    private readonly Dictionary<int, decimal> _values = new Dictionary<int, decimal>();

    /// <summary>
    /// Private, so children are built only through AddChild, which sets Parent to the node that
    /// stores them.
    /// </summary>
    private SubtotalNode(SubtotalNode parent, string number, string name, string remarks, INumberNameDescriptionObject obj, decimal factor, string symbol)
    {
      Parent = parent;
      Number = number;
      Name = name;
      Remarks = remarks;
      Object = obj;
      Factor = factor;
      Symbol = symbol;
    }

    /// <summary>
    /// Root constructor: Factor stays 0, and Name, Number, Remarks, Object and Symbol stay null.
    /// </summary>
    internal SubtotalNode()
    {
      Parent = null;
    }

    internal List<SubtotalNode> Children => _children;

    internal List<SubtotalDetailRow> DetailRows => _detailRows;

    internal decimal Factor { get; }

    internal bool HasChildren => _children.Any();

    internal bool HasDetails => _detailRows.Any();

    /// <summary>
    /// A missing id reads as null, not 0. Setting null removes the entry. Inner nodes reject writes
    /// because RecalculateValue produces their values.
    /// </summary>
    internal decimal? this[int id]
    {
      get { return _values.ContainsKey(id) ? new decimal?(_values[id]) : null; }
      set
      {
        if (_children.Count > 0)
        {
          throw new InvalidOperationException();
        }
        if (!value.HasValue)
        {
          if (_values.ContainsKey(id))
          {
            _values.Remove(id);
          }
        }
        else
        {
          _values[id] = value.Value;
        }
      }
    }

    internal bool Hidden { get; set; }

    public bool IsLeaf => _children.Count == 0;

    internal string Name { get; }

    internal string Number { get; }

    internal INumberNameDescriptionObject Object { get; }

    internal SubtotalNode Parent { get; }

    internal string Remarks { get; }

    internal C1.Win.C1FlexGrid.Row Row { get; set; }

    internal bool RowIsExpanded => Row != null && Row.Node.Expanded;

    internal C1.Win.C1FlexGrid.Row SumRow { get; set; }

    internal string Symbol { get; set; }

    /// <summary>
    /// Depth-first. A node with no children yields itself, and hidden leaves are included.
    /// </summary>
    public IEnumerable<SubtotalNode> GetLeaves()
    {
      return !IsLeaf
        ? _children.SelectMany(c => c.GetLeaves())
        : new[] { this };
    }

    internal SubtotalNode AddChild(string number, string name, string remarks, INumberNameDescriptionObject obj, decimal factor, string symbol)
    {
      SubtotalNode child = new SubtotalNode(this, number, name, remarks, obj, factor, symbol);
      _children.Add(child);
      return child;
    }

    internal void Add(SubtotalDetailRow row)
    {
      Condition.ArgumentIsNotNull(row, "row");
      _detailRows.Add(row);
    }

    /// <summary>
    /// Resets children, values, details and SumRow. Row and Hidden are kept.
    /// </summary>
    internal void Clear()
    {
      SumRow = null;
      _children.Clear();
      _values.Clear();
      _detailRows.Clear();
    }

    /// <summary>
    /// Counts direct children only, not grandchildren.
    /// </summary>
    internal int GetChildCount(bool includeHidden)
    {
      return !includeHidden ? _children.Count(child => !child.Hidden) : _children.Count;
    }

    /// <summary>
    /// Counts every descendant but not the starting node. For a root with 2 children that each have
    /// 3 leaves, the result is 2 + 3 + 3 = 8.
    /// </summary>
    internal int GetTotalOfNodes(SubtotalNode node = null)
    {
      node = node ?? this;
      var count = 0;
      foreach (SubtotalNode child in node.Children)
      {
        count++;

        if (child.HasChildren)
        {
          count += GetTotalOfNodes(child);
        }

      }

      return count;
    }

    /// <summary>
    /// Post-order: inner children are recalculated first, and leaves keep their externally set
    /// Hidden. The node then becomes hidden exactly when all its children are hidden, which
    /// overwrites any earlier value.
    /// </summary>
    internal void RecalculateHidden()
    {
      if (IsLeaf)
      {
        throw new InvalidOperationException("Diese Methode kann nicht auf Blattknoten aufgerufen werden.");
      }
      foreach (var c in _children.Where(c => !c.IsLeaf))
      {
        c.RecalculateHidden();
      }
      Hidden = _children.All(c => c.Hidden);
    }

    /// <summary>
    /// Sums the visible children's values weighted by Factor, first recalculating inner children.
    /// With A = 100 (factor 1), B = 40 (factor -1) and C hidden, the result is 60. If no visible
    /// child has a value, the id is removed rather than set to 0.
    /// </summary>
    internal void RecalculateValue(int id)
    {
      if (IsLeaf)
      {
        throw new InvalidOperationException("Diese Methode kann nicht auf Blattknoten aufgerufen werden.");
      }
      decimal? sum = null;
      foreach (SubtotalNode child in _children.Where(c => !c.Hidden))
      {
        if (!child.IsLeaf)
        {
          child.RecalculateValue(id);
        }
        decimal? value = child[id];
        // The sum starts from null, so children without a value don't turn an empty total into 0.
        if (value.HasValue) sum = (sum ?? 0) + (value * child.Factor);
      }
      if (!sum.HasValue)
      {
        if (_values.ContainsKey(id))
        {
          _values.Remove(id);
        }
      }
      else
      {
        _values[id] = sum.Value;
      }
    }
  }
}
