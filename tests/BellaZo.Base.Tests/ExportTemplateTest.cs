/*
 * Exports a client as an XML template through the program's menu and checks that the template
 * reads back as the same chart. The test opens the export page from the client's context function,
 * then sets a file name and clicks execute on the UI thread. It answers the confirmation box and
 * then parses the written file into a fresh client with the template parser. The cleanup closes
 * every window left open, so the next test starts without the import and export window.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using BellaZo.Base.ExportTemplate;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class ExportTemplateTest
    {
        /// <summary>
        /// Closes every MDI child still open after each test, working over a copied list so that
        /// closing forms does not change the collection being looped over.
        /// </summary>
        [TestCleanup]
        public void CloseWindows() => Ui.Run(() =>
        {
            foreach (var form in ProgramWithDatabase.Main.MdiChildren.ToList())
            {
                form.Close();
            }
        });

        /// <summary>
        /// 379: "create template" on a client opens the export page of the import and export
        /// window; the XML it writes reads back through the Base library's template parser into
        /// another client as the same chart.
        /// </summary>
        [TestMethod]
        public void ExportClient_WritesATemplateThatReadsBackAsTheSameChart()
        {
            var chart = ProgramSteps.CreateChart("450");
            // A new GUID in the name keeps runs from reading an older template; the file is
            // deleted once it has been parsed.
            var file = Path.Combine(Path.GetTempPath(), "bz-template-" + System.Guid.NewGuid().ToString("N") + ".xml");

            MasterDataSteps.Execute(chart.Client, "Vorlage erstellen...");
            var page = ProgramSteps.Get<PluginExportTemplate>();
            // The page counts as open once its control has a handle and proposes a file name
            // ending in ".xml".
            Ui.WaitUntil(() => Ui.Run(() => page.BaseControl.IsHandleCreated && page.BaseControl.FileName.EndsWith(".xml")), "Exportseite geöffnet");
            // Posted rather than run, so the click's export job can show its modal box without
            // blocking; the next line answers that box.
            Ui.Post(() =>
            {
                page.BaseControl.FileName = file;
                Ui.Find<Button>(page.BaseControl, "_buttonExecute").PerformClick();
            });
            MasterDataSteps.Answer("Vorlage exportieren", DialogResult.OK);

            var parser = Ui.Run(() =>
            {
                // Parsing into a new, unsaved client shows that the chart comes from the file
                // alone.
                var read = new MandatoryClientXmlTemplateParser(new MandatoryClient());
                read.Parse(XDocument.Load(file));
                return read;
            });
            File.Delete(file);
            Assert.AreEqual("1 Sachkonten: 1200 Bank Asset, 8400 Erlöse Nominal", Ui.Run(() =>
                string.Join(", ", parser.GetAccountTypeDatas().Select(d => d.Number + " " + d.Name)) + ": "
                + string.Join(", ", parser.GetAccountDatas().OrderBy(d => d.Number).Select(d => d.Number + " " + d.Name + " " + d.Category))));
        }
    }
}
