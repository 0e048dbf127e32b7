using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.AccountingCircleColumnsProvider
{
    /// <summary>
    /// The export of the document column (ReportAccountingCircleColumn.DocumentExportMethod):
    /// the documents of the circles are written as files into the export's folder, so that the
    /// exported report links each circle to its file.
    /// </summary>
    public sealed partial class PluginAccountingCircleColumnsProvider
    {
        public DocumentExportResult ExportDocuments(AccountingCircle[] accountingCircles, string exportDirectory, Form parentForm)
        {
            Condition.ArgumentIsNotNull(accountingCircles, nameof(accountingCircles));

            var result = new DocumentExportResult();
            var documentInfos = GetDocumentInfos(accountingCircles);
            if (documentInfos.None())
            {
                return result;
            }

            Directory.CreateDirectory(exportDirectory);
            var documents = documentInfos.Values.Distinct().ToArray();
            var download = new Downloader
            {
                LoadDocument = PluginFacade.GetDocument,
                Process = (content, name, path) => WriteFile(content, Path.Combine(path, Lib.Util.ToValidFileName(name))),
            }.Download(documents, exportDirectory).Result;

            foreach (var pair in documentInfos)
            {
                if (download.Documents.TryGetValue(pair.Value, out var error) && string.IsNullOrEmpty(error))
                {
                    result.LinksAccountingCircleDocumentFileName.Add(pair.Key, Path.Combine(exportDirectory, Lib.Util.ToValidFileName(GetExportFileName(pair.Value, documents))));
                }
            }

            // Documents that could not be written are named to the user; their circles keep the
            // document's name without a link.
            var failed = download.Documents.Where(d => !string.IsNullOrEmpty(d.Value)).Select(d => d.Key.Name + ": " + d.Value).ToArray();
            if (failed.Any())
            {
                MessageBoxEx.Show(parentForm, string.Join(Environment.NewLine, failed), Properties.Resources.DisplayNameColumnDocument, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return result;
        }

        /// <summary>
        /// The file name the downloader gives the document: its name, or with its id where
        /// several exported documents share the name.
        /// </summary>
        private static string GetExportFileName(DocumentInfo documentInfo, DocumentInfo[] documents) =>
            documents.Count(d => d.Name == documentInfo.Name) == 1 ? documentInfo.Name : Lib.Util.GetExportFileNameIfNameNotUnique(documentInfo);

        private static string WriteFile(byte[] content, string file)
        {
            try
            {
                File.WriteAllBytes(file, content);
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
