/*
 * Measures how long the ToDataTable extension takes to turn a DataTableReader over a large
 * generated table into a DataTable. GivenRandomTable must run first: it passes the table to the
 * base class's Given, and the test then asks Get<DataTable>() for it.
 */
using System;
using System.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MelnoFen.Base.Tests;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.MySql.Tests
{
    [TestClass]
    public class IDataReaderExtensionTest : Test
    {
        [TestMethod]
        public void TestReaderToDataTable()
        {
            GivenRandomTable();

            var stopWatch = new System.Diagnostics.Stopwatch();
            var dataTableReader = new DataTableReader(Get<DataTable>());

            // Only ToDataTable runs between Start and Stop, so building the rows and the reader
            // stays outside the timing. Nothing is asserted; the elapsed time is only printed.
            stopWatch.Start();
            dataTableReader.ToDataTable();
            stopWatch.Stop();

            Console.WriteLine(stopWatch.Elapsed);
        }

        private void GivenRandomTable()
        {
            var dataTable = new DataTable();
            dataTable.Columns.Add("Integer0", typeof(int));
            dataTable.Columns.Add("Integer1", typeof(int));
            dataTable.Columns.Add("Integer2", typeof(int));
            dataTable.Columns.Add("Integer3", typeof(int));
            dataTable.Columns.Add("Integer4", typeof(int));
            dataTable.Columns.Add("Integer5", typeof(int));
            dataTable.Columns.Add("Integer6", typeof(int));
            dataTable.Columns.Add("Integer7", typeof(int));
            dataTable.Columns.Add("Integer8", typeof(int));
            dataTable.Columns.Add("Integer9", typeof(int));
            dataTable.Columns.Add("String0", typeof(string));
            dataTable.Columns.Add("String1", typeof(string));
            dataTable.Columns.Add("String2", typeof(string));
            dataTable.Columns.Add("String3", typeof(string));
            dataTable.Columns.Add("String4", typeof(string));
            dataTable.Columns.Add("String5", typeof(string));
            dataTable.Columns.Add("String6", typeof(string));
            dataTable.Columns.Add("String7", typeof(string));
            dataTable.Columns.Add("String8", typeof(string));
            dataTable.Columns.Add("String9", typeof(string));

            // One array serves every row. Rows.Add copies its values into a new DataRow, so
            // overwriting the array on the next pass leaves earlier rows intact.
            var values = new object[20];

            for (int i = 0; i < 500_000; i++)
            {
                // Slots 0-9 feed the int columns and slots 10-19 the string columns, in the order
                // declared above. 500,000 rows of 20 values give ten million cells.
                for (int v = 0; v < 10; v++)
                    values[v] = CreateRandomInt();
                for (int v = 10; v < 20; v++)
                    values[v] = CreateRandomString(20);
                dataTable.Rows.Add(values);
            }

            Given(dataTable);
        }
    }
}
