using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.EnterAccountingCircle;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Documents.Explorer;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Constants = BellaZo.Documents.Lib.Constants;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;
using StarkeDms.StandIn;

namespace BellaZo.Documents.Tests
{
    /// <summary>
    /// The other jobs of the documents: the explorer (111/117) with a document of the stand-in
    /// DMS booked from it (106), "book next" with the rejection of the expected document (446,
    /// 108), the cancellation of a circle with a document (109), the adapter selection (107) and
    /// the account tags for the external DMS (116).
    /// </summary>
    [TestClass]
    public class DocumentJobsTest
    {
        private const string ADAPTER_SETTING = "BellaZo.Documents.Dms.Adapter.Name";
        // Without it the explorer reads every shown DMS document again in the background, which
        // may reset the folder that booking has just chosen for the document.
        private const string NAMES_FROM_SEARCH_SETTING = "BellaZo.Documents.Dms.Adapter.QualifiedDocumentName.FromSearchResult";

        /// <summary>
        /// The explorer of Stammdaten > Belege shows the folders; a folder made in it is stored,
        /// the chosen folder lists its documents.
        /// </summary>
        [TestMethod]
        public void Explorer_ShowsFoldersAndDocumentsAndStoresANewFolder()
        {
            var folder = DocumentSteps.CreateFolder("Explorer 3001");
            DocumentSteps.Store(folder, "Rechnung-3001.pdf", DocumentSteps.Content("3001"));

            var vm = DocumentSteps.OpenExplorer();
            try
            {
                var shown = Ui.Run(() => vm.Folders.Single(f => f.Id == folder.Id));
                Ui.Run(() => vm.Folder = shown);
                Ui.WaitUntil(() => Ui.Run(() => vm.Documents.Any(d => d.Name == "Rechnung-3001.pdf")), "Belege des Ordners");
                var created = Ui.Run(() => vm.CreateFolder("Neu 3001"));

                Ui.WaitUntil(() => created.Id > 0, "Ordner gespeichert");
                Assert.AreEqual(folder.Id, DocumentSteps.Facade.GetFolders().Result.Single(f => f.Id == created.Id).Parent);
            }
            finally
            {
                Ui.Run(() => Application.OpenForms.OfType<FormExplorer>().ToList().ForEach(f => f.Close()));
            }
        }

        /// <summary>
        /// With the Starke DMS as adapter the explorer shows its documents ready to be taken
        /// over; one booked from there is taken over into the folder of its cost centre and
        /// supplier, linked to the circle booked, and the DMS holds its journal and status.
        /// </summary>
        [TestMethod]
        public void DocumentOfTheDms_BookedFromTheExplorer_IsLinkedAndItsStatusIsSetThere()
        {
            var chart = ProgramSteps.CreateChart("3002");
            var supplier = DocumentSteps.CreateFolder("70001 Papier AG", DocumentSteps.CreateFolder("Kostenstelle 7300"));
            var held = new StandInDocument { Id = 3002, File = DocumentSteps.Content("%PDF DMS 3002") };
            held.Set(10020, "1");
            held.Set(4, "Eingang-3002.pdf");
            held.Set(10003, "70001");
            held.Set(10004, "Papier AG");
            held.Set(10005, "RE-3002");
            held.Set(10006, "10.04.2024");
            held.Set(10008, "Büromaterial");
            held.Set(10010, "119,00");
            held.Set(10017, "7300");
            DocumentsSetup.Server.Documents.Add(held);
            ProgramSteps.Get<IPluginSettingsManagement>().SaveSetting(ADAPTER_SETTING, Constants.ADAPTER_NAME_DMS_STARKE);
            ProgramSteps.Get<IPluginSettingsManagement>().SaveSetting(NAMES_FROM_SEARCH_SETTING, "1");
            try
            {
                var vm = DocumentSteps.OpenExplorer();
                var dms = Ui.Run(() => vm.Folders.Single(f => f.IsSpecialFolderOtherDms));
                Ui.Run(() => vm.Folder = dms);
                Ui.WaitUntil(() => Ui.Run(() => vm.Documents.Any(d => d.IdExternalDms == 3002)), "Belege des DMS");
                Ui.Run(() => vm.Document = vm.Documents.Single(d => d.IdExternalDms == 3002));

                var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
                using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Beleg buchen", DialogResult.OK)))
                {
                    Ui.Post(vm.BookDocument);
                    Ui.WaitUntil(() => answerer.Done, "Frage zum Buchen");
                }
                var form = (FormEnterAccountingCircle)Ui.WaitForForm(f => f is FormEnterAccountingCircle && !open.Contains(f), () => ProgramWithDatabase.Failure);
                Ui.WaitUntil(() => Ui.Run(() => form.IsHandleCreated), "Buchungsmaske");
                BookingSteps.Header(form, chart, "RE-3002", "Büromaterial");
                BookingSteps.Enter(form, "8400", "1200", "119");
                // The form asks to book (the document's accounting hint shows beside it).
                BookingSteps.Book(form, DialogAnswerer.MessageBox("Buchen", DialogResult.Yes));
                // Closed once booked: closing the form ends the expectation of the document (108).
                Ui.WaitUntil(() => held.Get(10014) != null, "Journal im DMS");
                BookingSteps.Close(form);
                // The DMS may hear of the journal before the booking is committed and readable.
                Ui.WaitUntil(() => ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(chart.Client)).Any(), "Buchung");
                var circle = ProgramSteps.TransactionData.GetAccountingCircles(new QueryByJournalParameter(chart.Client)).Single();
                Assert.AreEqual(circle.Journal, held.Get(10014));
                Assert.AreEqual("4", held.Get(10019));
                Ui.WaitUntil(() => DocumentSteps.Facade.GetDocumentInfos(supplier.Id).Result.DocumentInfos.Any(), "Beleg am Konto");
                Assert.AreEqual(3002, DocumentSteps.Facade.GetDocumentInfos(supplier.Id).Result.DocumentInfos.Single().IdExternalDms);
                Assert.IsTrue(Ui.Run(() => DocumentSteps.Facade.HasLinkedDocumentLoadNew(circle)));
                Ui.Run(() => Application.OpenForms.OfType<FormExplorer>().ToList().ForEach(f => f.Close()));
            }
            finally
            {
                ProgramSteps.Get<IPluginSettingsManagement>().ClearSetting(ADAPTER_SETTING);
                ProgramSteps.Get<IPluginSettingsManagement>().ClearSetting(NAMES_FROM_SEARCH_SETTING);
            }
        }

        /// <summary>
        /// With the Starke DMS as adapter, a file uploaded into a folder of the explorer is
        /// stored with its content.
        /// </summary>
        [TestMethod]
        public void Upload_WithTheDmsAsAdapter_StoresTheFileWithItsContent()
        {
            var folder = DocumentSteps.CreateFolder("Hochladen 3006");
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Rechnung-3006-" + System.Guid.NewGuid().ToString("N") + ".pdf");
            System.IO.File.WriteAllText(file, "%PDF Hochladen 3006");
            ProgramSteps.Get<IPluginSettingsManagement>().SaveSetting(ADAPTER_SETTING, Constants.ADAPTER_NAME_DMS_STARKE);
            try
            {
                var vm = DocumentSteps.OpenExplorer();
                Ui.Run(() => vm.Folder = vm.Folders.Single(f => f.Id == folder.Id));
                Ui.Run(() => vm.Upload(new System.Collections.Generic.List<string> { file }));
                Ui.WaitUntil(() => DocumentSteps.Facade.GetDocumentInfos(folder.Id).Result.DocumentInfos.Any(), "Beleg hochgeladen");
                Ui.WaitUntil(() => Ui.Run(() => !Application.OpenForms.OfType<DialogProgress>().Any()), "Hochladen beendet");
                Ui.Run(() => Application.OpenForms.OfType<FormExplorer>().ToList().ForEach(f => f.Close()));

                var stored = DocumentSteps.Facade.GetDocumentInfos(folder.Id).Result.DocumentInfos.Single();
                Assert.AreEqual("%PDF Hochladen 3006", System.Text.Encoding.UTF8.GetString(DocumentSteps.Facade.GetDocument(stored, null).Result));
            }
            finally
            {
                ProgramSteps.Get<IPluginSettingsManagement>().ClearSetting(ADAPTER_SETTING);
            }
        }

        /// <summary>
        /// "Book next" offers the expected document to the booking form; rejecting it moves it
        /// into the folder of rejected documents and ends the expectation.
        /// </summary>
        [TestMethod]
        public void BookNext_ThenReject_MovesTheExpectedDocumentToTheRejectedFolder()
        {
            var rejected = DocumentSteps.CreateFolder(Constants.FolderRejectedFromBookNext);
            // The oldest document not booked is the next.
            var document = DocumentSteps.Store(DocumentSteps.CreateFolder("Buchen 3003"), "Rechnung-3003.pdf", DocumentSteps.Content("3003"), date: new System.DateTime(2020, 1, 2));
            var pipe = ProgramSteps.Get<IPluginPipe>();

            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Nächsten Beleg buchen", DialogResult.OK)))
            {
                Ui.Post(ProgramSteps.Get<IPluginBookNext>().Execute);
                Ui.WaitUntil(() => answerer.Done, "Frage zum nächsten Beleg");
            }
            var form = Ui.WaitForForm(f => f is FormEnterAccountingCircle && !open.Contains(f), () => ProgramWithDatabase.Failure);
            Assert.AreEqual(document.Id, pipe.GetExpectedDocument()?.Id);

            var rejection = global::MelnoFen.Kernel.Classes.MicroKernel.Singleton.GetPlugin<BookNextRejection.PluginBookNextRejection>();
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Beleg abgelehnt", DialogResult.No)))
            {
                Ui.Post(() => rejection.Call(new ArrayList()));
                Ui.WaitUntil(() => answerer.Done, "Frage nach dem nächsten Beleg");
            }
            BookingSteps.Close(form);

            Assert.AreEqual(rejected.Id, DocumentSteps.Facade.GetDocumentInfo(document.Id, null).Result.Folder);
            Assert.IsFalse(pipe.HasExpectedDocument());
        }

        /// <summary>
        /// The cancellation of a circle with a document deletes the link and expects the document
        /// again for the booking that replaces it.
        /// </summary>
        [TestMethod]
        public void Cancel_CircleWithDocument_DeletesTheLinkAndExpectsTheDocumentAgain()
        {
            var chart = ProgramSteps.CreateChart("3004");
            var document = DocumentSteps.Store(DocumentSteps.CreateFolder("Storno 3004"), "Rechnung-3004.pdf", DocumentSteps.Content("3004"));
            var circle = BookingSteps.BookCircle(chart, 100m, "Rechnung 3004");
            DocumentSteps.Drop(document, circle);

            var journal = Journal.Row(circle);
            ContextMenu.Click(journal, "Buchung stornieren...");
            var cancelation = Ui.WaitForForm<BellaZo.Base.CancelAccountingCircles.FormCancelation>();
            Ui.Run(() => ((Button)cancelation.AcceptButton).PerformClick(), cancelation);
            ContextMenu.Answer("Neu erfassen", DialogResult.No);

            var pipe = ProgramSteps.Get<IPluginPipe>();
            Ui.WaitUntil(() => !Ui.Run(() => DocumentSteps.Facade.HasLinkedDocumentLoadNew(circle)), "Verknüpfung gelöscht");
            Ui.WaitUntil(() => pipe.GetExpectedDocument()?.Id == document.Id, "Beleg erwartet");
            pipe.ResetExpectedDocumentData();
            Ui.Run(journal.FindForm().Close, journal);
        }

        /// <summary>
        /// Documents sorted by their gross amount come in the order of the amounts, not of their
        /// formatted texts ("9,00 €" before "10,00 €").
        /// </summary>
        [TestMethod]
        public void Documents_SortedByGrossAmount_ComeInTheOrderOfTheAmounts()
        {
            var documents = new[] { 10m, 9m }.Select(a => new ViewModelDocument(new DocumentInfo { Name = "Rechnung.pdf", AmountGross = a })).ToList();

            documents.Sort(ViewModelChildComparer.CreateAmountGrossComparer(System.ComponentModel.ListSortDirection.Ascending));

            CollectionAssert.AreEqual(new[] { 9m, 10m }, documents.Select(d => d.Create().AmountGross).ToArray());
        }

        [TestMethod]
        public void AdapterSelector_GivesTheNamedOrTheProgramsOwnAdapter()
        {
            var selector = ProgramSteps.Get<IPluginAdapterSelector>();

            Assert.IsInstanceOfType(selector.GetAdapter(Constants.ADAPTER_NAME_DMS_STARKE), typeof(IPluginAdapterStarkeDms));
            Assert.IsInstanceOfType(selector.GetDefaultAdapter(), typeof(IPluginAdapterBellaZo));
            Assert.ThrowsException<System.NotImplementedException>(() => selector.GetAdapter("Unbekannt"));
        }

        [TestMethod]
        public void Tags_ForTheExternalDms_AreOfferedForMainAccounts()
        {
            var chart = ProgramSteps.CreateChart("3005");
            var provider = global::MelnoFen.Kernel.Classes.MicroKernel.Singleton.GetPlugin<ProviderTagHolderObjects.PluginTagProviderTagHolderObjects>();

            var tags = provider.GetProgrammaticallyTags(chart.Bank).Select(t => t.Name + ": " + t.Value).ToArray();

            CollectionAssert.AreEqual(new[] { "Bereitstellung Konto für externes DMS: explizit Kreditor / Lieferant", "Bereitstellung Konto für externes DMS: nicht bereitstellen" }, tags);
        }
    }
}
