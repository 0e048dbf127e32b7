using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.PrintAccountingCircleLabel;
using BellaZo.Tests.Shared;
using Dymo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class PrintLabelTest
    {
        /// <summary>
        /// 400 through the context menu of the circle's row in the journal: with the label 99010 chosen, the circle's label
        /// is printed through 286 on the Dymo stand-in's printer with the circle's fields, its
        /// accounts and amounts line by line.
        /// </summary>
        [TestMethod]
        public void PrintLabel_PrintsTheCirclesFieldsOnTheChosenLabel()
        {
            var chart = ProgramSteps.CreateChart("182");
            var circle = chart.CreateCircle(new DateTime(2024, 4, 15), 119m, "Etikett");
            ProgramSteps.TransactionData.Book(circle);
            var printed = DymoLabelSoftware.Jobs.Count;

            var journal = ReportSteps.Journal(chart.Client, 1);
            ContextMenu.Click(ContextMenu.Select(journal, "Etikett"), "Buchungsetikett drucken...");
            var form = Ui.WaitForForm<FormPrintAccountingCircleLabel>();
            Ui.Run(() =>
            {
                Assert.IsFalse(form.CanAcceptDialog);
                Ui.Find<ComboBox>(form, "_comboBoxTemplate").SelectedIndex = 0;
                ((Button)form.AcceptButton).PerformClick();
            }, form);

            Ui.WaitUntil(() => DymoLabelSoftware.Jobs.Count > printed, "Druck des Etiketts");
            ReportSteps.Close(journal);
            var job = DymoLabelSoftware.Jobs.Last();
            StringAssert.StartsWith(job, "Druck 1x ");
            foreach (var field in new[] { "ID=AC" + circle.Id, "Buchungsdatum=" + circle.AccountingDate.ToShortDateString(), "Belegnummer=B1", "Buchungstext=Etikett", "Journal=1",
                "Seite=S" + Environment.NewLine + "H" + Environment.NewLine, "Konto=1200" + Environment.NewLine + "8400" + Environment.NewLine, "Mandant=Muster GmbH" })
            {
                StringAssert.Contains(job, field);
            }
        }
    }
}
