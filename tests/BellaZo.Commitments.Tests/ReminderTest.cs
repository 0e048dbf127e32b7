using System;
using System.Linq;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using BellaZo.ZennoVel.CreateReminder;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.Commitments.Tests
{
    [TestClass]
    public class ReminderTest
    {
        /// <summary>
        /// 439: "Mahnung schreiben..." on a debtor's node in Kontenverwaltung offers its open items, all ticked; with a report
        /// template chosen, the reminder is the template filled with the open item and the
        /// debtor (the report stand-in keeps what it prepared).
        /// </summary>
        [TestMethod]
        public void CreateReminder_FillsTheChosenTemplateWithTheOpenItemsOfTheDebtor()
        {
            var chart = ProgramSteps.CreateChart("8510");
            var debtor = OpenItemSteps.CreateDebtor(chart);
            var item = OpenItemSteps.CreateOpenItem(debtor, "R1", CommitmentSteps.Date);
            OpenItemSteps.BookInvoice(chart, item, CommitmentSteps.Date, 119m, "Rechnung R1");
            var template = new ReportTemplate("mahnung");
            ProgramSteps.Save(() =>
            {
                Ui.Facade.Save(template);
                Ui.Facade.Save(new ReportTemplateData(template, "1", "Mahnung", "", "<report>Mahnung</report>"));
            });
            var prepared = FastReport.Report.Prepared.Count;

            var tree = ManagementSteps.Tree(debtor);
            ContextMenu.Click(tree, "Mahnung schreiben...");
            CommitmentSteps.Answer<FormCreateReminder>(form => Ui.Find<ControlChoiceReportTemplate>(form, "_controlChoiceReportTemplate").Selected = template);
            Ui.WaitUntil(() => FastReport.Report.Prepared.Count > prepared, "Mahnung");

            var report = FastReport.Report.Prepared.Last();
            Assert.AreEqual("<report>Mahnung</report>", report.SaveToString());
            Assert.AreEqual("R1 119", string.Join(", ", report.PreparedRows["OpenItems"].Select(r => Value(r, "Number") + " " + ((decimal)Value(r, "Amount")).ToString("0"))));
            Assert.AreEqual("Kunde A 119", report.GetParameterValue("Account.Name") + " " + ((decimal)report.GetParameterValue("Amount")).ToString("0"));
            Ui.Run(() => tree.FindForm().Close(), tree);
        }

        /// <summary>
        /// A column of a row of the report's data (an anonymous object of the part).
        /// </summary>
        private static object Value(object row, string column) => row.GetType().GetProperty(column).GetValue(row);
    }
}
