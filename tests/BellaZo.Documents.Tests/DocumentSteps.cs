using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Database.Tests;
using BellaZo.MelnoFen.Lib;
using global::MelnoFen.Kernel.Classes;
using BellaZo.Tests.Shared;
using BellaZo.Documents.Explorer;
using Moq;

namespace BellaZo.Documents.Tests
{
    /// <summary>
    /// Steps on the documents of the started program: folders and documents stored through the
    /// facade (the program's own storage unless a test names another adapter), a document dropped
    /// on a circle as the explorer drags it.
    /// </summary>
    internal static class DocumentSteps
    {
        public static IPluginFacade Facade => ProgramSteps.Get<IPluginFacade>();

        public static Folder CreateFolder(string name, Folder parent = null)
        {
            var folder = new Folder { Name = name, Parent = parent?.Id };
            Facade.Create(folder).Wait();
            return folder;
        }

        public static DocumentInfo Store(Folder folder, string name, byte[] content, decimal amount = 119m, string accountingHint = "", DateTime? date = null)
        {
            var document = new DocumentInfo
            {
                Folder = folder.Id,
                Name = name,
                AmountGross = amount,
                DocumentNumber = "RE-" + name,
                AccountingDate = date ?? BookingSteps.Date,
                DocumentDate = date ?? BookingSteps.Date,
                AccountingText = "Beleg " + name,
                AccountingHint = accountingHint,
            };
            Facade.Create(document, content, null).Wait();
            return Facade.GetDocumentInfo(document.Id, null).Result;
        }

        /// <summary>
        /// Drops the document (as the explorer drags it: "IdDocumentInfo:id#external") on the
        /// circle of a list and answers the question to link them.
        /// </summary>
        public static void Drop(DocumentInfo document, AccountingCircle circle)
        {
            var data = new DataObject();
            data.SetText(DragAndDropHelper.TAG_ID_DOCUMENT_INFO + document.Id + DragAndDropHelper.ID_DOCUMENT_INFO_SEPARATOR + (document.IdExternalDms?.ToString() ?? "null"));
            var drop = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Link | DragDropEffects.Move, DragDropEffects.Link);
            var solver = MicroKernel.Singleton.GetPlugins<IPluginDragDropToAccountingCircleSolver>().OfType<LinkAccountingCircle.PluginLinkAccountingCircle>().Single();
            using (var answerer = new DialogAnswerer(DialogAnswerer.MessageBox("Beleg verknüpfen", DialogResult.Yes)))
            {
                Ui.Post(() =>
                {
                    if (solver.CanDrop(drop, circle) == DragDropEffects.Link)
                    {
                        solver.ExecuteDrop(drop, circle, new Mock<IControlDragDropToAccountingCircle>().Object);
                    }
                });
                Ui.WaitUntil(() => answerer.Done, "Frage zum Verknüpfen");
            }
            Ui.WaitUntil(() => Ui.Run(() => Facade.HasLinkedDocumentLoadNew(circle)), "Verknüpfung gespeichert");
        }

        /// <summary>
        /// The file the program wrote to show the document, once written.
        /// </summary>
        public static byte[] Shown(DocumentInfo document)
        {
            var file = Path.Combine(Services.DocumentFolder, document.Id.ToString(), document.Name);
            Ui.WaitUntil(() => File.Exists(file) && new FileInfo(file).Length > 0, "Beleg angezeigt");
            return File.ReadAllBytes(file);
        }

        /// <summary>
        /// Opens the explorer (Stammdaten > Belege); its view model once the folders are read.
        /// </summary>
        public static ViewModelExplorer OpenExplorer()
        {
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            Ui.ClickMenu("Stammdaten", "Belege");
            var form = (FormExplorer)Ui.WaitForForm(f => f is FormExplorer && !open.Contains(f), () => ProgramWithDatabase.Failure);
            var vm = Ui.Run(() => form.ViewModel, form);
            Ui.WaitUntil(() => Ui.Run(() => vm.FolderTreeSolver != null), "Ordner des Explorers");
            return vm;
        }

        public static byte[] Content(string text) => System.Text.Encoding.UTF8.GetBytes(text);
    }
}
