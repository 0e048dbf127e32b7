using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The delete functions of the context menu (359–364): each asks before it deletes through
    /// the models, and refuses what its model or its own rule keeps.
    /// </summary>
    [TestClass]
    public class DeleteMasterDataTest
    {
        /// <summary>
        /// 359: an account is deleted once the question is answered with yes.
        /// </summary>
        [TestMethod]
        public void DeleteAccount_AfterTheQuestion_IsDeleted()
        {
            var chart = ProgramSteps.CreateChart("420");

            MasterDataSteps.Execute(chart.Revenue, "Konto löschen");
            MasterDataSteps.Answer("Konto löschen", DialogResult.Yes);

            Ui.WaitUntil(() => Ui.Run(() => chart.Revenue.IsDeleted), "Konto gelöscht");
            Assert.AreEqual("1200", Ui.Run(() => string.Join(", ", chart.Class.GetAvailableAccounts().Select(a => a.Number))));
        }

        /// <summary>
        /// 360: a class that holds accounts is not deleted; the user is told so.
        /// </summary>
        [TestMethod]
        public void DeleteAccountClass_WithAccounts_IsRefused()
        {
            var chart = ProgramSteps.CreateChart("421");

            MasterDataSteps.Execute(chart.Class, "Kontenklasse löschen");
            MasterDataSteps.Answer("Kontenklasse löschen", DialogResult.OK);

            Assert.IsFalse(Ui.Run(() => chart.Class.IsDeleted));
        }

        /// <summary>
        /// 361: the default unit is not offered for deletion; a unit of its own is deleted.
        /// </summary>
        [TestMethod]
        public void DeleteAccountingUnit_OnlyBesidesTheDefault()
        {
            var unit = ProgramSteps.Save(() =>
            {
                var created = new AccountingUnit(0);
                Ui.Facade.Save<IAccountingUnit>(created);
                Ui.Facade.Save(new AccountingUnitData(created, "Stk", "Stück", "", 1m, "Stk"));
                return created;
            });

            Assert.IsFalse(MasterDataSteps.IsOffered(Ui.Run(() => Ui.Facade.Default<IAccountingUnit>()), "Einheit löschen"));
            MasterDataSteps.Execute(unit, "Einheit löschen");
            MasterDataSteps.Answer("Einheit löschen", DialogResult.Yes);

            Ui.WaitUntil(() => Ui.Run(() => unit.IsDeleted), "Einheit gelöscht");
        }

        /// <summary>
        /// 362: a main account type with an open-item type of its own names that one in its
        /// question and deletes both.
        /// </summary>
        [TestMethod]
        public void DeleteAccountType_WithItsOpenItemType_DeletesBoth()
        {
            var chart = ProgramSteps.CreateChart("422");
            var (debtors, openItems) = ProgramSteps.Save(() =>
            {
                var main = chart.Client.CreateMainAccountType(false);
                Ui.Facade.Save(main);
                Ui.Facade.Save(new AccountTypeData(main, "2", "Debitoren", ""));
                var open = chart.Client.CreateOpenItemAccountType(main);
                Ui.Facade.Save(open);
                Ui.Facade.Save(new AccountTypeData(open, "", "", ""));
                Ui.Facade.Save(new AccountTypeRule(main, open));
                return (main, open);
            });

            MasterDataSteps.Execute(debtors, "Kontenart löschen");
            MasterDataSteps.Answer("Kontenart löschen", DialogResult.OK);

            Ui.WaitUntil(() => Ui.Run(() => debtors.IsDeleted && openItems.IsDeleted), "Kontenarten gelöscht");
            Assert.IsFalse(Ui.Run(() => chart.Type.IsDeleted));
        }

        /// <summary>
        /// 363 and 364: an assessment and a document type are deleted after the question.
        /// </summary>
        [TestMethod]
        public void DeleteAssessmentAndDocumentType_AfterTheQuestion_AreDeleted()
        {
            var chart = ProgramSteps.CreateChart("423");
            var assessment = ProgramSteps.Save(() =>
            {
                var created = new Assessment();
                Ui.Facade.Save(created);
                Ui.Facade.Save(new AssessmentData(created, "9", "Prüfung", ""));
                return created;
            });

            MasterDataSteps.Execute(assessment, "Bewertung löschen");
            MasterDataSteps.Answer("Bewertung löschen", DialogResult.Yes);
            MasterDataSteps.Execute(chart.DocumentType, "Belegart löschen");
            MasterDataSteps.Answer("Belegart löschen", DialogResult.Yes);

            Ui.WaitUntil(() => Ui.Run(() => assessment.IsDeleted && chart.DocumentType.IsDeleted), "Bewertung und Belegart gelöscht");
        }
    }
}
