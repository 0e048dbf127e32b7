using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BellaZo.Base.Tests;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// The XML export of row and column schemas (219, 220) from the schema's context menu through
    /// their save dialogs, and the creation of a schema from the exported template (463, 206).
    /// </summary>
    [TestClass]
    public class ExportTest
    {
        /// <summary>
        /// The exported row schema, given with its client as the template of a new one, gives the
        /// same rows with the same links.
        /// </summary>
        [TestMethod]
        public void ExportRowSchema_WritesATemplateThatCreatesTheSameRowsAndLinks()
        {
            var data = MappingData.Create("2731");
            var file = ImportSteps.Path("zeilen2731.xml");
            var form = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.Export(form, data.RowSchema, "Zeilen-Schema exportieren...", file);
                var rows = XDocument.Load(file).Root.Descendants("row")
                    .Select(r => (string)r.Attribute("standardnumber") + " " + (string)r.Attribute("accountingside") + " "
                        + string.Join(",", r.Elements("link").Select(l => (string)l.Attribute("account"))))
                    .ToArray();
                CollectionAssert.AreEqual(new[] { "1 debit ", "11 debit 1200", "12 debit 1000", "2 credit ", "21 credit 8400" }, rows);

                var copy = MappingData.CreateRowSchema(form, "K2731", "Bilanz kopiert", dialog =>
                {
                    Ui.Find<ComboBoxVisibleUniqueObjectExtended>(dialog, "_comboBoxClients").Selected = data.Chart.Client;
                    dialog.SchemaTemplate = file;
                });
                CollectionAssert.AreEqual(MappingSteps.Rows(data.RowSchema), MappingSteps.Rows(copy));
            }
            finally
            {
                MappingSteps.Close(form);
            }
        }

        /// <summary>
        /// The exported column schema, given as the template of a new one, gives the same columns.
        /// </summary>
        [TestMethod]
        public void ExportColumnSchema_WritesATemplateThatCreatesTheSameColumns()
        {
            var data = MappingData.Create("2732");
            var file = ImportSteps.Path("spalten2732.xml");
            var form = MappingSteps.OpenManagement();
            try
            {
                MappingSteps.Export(form, data.ColumnSchema, "Spalten-Schema exportieren...", file);
                MappingSteps.Create<FormCreateSchema<IColumnSchema>>(form, "Spaltenschema..", dialog =>
                {
                    Ui.Find<BellaZo.Base.Lib.ControlNumberNameDescription>(dialog, "_controlNumberNameDescription").DisplayName = "Monate kopiert";
                    Ui.Find<ComboBoxVisibleUniqueObjectExtended>(dialog, "_comboBoxClients").Selected = data.Chart.Client;
                    dialog.SchemaTemplate = file;
                });
                MappingSteps.Created(() => Ui.Facade.GetAvailable<IColumnSchema>().FirstOrDefault(s => s.Name == "Monate kopiert"));
            }
            finally
            {
                MappingSteps.Close(form);
            }

            var columns = Ui.Run(() => Ui.Facade.GetAvailable<IColumnSchema>().Single(s => s.Name == "Monate kopiert").GetAvailableColumns()
                .Select(c => c.Number + " " + c.Name + " " + c.Type + " " + c.Begin.Value.ToString("dd.MM.") + "-" + c.End.Value.ToString("dd.MM."))
                .ToArray());
            CollectionAssert.AreEqual(new[] { "A Januar Data 01.01.-31.01.", "B Februar Data 01.02.-29.02." }, columns);
        }
    }
}
