using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// One version of a report: its texts and the row and column schema it shows.
  /// </summary>
  public sealed class ReportData : NumberNameDescriptionData, IReportData
  {
    public ReportData(IReport report, string number, string name, string description, IRowSchema rowSchema, IColumnSchema columnSchema) :
      base(number, name, description, true, true)
    {
      Condition.ArgumentIsNotNull(report, nameof(report));

      Report = report;
      RowSchema = rowSchema;
      ColumnSchema = columnSchema;
    }

    public IColumnSchema ColumnSchema { get; }

    public IReport Report { get; }

    public IRowSchema RowSchema { get; }
  }
}
