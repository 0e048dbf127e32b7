using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
  /// <summary>
  /// Auswertung: a row schema and a column schema, both from the latest data version.
  /// </summary>
  public sealed class Report : NumberNameDescriptionObject<IReportData>, IReport
  {
    public IColumnSchema ColumnSchema => FromLastData(d => d.ColumnSchema);

    public bool HasDynamicData => ColumnSchema != null && ColumnSchema.HasDynamicData;

    public bool HasFilterAccounts => ColumnSchema != null && ColumnSchema.HasFilterAccounts;

    public bool HasSpecialAssessments => ColumnSchema != null && ColumnSchema.HasSpecialAssessments;

    public IRowSchema RowSchema => FromLastData(d => d.RowSchema);
  }
}
