using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MdiApp;
using BellaZo.MelnoFen.SelectDatabaseConnection;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class ProgramStartTest
    {
        private static readonly DateTime _date = new DateTime(2024, 5, 2);

        /// <summary>
        /// The accounting core at the program's start: on a database that holds a client with its
        /// accounts (saved through the models), a draft and a booked circle (both saved through the
        /// facade), the kernel loads the Base plugins from bin/, initialises them once the stored
        /// default connection is chosen, and the client, its accounts, the draft and the journal
        /// read back through them.
        /// </summary>
        [TestMethod]
        public void Start_InitialisesTheBasePluginsAndReadsBackClientAccountsAndDraft()
        {
            using (var database = new TestDatabase())
            {
                Prepare(database);

                var trace = new StringBuilder();
                var listener = new TextWriterTraceListener(new StringWriter(trace));
                Trace.Listeners.Add(listener);
                // The kernels of the tests before are finalized now, not during the start: a
                // kernel's finalizer clears MicroKernel.Singleton, whichever kernel it holds.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                MicroKernel.Singleton = null;
                Exception failure = null;
                var ui = new Thread(() =>
                {
                    try
                    {
                        FormMain.RunApplication();
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.IsBackground = true;
                ui.Start();

                string read = null;
                var until = DateTime.Now.AddSeconds(90);
                using (new DialogAnswerer(
                    DialogAnswerer.Dialog<FormSelectDatabaseConnection>(d => { }),
                    DialogAnswerer.MessageBox("Aktualisierung benötigt", DialogResult.Yes),
                    DialogAnswerer.Dialog<DialogDatabaseAdministrator>(d =>
                    {
                        d.Administrator = TestDatabase.ADMINISTRATOR;
                        d.Password = TestDatabase.ADMINISTRATOR;
                    })))
                {
                    while (read == null && failure == null && DateTime.Now < until)
                    {
                        Application.DoEvents();
                        Thread.Sleep(100);
                        // Read on the program's UI thread, as its forms do: the models load
                        // there and are not read from two threads at once.
                        var form = FormMain.Singleton;
                        read = form != null && form.IsHandleCreated ? (string)form.Invoke(new Func<string>(Read)) : null;
                    }
                }

                FormMain.Singleton?.Invoke(new MethodInvoker(() => MicroKernel.Singleton.Stop()));
                ui.Join(10000);
                Trace.Flush();
                Trace.Listeners.Remove(listener);

                Assert.IsNull(failure, failure?.ToString());
                Assert.AreEqual("100 Muster GmbH: 1200 Bank, 8400 Erlöse; E0001 Rechnung 119; 1 E0001 Zahlung 50", read, trace.ToString());
                var initialised = trace.ToString().Split('\n').Where(l => l.Contains("Initialisiert: ")).ToList();
                foreach (var plugin in new[]
                {
                    "BellaZo.Base.DatabaseMigrationScripts.PluginDatabaseMigrationScripts",
                    "BellaZo.Base.Model.PluginModelMandatoryClient", "BellaZo.Base.ModelAccount.PluginModelAccount",
                    "BellaZo.Base.ModelAccountData.PluginModelAccountData", "BellaZo.Base.ModelDocumentType.PluginModelDocumentType",
                    "BellaZo.Base.ModelAccountTypeRule.PluginModelAccountTypeRule", "BellaZo.Model.Plugins.PluginModelTemplateAccountingCircle",
                    "BellaZo.Base.TransactionDataDocumentNumberGenerator.PluginTransactionDataDocumentNumberGenerator",
                    "BellaZo.Base.TransactionDataDynamicData.PluginTransactionDataSourceDynamicData",
                    "BellaZo.Base.TransactionDataRealData.PluginTransactionDataSourceRealData",
                    "BellaZo.Base.ServiceCreateOpenItem.PluginServiceCreateOpenItem", "BellaZo.Base.BookPipeInvoker.PluginBookPipeInvoker",
                    "BellaZo.Base.BookVetoInvoker.PluginBookVetoInvoker", "BellaZo.Base.DefaultAccountingUnitResolver.PluginDefaultAccountingUnitResolver",
                    "BellaZo.Base.PluginAccountingCircleTagCollector.PluginAccountingCircleTagCollector",
                    "BellaZo.Base.ControlStandardInitializationHelper.PluginControlStandardInitializationHelper",
                })
                {
                    Assert.IsTrue(initialised.Any(l => l.TrimEnd().EndsWith(" " + plugin)), plugin + " nicht initialisiert:\n" + string.Join("\n", initialised));
                }

                // Not yet without the login (IPluginAuth, 284): the sinks and with them the facade.
                var waiting = new[]
                {
                    "BellaZo.MelnoFen.Lib.IPluginAuth", "BellaZo.Base.Lib.IPluginTransactionDataSinkDynamicData",
                    "BellaZo.Base.Lib.IPluginTransactionDataSinkRealData",
                };
                var lines = trace.ToString().Split('\n').Select(l => l.Trim()).ToList();
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].StartsWith("Nicht initialisiert:") && (lines[i].Contains(" BellaZo.Base.") || lines[i].Contains(" BellaZo.Model.")))
                    {
                        var reasons = lines.Skip(i + 1).TakeWhile(l => l.StartsWith("Voraussetzung nicht erfüllt: "))
                            .Select(l => l.Substring("Voraussetzung nicht erfüllt: ".Length)).ToList();
                        Assert.IsTrue(reasons.Count > 0 && reasons.All(waiting.Contains), lines[i] + ": " + lines.ElementAtOrDefault(i + 1));
                    }
                }
            }
        }

        /// <summary>
        /// The data before the start, saved as the program saves it; the default connection is the
        /// test database's.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Prepare(TestDatabase database)
        {
            var plugins = BaseData.Join(database, BaseData.Booking());
            var chart = new Chart(plugins.Get<IPluginModelFacade>(), "E{NNNN}");
            plugins.Get<IPluginTransactionDataFacade>().Draft(chart.CreateCircle(_date, 119m, "Rechnung"));
            plugins.Get<IPluginTransactionDataFacade>().Book(chart.CreateCircle(_date, 50m, "Zahlung"));

            var connections = plugins.Get<IPluginDbConnection>();
            connections.Add(database.Backend, true);
            connections.Default = connections.GetInfos().Single(i => i.Name == database.Backend.Name);
            connections.Save();
        }

        /// <summary>
        /// What the started program's plugins read, once the connection is open: the client with
        /// its accounts, the drafts of the day and the journal of the booked data.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string Read()
        {
            var kernel = MicroKernel.Singleton;
            if (kernel?.GetPlugin<IPluginDbConnection>()?.Active == null)
            {
                return null;
            }
            var client = kernel.GetPlugin<IPluginModelFacade>().GetAvailable<IMandatoryClient>().SingleOrDefault();
            var drafts = kernel.GetPlugin<IPluginDrafts>();
            var booked = kernel.GetPlugin<IPluginTransactionDataSourceRealData>();
            if (client == null || drafts == null || booked == null)
            {
                return null;
            }
            var accounts = kernel.GetPlugin<IPluginModelFacade>().GetAvailable<IMainAccount>().Where(a => a.MandatoryClient == client)
                .OrderBy(a => a.Number).Select(a => a.Number + " " + a.Name);
            var query = new QueryByDateFieldParameter(client, null, TransactionDataEnum.Dynamic, _date, _date);
            var circles = drafts.GetAccountingCircles(query).GetResults(query)
                .Select(c => c.DocumentNumber + " " + c.Text + " " + c.Amount.ToString("0"));
            var journal = booked.GetAccountingCircles(new QueryByJournalParameter(client)).SelectMany(c => c.GetAccountingRows())
                .Cast<AccountingCircleRow>().Select(r => r.Journal + " " + r.AccountingCircle.DocumentNumber + " " + r.AccountingCircle.Text + " " + r.Amount.ToString("0"));
            return client.Number + " " + client.Name + ": " + string.Join(", ", accounts) + "; " + string.Join(", ", circles) + "; " + string.Join(", ", journal);
        }
    }
}
