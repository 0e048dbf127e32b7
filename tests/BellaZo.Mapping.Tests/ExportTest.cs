using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BellaZo.Base.Tests;
using BellaZo.Mapping.CreateColumnSchema;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// The XML export of row and column schemas (219, 220) through their save dialogs, and the
    /// creation of a column schema from the exported template (206).
    /// </summary>
    [TestClass]
    public class ExportTest
    {
        [TestMethod]
        public void ExportRowSchema_WritesTheRowsWithTheirLinkedAccounts()
        {
            var data = MappingData.Create("2731");
            var file = ImportSteps.Path("zeilen2731.xml");

            ContextMenu.Click("Zeilen-Schema exportieren...", data.RowSchema);
            ImportSteps.AnswerFileDialog(file);
            ImportSteps.Answer("Export", DialogResult.OK);

            var rows = XDocument.Load(file).Root.Descendants("row")
                .Select(r => (string)r.Attribute("standardnumber") + " " + (string)r.Attribute("accountingside") + " "
                    + string.Join(",", r.Elements("link").Select(l => (string)l.Attribute("account"))))
                .ToArray();
            CollectionAssert.AreEqual(new[] { "1 debit ", "11 debit 1200", "12 debit 1000", "2 credit 8400" }, rows);
        }

        /// <summary>
        /// The exported column schema, given as the template of a new one, gives the same columns.
        /// </summary>
        [TestMethod]
        public void ExportColumnSchema_WritesATemplateThatCreatesTheSameColumns()
        {
            var data = MappingData.Create("2732");
            var file = ImportSteps.Path("spalten2732.xml");
            ContextMenu.Click("Spalten-Schema exportieren...", data.ColumnSchema);
            ImportSteps.AnswerFileDialog(file);
            ImportSteps.Answer("Export", DialogResult.OK);

            MappingSteps.Call<PluginCreateColumnSchema>();
            MappingSteps.Create<FormCreateSchema<IColumnSchema>>(form =>
            {
                Ui.Find<BellaZo.Base.Lib.ControlNumberNameDescription>(form, "_controlNumberNameDescription").DisplayName = "Monate kopiert";
                Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxClients").Selected = data.Chart.Client;
                form.SchemaTemplate = file;
            });

            var columns = Ui.Run(() => Ui.Facade.GetAvailable<IColumnSchema>().Single(s => s.Name == "Monate kopiert").GetAvailableColumns()
                .Select(c => c.Number + " " + c.Name + " " + c.Type + " " + c.Begin.Value.ToString("dd.MM.") + "-" + c.End.Value.ToString("dd.MM."))
                .ToArray());
            CollectionAssert.AreEqual(new[] { "A Januar Data 01.01.-31.01.", "B Februar Data 01.02.-29.02." }, columns);
        }
    }
}
