using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportAccountingCircleTags;
using BellaZo.Base.ReportBalanceList;
using BellaZo.Base.ReportBalances;
using BellaZo.Base.ReportCrossTable;
using BellaZo.Base.ReportDetails;
using BellaZo.Base.ReportOpList;
using BellaZo.Base.ReportProtocol;
using BellaZo.Base.ReportReconciliation;
using BellaZo.Base.ReportsLib;
using BellaZo.Base.ValidateSplits;
using BellaZo.Base.ReportTAccounts;
using BellaZo.Book.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The report jobs (403, 404, 406-410, 412, 413, 416, 341, 427-429), opened like a user from the
    /// report menu or the context menu of what they report on, on circles booked before.
    /// </summary>
    [TestClass]
    public class ReportJobsTest
    {
        private static readonly DateTime _date = new DateTime(2024, 6, 12);

        /// <summary>
        /// 408 from the menu, as the user sets it: the client, the revenues' type as rows and the
        /// debtor's as columns chosen in the window's boxes (shown), the day in its period;
        /// Auswerten gives the invoice's 119, and the export, saved where the user chooses, holds it.
        /// </summary>
        [TestMethod]
        public void CrossTable_GivesTheRowAccountsAgainstTheColumnAccountsAndExportsThem()
        {
            var chart = ReportSteps.BookDebtorInvoice("1510", out var debtor);
            var form = ReportsTest.Open<FormCrossTable>("Kreuztabelle...");
            try
            {
                // The window takes a client as it opens and asks for the rows.
                Assert.AreEqual("Wählen Sie die Kontenklasse der Zeilen.", Ui.Run(() => form.Status, form));
                var rows = ExecuteCrossTable(form, chart, debtor);
                Assert.IsTrue(rows.Any(r => r.Contains("8400") && r.Contains("-119")), string.Join("\n", rows));

                var file = ReportsTest.TempFile();
                Ui.Post(() => Ui.Find<Button>(form, "_buttonExport").PerformClick());
                ImportSteps.AnswerFileDialog(file);
                Ui.WaitUntil(() => File.Exists(file), "Export geschrieben");
                var sheet = ReportsTest.ReadSheet(file);
                Assert.IsTrue(sheet.Any(r => r.Contains("8400") && r.Contains("-119")), string.Join("\n", sheet));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 406 through the context menu of an open item's row in the clearing window: the window
        /// lists the balance of the open item R1, 119.
        /// </summary>
        [TestMethod]
        public void Balances_ListTheBalancesOfTheContext()
        {
            ReportSteps.BookDebtorInvoice("1511", out var debtor);
            var clearing = ReportSteps.ClearingWindow(debtor);
            ContextMenu.Click(ReportSteps.OpenItemRow(clearing, "R1"), "Salden anzeigen");
            var form = Ui.WaitForForm<FormBalances>();
            try
            {
                var rows = ReportSteps.WaitForTexts(form, r => r.Contains("119"), "Salden");
                Assert.IsTrue(rows.Any(r => r.Contains("R1") && r.Contains("119")), string.Join("\n", rows));
            }
            finally
            {
                Ui.Run(form.Close);
                Ui.Run(clearing.Close);
            }
        }

        /// <summary>
        /// 404 through the context menu of an open item's row in the clearing window opens the
        /// details (409) with its invoice; a circle booked on the open item afterwards comes into
        /// the open window.
        /// </summary>
        [TestMethod]
        public void BalanceDetails_ListTheCirclesOfTheBalanceAndTakeInNewOnes()
        {
            var chart = ReportSteps.BookDebtorInvoice("1512", out var debtor);
            var clearing = ReportSteps.ClearingWindow(debtor);
            ContextMenu.Click(ReportSteps.OpenItemRow(clearing, "R1"), "Details anzeigen");
            Ui.Run(clearing.Close);
            var form = Ui.WaitForForm<FormDetails>();
            try
            {
                var rows = ReportSteps.WaitForTexts(form, r => r.Contains("Rechnung 1"), "Details");
                Assert.IsTrue(rows.Any(r => r.Contains("Rechnung 1") && r.Contains("119")), string.Join("\n", rows));

                OpenItemSteps.BookInvoice(chart, debtor.GetAvailableOpenItems().Single(), _date, 30m, "Rechnung 3");
                rows = ReportSteps.WaitForTexts(form, r => r.Contains("Rechnung 3"), "neue Buchung in den Details");
                Assert.IsTrue(rows.Any(r => r.Contains("Rechnung 3") && r.Contains("30")), string.Join("\n", rows));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 409's export of the details opened as above: the sheet shows the booking text, as the
        /// window does.
        /// </summary>
        [TestMethod]
        public void BalanceDetails_ExportShowsTheBookingText()
        {
            ReportSteps.BookDebtorInvoice("1530", out var debtor);
            var clearing = ReportSteps.ClearingWindow(debtor);
            ContextMenu.Click(ReportSteps.OpenItemRow(clearing, "R1"), "Details anzeigen");
            Ui.Run(clearing.Close);
            var form = Ui.WaitForForm<FormDetails>();
            try
            {
                ReportSteps.WaitForTexts(form, r => r.Contains("Rechnung 1"), "Details");
                var file = ReportsTest.TempFile();
                Ui.Post(() => Ui.Find<Button>(form, "_buttonExport").PerformClick());
                ImportSteps.AnswerFileDialog(file);
                Ui.WaitUntil(() => File.Exists(file), "Export geschrieben");
                using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
                {
                    var sheet = package.Workbook.Worksheets.First();
                    Assert.IsFalse(sheet.Column(sheet.Cells.First(c => "Rechnung 1".Equals(c.Value)).Start.Column).Hidden, "Buchungstext ausgeblendet");
                }
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 407 through the context menu of a cancelled circle's row in the journal: the list shows
        /// the circle and its cancellation, the rows of both.
        /// </summary>
        [TestMethod]
        public void CancelationDetails_ShowTheCircleAndItsCancelation()
        {
            var chart = ProgramSteps.CreateChart("1513");
            var circle = chart.CreateCircle(_date, 100m, "Rechnung");
            ProgramSteps.TransactionData.Book(circle);
            // The reversal as 349 creates it (its dialog has its own test).
            ProgramSteps.TransactionData.Book(AccountingCircleCreator.CreateFrom(circle, new AccountingCircleCreationOptions(ProgramSteps.Get<IPluginAuth>().Current)
            {
                EnforceCancellation = true, AccountingDate = _date, DocumentDate = _date, DocumentNumber = "B2",
                DocumentType = chart.DocumentType, Text = "Storno: Rechnung"
            }));

            var journal = ReportSteps.Journal(chart.Client, 2, true);
            ContextMenu.Click(ContextMenu.Select(journal, "Rechnung"), "Stornodetails anzeigen");
            ReportSteps.Close(journal);
            var form = Ui.WaitForForm(f => f is FormAccountingCircle && f.Text.StartsWith("Storno und stornierter Buchungskreis"), () => ProgramWithDatabase.Failure);
            try
            {
                Ui.WaitUntil(() => ReportAccountingCirclesTest.ReadRows(form).Length == 4, "Storno und Buchung");
                Assert.AreEqual("Rechnung 1200 100/; Rechnung 8400 /100; Storno: Rechnung 1200 -100/; Storno: Rechnung 8400 /-100",
                    string.Join("; ", ReportAccountingCirclesTest.ReadRows(form)));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 413 from the menu: the protocol of the booked circles of the day lists the rows of both
        /// invoices.
        /// </summary>
        [TestMethod]
        public void Protocol_ListsTheCirclesOfThePeriod()
        {
            var chart = ReportsTest.BookTwoInvoices("1514");
            var form = ReportsTest.Open<FormProtocol>(((IPluginFunction)ProgramSteps.Get<PluginReportProtocol>()).Caption);
            try
            {
                Ui.Run(() =>
                {
                    form.MandatoryClient = chart.Client;
                    form.TransactionData = TransactionDataEnum.RealData;
                    Ui.Find<ComboBox>(form, "_comboBoxDateFilter").SelectedIndex = 1;
                    form.Begin = _date;
                    form.End = _date;
                }, form);
                ReportSteps.Click(form, "_buttonExecute");
                Ui.WaitUntil(() => ReportAccountingCirclesTest.ReadRows(form).Length == 4, "Protokoll gefüllt");
                CollectionAssert.AreEqual(new[] { "Rechnung 1 1200 119/", "Rechnung 1 8400 /119", "Rechnung 2 1200 50/", "Rechnung 2 8400 /50" },
                    ReportAccountingCirclesTest.ReadRows(form));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 410 from the menu: the protocol of the drafts lists the draft saved, not the booked
        /// circle.
        /// </summary>
        [TestMethod]
        public void DraftsReport_ListsTheDraftsOfThePeriod()
        {
            var chart = ProgramSteps.CreateChart("1515");
            ProgramSteps.TransactionData.Book(chart.CreateCircle(_date, 119m, "Gebucht"));
            ProgramSteps.TransactionData.Draft(chart.CreateCircle(_date, 40m, "Entwurf"));
            var form = ReportsTest.Open<FormProtocol>("Vorerfassungen...");
            try
            {
                Ui.Run(() =>
                {
                    Assert.IsTrue(form.ReportModeDraft);
                    form.MandatoryClient = chart.Client;
                    Ui.Find<ComboBox>(form, "_comboBoxDateFilter").SelectedIndex = 1;
                    form.Begin = _date;
                    form.End = _date;
                }, form);
                ReportSteps.Click(form, "_buttonExecute");
                CollectionAssert.AreEqual(new[] { "Entwurf 1200 40/", "Entwurf 8400 /40" }, ReportAccountingCirclesTest.ReadRows(form));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 416 through the context menu of a circle's row in the journal: the T accounts of the bank and the revenues
        /// hold the amount on their debit and credit side.
        /// </summary>
        [TestMethod]
        public void TAccounts_ShowTheSidesOfTheCircle()
        {
            var chart = ProgramSteps.CreateChart("1516");
            BookingSteps.BookCircle(chart, 119m, "Rechnung");
            var journal = ReportSteps.Journal(chart.Client, 1);
            ContextMenu.Click(ContextMenu.Select(journal, "Rechnung"), "T-Konten anzeigen");
            ReportSteps.Close(journal);
            var form = Ui.WaitForForm<FormTAccounts>();
            try
            {
                var texts = ReportSteps.WaitForTexts(form, t => t.Contains("119"), "T-Konten");
                Assert.AreEqual(2, texts.Count(t => t.Contains("119")), string.Join("\n", texts));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 416 on a payment from the bank with its cost centre to a debtor's open item: the ticks
        /// of "Nebenkonten anzeigen" and "Postenkonten anzeigen" in the window's context menu agree
        /// with whether the cost centre's and the open item's accounts are shown.
        /// </summary>
        [TestMethod]
        public void TAccounts_MenuTicksAgreeWithTheAccountsShown()
        {
            var chain = new OpenItemChain("1522", _date);
            var costCentre = ManagementSteps.CreateInternalAccount(chain.Chart, true);
            ProgramSteps.Save(() => Ui.Facade.Save(new Rule(RuleType.Branch, chain.Chart.Bank, costCentre)));
            var item = chain.CreateOpenItem(chain.Debtor, "R1");
            chain.Book("Zahlung", 119m, new IAccount[] { chain.Chart.Bank, costCentre }, new IAccount[] { chain.Debtor, item });
            var journal = ReportSteps.Journal(chain.Chart.Client, 1);
            ContextMenu.Click(ContextMenu.Select(journal, "Zahlung"), "T-Konten anzeigen");
            ReportSteps.Close(journal);
            var form = Ui.WaitForForm<FormTAccounts>();
            try
            {
                ReportSteps.WaitForTexts(form, t => t.Contains("119"), "T-Konten");
                var view = Ui.Run(() => Ui.Find<ControlTAccounts>(form, "_controlTAccounts"), form);
                var shown = Ui.Run(() => Ui.Find<FlowLayoutPanel>(view, "_flowLayoutPanel").Controls.OfType<ControlAccountBase>()
                    .Select(c => c.Account.Degree + ":" + c.Visible).ToArray(), form);
                var ticks = Ui.Run(() =>
                {
                    var menu = ContextMenu.Open(view);
                    var checks = menu.Items.OfType<ToolStripMenuItem>().ToDictionary(i => i.Text, i => i.Checked);
                    menu.Close();
                    return checks;
                }, form);
                CollectionAssert.Contains(shown, "Internal:" + ticks["Nebenkonten anzeigen"], string.Join(", ", shown));
                CollectionAssert.Contains(shown, "OpenItem:" + ticks["Postenkonten anzeigen"], string.Join(", ", shown));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 403 through the context menu of a tagged circle's row in the journal: the window lists its tag by the kind's
        /// description, with the user who set it.
        /// </summary>
        [TestMethod]
        public void Tags_ListTheTagsOfTheCircle()
        {
            var chart = ProgramSteps.CreateChart("1517");
            var circle = BookingSteps.BookCircle(chart, 119m, "Rechnung");
            var user = Ui.Run(() => ProgramSteps.Get<IPluginTagging<AccountingCircle>>().Set(new TagParams<AccountingCircle>
                { Target = circle, Kind = "Tag.AccountingCircle.Checked.Successfully" }).Single().UserCreation);
            var journal = ReportSteps.Journal(chart.Client, 1);
            ContextMenu.Click(ContextMenu.Select(journal, "Rechnung"), "Merkmale / Auszeichnungen anzeigen");
            ReportSteps.Close(journal);
            var form = Ui.WaitForForm<FormTags>();
            try
            {
                var texts = ReportSteps.WaitForTexts(form, t => t.StartsWith("Erfolgreich geprüft|"), "Merkmale");
                Assert.IsTrue(texts.Single().EndsWith("|" + user.Login + ", " + user.Name + "||"), texts.Single());
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 412 from the menu: the open-item list of the debtors over the day shows the open item
        /// with its 119.
        /// </summary>
        [TestMethod]
        public void OpenItemList_ShowsTheOpenItemsOfTheDebtors()
        {
            var chart = ReportSteps.BookDebtorInvoice("1517", out var debtor);
            var form = ReportsTest.Open<FormOpList>("Debitoren-Kreditoren-Liste...");
            try
            {
                ChooseTheDebtorsOfTheDay(form, chart, debtor);
                ReportSteps.Click(form, "_buttonExecute");
                var rows = ReportSteps.WaitForTexts(form, r => r.Contains("R1"), "Offene Posten");
                Assert.IsTrue(rows.Any(r => r.Contains("R1") && r.Contains("119")), string.Join("\n", rows));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 412 with its details: a colour for positive values, chosen after Auswerten, colours the
        /// open item's 119 (the detail columns beside it hold no subtotals).
        /// </summary>
        [TestMethod]
        public void OpenItemList_WithDetails_TakesTheColourOfPositiveValues()
        {
            var chart = ReportSteps.BookDebtorInvoice("1523", out var debtor);
            var form = ReportsTest.Open<FormOpList>("Debitoren-Kreditoren-Liste...");
            var colour = Ui.Run(() => form.TextColorPositive, form);
            try
            {
                ChooseTheDebtorsOfTheDay(form, chart, debtor);
                Ui.Run(() => Ui.Find<CheckBox>(form, "_checkBoxDetails").Checked = true, form);
                ReportSteps.Click(form, "_buttonExecute");
                ReportSteps.WaitForTexts(form, r => r.Contains("Rechnung 1"), "Offene Posten mit Details");
                Ui.Run(() => form.TextColorPositive = Color.Purple, form);
                var shown = Ui.Run(() =>
                {
                    var grid = Ui.Find<C1FlexGrid>(form, "_grid");
                    var row = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).First(r => grid.GetDataDisplay(r, 0) == "R1");
                    return string.Join("|", Enumerable.Range(0, grid.Cols.Count).Where(c => grid[row, c] is decimal).Select(c =>
                        ((decimal)grid[row, c]).ToString("0") + (grid.GetCellRange(row, c).Style?.ForeColor == Color.Purple ? " lila" : string.Empty)));
                }, form);
                Assert.AreEqual("119 lila", shown);
            }
            finally
            {
                Ui.Run(() =>
                {
                    form.TextColorPositive = colour;
                    form.Close();
                }, form);
            }
        }

        /// <summary>
        /// 412 with its details over a period after the invoice: the open item, booked before the
        /// period and still open, is listed with its 119.
        /// </summary>
        [TestMethod]
        public void OpenItemList_WithDetails_ListsAnItemStillOpenFromBeforeThePeriod()
        {
            var chart = ReportSteps.BookDebtorInvoice("1524", out var debtor);
            var form = ReportsTest.Open<FormOpList>("Debitoren-Kreditoren-Liste...");
            try
            {
                ChooseTheDebtorsOfTheDay(form, chart, debtor);
                Ui.Run(() =>
                {
                    form.End = form.Begin = _date.AddDays(1);
                    Ui.Find<CheckBox>(form, "_checkBoxDetails").Checked = true;
                }, form);
                ReportSteps.Click(form, "_buttonExecute");
                var rows = ReportSteps.WaitForTexts(form, r => r.Contains("R1"), "Offene Posten mit Details");
                Assert.IsTrue(rows.Any(r => r.Contains("R1") && r.Contains("119")), string.Join("\n", rows));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 414 from the menu: the debtor reconciled against the revenues over the day: the invoice
        /// (119 on both sides) reconciles, a cash sale of 30 stands as revenue without a debtor
        /// (under its contra account, the bank); its details (context menu of its row) list the sale.
        /// </summary>
        [TestMethod]
        public void Reconciliation_ShowsTheCompensationAgainstTheNominalAccountsAndItsDetails()
        {
            var chart = ReportSteps.BookDebtorInvoice("1519", out var debtor);
            ProgramSteps.TransactionData.Book(chart.CreateCircle(_date, 30m, "Barverkauf"));
            var form = ReportsTest.Open<FormReconciliation>("Verrechnungsliste...");
            try
            {
                Ui.Run(() =>
                {
                    form.MandatoryClient = chart.Client;
                    form.Begin = _date;
                    form.End = _date;
                    var compensation = Ui.Find<ControlComboBoxAccountTypeAccounts>(form, "_comboBoxCompensationAccounts");
                    compensation.AccountType = debtor.Type;
                    compensation.SetAccounts(new List<IAccount> { debtor });
                    var nominal = Ui.Find<ControlComboBoxAccountTypeAccounts>(form, "_comboBoxNominalAccounts");
                    nominal.AccountType = chart.Type;
                    nominal.SetAccounts(new List<IAccount> { chart.Revenue });
                }, form);
                ReportSteps.Click(form, "_buttonExecute");
                var rows = ReportSteps.WaitForTexts(form, r => r.Contains("Posten"), "Verrechnungsliste");
                Assert.IsTrue(rows.Any(r => r.StartsWith("1|") && r.EndsWith("|119|")), string.Join("\n", rows));
                Assert.IsTrue(rows.Any(r => r.StartsWith("3|") && r.EndsWith("|-149|")), string.Join("\n", rows));
                Assert.IsTrue(rows.Any(r => r.StartsWith("1200|") && r.Contains("30|1 Posten")), string.Join("\n", rows));

                var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
                var grid = Ui.Run(() =>
                {
                    var subtotals = ReportSteps.Grid(Ui.Find<ControlSubtotalGrid>(form, "_grid"));
                    subtotals.Row = Enumerable.Range(subtotals.Rows.Fixed, subtotals.Rows.Count - subtotals.Rows.Fixed)
                        .Single(r => Enumerable.Range(0, subtotals.Cols.Count).Any(c => subtotals.GetDataDisplay(r, c).Contains("Posten")));
                    return subtotals;
                }, form);
                ContextMenu.Click(grid, "Verrechnungsdetails");
                var details = Ui.WaitForForm(f => f is FormDetails && !open.Contains(f), () => ProgramWithDatabase.Failure);
                try
                {
                    var texts = ReportSteps.WaitForTexts(details, r => r.Contains("Barverkauf"), "Verrechnungsdetails");
                    Assert.IsTrue(texts.Any(r => r.Contains("Barverkauf") && r.Contains("30")), string.Join("\n", texts));
                }
                finally
                {
                    Ui.Run(details.Close);
                }
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 417 from the menu: the circles of the day whose text contains "2" open in a list: the
        /// second invoice only.
        /// </summary>
        [TestMethod]
        public void Search_ListsTheCirclesWhoseTextMatches()
        {
            var chart = ReportsTest.BookTwoInvoices("1520");
            var form = ReportsTest.Open<FormSearchAccountingCircles>("Buchungskreise suchen...");
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            Ui.Run(() =>
            {
                form.MandatoryClient = chart.Client;
                Ui.Find<ControlPeriodPicker>(form, "_controlPeriodPicker").Begin = _date;
                Ui.Find<ControlPeriodPicker>(form, "_controlPeriodPicker").End = _date;
                var filter = Ui.Find<ControlFilterPartAccountingCircleData>(form, "_controlFirstFilter");
                Ui.Find<ComboBoxMelnoFen>(Ui.Find<ControlAccountingCircleDataStringProperty>(filter, "_controlAccountingCircleDataStringProperty"),
                    "_comboBoxMelnoFenAccountingCircleDataStringProperty").SelectedIndex = (int)AccountingCircleDataStringProperty.AccountingText;
                Ui.Find<ComboBoxMelnoFen>(Ui.Find<ControlOperatorTextComparison>(filter, "_controlOperatorTextComparison"),
                    "_comboBoxMelnoFenOperatorComparison").SelectedIndex = (int)OperatorTextComparison.Contains;
                Ui.Find<TextBox>(filter, "_textBoxValue").Text = "2";
            }, form);
            ReportSteps.Click(form, "_buttonSearch");
            var list = Ui.WaitForForm(f => f is FormAccountingCircle && !open.Contains(f), () => ProgramWithDatabase.Failure);
            try
            {
                CollectionAssert.AreEqual(new[] { "Rechnung 2 1200 50/", "Rechnung 2 8400 /50" }, ReportAccountingCirclesTest.ReadRows(list));
            }
            finally
            {
                Ui.Run(list.Close);
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 417 from the menu: the text contains "2" and (a second criterion, added with the first
        /// one's button) contains "X", which no circle's does: the search finds none and says so.
        /// </summary>
        [TestMethod]
        public void Search_WithAnAndCriterionThatMatchesNothing_FindsNone()
        {
            var chart = ReportsTest.BookTwoInvoices("1531");
            var form = ReportsTest.Open<FormSearchAccountingCircles>("Buchungskreise suchen...");
            try
            {
                Ui.Run(() =>
                {
                    form.MandatoryClient = chart.Client;
                    Ui.Find<ControlPeriodPicker>(form, "_controlPeriodPicker").Begin = _date;
                    Ui.Find<ControlPeriodPicker>(form, "_controlPeriodPicker").End = _date;
                    var first = Ui.Find<ControlFilterPartAccountingCircleData>(form, "_controlFirstFilter");
                    TextContains(first, "2");
                    Ui.Find<Button>(first, "_buttonAdd").PerformClick();
                    TextContains(Ui.Find<TableLayoutPanel>(form, "_tableLayoutPanelContent").Controls.OfType<ControlFilterPartAccountingCircleData>().Last(), "X");
                }, form);
                Ui.Post(() => Ui.Find<Button>(form, "_buttonSearch").PerformClick());
                ContextMenu.Answer("Suche", DialogResult.OK);
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// The criterion's boxes set to "the booking text contains" the value.
        /// </summary>
        private static void TextContains(ControlFilterPartAccountingCircleData filter, string value)
        {
            Ui.Find<ComboBoxMelnoFen>(Ui.Find<ControlAccountingCircleDataStringProperty>(filter, "_controlAccountingCircleDataStringProperty"),
                "_comboBoxMelnoFenAccountingCircleDataStringProperty").SelectedIndex = (int)AccountingCircleDataStringProperty.AccountingText;
            Ui.Find<ComboBoxMelnoFen>(Ui.Find<ControlOperatorTextComparison>(filter, "_controlOperatorTextComparison"),
                "_comboBoxMelnoFenOperatorComparison").SelectedIndex = (int)OperatorTextComparison.Contains;
            Ui.Find<TextBox>(filter, "_textBoxValue").Text = value;
        }

        /// <summary>
        /// 436 from the menu: a split account (19 %) that took 19 from the bank over the day shows
        /// its 19 booked and cleaned in the split validation.
        /// </summary>
        [TestMethod]
        public void SplitValidation_ShowsTheAmountsOfTheSplitAccounts()
        {
            var chart = ProgramSteps.CreateChart("1521");
            var split = CreateSplitAccount(chart);
            var user = ProgramSteps.Get<IPluginAuth>().Current;
            var circle = new AccountingCircle(chart.Unit, null, chart.DocumentType, user);
            circle.Add(new AccountingCircleData(_date, _date, "B1", "Vorsteuer", string.Empty, user));
            var row = new AccountingCircleRow(circle, 19m, chart.Unit, 19m);
            row.Add(AccountingSide.Debit, split);
            row.Add(AccountingSide.Credit, chart.Bank);
            circle.Add(row);
            ProgramSteps.TransactionData.Book(circle);

            // Booked and cleaned 19, all of it without a source, so all of it a difference.
            var rows = SplitValidationRows(chart);
            CollectionAssert.Contains(rows, "Σ|Vorsteuer|19|0|0|19|19|0|0|19|", string.Join("\n", rows));
        }

        /// <summary>
        /// 436 from the menu: a split account (19 %) that took 19 from the bank and gave 19 to a
        /// debtor's open item, still open, over the day shows nothing booked without a source, but
        /// the 19 from the bank cleaned.
        /// </summary>
        [TestMethod]
        public void SplitValidation_ShowsTheCleanAmountWithoutSource()
        {
            var chain = new OpenItemChain("1523", _date);
            var split = CreateSplitAccount(chain.Chart);
            var item = chain.CreateOpenItem(chain.Debtor, "R-1");
            chain.Book("Vorsteuer", 19m, new IAccount[] { split }, new IAccount[] { chain.Chart.Bank });
            chain.Book("Gutschrift", 19m, new IAccount[] { chain.Debtor, item }, new IAccount[] { split });

            // Booked 19 and -19 without a source; only the 19 from the bank is cleaned.
            var rows = SplitValidationRows(chain.Chart);
            CollectionAssert.Contains(rows, "Σ|Vorsteuer|0|0|0|0|19|0|0|19|", string.Join("\n", rows));
        }

        /// <summary>
        /// 341 through 340: a circle list shows the column "Letzte Änderung" with the time of the
        /// circle's last change of data, and nothing for a circle never changed.
        /// </summary>
        [TestMethod]
        public void LastChangeColumn_ShowsWhenTheCircleWasChanged()
        {
            var chart = ProgramSteps.CreateChart("1518");
            var changed = BookingSteps.BookCircle(chart, 119m, "Rechnung 1");
            BookingSteps.BookCircle(chart, 50m, "Rechnung 2");
            ProgramSteps.TransactionData.CreateData(changed, _date, _date, "B1", "Rechnung 1 geändert", string.Empty);
            var circles = ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(chart.Client)).ToArray();

            System.Threading.Tasks.Task.Run(() => ProgramSteps.Get<IPluginReportAccountingCircles>().ShowAsync(circles, "Geänderte Rechnungen")).Wait();
            var form = ReportAccountingCirclesTest.WaitForList("Geänderte Rechnungen");
            try
            {
                ReportAccountingCirclesTest.ReadRows(form);
                var lastChange = Ui.Run(() =>
                {
                    var grid = Ui.Find<C1FlexGrid>(form, "_grid");
                    var column = Enumerable.Range(0, grid.Cols.Count).Single(c => grid.GetDataDisplay(0, c) == "Letzte Änderung");
                    return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Where(r => grid.Rows[r].UserData != null)
                        .Select(r => grid.GetDataDisplay(r, column)).Distinct().ToArray();
                }, form);
                // The time as stored (the database keeps whole seconds).
                var stored = ProgramSteps.TransactionData.GetAccountingCircles(changed.Id).Single().GetLast();
                Assert.AreEqual("Rechnung 1 geändert", stored.Text);
                CollectionAssert.AreEquivalent(new[] { stored.TimeCreation.ToString(), string.Empty }, lastChange);
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 422, 427, 428, 429: the period, null values, transaction data and value colours set on
        /// the trial balance come back when it opens again, and shape the booked amounts it then
        /// shows: the columns of zeros hidden, the revenues' -169 in the colour of negative values.
        /// </summary>
        [TestMethod]
        public void ViewSettings_OfAReport_AreRestoredAndShapeItsAmounts()
        {
            var chart = ReportsTest.BookTwoInvoices("1522");
            ProgramSteps.Save(() =>
            {
                var cash = new MainAccount(chart.Class);
                Ui.Facade.Save(cash);
                Ui.Facade.Save(new AccountData(cash, "1000", "Kasse", "", new DateTime(2000, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                return cash;
            });
            var form = ReportsTest.Open<FormBalanceList>("Saldenliste...");
            Ui.Run(() =>
            {
                form.Begin = _date;
                form.End = _date;
                form.NullValueVisibility = NullValueVisibility.HideZero;
                form.TransactionData = TransactionDataEnum.Both;
                form.TextColorNegative = Color.Purple;
                form.Close();
            }, form);

            form = ReportsTest.Open<FormBalanceList>("Saldenliste...");
            try
            {
                Assert.AreEqual(_date + " " + _date + " HideZero Both " + Color.Purple.ToArgb(),
                    Ui.Run(() => form.Begin + " " + form.End + " " + form.NullValueVisibility + " " + form.TransactionData + " " + form.TextColorNegative.ToArgb(), form));
                Ui.Run(() => form.MandatoryClient = chart.Client, form);
                ReportSteps.Click(form, "_buttonExecute");
                ReportSteps.WaitForTexts(form, r => r.StartsWith("8400|"), "Saldenliste");
                var shown = Ui.Run(() =>
                {
                    var grid = Ui.Find<C1FlexGrid>(form, "_grid");
                    // As the user opens the account type's node.
                    grid.Rows[Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).First(r => grid.GetDataDisplay(r, 0) == "1")].Node.Expanded = true;
                    return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Where(r => grid.Rows[r].Visible)
                        .Select(r => grid.GetDataDisplay(r, 0) + ":" + string.Join("|", Enumerable.Range(0, grid.Cols.Count).Where(c => grid.Cols[c].Visible && grid[r, c] is decimal).Select(c =>
                            ((decimal)grid[r, c]).ToString("0") + (grid.GetCellRange(r, c).Style?.ForeColor == Color.Purple ? " lila" : string.Empty))))
                        .ToArray();
                }, form);
                // The unbooked cash account is hidden; the booked accounts show their amounts.
                CollectionAssert.IsSubsetOf(new[] { "1200:0|0|0|0|169|0|169|169", "8400:0|0|0|0|0|169|-169 lila|-169 lila" }, shown, string.Join("\n", shown));
                Assert.IsFalse(shown.Any(r => r.StartsWith("1000:")), string.Join("\n", shown));
            }
            finally
            {
                Ui.Run(() =>
                {
                    form.NullValueVisibility = NullValueVisibility.All;
                    form.TransactionData = TransactionDataEnum.RealData;
                    form.TextColorNegative = Color.Black;
                    form.Close();
                }, form);
            }
        }

        /// <summary>
        /// 408: a period changed after Auswerten clears the shown balances, so the export is no
        /// longer offered with the old balances under the new period.
        /// </summary>
        [TestMethod]
        public void CrossTable_ChangedPeriod_ClearsTheShownBalances()
        {
            var chart = ReportSteps.BookDebtorInvoice("9204", out var debtor);
            var form = ReportsTest.Open<FormCrossTable>("Kreuztabelle...");
            try
            {
                ExecuteCrossTable(form, chart, debtor);

                Ui.Run(() => Ui.Find<ControlPeriodPicker>(form, "_controlPeriodPicker").Begin = _date.AddDays(1), form);

                Assert.IsFalse(Ui.Run(() => Ui.Find<Button>(form, "_buttonExport").Enabled, form), "Export der alten Salden unter dem neuen Zeitraum");
                Assert.IsFalse(ReportSteps.Texts(form).Any(r => r.Contains("119")), string.Join("\n", ReportSteps.Texts(form)));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// 408's boxes set as the user sets them: the client, the revenues' type as rows and the
        /// debtor's as columns, the day as period; Auswerten clicked, the rows once the 119 shows.
        /// </summary>
        private static string[] ExecuteCrossTable(FormCrossTable form, Chart chart, MainAccount debtor)
        {
            Ui.Run(() =>
            {
                // With one client (this test alone) the window takes it and hides its box.
                var clients = Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxMandatoryClient");
                if (clients.Visible)
                {
                    ReportSteps.Choose(clients, chart.Client);
                }
                ReportSteps.Choose(Ui.Find<ComboBoxVisibleUniqueObjectExtended>(Ui.Find<ControlComboBoxAccountTypeAccounts>(form, "_controlRowAccounts"), "_comboBox"), chart.Type);
                ReportSteps.Choose(Ui.Find<ComboBoxVisibleUniqueObjectExtended>(Ui.Find<ControlComboBoxAccountTypeAccounts>(form, "_controlColumnAccounts"), "_comboBox"), debtor.Type);
                Ui.Find<ControlPeriodPicker>(form, "_controlPeriodPicker").Begin = _date;
                Ui.Find<ControlPeriodPicker>(form, "_controlPeriodPicker").End = _date;
            }, form);
            Ui.ClickShown(Ui.Find<Button>(form, "_buttonExecute"));
            return ReportSteps.WaitForTexts(form, r => r.Contains("119"), "Kreuztabelle gefüllt");
        }

        /// <summary>
        /// 412's boxes: the client and the debtor's type picked from what their lists offer, and the
        /// day.
        /// </summary>
        private static void ChooseTheDebtorsOfTheDay(FormOpList form, Chart chart, MainAccount debtor) => Ui.Run(() =>
        {
            Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxMandatoryClient").Selected = chart.Client;
            var types = Ui.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxAccountType");
            types.Selected = types.GetValues().FirstOrDefault(t => t == debtor.Type);
            form.Begin = _date;
            form.End = _date;
        }, form);

        /// <summary>
        /// A split account of 19 % in the chart's class: 1576 Vorsteuer.
        /// </summary>
        private static MainAccount CreateSplitAccount(Chart chart) => ProgramSteps.Save(() =>
        {
            var account = MainAccount.CreateSplitAccount(chart.Class, 19m, 19m);
            Ui.Facade.Save(account);
            Ui.Facade.Save(new AccountData(account, "1576", "Vorsteuer", "", new DateTime(2000, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
            return account;
        });

        /// <summary>
        /// 436 from the menu, Auswerten over the day for the chart's client: the rows once the split
        /// account's sum row shows.
        /// </summary>
        private static string[] SplitValidationRows(Chart chart)
        {
            var form = ReportsTest.Open<FormSplitValidation>("Splitprüfung...");
            try
            {
                Ui.Run(() =>
                {
                    form.MandatoryClient = chart.Client;
                    form.Begin = _date;
                    form.End = _date;
                }, form);
                ReportSteps.Click(form, "_buttonExecute");
                return ReportSteps.WaitForTexts(form, r => r.StartsWith("Σ|Vorsteuer"), "Splitprüfung");
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }
    }
}
