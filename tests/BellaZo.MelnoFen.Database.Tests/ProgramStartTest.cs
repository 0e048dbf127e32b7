using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MdiApp;
using BellaZo.MelnoFen.SelectDatabaseConnection;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Database.Tests
{
    [TestClass]
    public class ProgramStartTest
    {
        /// <summary>
        /// The whole issue from the program's start: the connection stored as default is offered
        /// by 283's dialog, passes every connection test and opens; the data saved before reads
        /// back through the models.
        /// </summary>
        [TestMethod]
        public void Start_OpensTheChosenDefaultConnectionAndReadsTheSavedData()
        {
            using (var database = new TestDatabase())
            {
                var plugins = ModelTest.JoinModels(database);
                var facade = plugins.Get<IPluginModelFacade>();
                var template = new ReportTemplate("bilanz");
                facade.Save(template);
                facade.Save(new ReportTemplateData(template, "2", "Bilanz", "Vorlage der Bilanz", "<report>Bilanz</report>"));
                var connections = plugins.Get<IPluginDbConnection>();
                connections.Add(database.Backend, true);
                connections.Default = connections.GetInfos().Single(i => i.Name == database.Backend.Name);
                connections.Save();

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

                string offered = null;
                string read = null;
                var until = DateTime.Now.AddSeconds(90);
                // As the user: accept the offered connection and, where the program's other parts
                // bring migrations, let them run with the administrator's login.
                using (new DialogAnswerer(
                    DialogAnswerer.Dialog<FormSelectDatabaseConnection>(d => offered = d.Selected?.Name),
                    DialogAnswerer.MessageBox("Aktualisierung benötigt", DialogResult.Yes),
                    DialogAnswerer.Dialog<DialogDatabaseAdministrator>(d =>
                    {
                        d.Administrator = TestDatabase.ADMINISTRATOR;
                        d.Password = TestDatabase.ADMINISTRATOR;
                    })))
                {
                    while (read == null && failure == null && DateTime.Now < until)
                    {
                        // The kernel hands its start to the thread that first showed a window in
                        // this process (Mono), which may be this one.
                        Application.DoEvents();
                        Thread.Sleep(100);
                        var kernel = MicroKernel.Singleton;
                        if (offered != null && kernel?.GetPlugin<IPluginDbConnection>()?.Active != null)
                        {
                            read = kernel.GetPlugin<IPluginModelFacade>().Select<IReportTemplate>(t => t.Key == "bilanz").SingleOrDefault()?.Template;
                        }
                    }
                }

                FormMain.Singleton?.Invoke(new MethodInvoker(() => MicroKernel.Singleton.Stop()));
                ui.Join(10000);

                Assert.IsNull(failure, failure?.ToString());
                Assert.AreEqual(database.Backend.Name, offered);
                Assert.AreEqual("<report>Bilanz</report>", read);
            }
        }
    }
}
