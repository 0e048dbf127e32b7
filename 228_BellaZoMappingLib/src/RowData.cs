using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// One version of a row's settings: texts, parent row, switch and the alternative row with its
  /// own number and name.
  /// </summary>
  public sealed class RowData : NumberNameDescriptionData, IRowData
  {
    public RowData(
      IRow row,
      IRow parent,
      string number,
      string name,
      string description,
      Switch @switch,
      IRow alternativeRow,
      string alternativeNumber,
      string alternativeName) : base(number, name, description, true, true)
    {
      Condition.ArgumentIsNotNull(row, nameof(row));

      Row = row;
      Parent = parent;
      Switch = @switch;
      AlternativeRow = alternativeRow;
      AlternativeNumber = alternativeNumber ?? string.Empty;
      AlternativeName = alternativeName ?? string.Empty;
    }

    public string AlternativeName { get; }

    public string AlternativeNumber { get; }

    public IRow AlternativeRow { get; }

    public IRow Parent { get; }

    public IRow Row { get; }

    public Switch Switch { get; }
  }
}
