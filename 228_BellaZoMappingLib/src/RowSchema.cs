using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Zeilen-Schema: the rows of a report with the accounts linked to them.
  /// </summary>
  public sealed class RowSchema : NumberNameDescriptionObject<IRowSchemaData>, IRowSchema
  {
    private readonly List<IRow> _rows = new List<IRow>();

    public void Add(IRow row)
    {
      Condition.ArgumentIsNotNull(row, nameof(row));
      Condition.ArgumentIs(row, r => ReferenceEquals(r.Schema, this), nameof(row));

      _rows.Add(row);
    }

    public bool Contains(IRow row) => _rows.Contains(row);

    public IEnumerable<IRow> GetAvailableRootRows() => GetAvailableRows().Where(r => r.ParentRow == null);

    public IEnumerable<IRow> GetAvailableRows() => _rows.Available().OrderByNumber();

    /// <summary>
    /// The accounts of the links of every available row.
    /// </summary>
    public IEnumerable<IAccount> GetCurrentlyUsedAccounts() => GetAvailableRows().SelectMany(r => r.GetAvailableLinks()).Select(l => l.Account);

    public IEnumerable<IRow> GetRows() => _rows.AsEnumerable();
  }
}
