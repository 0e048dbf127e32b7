using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// A row of a row schema. Its side is fixed when it is created; parent, switch and alternative
  /// row come from the latest data version, so moving a row is a new version. A row counts as
  /// deleted as well once its parent row is.
  /// </summary>
  public sealed class Row : NumberNameDescriptionObject<IRowData>, IRow
  {
    private readonly List<ILink> _links = new List<ILink>();

    public Row(IRowSchema schema, AccountingSide side) : base(schema)
    {
      Condition.ArgumentIsNotNull(schema, nameof(schema));

      Schema = schema;
      Side = side;
    }

    public IRow AlternativeRow => FromLastData(d => d.AlternativeRow);

    public string AlternativeName => FromLastData(d => d.AlternativeName);

    public string AlternativeNumber => FromLastData(d => d.AlternativeNumber);

    public ILinkedNode AlternativeParent => AlternativeRow;

    public override bool IsImplicitDeleted => base.IsImplicitDeleted || ParentRow != null && ParentRow.IsDeleted;

    public IRow ParentRow => FromLastData(d => d.Parent);

    /// <summary>
    /// A row stands below its parent row, a root row below its schema.
    /// </summary>
    public override IUserDeletableObject Parent => (IUserDeletableObject)ParentRow ?? Schema;

    public IRowSchema Schema { get; }

    public AccountingSide Side { get; }

    public string StandardName => Name;

    public string StandardNumber => Number;

    public ILinkedNode StandardParent => ParentRow;

    /// <summary>
    /// Without data a row has no switch.
    /// </summary>
    public Switch Switch => FromLastData(d => d.Switch, Switch.Never);

    public void Add(ILink link)
    {
      Condition.ArgumentIsNotNull(link, nameof(link));
      Condition.ArgumentIs(link, l => ReferenceEquals(l.Row, this), nameof(link));

      _links.Add(link);
    }

    public bool Contains(ILink link) => _links.Contains(link);

    public IEnumerable<ILink> GetAvailableLinks() => _links.Available().OrderByNumber();

    /// <summary>
    /// The subrows of the next level.
    /// </summary>
    public IEnumerable<IRow> GetAvailableRows() => Schema.GetAvailableRows().Where(r => r.ParentRow == this).OrderByNumber();

    /// <summary>
    /// What hangs below this row in the report: its subrows, then its links.
    /// </summary>
    public IEnumerable<ILinkedObject> GetLinkedObjects() => GetAvailableRows().Cast<ILinkedObject>().Concat(GetAvailableLinks());

    /// <summary>
    /// From the root row down to the parent row.
    /// </summary>
    public IEnumerable<IRow> GetPredecessors() => ParentRow == null ? Enumerable.Empty<IRow>() : ParentRow.GetPredecessors().Concat(new[] { ParentRow });
  }
}
