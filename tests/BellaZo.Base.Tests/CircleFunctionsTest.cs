/*
 * Drives three plugin commands on a freshly booked circle: the note of the circle's account, its
 * version history, and the two controlling tags. Each test creates its own chart, books one circle
 * on the same date, and calls the command as its menu entry would. Commands that open a modal
 * dialog or message are posted, and the test then waits for that window and closes it. After that
 * it reads the result back from the database, the tagging plugin or the circle itself. Close and
 * Tagged are shared by the two tagging tests.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.EditAccountingText;
using BellaZo.Base.HistoryAccountingCircle;
using BellaZo.Base.Lib;
using BellaZo.Base.ManageAccountingCircleControlling;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ShowHistoryVersionedDataObject;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Context commands on booked circles (368, 382, 388), called as their menu entries call them.
    /// </summary>
    [TestClass]
    public class CircleFunctionsTest
    {
        private static readonly DateTime _date = new DateTime(2024, 6, 3);

        /// <summary>
        /// 368: the note of a circle's account, edited in the dialog and confirmed, is stored as
        /// the account's text.
        /// </summary>
        [TestMethod]
        public void EditAccountingText_StoresTheNoteOfTheAccount()
        {
            var chart = ProgramSteps.CreateChart("8180");
            var circle = chart.CreateCircle(_date, 100m, "Rechnung");
            ProgramSteps.TransactionData.Book(circle);
            // Single requires the booked circle to have exactly one accounting row. The note is
            // attached to that row's debit main account.
            var rowAccount = circle.GetAccountingRows().Single().MainRowAccountDebit;

            // Posted rather than run, because Execute shows the dialog modally and would block
            // until it closes. Posting lets the test find the dialog and fill it.
            Ui.Post(() => ProgramSteps.Get<PluginEditAccountingText>().Execute(rowAccount));
            var dialog = Ui.WaitForForm<FormEditAccountingText>();
            Ui.Run(() =>
            {
                var text = Ui.Find<TextBox>(dialog, "_textBox");
                // Inserting through SelectedText with Modified set puts the text in as user input
                // would, not as a plain assignment to Text.
                text.Modified = true;
                text.SelectedText = "Rückfrage beim Kunden";
                ((Button)dialog.AcceptButton).PerformClick();
            }, dialog);
            // The object is updated before the check below, so the wait ends only once the
            // dialog's confirm has been handled.
            Ui.WaitUntil(() => Ui.Run(() => rowAccount.Text) == "Rückfrage beim Kunden", "Anmerkung gespeichert");

            // The table is read directly, so the test checks the stored row and not only the
            // in-memory text. Exactly one text row for this account must exist.
            var stored = ProgramWithDatabase.Database.Query("SELECT `accounting_row_account`, `text` FROM `accounting_row_account_text`")
                .Where(r => Convert.ToInt32(r[0]) == rowAccount.Id).Select(r => r[1]).ToArray();
            CollectionAssert.AreEqual(new object[] { "Rückfrage beim Kunden" }, stored);
        }

        /// <summary>
        /// 382: a circle whose data changed shows its versions in a window titled with its journal
        /// number.
        /// </summary>
        [TestMethod]
        public void HistoryAccountingCircle_ShowsTheVersionsOfTheCircle()
        {
            var chart = ProgramSteps.CreateChart("8181");
            var circle = chart.CreateCircle(_date, 100m, "Rechnung");
            ProgramSteps.TransactionData.Book(circle);
            // Adds a second data version to the booked circle. That is why the grid below must
            // show two data rows.
            ProgramSteps.TransactionData.CreateData(circle, _date, _date, "B1", "Rechnung 17", string.Empty);
            var history = ProgramSteps.Get<PluginHistoryAccountingCircle>();

            Assert.IsTrue(Ui.Run(() => history.CanExecute(circle)));
            Ui.Run(() => history.Execute(circle));
            var form = Ui.WaitForForm<FormHistoryVersionedDataObject>();
            var grid = Ui.Find<C1FlexGrid>(form, "_c1FlexGrid");

            StringAssert.EndsWith(Ui.Run(() => form.Text, form), "Buchungskreis Journalnummer: " + circle.Journal);
            // The count excludes the fixed header rows, leaving one row per version: the booked
            // one and the one added above.
            Assert.AreEqual(2, Ui.Run(() => grid.Rows.Count - grid.Rows.Fixed, form));
            Ui.Run(() => form.Close(), form);
        }

        /// <summary>
        /// 388: circles tagged as successfully checked carry that tag, and the user is told.
        /// </summary>
        [TestMethod]
        public void SetTagSuccessfullyChecked_TagsTheCircles()
        {
            var chart = ProgramSteps.CreateChart("8182");
            var circle = chart.CreateCircle(_date, 100m, "Rechnung");
            ProgramSteps.TransactionData.Book(circle);

            Ui.Post(() => ProgramSteps.Get<PluginManageAccountingCircleControlling>().SetTagSuccessfullyChecked(circle));
            // The "Buchungskreis markiert" message must be closed before the tag is checked, or
            // the posted command would still be waiting on it.
            Close(Ui.WaitForForm(f => f.Text == "Buchungskreis markiert", () => ProgramWithDatabase.Failure));

            Assert.IsTrue(Tagged("Tag.AccountingCircle.Checked.Successfully", circle.Id));
        }

        /// <summary>
        /// 388: tagging a circle as not successfully checked removes its "successfully" tag and
        /// adds the review text to its memo.
        /// </summary>
        [TestMethod]
        public void SetTagNotSuccessfullyChecked_ReplacesTheOtherTagAndNotesTheText()
        {
            var chart = ProgramSteps.CreateChart("8183");
            var circle = chart.CreateCircle(_date, 100m, "Rechnung");
            ProgramSteps.TransactionData.Book(circle);
            var controlling = ProgramSteps.Get<PluginManageAccountingCircleControlling>();
            // The successful tag is set first, so the later command can be shown to remove it.
            Ui.Post(() => controlling.SetTagSuccessfullyChecked(circle));
            Close(Ui.WaitForForm(f => f.Text == "Buchungskreis markiert", () => ProgramWithDatabase.Failure));

            Ui.Post(() => controlling.SetTagNotSuccessfullyChecked(circle));
            var dialog = Ui.WaitForForm<FormEnterControllingText>();
            Ui.Run(() =>
            {
                Ui.Find<TextBox>(dialog, "_textBox").Text = "Beleg fehlt";
                ((Button)dialog.AcceptButton).PerformClick();
            }, dialog);
            Close(Ui.WaitForForm(f => f.Text == "Buchungskreis markiert", () => ProgramWithDatabase.Failure));

            Assert.IsTrue(Tagged("Tag.AccountingCircle.Checked.NotSuccessfully", circle.Id));
            Assert.IsFalse(Tagged("Tag.AccountingCircle.Checked.Successfully", circle.Id));
            // The whole memo is compared, so any other memo text on the circle would fail this
            // assertion.
            Assert.AreEqual(Environment.NewLine + "Prüfvermerk:" + Environment.NewLine + "Beleg fehlt", Ui.Run(() => circle.Memo));
        }

        /// <summary>
        /// Setting DialogResult ends the modal loop of a message or dialog, which closes it.
        /// </summary>
        private static void Close(Form message) => Ui.Run(() => message.DialogResult = DialogResult.OK, message);

        /// <summary>
        /// Looks through the available tags of the given kind and is true when any of them targets
        /// the circle's id.
        /// </summary>
        private static bool Tagged(string kind, int circle) =>
            Ui.Run(() => ProgramSteps.Get<IPluginTagging<AccountingCircle>>().GetAvailable(kind, false).Any(t => t.TargetId == circle));
    }
}
