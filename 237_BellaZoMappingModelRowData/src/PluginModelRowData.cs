/*
 * Maps row data objects to and from stored records, sending nine values on insert and rebuilding a
 * RowData from columns 1 through 9 on read, then attaching each object to its Row's collection.
 */
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.ModelRowData.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.ModelRowData
{
    public sealed class PluginModelRowData : PluginModel<IRowData>
    {

        public PluginModelRowData()
        {
            Config = Resources.Config;
            AutoLoad = false;
        }

        /// <summary>
        /// The Contains check stops an object already in its Row from being added a second time.
        /// </summary>
        protected override void AfterInsert(IRowData rowData)
        {
            if (!rowData.Row.Contains(rowData))
            {
                rowData.Row.Add(rowData);
            }
        }

        protected override void AfterSelect(IRowData rowData)
        {
            rowData.Row.Add(rowData);
        }

        /// <summary>
        /// Kept in the order RowToObject reads the columns, from Row first to AlternativeName last.
        /// </summary>
        protected override object[] ObjectToInsertParams(IRowData rowData) =>
            new object[]
            {
                rowData.Row,
                rowData.Parent,
                rowData.Number,
                rowData.Name,
                rowData.Description,
                rowData.Switch,
                rowData.AlternativeRow,
                rowData.AlternativeNumber,
                rowData.AlternativeName
            };

        /// <summary>
        /// Column 0 is not read here, and column 6 is parsed as a Switch value.
        /// </summary>
        protected override IRowData RowToObject() =>
            new RowData(
            Read<IRow>(1),
            Read<IRow>(2),
            ReadString(3),
            ReadString(4),
            ReadString(5),
            ReadEnum<Switch>(6),
            Read<IRow>(7),
            ReadString(8),
            ReadString(9)
            );

    }
}
