using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Book.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using static BellaZo.IO.Datev.Tests.DatevImportExportSteps;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

namespace BellaZo.IO.Datev.Tests
{
    /// <summary>
    /// The DATEV import (074 with 139, 089-091, 065) and export (072 with 083) of the started
    /// program: files as DATEV writes them, imported into accounts and booked circles the journal
    /// shows, and exported again.
    /// </summary>
    [TestClass]
    public class DatevImportExportTest
    {
        /// <summary>
        /// The program reads DATEV amounts ("100,00") in the culture of the machine it runs on, a
        /// German one: so does the started program here.
        /// </summary>
        [ClassInitialize]
        public static void RunInGerman(TestContext context)
        {
            var german = new System.Globalization.CultureInfo("de-DE");
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = german;
            Ui.Run(() => System.Threading.Thread.CurrentThread.CurrentCulture = german);
        }

        [TestCleanup]
        public void CloseImportExportWindow() => Ui.Run(() =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "FormImportExport" || f.GetType().Name == "FormJournal").ToList())
            {
                form.Close();
            }
        });

        /// <summary>
        /// A bookings file of two rows and a row without its account is imported into two booked
        /// circles (the row without an account stays out); exporting them writes a DATEV bookings
        /// file that another client imports with the same amounts.
        /// </summary>
        [TestMethod]
        public void BookStack_Imported_IsBookedAndExportedIntoAFileAnotherClientImports()
        {
            var chart = ProgramSteps.CreateChart("2401");
            SetUpDatev(chart);
            var file = WriteFile("EXTF_Buchungsstapel.csv", HeaderBookStack, NamesBookStack,
                "100,00;S;\"EUR\";;;;1200;8400;;1503;\"RE1\";;;\"Miete\"",
                "250,50;H;\"EUR\";;;;1200;8400;;1603;\"RE2\";;;\"Gutschrift\"",
                "75,00;S;\"EUR\";;;;;8400;;1703;\"RE3\";;;\"ohne Konto\"");

            Import(chart, file);

            var booked = ReadBookings(chart.Client);
            CollectionAssert.AreEqual(new[] { "15.03.2024 1200/8400 100,00", "16.03.2024 8400/1200 250,50" }, booked, string.Join(" | ", booked));

            var exported = Path.ChangeExtension(WriteFile("EXTF_Export.csv"), ".csv");
            Export(chart, 2024, exported);
            var rows = File.ReadAllLines(exported, Encoding.Default);
            Assert.AreEqual(4, rows.Length, string.Join(Environment.NewLine, rows));
            StringAssert.StartsWith(rows[0], "\"EXTF\"");

            var other = ProgramSteps.CreateChart("2402");
            SetUpDatev(other);
            Import(other, exported);

            var bookedAgain = ReadBookings(other.Client);
            CollectionAssert.AreEqual(booked, bookedAgain, string.Join(" | ", bookedAgain) + Environment.NewLine + string.Join(Environment.NewLine, rows));
        }
    
        /// <summary>
        /// A booking text with two semicolons inside its quotes is booked whole.
        /// </summary>
        [TestMethod]
        public void BookStack_TextWithSemicolons_IsBookedWhole()
        {
            var chart = ProgramSteps.CreateChart("2411");
            SetUpDatev(chart);
            Import(chart, WriteFile("EXTF_Buchungsstapel.csv", HeaderBookStack, NamesBookStack,
                "100,00;S;\"EUR\";;;;1200;8400;;1503;\"RE1\";;;\"Miete; Juni; Juli\""));

            var texts = Ui.Run(() => ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(chart.Client)).Select(c => c.Text).ToArray());
            CollectionAssert.AreEqual(new[] { "Miete; Juni; Juli" }, texts, string.Join(" | ", texts));
        }

        /// <summary>
        /// With "create missing mappings" checked, an impersonal account of the file that only an
        /// account's number matches is imported as mapped to that account: the mapping is saved.
        /// </summary>
        [TestMethod]
        public void ImpersonalAccount_MatchedByNumber_IsSavedAsMapped()
        {
            var chart = ProgramSteps.CreateChart("2412");
            SetUpDatev(chart);
            var account = ProgramSteps.Save(() =>
            {
                var created = new MainAccount(chart.Class);
                Ui.Facade.Save(created);
                Ui.Facade.Save(new AccountData(created, "1300", "Forderungen", "", new DateTime(2000, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                return created;
            });
            var page = DatevSteps.OpenPage<PresentationImport.PluginControlDatevImport>();
            Ui.Run(() => Ui.Find<CheckBox>(page.BaseControl, "_checkBoxImpersonalAccountsCreateMissingMappings").Checked = true, page.BaseControl);

            Import(chart, WriteFile("EXTF_Sachkonten.csv", "\"EXTF\";700;20;\"Kontenbeschriftungen\";2;;;;;;29098;55003;20240101;4",
                "Konto;Kontobeschriftung;Sprach-ID", "1300;\"Forderungen\";"));

            Assert.IsTrue(Ui.Run(() => Ui.Facade.GetAvailable<IDatevAccountMapping>().Any(m => m.AccountBellaZo == account && m.AccountDatev.Number == "1300")));
        }

        /// <summary>
        /// An impersonal-accounts file of two accounts and a row without its name gives the client
        /// the two DATEV accounts with their names; the row without a name stays out.
        /// </summary>
        [TestMethod]
        public void ImpersonalAccounts_Imported_AreTheClientsDatevAccounts()
        {
            var chart = ProgramSteps.CreateChart("2403");
            SetUpDatev(chart);
            ProgramSteps.Save(() => Ui.Facade.Save<IDatevAccountClassMapping>(new DatevAccountClassMapping(chart.Class, 1, 4, DatevAccountType.ImpersonalAccount)));
            var file = WriteFile("EXTF_Sachkonten.csv", "\"EXTF\";700;20;\"Kontenbeschriftungen\";2;;;;;;29098;55003;20240101;4",
                "Konto;Kontobeschriftung;Sprach-ID", "1300;\"Forderungen\";", "1400;\"Sonstige Verbindlichkeiten\";", "1500;;");

            Import(chart, file);

            var accounts = Ui.Run(() => Ui.Facade.GetAvailable<IDatevAccount>().Where(a => a.MandatoryClient == chart.Client && a.AccountNumber.ToString() != "1200" && a.AccountNumber.ToString() != "8400")
                .Select(a => a.AccountNumber + " " + a.Name).OrderBy(a => a).ToArray());
            CollectionAssert.AreEqual(new[] { "1300 Forderungen", "1400 Sonstige Verbindlichkeiten" }, accounts, string.Join(" | ", accounts));
        }
    
        /// <summary>
        /// 103 and the export: a booked circle excluded from the export in its context menu (the
        /// question answered yes) stays out of the exported bookings file; the other circle is in.
        /// </summary>
        [TestMethod]
        public void Circle_ExcludedFromTheExport_StaysOutOfTheExportedFile()
        {
            var chart = ProgramSteps.CreateChart("2404");
            SetUpDatev(chart);
            var circles = ProgramSteps.Save(() =>
            {
                var list = new System.Collections.Generic.List<AccountingCircle>
                {
                    chart.CreateCircle(new DateTime(2024, 5, 2), 40, "Ausgeschlossen"),
                    chart.CreateCircle(new DateTime(2024, 5, 3), 60, "Exportiert")
                };
                ProgramSteps.TransactionData.Book(list);
                return list;
            });
            const string caption = "Buchungskreis vom DATEV-Export ausschließen";

            ContextMenu.Click(ContextMenu.Select(Journal.Open(chart.Client, 1, 100), "Ausgeschlossen"), caption);
            ContextMenu.Answer(caption, DialogResult.Yes);
            var tagging = ProgramSteps.Get<IPluginExportImportTagging>();
            Ui.WaitUntil(() => Ui.Run(() => tagging.GetTaggedAccountingCirclesExludedExplicitFromExport().Any(t => t.Target == circles[0])), "der Kreis gekennzeichnet ist");
            ContextMenu.Answer(caption, DialogResult.OK);

            var file = Path.ChangeExtension(WriteFile("EXTF_Ausschluss.csv"), ".csv");
            Export(chart, 2024, file);

            var rows = File.ReadAllLines(file, Encoding.Default);
            Assert.AreEqual(3, rows.Length, string.Join(Environment.NewLine, rows));
            StringAssert.StartsWith(rows[2], "60,00;");
        }
    
        /// <summary>
        /// 091: a personal-accounts file of two companies gives the client the two DATEV personal
        /// accounts with their names.
        /// </summary>
        [TestMethod]
        public void PersonalAccounts_Imported_AreTheClientsDatevAccounts()
        {
            var chart = ProgramSteps.CreateChart("2405");
            SetUpDatev(chart);
            ProgramSteps.Save(() => Ui.Facade.Save<IDatevAccountClassMapping>(new DatevAccountClassMapping(chart.Class, 1, 5, DatevAccountType.PersonalAccount)));
            var file = WriteFile("EXTF_Personenkonten.csv", "\"EXTF\";700;16;\"Debitoren/Kreditoren\";4;;;;;;29098;55003;20240101;4",
                "Konto;Name (Adressattyp Unternehmen)", "10000;\"Muster GmbH\"", "10001;\"Beispiel AG\"");

            Import(chart, file);

            var accounts = Ui.Run(() => Ui.Facade.GetAvailable<IDatevAccount>().Where(a => a.MandatoryClient == chart.Client && a.AccountType == DatevAccountType.PersonalAccount)
                .Select(a => a.AccountNumber + " " + a.Name).OrderBy(a => a).ToArray());
            CollectionAssert.AreEqual(new[] { "10000 Muster GmbH", "10001 Beispiel AG" }, accounts, string.Join(" | ", accounts));
        }

        /// <summary>
        /// 084 on the export page: the impersonal accounts of the chosen account type that are
        /// mapped to DATEV accounts are written with their DATEV numbers and names.
        /// </summary>
        [TestMethod]
        public void ImpersonalAccounts_Exported_AreWrittenWithTheirDatevNumbers()
        {
            var chart = ProgramSteps.CreateChart("2406");
            SetUpDatev(chart);
            var file = Path.ChangeExtension(WriteFile("EXTF_Sachkonten_Export.csv"), ".csv");

            Export(chart, file, FormatType.ImpersonalAccounts, page =>
                Ui.Find<ControlUserDeletableObjectList>(page.BaseControl, "_controlListViewAccountTypes").SetChecked(new object[] { chart.Type }));

            var rows = File.ReadAllLines(file, Encoding.Default);
            var accountRows = string.Join("|", rows.Skip(2).OrderBy(r => r));
            Assert.AreEqual("1200;\"Bank\";|8400;\"Erlöse\";", accountRows, string.Join(Environment.NewLine, rows));
        }
    
        /// <summary>
        /// 078: the exclusion from the export is lifted from a circle's context menu (the
        /// question answered yes): the circle is no longer tagged.
        /// </summary>
        [TestMethod]
        public void ExclusionFromTheExport_Lifted_IsGone()
        {
            var chart = ProgramSteps.CreateChart("2407");
            SetUpDatev(chart);
            var circle = BookCircle(chart);
            var tagging = ProgramSteps.Get<IPluginExportImportTagging>();
            ProgramSteps.Save(() => tagging.SetTagsExcludeFromExportExplicit(new[] { circle }));
            const string caption = "Ausschluss vom DATEV-Export aufheben";

            ContextMenu.Click(ContextMenu.Select(Journal.Open(chart.Client, 1, 100), "Korrektur"), caption);
            ContextMenu.Answer(caption, DialogResult.Yes);
            Ui.WaitUntil(() => Ui.Run(() => tagging.GetTaggedAccountingCirclesExludedExplicitFromExport().All(t => t.Target != circle)), "die Kennzeichnung gelöscht ist");
            ContextMenu.Answer(caption, DialogResult.OK);
        }

        /// <summary>
        /// 094: a booked circle is tagged as a correction after a rejection from its context menu
        /// (the question answered yes).
        /// </summary>
        [TestMethod]
        public void CorrectionAfterRejection_Tagged_IsTheCirclesTag()
        {
            var chart = ProgramSteps.CreateChart("2408");
            SetUpDatev(chart);
            var circle = BookCircle(chart);
            var tagging = ProgramSteps.Get<IPluginExportImportTagging>();

            ContextMenu.Click(ContextMenu.Select(Journal.Open(chart.Client, 1, 100), "Korrektur"), "Buchungskreis als Korrektur nach Abweisung kennzeichnen");
            ContextMenu.Answer("Korrektur nach Abweisung", DialogResult.Yes);
            Ui.WaitUntil(() => Ui.Run(() => tagging.GetTaggedAccountingCirclesCorrectionAfterRejection().Any(t => t.Target == circle)), "der Kreis gekennzeichnet ist");
            ContextMenu.Answer("Korrektur nach Abweisung", DialogResult.OK);
        }

        /// <summary>
        /// 073 on the utilities page: the row of an export read back in and rejected (the question
        /// answered yes) is cancelled: its circle is tagged as rejected and the journal shows the
        /// cancellation beside it.
        /// </summary>
        [TestMethod]
        public void ExportedRow_Rejected_IsCancelledAndTagged()
        {
            var chart = ProgramSteps.CreateChart("2409");
            SetUpDatev(chart, true);
            var circle = BookCircle(chart);
            var page = ReadExportBack(chart);

            using (var answerer = new DialogAnswerer(
                DialogAnswerer.MessageBox("abgewiesene Buchungen", DialogResult.Yes),
                DialogAnswerer.MessageBox("abgewiesene Buchungen", DialogResult.No)))
            {
                // The job goes on after the last answer (it unchecks the rows on its page): it is
                // waited for, lest the window close under it and it make the page anew then.
                var rejected = false;
                Ui.Post(() =>
                {
                    Ui.Find<ControlList>(page, "_controlListExportedRows").SetChecked(ExportedRows(page));
                    Ui.Find<Button>(page, "_buttonReject").PerformClick();
                    rejected = true;
                });
                Ui.WaitUntil(() => answerer.Done && rejected, "die Abweisung");
            }

            var tagging = ProgramSteps.Get<IPluginExportImportTagging>();
            Assert.IsTrue(Ui.Run(() => tagging.GetTaggedAccountingCirclesRejected().Any(t => t.Target == circle)));
            var booked = ReadBookings(chart.Client);
            CollectionAssert.AreEqual(new[] { "03.06.2024 1200/8400 80,00", "03.06.2024 1200/8400 -80,00" }, booked, string.Join(" | ", booked));
        }

        /// <summary>
        /// 102 on the page of rejected exports: "Buchungskreise anzeigen" in the context menu of an
        /// exported row read back in opens the list of the row's circle, titled with its line.
        /// </summary>
        [TestMethod]
        public void ExportedRow_CirclesShown_OpensTheListOfItsCircle()
        {
            var chart = ProgramSteps.CreateChart("2410");
            SetUpDatev(chart, true);
            var circle = BookCircle(chart);
            var page = ReadExportBack(chart);
            var row = ExportedRows(page).Single();
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());

            // The entry of the context menu of the row chosen in the page's list.
            var rows = Ui.Find<ControlUserDeletableObjectList>(page, "_list");
            Ui.Run(() => rows.Selected = rows.GetValues().Single(), page);
            Ui.WaitUntil(() => Ui.Run(() => rows.Context.Contains<IIORowDatevBookStack>(), page), "die Zeile gewählt ist");
            Ui.Run(() =>
            {
                rows.ContextMenuStrip.Show(rows, 1, 1);
                var item = rows.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Buchungskreise anzeigen");
                rows.ContextMenuStrip.Close();
                page.BeginInvoke(new MethodInvoker(item.PerformClick));
            }, page);
            var list = (FormAccountingCircle)Ui.WaitForForm(f => f is FormAccountingCircle && !open.Contains(f), () => ProgramWithDatabase.Failure);
            Ui.WaitUntil(() => Ui.Run(() => list.GetAccountingCircles().Any(), list), "die Liste den Kreis zeigt");
            var shown = Ui.Run(() => list.Text + ": " + string.Join(", ", list.GetAccountingCircles().Select(c => c.Id)), list);
            Ui.Run(list.Close, list);
            Assert.AreEqual("Buchungskreise zur Zeile " + (row.RowNumber + 2) + " des Buchungsstapels: " + circle.Id, shown);
        }

        /// <summary>
        /// 087: a circle of client 1 booked (by the import with BU 55) on 14011 of its account type
        /// 30 is corrected from its context menu (the question answered yes): it is cancelled and
        /// booked anew on 14061.
        /// </summary>
        [TestMethod]
        public void ImportWithKey55_Corrected_IsRebookedOnTheRightAccount()
        {
            var one = DatevImportExportSteps.ClientOne.Value;
            var circle = ProgramSteps.Save(() =>
            {
                var date = new DateTime(2024, 7, 1);
                var created = new AccountingCircle(one.Item1.Unit, null, one.Item1.DocumentType, Ui.Auth.Current);
                created.Add(new AccountingCircleData(date, date, "B1", "BU 55", string.Empty, Ui.Auth.Current));
                var row = new AccountingCircleRow(created, 30, one.Item1.Unit, 30);
                row.Add(AccountingSide.Debit, one.Item2);
                row.Add(AccountingSide.Credit, one.Item1.Revenue);
                created.Add(row);
                ProgramSteps.TransactionData.Book(created);
                return created;
            });
            const string caption = "Import mit BU 55 korrigieren";

            ContextMenu.Click(ContextMenu.Select(Journal.Open(one.Item1.Client, 1, 100), "BU 55"), caption);
            ContextMenu.Answer(caption, DialogResult.Yes);
            ContextMenu.Answer(caption, DialogResult.No);

            var booked = ReadBookings(one.Item1.Client).Where(b => b.StartsWith("01.07.2024")).ToArray();
            CollectionAssert.AreEqual(new[] { "01.07.2024 14011/8400 30,00", "01.07.2024 14011/8400 -30,00", "01.07.2024 14061/8400 30,00" }, booked, string.Join(" | ", booked));
        }

        /// <summary>
        /// 086: a circle and its cancellation (tagged as a pair for the export) of which only the
        /// cancellation books an account of client 1's type 1-200 are shown by the first filter of
        /// the pairs' context menu.
        /// </summary>
        [TestMethod]
        public void CancellationPairWithAChangedCostCentre_IsShownByTheFilter()
        {
            var one = DatevImportExportSteps.ClientOne.Value;
            var pair = ProgramSteps.Save(() =>
            {
                var circle = one.Item1.CreateCircle(new DateTime(2024, 8, 1), 20, "Paar");
                ProgramSteps.TransactionData.Book(circle);
                var cancellation = AccountingCircleCancelationUtil.CreateCancelationCircles(new[] { circle }, "Storno", Ui.Auth.Current).Single();
                cancellation.GetAccountingRows().Cast<AccountingCircleRow>().Single().Add(AccountingSide.Debit, one.Item3);
                ProgramSteps.TransactionData.Book(cancellation);
                ProgramSteps.Get<IPluginTagging<AccountingCircle>>().Set(new[] { new TagParams<AccountingCircle>
                    { Target = circle, Kind = "Datev.ExcludeFromExportPairEqualIgnoreInternalAccounts.Tag", Value = cancellation.Id.ToString() } });
                return new[] { circle, cancellation };
            });
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());

            ContextMenu.Click(SelectTo(ContextMenu.Select(Journal.Open(one.Item1.Client, 1, 100, true), "Paar"), "Storno Paar"), "DATEV: Storno-Paare mit geänderter KOST1 (Kontenart 1-200)");
            var list = Ui.WaitForForm(f => f.GetType().Name == "FormAccountingCircle" && !open.Contains(f), () => ProgramWithDatabase.Failure);
            Ui.Run(list.Close, list);
        }
    }
}
