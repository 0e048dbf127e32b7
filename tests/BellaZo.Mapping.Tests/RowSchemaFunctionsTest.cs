using System.Linq;
using System.Windows.Forms;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Mapping.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Mapping.Tests
{
    /// <summary>
    /// The context functions on a row schema and its rows (202, 203, 204, 211) and the veto on
    /// deleting an assessment that a column uses (212), from the context menu.
    /// </summary>
    [TestClass]
    public class RowSchemaFunctionsTest
    {
        [TestMethod]
        public void CheckForCircles_ShowsTheRowsOfTheCircle()
        {
            var data = MappingData.Create("2721");
            ContextMenu.Click("Zeilen-Schema auf Zirkelbezüge prüfen", data.RowSchema);
            StringAssert.Contains(ImportSteps.Answer("Kein Zirkelbezug", DialogResult.OK), "Z2721");

            // Aktiva takes the cash row, which lies below it, as its alternative row.
            MappingData.SetSwitch(data.Assets, Switch.Debit, data.CashRow);
            ContextMenu.Click("Zeilen-Schema auf Zirkelbezüge prüfen", data.RowSchema);
            var message = ImportSteps.Answer("Zirkelbezug", DialogResult.OK);
            StringAssert.Contains(message, "1 Aktiva");
            StringAssert.Contains(message, "1-12 Kassenbestand");
        }

        [TestMethod]
        public void CheckForDuplicateAccounts_ListsTheAccountLinkedTwice()
        {
            var data = MappingData.Create("2722");
            ProgramSteps.Save(() =>
            {
                var link = new Link(data.CashRow, data.Chart.Bank);
                Ui.Facade.Save(link);
                Ui.Facade.Save(new LinkData(link, Switch.Never, null));
            });
            ContextMenu.Click("Zeilen-Schema auf doppelte Konten prüfen", data.RowSchema);
            var message = ImportSteps.Answer(string.Empty, DialogResult.OK);

            StringAssert.Contains(message, "1200 - Bank");
            StringAssert.Contains(message, "1-11 Bankguthaben");
            StringAssert.Contains(message, "1-12 Kassenbestand");
            Assert.IsFalse(message.Contains("1000"), message);
        }

        [TestMethod]
        public void CheckForMissingAlternatives_ListsTheSwitchedRowWithoutAlternative()
        {
            var data = MappingData.Create("2723");
            MappingData.SetSwitch(data.BankRow, Switch.Debit, null);
            ContextMenu.Click("Zeilen-Schema auf fehlende Alternativzeilen prüfen", data.RowSchema);

            Assert.AreEqual("1-11 Bankguthaben", ImportSteps.Answer(string.Empty, DialogResult.OK).Trim());
        }

        /// <summary>
        /// A row below another can be deleted; a root row is not offered.
        /// </summary>
        [TestMethod]
        public void DeleteRow_DeletesTheRowAfterTheQuestion()
        {
            var data = MappingData.Create("2724");
            CollectionAssert.DoesNotContain(ContextMenu.Entries(data.Assets), "Zeile löschen");

            ContextMenu.Click("Zeile löschen", data.CashRow);
            ImportSteps.Answer("Zeile löschen", DialogResult.Yes);

            Ui.WaitUntil(() => Ui.Run(() => data.CashRow.IsDeleted), "Zeile gelöscht");
            Assert.AreEqual("11", Ui.Run(() => string.Join(",", data.Assets.GetAvailableRows().Select(r => r.Number))));
        }

        [TestMethod]
        public void DeleteAssessment_IsVetoedWhileAColumnUsesIt()
        {
            var data = MappingData.Create("2725");
            var assessment = ProgramSteps.Save(() =>
            {
                var created = new Assessment();
                Ui.Facade.Save(created);
                Ui.Facade.Save(new AssessmentData(created, "P2725", "Prüfung", ""));
                Ui.Facade.Save(new ColumnData(data.January31, "A", "Januar", "", ColumnType.Data, created, MappingData.January,
                    MappingData.February.AddDays(-1), TransactionDataEnum.Both, null, null));
                return created;
            });

            ContextMenu.Click("Bewertung löschen", assessment);
            var message = ImportSteps.Answer("Bewertung löschen", DialogResult.OK);

            StringAssert.Contains(message, "P2725");
            StringAssert.Contains(message, "A Januar");
            Assert.IsFalse(Ui.Run(() => assessment.IsDeleted));
        }
    }
}
