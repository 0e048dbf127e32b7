/*
 * Extends the base model test for records that can be deleted: the test table also gets deletion
 * columns, and the mocked read is set up for the four-argument ExecuteRead overload.
 */
using Moq;
using BellaZo.MelnoFen.Lib;
using System;
using System.Data;

namespace MelnoFen.Base.Tests
{
    public abstract class TemplatePluginModelDeletableTest : TemplatePluginModelTest
    {
        internal override void GivenDataTable()
        {
            // Column order: id, subclass columns, creation columns, then the deletion columns.
            var dataTable = new DataTable("data_table");

            dataTable.Columns.Add("id", typeof(int));

            CustomizeDataTable(dataTable);

            dataTable.Columns.Add("user_creation", typeof(int));
            dataTable.Columns.Add("time_creation", typeof(DateTime));
            dataTable.Columns.Add("id_deletion", typeof(int));
            dataTable.Columns.Add("user_deletion", typeof(int));
            dataTable.Columns.Add("time_deletion", typeof(DateTime));

            Given(dataTable);
        }

        /// <summary>
        /// The mock matches only this exact namespace, the "select" string and both zero arguments;
        /// other calls fall back to Moq defaults.
        /// </summary>
        internal override void SetupMockPluginDirectData() => Get<Mock<IPluginDirectData>>().Setup(pdd => pdd.ExecuteRead(Get<string>(NAMESPACE_UNDER_TEST), "select", 0, 0)).Returns(new[] { Get<DataTable>() });
    }
}
