using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.PresentationExport;
using BellaZo.IO.Datev.PresentationImport;
using BellaZo.IO.Datev.Utilities;
using BellaZo.IO.Datev.Utilities.ExportRejected;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using MelnoFen.Kernel.Classes;

namespace BellaZo.IO.Datev.Tests
{
    /// <summary>
    /// Steps of the DATEV import and export pages as a user takes them: the DATEV settings of a
    /// client (base settings, DATEV accounts mapped to its accounts), a file written as DATEV writes
    /// it, choosing it on the import page and executing, exporting from the export page; every
    /// question on the way answered yes.
    /// </summary>
    internal static class DatevImportExportSteps
    {
        public const string HeaderBookStack = "\"EXTF\";700;21;\"Buchungsstapel\";9;;;;;;29098;55003;20240101;4;20240101;20241231;\"Test\";;1;;;\"EUR\"";

        public const string NamesBookStack = "Umsatz;S/H;WKZ Umsatz;Kurs;Basis-Umsatz;WKZ Basis-Umsatz;Konto;Gegenkonto;BU-Schlüssel;Belegdatum;Belegfeld 1;Belegfeld 2;Skonto;Buchungstext";

        /// <summary>
        /// The DATEV settings of the chart's client: client 55003 of consultant 29098, impersonal
        /// accounts of 4 digits, and the DATEV accounts 1200 and 8400 mapped to its Bank and Erlöse
        /// in both directions; with the identity, exports write each row's journal number into the
        /// additional information 1 and imports read it back.
        /// </summary>
        public static void SetUpDatev(Chart chart, bool identity = false)
        {
            ProgramSteps.Save(() =>
            {
                var settings = new BaseSettings(chart.Client);
                Ui.Facade.Save<IBaseSettings>(settings);
                Ui.Facade.Save<IBaseSettingsData>(new BaseSettingsData(settings, 55003, 29098, new DateTime(2024, 1, 1), 4, identity, "1", false));
            });
            foreach (var pair in new[] { Tuple.Create(1200, "Bank", (IAccount)chart.Bank), Tuple.Create(8400, "Erlöse", (IAccount)chart.Revenue) })
            {
                var account = DatevSteps.CreateDatevAccount(chart.Client, pair.Item1, pair.Item2);
                ProgramSteps.Save(() => Ui.Facade.Save<IDatevAccountMapping>(new DatevAccountMapping(pair.Item3, account)));
            }
        }

        /// <summary>
        /// A DATEV file of the rows in the encoding the import reads (Encoding.Default).
        /// </summary>
        public static string WriteFile(string name, params string[] rows)
        {
            var file = Path.Combine(Path.GetTempPath(), "bellazo-datev-" + Guid.NewGuid().ToString("N").Substring(0, 8) + "-" + name);
            File.WriteAllLines(file, rows, Encoding.Default);
            return file;
        }

        /// <summary>
        /// Chooses the file on the import page for the client (bookings with the chart's document
        /// type), waits until the page is ready and executes, answering every question yes; returns
        /// once the import has run.
        /// </summary>
        public static void Import(Chart chart, string file)
        {
            var page = DatevSteps.OpenPage<PluginControlDatevImport>();
            using (new DialogAnswerer(Enumerable.Range(0, 10).Select(i => (Func<Form, bool>)AnswerYes).ToArray()))
            {
                // The page reads the chosen file (locked meanwhile) and finds its format.
                Ui.Run(() => Ui.Find<TextBox>(page.BaseControl, "_textBoxFileName").Text = file, page.BaseControl);
                Ui.WaitUntil(() => Ui.Run(() => !page.BaseControl.Locked && page.BaseControl.SelectedFormat != null), "das Format der Datei erkannt ist");
                Ui.Run(() =>
                {
                    SelectClient(page.BaseControl, chart.Client, () => page.BaseControl.Add(Ui.Facade.GetAvailable<IMandatoryClient>().ToArray()));
                    var documentTypes = Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page.BaseControl, "_comboBoxDocumentType");
                    if (documentTypes.Contains(chart.DocumentType))
                    {
                        documentTypes.Selected = chart.DocumentType;
                    }
                }, page.BaseControl);
                Ui.WaitUntil(() => Ui.Run(() => page.BaseControl.Ready), "die Importseite bereit ist: " + page.Status);

                Ui.Run(() => Ui.Find<Button>(page.BaseControl, "_buttonExecute").PerformClick(), page.BaseControl);
                Ui.WaitUntil(() => !page.IsRunning && Ui.Run(() => !page.BaseControl.Locked), "der Import gelaufen ist");
            }
        }

        /// <summary>
        /// Exports the bookings of the client in the year from the export page into the file,
        /// answering every question yes; returns the status the page shows then.
        /// </summary>
        public static string Export(Chart chart, int year, string file) => Export(chart, file, FormatType.BookStack, page =>
        {
            page.BaseControl.PeriodBegin = new DateTime(year, 1, 1);
            page.BaseControl.PeriodEnd = new DateTime(year, 12, 31);
        });

        /// <summary>
        /// Exports the chart's data of the format from the export page into the file, with the
        /// settings the action makes, answering every question yes; returns the page's status.
        /// </summary>
        public static string Export(Chart chart, string file, FormatType formatType, Action<PluginControlDatevExport> settings)
        {
            var page = DatevSteps.OpenPage<PluginControlDatevExport>();
            Ui.WaitUntil(() => Ui.Run(() => Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page.BaseControl, "_comboBoxFormat").IsHandleCreated), "die Exportseite gezeigt ist");
            Ui.Run(() =>
            {
                var formats = Ui.Find<ComboBoxVisibleUniqueObjectExtended>(page.BaseControl, "_comboBoxFormat");
                for (var index = 0; index < formats.Items.Count && page.BaseControl.Format?.DatevFormatSpecification.FormatType != formatType; index++)
                {
                    formats.SelectedIndex = index;
                }
                SelectClient(page.BaseControl, chart.Client, () => page.BaseControl.Add(Ui.Facade.GetAvailable<IMandatoryClient>().ToArray()));
            }, page.BaseControl);
            // The options of the format show once the page has laid them out.
            Ui.WaitUntil(() => Ui.Run(() => page.BaseControl.Format?.DatevFormatSpecification.FormatType == formatType), "das Format gewählt ist");
            Ui.Run(() =>
            {
                settings(page);
                page.BaseControl.FileName = file;
            }, page.BaseControl);
            Ui.WaitUntil(() => Ui.Run(() => page.BaseControl.Ready), "die Exportseite bereit ist: " + page.Status);

            using (new DialogAnswerer(Enumerable.Range(0, 5).Select(i => (Func<Form, bool>)AnswerYes).ToArray()))
            {
                Ui.Run(() => Ui.Find<Button>(page.BaseControl, "_buttonExecute").PerformClick(), page.BaseControl);
            }
            return page.Status;
        }

        /// <summary>
        /// The booked rows of the client: document number, text and amount, in journal order.
        /// </summary>
        public static string[] ReadBookings(IMandatoryClient client) => Ui.Run(() =>
            ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(client))
                .SelectMany(c => c.GetAccountingRows()).Cast<AccountingCircleRow>().OrderBy(r => r.Journal)
                .Select(r => r.AccountingCircle.AccountingDate.ToString("dd.MM.yyyy") + " " + r.DebitAccount?.Number + "/" + r.CreditAccount?.Number + " " + r.Amount.ToString("0.00"))
                .ToArray());

        /// <summary>
        /// Extends the grid's selection to the row that shows the text, as a shift-click on it does.
        /// </summary>
        public static C1FlexGrid SelectTo(C1FlexGrid grid, string text) => Ui.Run(() =>
        {
            grid.RowSel = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                .Last(r => Enumerable.Range(0, grid.Cols.Count).Any(c => grid.GetDataDisplay(r, c) == text));
            return grid;
        }, grid);

        /// <summary>
        /// A circle of the chart booked on 3 June 2024.
        /// </summary>
        public static AccountingCircle BookCircle(Chart chart) => ProgramSteps.Save(() =>
        {
            var circle = chart.CreateCircle(new DateTime(2024, 6, 3), 80, "Korrektur");
            ProgramSteps.TransactionData.Book(circle);
            return circle;
        });

        /// <summary>
        /// Exports the client's bookings of 2024, opens the page of rejected exports (073) on the
        /// utilities page (104), chooses the export there and reads it back in (the question
        /// answered yes); returns the page once it lists the export's rows.
        /// </summary>
        public static ControlDatevExportRejected ReadExportBack(Chart chart)
        {
            Export(chart, 2024, Path.ChangeExtension(WriteFile("EXTF_Abweisung.csv"), ".csv"));
            DatevSteps.OpenPage<PluginControlUtilities>();
            var control = Ui.Run(() => MicroKernel.Singleton.GetPlugins<IPluginExtensionUtilities>().OfType<PluginControlDatevExportRejected>().Single().BaseControl);
            var exports = Ui.Find<ComboBoxVisibleUniqueObject>(control, "_comboBoxExports");
            IIOProtocol protocol = null;
            Ui.WaitUntil(() => (protocol = Ui.Run(() => exports.GetValues().OfType<IIOProtocol>().FirstOrDefault(p => p.MandatoryClient == chart.Client), control)) != null, "der Export gelistet ist");
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("abgewiesene Buchungen", DialogResult.Yes)))
            {
                Ui.Post(() => exports.Selected = protocol);
                Ui.WaitUntil(() => answerer.Done, "die Frage nach dem Einlesen");
            }
            Ui.WaitUntil(() => ExportedRows(control).Any(), "die Zeilen des Exports gelistet sind");
            return control;
        }

        /// <summary>
        /// The rows of the export that the page of rejected exports lists.
        /// </summary>
        public static IIORowDatevBookStack[] ExportedRows(ControlDatevExportRejected control) =>
            Ui.Run(() => Ui.Find<ControlList>(control, "_controlListExportedRows").GetValues<IIORowDatevBookStack>().ToArray(), control);

        /// <summary>
        /// Client 1 (the client whose accounts 087 and 086 name), once a test process: its chart,
        /// the account 14011 of its account type 30 (14061 beside it) and an internal account of
        /// its internal account type 1-200.
        /// </summary>
        public static readonly Lazy<Tuple<Chart, MainAccount, InternalAccount>> ClientOne = new Lazy<Tuple<Chart, MainAccount, InternalAccount>>(() =>
        {
            var chart = ProgramSteps.CreateChart("1");
            return ProgramSteps.Save(() =>
            {
                var facade = Ui.Facade;
                var type = chart.Client.CreateMainAccountType(false);
                facade.Save(type);
                facade.Save(new AccountTypeData(type, "30", "Verrechnung", ""));
                var accountClass = new AccountClass(type);
                facade.Save(accountClass);
                facade.Save(new AccountClassData(accountClass, "30", "Verrechnung", ""));
                var accounts = new[] { "14011", "14061" }.Select(number =>
                {
                    var account = new MainAccount(accountClass);
                    facade.Save(account);
                    facade.Save(new AccountData(account, number, "Verrechnung " + number, "", new DateTime(2000, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
                    return account;
                }).ToArray();
                var internalType = chart.Client.CreateInternalAccountType(chart.Type, false);
                facade.Save(internalType);
                facade.Save(new InternalAccountTypeData(internalType, "1-200", "Debitoren", "", null));
                var internalClass = new AccountClass(internalType);
                facade.Save(internalClass);
                facade.Save(new AccountClassData(internalClass, "1", "Debitoren", ""));
                var debtor = new InternalAccount(internalClass);
                facade.Save(debtor);
                facade.Save(new AccountData(debtor, "10000", "Debitor", "", new DateTime(2000, 1, 1), AccountCategory.Nominal, SubtotalCondition.Normal));
                return Tuple.Create(chart, accounts[0], debtor);
            });
        });

        /// <summary>
        /// Chooses the client in the page's list; a client created after the page listed the
        /// clients is listed first, as opening the page anew does.
        /// </summary>
        private static void SelectClient(Control page, IMandatoryClient client, Action listClients)
        {
            var clients = (ComboBoxVisibleUniqueObjectExtended)page.GetType()
                .GetField("_comboBoxMandatoryClient", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page);
            if (!clients.Contains(client))
            {
                listClients();
            }
            clients.Selected = client;
        }

        private static bool AnswerYes(Form form)
        {
            form.DialogResult = form.AcceptButton != null || form.Controls.Count > 0 ? DialogResult.Yes : DialogResult.OK;
            return true;
        }
    }
}
