/*
 * Defines a sealed history plugin over IColumnSchema and IColumnSchemaData, whose constructor sets
 * its caption, description and access name from resources and its access path as a fixed string.
 */
using MelnoFen.History.Classes;
using BellaZo.Mapping.Lib;

namespace BellaZo.Mapping.HistoryColumnSchema {
  public sealed class PluginHistoryColumnSchema: PluginHistoryDataDeletable<IColumnSchema, IColumnSchemaData> {

    public PluginHistoryColumnSchema() {
      Caption = Properties.Resources.Caption;
      Description = Properties.Resources.Description;
      AccessPath = "history/column_schema";
      AccessName = Properties.Resources.AccessCaption;
    }
  }
}
