/*
 * Drives the commitment window end to end on a fresh chart, through the steps in CommitmentSteps
 * and the UI helpers in Ui, which run each access on the window's UI thread. Each test creates its
 * chart, opens the window and builds its type, commitment and positions in that order, because
 * every later step needs the object made before it. The tests then read values back from the tree
 * pages, the models or the database tables. Every test closes the window it opened.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Commitments.Finishing;
using BellaZo.Commitments.Lib;
using BellaZo.Commitments.Management;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Commitments.Tests
{
    [TestClass]
    public class CommitmentTest
    {
        /// <summary>
        /// 447 with 025, 024, 026: the window's menu creates a commitment type, a commitment of it
        /// and two positions, which the tree and the models hold; the pages of the type (031),
        /// the commitment (030) and the positions (032) store their edits with "Übernehmen".
        /// </summary>
        [TestMethod]
        public void Window_CreatesTypeCommitmentAndTwoPositions_AndItsPagesStoreTheirEdits()
        {
            var chart = ProgramSteps.CreateChart("8501");
            var window = CommitmentSteps.OpenWindow();
            // The type, commitment and positions are created through the window's menu, so the
            // tree and the models already hold them when the pages are opened.
            var type = CommitmentSteps.CreateType(window, chart, "8501");
            var commitment = CommitmentSteps.CreateCommitment(window, chart, type, "Wartung");
            CommitmentSteps.CreatePosition(window, chart, commitment, 2, 50m, "Filter");
            var oil = CommitmentSteps.CreatePosition(window, chart, commitment, 1, 30m, "Öl");

            // The page is picked by node and caption, and "Übernehmen" (Apply) stores the edit.
            // Apply runs before the next page is opened, so each edit is stored while its own page
            // is still shown.
            var typePage = CommitmentSteps.Page<ControlCommitmentType>(window, type, "Zweckbestimmung");
            Ui.Run(() => Ui.Find<TextBox>(typePage, "_textBoxName").Text = "Serviceaufträge", window);
            CommitmentSteps.Apply(window);
            var commitmentPage = CommitmentSteps.Page<ControlCommitment>(window, commitment, "Verpflichtung");
            Ui.Run(() => Ui.Find<TextBox>(commitmentPage, "_textBoxName").Text = "Jahreswartung", window);
            CommitmentSteps.Apply(window);
            var positions = CommitmentSteps.Page<ControlPositions>(window, commitment, "Positionen");
            Ui.Run(() =>
            {
                var grid = CommitmentSteps.PositionGrid(positions);
                // The row is found by its UserData instead of its position in the grid, so the
                // order of the rows does not matter. Typing 3 into the quantity raises the oil
                // position from 1 to 3.
                CommitmentSteps.Type(grid, grid.Rows.Cast<C1.Win.C1FlexGrid.Row>().Single(r => r.UserData == oil).Index, "ColumnQuantity", "3");
            }, window);
            CommitmentSteps.Apply(window);

            // Positions are ordered by Id, so Filter comes before oil because it was created
            // first. The total is 2 x 50.00 + 3 x 30.00 = 100 + 90 = 190.00.
            var read = Ui.Run(() => type.Name + ": " + commitment.Name + " (" + commitment.GetAssignedAccount().Number + "), "
                + string.Join(", ", commitment.GetAvailablePositions().OrderBy(p => p.Id).Select(p => p.Quantity + " x " + p.Amount.ToString("0.00") + " " + p.Text + " (" + p.GetRootAccount().Number + ")"))
                + "; " + commitment.Amount.ToString("0.00"));
            Assert.AreEqual("Serviceaufträge: Jahreswartung (1200), 2 x 50.00 Filter (8400), 3 x 30.00 Öl (8400); 190.00", read);
            Ui.Run(() => window.Close(), window);
            // The edit adds a data row instead of overwriting the old one, so the type keeps its
            // created name and its new name, read in id order.
            CollectionAssert.AreEqual(new[] { "Aufträge 8501", "Serviceaufträge" },
                ProgramWithDatabase.Database.Query("SELECT `name` FROM `commitment_type_data` WHERE `commitment_type` = " + type.Id + " ORDER BY `id`").Select(r => r[0]).ToArray());
            // The single amount typed as 50,00 (the German format of the program's users).
            Assert.AreEqual(50m, ProgramWithDatabase.Database.Query("SELECT d.`amount` FROM `commitment_position_data` d JOIN `commitment_position` p ON p.`id` = d.`commitment_position` WHERE d.`text` = 'Filter' AND p.`commitment` = " + commitment.Id).Select(r => Convert.ToDecimal(r[0])).Distinct().Single());
        }

        /// <summary>
        /// 031: the page of a type created with the commitment's side (debit) shows it and the
        /// positions' side (credit), which follows it.
        /// </summary>
        [TestMethod]
        public void TypePage_ShowsTheSidesTheTypeWasCreatedWith()
        {
            var chart = ProgramSteps.CreateChart("8507");
            var window = CommitmentSteps.OpenWindow();
            CommitmentSteps.CreateType(window, chart, "8507");

            // Without a node argument, the page is taken from the window as the creation steps
            // left it.
            var page = CommitmentSteps.Page<ControlCommitmentType>(window, "Zweckbestimmung");
            // Each side control holds its radio buttons in its first child. The checked button's
            // text is taken for each side, so the result is one text per side, joined as
            // commitment side, then position side.
            var sides = Ui.Run(() => string.Join(", ", new[] { "_controlAccountingSideCommitment", "_controlAccountingSidePosition" }
                .Select(side => string.Join("", Ui.Find<Control>(page, side).Controls[0].Controls.OfType<RadioButton>().Where(r => r.Checked).Select(r => r.Text)))), window);
            Assert.AreEqual("Soll, Haben", sides);
            Ui.Run(() => window.Close(), window);
        }

        /// <summary>
        /// 032: a position created for the commitment shown shows its account on the
        /// "Positionen" page.
        /// </summary>
        [TestMethod]
        public void PositionsPage_ShowsTheAccountOfAPositionCreatedForTheCommitmentShown()
        {
            var chart = ProgramSteps.CreateChart("8508");
            var window = CommitmentSteps.OpenWindow();
            var commitment = CommitmentSteps.CreateCommitment(window, chart, CommitmentSteps.CreateType(window, chart, "8508"), "Wartung");
            CommitmentSteps.CreatePosition(window, chart, commitment, 2, 50m, "Filter");

            var page = CommitmentSteps.Page<ControlPositions>(window, "Positionen");
            var accounts = Ui.Run(() =>
            {
                var grid = Ui.Find<C1.Win.C1FlexGrid.C1FlexGrid>(Ui.Find<Control>(page, "_controlAssignments"), "_grid");
                // Rows below Rows.Fixed are header rows and are skipped. With one fixed row and
                // one position, Count is 2 and the range yields only row 1. GetDataDisplay returns
                // the account column's text as the grid formats it.
                return string.Join(", ", Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => grid.GetDataDisplay(r, grid.Cols["ColumnAccount"].Index)));
            }, window);
            Assert.AreEqual("8400 - Erlöse", accounts);
            Ui.Run(() => window.Close(), window);
        }
    }
}
