using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using BellaZo.Documents.AdapterBellaZo.Properties;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Documents.AdapterBellaZo
{
    /// <summary>
    /// The program's own storage of the documents, in its database (statements: Config), which
    /// only reads and adds rows: folders and documents with their data by version and their
    /// deletions, the documents' link time and user, and their content in pieces of at most a
    /// blob (Constants.BLOB_SIZE), a document at most Constants.MAX_SIZE. It has no external DMS:
    /// the status calls do nothing.
    /// </summary>
    public sealed class PluginAdapterBellaZo : Plugin, IPluginAdapterBellaZo
    {
        /// <summary>
        /// Separates the entries of a list column: Join writes it and Split reads it back, so a
        /// value that itself contains ';' comes back as two entries.
        /// </summary>
        private const char _LIST_SEPARATOR = ';';

        /// <summary>
        /// This is the key under which Init registers the statements and by which every statement
        /// call names them. Init therefore has to run before any other member touches the database.
        /// </summary>
        private readonly string _namespace = typeof(PluginAdapterBellaZo).FullName;

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginDirectData PluginDirectData { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        public bool IsDefault => true;

        public string Name => Constants.ADAPTER_NAME_BELLAZO;

        public override void Init()
        {
            var document = new XmlDocument();
            // Resources.Config holds the statements as XML. LoadXml throws on text that is not
            // well-formed, and then AddConfig is never reached.
            document.LoadXml(Resources.Config);
            PluginDirectData.AddConfig(_namespace, document);
        }

        public Task Create(Folder folder)
        {
            Condition.ArgumentIsNotNull(folder, nameof(folder));
            return Task.Run(() =>
            {
                // The user and time are taken once, so both rows of the folder carry the same
                // values.
                var user = PluginAuth.Current;
                var time = DateTime.Now;
                // The result of insert_folder is taken as the new id, and insert_folder_data needs
                // that id, so these two statements must run in this order.
                folder.Id = PluginDirectData.ExecuteNonQuery(_namespace, "insert_folder", user, time);
                PluginDirectData.ExecuteNonQuery(_namespace, "insert_folder_data", folder.Id, folder.Name, folder.Parent, user, time);
                // The folder object is filled only after both statements have run, so a failing
                // statement leaves it without a time and user.
                folder.TimeCreation = time;
                folder.UserCreation = user?.Name;
            });
        }

        /// <summary>
        /// Stores the document and its content; the progress is told the pieces stored and
        /// answers true to cancel, which removes the document again (id 0).
        /// </summary>
        public Task<int> Create(DocumentInfo document, byte[] data, Func<int, int, bool> progress)
        {
            Condition.ArgumentIsNotNull(document, nameof(document));
            Condition.ArgumentIsNotNull(data, nameof(data));
            // These checks run on the calling thread before Task.Run, not inside the returned
            // task.
            Condition.ArgumentIs(data, d => d.Length <= Constants.MAX_SIZE, nameof(data), "Das Dokument ist zu groß.");
            return Task.Run(() =>
            {
                var user = PluginAuth.Current;
                var time = DateTime.Now;
                // A hash is computed from the content only when none was given and there is
                // content. With empty data the given hash is kept, and a null hash becomes an
                // empty string.
                var hash = string.IsNullOrEmpty(document.Hash) && data.Length > 0 ? Uploader.GetHash(data) : document.Hash ?? string.Empty;
                // Empty data keeps the size taken from the document, so a record without stored
                // content can still state a size.
                var size = data.Length > 0 ? data.Length : document.Size;
                var id = PluginDirectData.ExecuteNonQuery(_namespace, "insert_document", hash, size, document.IdExternalDms, user, time);
                InsertData(id, document, user, time);

                // This is a ceiling division: with a blob size of 4, 10 bytes give (10 + 3) / 4 =
                // 3 pieces of 4, 4 and 2 bytes. Empty data gives 0 pieces and no content rows.
                var pieces = (data.Length + Constants.BLOB_SIZE - 1) / Constants.BLOB_SIZE;
                for (var i = 0; i < pieces; i++)
                {
                    // Each piece starts at i times the blob size, and the last piece holds only
                    // what is left.
                    var piece = data.Skip(i * Constants.BLOB_SIZE).Take(Constants.BLOB_SIZE).ToArray();
                    PluginDirectData.ExecuteNonQuery(_namespace, "insert_content", id, i, piece);
                    // Progress is told the pieces done and the total, for example 1 of 3, 2 of 3,
                    // then 3 of 3. It is asked after each piece is written, so a cancel after the
                    // last piece still removes the document.
                    if (progress != null && progress(i + 1, pieces))
                    {
                        // A cancel adds a deletion row for the new id. The rows already written
                        // stay, and the document object is left unchanged.
                        PluginDirectData.ExecuteNonQuery(_namespace, "delete_document", id, user, DateTime.Now);
                        return 0;
                    }
                }

                // The object gets its id, hash, size, time and user only after all pieces are
                // stored.
                document.Id = id;
                document.Hash = hash;
                document.Size = size;
                document.TimeCreation = time;
                document.UserCreation = user?.Name;
                return id;
            });
        }

        public Task DeleteDocument(DocumentInfo document)
        {
            Condition.ArgumentIsNotNull(document, nameof(document));
            // The deletion is recorded with the id, the current user and the time; the document
            // object itself is not changed.
            return Task.Run(() => { PluginDirectData.ExecuteNonQuery(_namespace, "delete_document", document.Id, PluginAuth.Current, DateTime.Now); });
        }

        /// <summary>
        /// Only an empty folder (no folders and no documents in it) is deleted.
        /// </summary>
        public Task<bool> DeleteFolder(Folder folder)
        {
            Condition.ArgumentIsNotNull(folder, nameof(folder));
            return Task.Run(() =>
            {
                // A folder counts as not empty when another folder names it as parent or it holds
                // a document. In that case false is returned and no row is written. GetFolders is
                // awaited through Result inside this task.
                if (GetFolders().Result.Any(f => f.Parent == folder.Id) || ReadDocuments(0, folder.Id, 0).Any())
                {
                    return false;
                }
                PluginDirectData.ExecuteNonQuery(_namespace, "delete_folder", folder.Id, PluginAuth.Current, DateTime.Now);
                return true;
            });
        }

        public Task<AccountsExportToExternalDmsResult> ExportLookup(INumberNameDescriptionObject[] toExport, string tagLookup)
        {
            // This storage offers no export: the result always reports failure with its message
            // text, and no task is run.
            return Task.FromResult(new AccountsExportToExternalDmsResult { Success = false, MessageText = Resources.MessageTextExportLookupNotSupported });
        }

        /// <summary>
        /// The content, its pieces joined; the progress is told the percentage read.
        /// </summary>
        public Task<byte[]> GetDocument(DocumentInfo document, Func<int, int> progress)
        {
            Condition.ArgumentIsNotNull(document, nameof(document));
            return Task.Run(() =>
            {
                // The rows of all returned tables are taken together in the order the statement
                // returns them, and that order decides how the pieces are joined.
                var rows = PluginDirectData.ExecuteRead(_namespace, "select_content", document.Id).SelectMany(t => t.Rows.Cast<DataRow>()).ToArray();
                var content = new List<byte>();
                for (var i = 0; i < rows.Length; i++)
                {
                    content.AddRange((byte[])rows[i]["data"]);
                    // The percentage uses integer division: with 3 rows, progress gets 33, 66,
                    // then 100. With no rows it is never called, and an empty array is returned.
                    progress?.Invoke((i + 1) * 100 / rows.Length);
                }
                return content.ToArray();
            });
        }

        /// <summary>
        /// SingleOrDefault gives null when no row is found and throws when the statement returns
        /// more than one.
        /// </summary>
        public Task<DocumentInfo> GetDocumentInfo(int id, int? idExternalDms) =>
            Task.Run(() => ReadDocuments(0, 0, id).SingleOrDefault());

        public Task<List<DocumentInfo>> GetDocumentInfos() => Task.Run(() => ReadDocuments(0, 0, 0).ToList());

        public Task<DocumentInfoResult> GetDocumentInfos(int folder) => Task.Run(() =>
        {
            var documents = ReadDocuments(0, folder, 0);
            // The count is the length of the array read, so the result always holds every document
            // of the folder.
            return new DocumentInfoResult(documents, documents.Length);
        });

        /// <summary>
        /// These two run on the calling thread, unlike the Task-based reads. The second passes id
        /// as the idGreaterThan filter of ReadDocuments.
        /// </summary>
        public DocumentInfo[] GetDocumentInfosSimpleSynchron() => ReadDocuments(0, 0, 0);

        public DocumentInfo[] GetDocumentInfosSimpleSynchronWhereIdGreaterThan(int id) => ReadDocuments(id, 0, 0);

        /// <summary>
        /// All folders, each naming its parent.
        /// </summary>
        public Task<List<Folder>> GetFolders() => Task.Run(() =>
            PluginDirectData.ExecuteRead(_namespace, "select_folders").SelectMany(t => t.Rows.Cast<DataRow>()).Select(r => new Folder
            {
                Id = Convert.ToInt32(r["id"]),
                Name = Convert.ToString(r["name"]),
                Parent = r["parent"] == DBNull.Value ? (int?)null : Convert.ToInt32(r["parent"]),
                UserCreation = GetUserName(r["user_creation"]),
                TimeCreation = Convert.ToDateTime(r["time_creation"]),
            }).ToList());

        /// <summary>
        /// There is no external DMS here, so each status call completes at once without touching
        /// the database.
        /// </summary>
        public Task SetStatusBookedAndBellaZoJournalNumberInExternalDms(int id, string journalNumber) => Task.CompletedTask;

        public Task SetStatusCancelledInExternalDms(int id) => Task.CompletedTask;

        public Task SetStatusTransferredAndBookedInExternalDms(int id, string journalNumber) => Task.CompletedTask;

        public Task SetStatusTransferredInExternalDms(int id) => Task.CompletedTask;

        /// <summary>
        /// The data of folders and documents are kept by version: a change stores a new version.
        /// </summary>
        public Task Update(params Folder[] folders) => Task.Run(() =>
        {
            // All versions written by one call share the same user and time, and an empty array
            // writes nothing.
            var user = PluginAuth.Current;
            var time = DateTime.Now;
            foreach (var folder in folders)
            {
                PluginDirectData.ExecuteNonQuery(_namespace, "insert_folder_data", folder.Id, folder.Name, folder.Parent, user, time);
            }
        });

        public Task Update(params DocumentInfo[] documents) => Task.Run(() =>
        {
            var user = PluginAuth.Current;
            var time = DateTime.Now;
            foreach (var document in documents)
            {
                // InsertData is keyed by document.Id, so the document must already have been
                // created; its content is not touched.
                InsertData(document.Id, document, user, time);
            }
        });

        private void InsertData(int id, DocumentInfo document, User user, DateTime time)
        {
            // Null texts are stored as empty strings and lists are joined. For example, cost
            // centers {"100", "200"} become "100;200", and a null list becomes an empty string.
            PluginDirectData.ExecuteNonQuery(_namespace, "insert_document_data", id, document.Folder, document.Name,
                document.AccountingDate, document.DocumentDate, document.DocumentNumber ?? string.Empty, document.AmountGross,
                document.AccountingText ?? string.Empty, document.AccountingHint ?? string.Empty, document.OrderNumber ?? string.Empty,
                document.DelivererName ?? string.Empty, document.DelivererNumber ?? string.Empty, Join(document.CostCenterNumbers),
                Join(document.AdditionalAccountReferences), user, time);
        }

        /// <summary>
        /// DBNull becomes null and any other value is converted; this is used for the optional
        /// dates.
        /// </summary>
        private static DateTime? GetDate(object value) => value == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(value);

        /// <summary>
        /// DBNull gives null, and an id that the model facade can't find also gives null through ?.
        /// </summary>
        private string GetUserName(object id) =>
            id == DBNull.Value ? null : PluginModelFacade.Lookup<User>(Convert.ToInt32(id))?.Name;

        private static string Join(string[] values) => values == null ? string.Empty : string.Join(_LIST_SEPARATOR.ToString(), values);

        /// <summary>
        /// The calls here pass 0 for the filters they don't set: (0, 0, 0) for all documents, (0,
        /// folder, 0) for one folder, (0, 0, id) for one document and (id, 0, 0) for the documents
        /// above an id.
        /// </summary>
        private DocumentInfo[] ReadDocuments(int idGreaterThan, int folder, int document) =>
            PluginDirectData.ExecuteRead(_namespace, "select_documents", idGreaterThan, folder, document)
                .SelectMany(t => t.Rows.Cast<DataRow>()).Select(ToDocumentInfo).ToArray();

        /// <summary>
        /// This reverses Join: "100;200" gives two entries. An empty or DBNull value gives an empty
        /// array, since Convert.ToString turns DBNull into an empty string and empty entries are
        /// dropped.
        /// </summary>
        private static string[] Split(object value) =>
            Convert.ToString(value).Split(new[] { _LIST_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);

        private DocumentInfo ToDocumentInfo(DataRow row)
        {
            // Text columns go through Convert.ToString, so DBNull becomes an empty string. The
            // optional dates, the external id and the user names become null instead. The id,
            // folder, size, amount and creation time must hold a value, or the conversion throws.
            var documentInfo = new DocumentInfo
            {
                Id = Convert.ToInt32(row["id"]),
                Folder = Convert.ToInt32(row["folder"]),
                Name = Convert.ToString(row["name"]),
                Hash = Convert.ToString(row["hash"]),
                Size = Convert.ToInt32(row["size"]),
                AccountingDate = GetDate(row["accounting_date"]),
                DocumentDate = GetDate(row["document_date"]),
                DocumentNumber = Convert.ToString(row["document_number"]),
                AmountGross = Convert.ToDecimal(row["amount_gross"]),
                AccountingText = Convert.ToString(row["accounting_text"]),
                AccountingHint = Convert.ToString(row["accounting_hint"]),
                OrderNumber = Convert.ToString(row["order_number"]),
                DelivererName = Convert.ToString(row["deliverer_name"]),
                DelivererNumber = Convert.ToString(row["deliverer_number"]),
                CostCenterNumbers = Split(row["cost_center_numbers"]),
                AdditionalAccountReferences = Split(row["additional_account_references"]),
                IdExternalDms = row["id_external_dms"] == DBNull.Value ? (int?)null : Convert.ToInt32(row["id_external_dms"]),
                UserCreation = GetUserName(row["user_creation"]),
                TimeCreation = Convert.ToDateTime(row["time_creation"]),
                AccountingCircleLinkTimeCreation = GetDate(row["link_time_creation"]),
                AccountingCircleLinkUserCreation = GetUserName(row["link_user_creation"]),
                AccountingCircleTimeCreation = GetDate(row["circle_time_creation"]),
                AccountingCircleUserCreation = GetUserName(row["circle_user_creation"]),
            };
            // The data of a document taken over from an external DMS is complete once stored.
            if (documentInfo.IsFromExternalDms)
            {
                documentInfo.StatusTransferredMetaDataFromExternalDmsCompleted();
            }
            return documentInfo;
        }
    }
}
