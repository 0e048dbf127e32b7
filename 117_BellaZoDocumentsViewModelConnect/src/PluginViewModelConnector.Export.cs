/*
 * Handles the explorer's export request: it resolves the documents, asks for a target folder,
 * remembers that folder and downloads the documents into it behind a modal progress dialog. The
 * download starts from the dialog's Load event. Its continuation closes the dialog and reports
 * either the processed count or the error on the MDI parent's thread. WriteFile writes each
 * document and returns a message that tells success from failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BellaZo.Documents.Lib;
using BellaZo.Documents.ViewModelConnector.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.ViewModelConnector
{
    /// <summary>
    /// The export of the explorer: the chosen documents (all of the folder shown, where none is
    /// chosen) are written as files into a folder the user picks (the last one is offered again).
    /// </summary>
    public sealed partial class PluginViewModelConnector
    {
        private void vm_DemandExportDocuments(object sender, TypedEventArgs<List<ViewModelDocument>> e)
        {
            var vm = (ViewModelExplorer)sender;
            // A null or empty selection falls back to every document of the folder shown; each
            // view model becomes its document through Create before anything is downloaded.
            var documents = (e.Argument != null && e.Argument.Any() ? e.Argument : vm.Documents.ToList())
                .Select(d => d.Create()).ToArray();
            // With no documents at all, neither the folder dialog nor the progress dialog is
            // shown.
            if (documents.None())
            {
                return;
            }

            string path;
            using (var dialog = new FolderBrowserDialog { Description = Resources.ExportDocumentsDescription, SelectedPath = Settings.Default.ExportFolder })
            {
                if (dialog.ShowDialog(PluginMdi.MdiParent) != DialogResult.OK)
                {
                    return;
                }
                path = dialog.SelectedPath;
            }
            // The folder is saved as soon as it is chosen, so it is offered again even if the
            // export then fails.
            SaveExportInitialFolder(path);

            var progress = new DialogProgress(true);
            var wrapper = new DialogProgressWrapper(progress);
            var downloader = new Downloader
            {
                LoadDocument = PluginFacade.GetDocument,
                GetProgressText = d => d.Name,
                ReportProgress = wrapper.Progress,
                Process = WriteFile,
            };
            // Starting the download in Load makes sure the dialog exists before progress is
            // reported to it and before Close is invoked on it.
            progress.Load += delegate
            {
                downloader.Download(documents, path).ContinueWith(t =>
                {
                    // The continuation does not run on the UI thread, so both closing the dialog
                    // and showing the message go through Invoke.
                    progress.Invoke((MethodInvoker)progress.Close);
                    // A fault shows the base exception's message with a warning icon. Otherwise
                    // the text gives the processed count, the number of documents requested and
                    // the folder.
                    var text = t.IsFaulted
                        ? t.Exception.GetBaseException().Message
                        : string.Format(Resources.MessageTextDocumentsExported, t.Result.Proccesed, documents.Length, path);
                    PluginMdi.MdiParent.Invoke(new MethodInvoker(() =>
                        MessageBoxEx.Show(text, Resources.ExportDocumentsCaption, MessageBoxButtons.OK, t.IsFaulted ? MessageBoxIcon.Warning : MessageBoxIcon.Information)));
                });
            };
            // ShowDialog blocks, so a task marshals it onto the MDI parent's thread and the
            // handler itself returns at once.
            Task.Factory.StartNew(() => { PluginMdi.MdiParent.Invoke(new MethodInvoker(() => progress.ShowDialog(PluginMdi.MdiParent))); });
        }

        /// <summary>
        /// Writes the content as file of the name into the folder; gives the error, empty when
        /// written.
        /// </summary>
        private static string WriteFile(byte[] content, string name, string path)
        {
            try
            {
                // The name is first turned into a valid file name, and an existing file of that
                // name is overwritten.
                File.WriteAllBytes(Path.Combine(path, Lib.Util.ToValidFileName(name)), content);
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
