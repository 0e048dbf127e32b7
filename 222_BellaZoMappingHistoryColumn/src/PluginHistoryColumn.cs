/*
 * Registers a column history plugin: the constructor sets its caption, description and access
 * path, and GetHandles picks the columns to search from a related report or column schema,
 * deferring every other case to the base class.
 */
using MelnoFen.History.Classes;
using BellaZo.Mapping.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Mapping.HistoryColumn
{
    /// <summary>
    /// Column Historyプラグイン
    /// </summary>
    public sealed class PluginHistoryColumn : PluginHistoryDataDeletable<IColumn, IColumnData>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PluginHistoryColumn()
        {
            Caption = Properties.Resources.Caption;
            Description = Properties.Resources.Description;

            AccessPath = "history/column";
            AccessName = Properties.Resources.AccessCaption;
        }

        /// <summary>
        /// 検索対象を取得
        /// </summary>
        protected override List<IColumn> GetHandles(object related)
        {
            if (related is IReport report)
            {
                // A report without a column schema skips this branch and ends at the base call
                // below.
                if (report.ColumnSchema != null)
                {
                    return report.ColumnSchema.GetColumns().ToList();
                }
            }
            else if (related is IColumnSchema schema)
            {
                return schema.GetColumns().ToList();
            }
            // Reached for null, for unrelated types and for reports lacking a schema.
            return base.GetHandles(related);
        }
    }
}
