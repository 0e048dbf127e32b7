using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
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
        /// 439: "Mahnung schreiben..." on a debtor's node in Kontenverwaltung offers its open items, all ticked, and the
        /// report template "Mahnung" that the new database holds (146's script); chosen, the
        /// reminder is its layout filled with the open items and the debtor (the report stand-in
        /// keeps what it prepared), and every field of the layout is data or a parameter given.
        /// </summary>
        [TestMethod]
        public void CreateReminder_FillsTheShippedTemplateWithTheOpenItemsOfTheDebtor()
        {
            var chart = ProgramSteps.CreateChart("8510");
            var debtor = OpenItemSteps.CreateDebtor(chart);
            foreach (var (number, amount) in new[] { ("R1", 119m), ("R2", 238m) })
            {
                OpenItemSteps.BookInvoice(chart, OpenItemSteps.CreateOpenItem(debtor, number, CommitmentSteps.Date), CommitmentSteps.Date, amount, "Rechnung " + number);
            }
            var prepared = FastReport.Report.Prepared.Count;

            var tree = ManagementSteps.Tree(debtor);
            ContextMenu.Click(tree, "Mahnung schreiben...");
            CommitmentSteps.Answer<FormCreateReminder>(form =>
            {
                var templates = Ui.Find<ComboBox>(Ui.Find<ControlChoiceReportTemplate>(form, "_controlChoiceReportTemplate"), "_comboBox");
                Assert.AreEqual("Mahnung", string.Join(", ", templates.Items.Cast<object>()));
                templates.SelectedIndex = 0;
            });
            Ui.WaitUntil(() => FastReport.Report.Prepared.Count > prepared, "Mahnung");

            var report = FastReport.Report.Prepared.Last();
            Assert.AreEqual("R1 119, R2 238", string.Join(", ", report.PreparedRows["OpenItems"].Select(r => Value(r, "Number") + " " + ((decimal)Value(r, "Amount")).ToString("0"))));
            Assert.AreEqual("Kunde A 357", report.GetParameterValue("Account.Name") + " " + ((decimal)report.GetParameterValue("Amount")).ToString("0"));
            foreach (Match field in Regex.Matches(report.SaveToString(), @"\[(\w+)(?:\.(\w+))?\]"))
            {
                Assert.IsTrue(report.PreparedRows.TryGetValue(field.Groups[1].Value, out var rows)
                    ? rows.All(r => r.GetType().GetProperty(field.Groups[2].Value) != null)
                    : report.GetParameterValue(field.Value.Trim('[', ']')) != null, field.Value);
            }
            Ui.Run(() => tree.FindForm().Close(), tree);
        }

        /// <summary>
        /// A column of a row of the report's data (an anonymous object of the part).
        /// </summary>
        private static object Value(object row, string column) => row.GetType().GetProperty(column).GetValue(row);
    }
}
