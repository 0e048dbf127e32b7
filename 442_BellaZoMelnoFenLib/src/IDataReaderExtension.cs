using System.Collections.Generic;
using System.Data;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Reads the results of a data reader into tables.
    /// </summary>
    public static class IDataReaderExtension
    {
        /// <summary>
        /// The current result of the reader as a table, one column per field.
        /// </summary>
        public static DataTable ToDataTable(this IDataReader reader)
        {
            Condition.ArgumentIsNotNull(reader, nameof(reader));

            var table = new DataTable();
            for (var i = 0; i < reader.FieldCount; i++)
            {
                table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
            }

            var values = new object[reader.FieldCount];
            table.BeginLoadData();
            while (reader.Read())
            {
                reader.GetValues(values);
                table.LoadDataRow(values, true);
            }
            table.EndLoadData();
            return table;
        }

        /// <summary>
        /// Every result of the reader as a table.
        /// </summary>
        public static DataTable[] ToDataTables(this IDataReader reader)
        {
            Condition.ArgumentIsNotNull(reader, nameof(reader));

            var tables = new List<DataTable>();
            do
            {
                tables.Add(reader.ToDataTable());
            }
            while (reader.NextResult());
            return tables.ToArray();
        }
    }
}
