/*
 * Combines a local document store, reached through PluginAdapterBellaZo, with an external DMS
 * reached over a JSON REST API. Positive ids and folders belong to the local adapter. External
 * documents are mapped with their id negated and placed in the special folder -1001, which
 * GetFolders appends to the local folder list. External setup waits until settings have loaded,
 * then builds the HttpClient and the UriBuilder. Each external call checks the session and logs on
 * again when it is missing or timed out, and status changes are written back with PUT requests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Documents.AdapterDmsStarke.JsonResult;
using BellaZo.Documents.Lib;
using BellaZo.Documents.AdapterDmsStarke.Properties;
using BellaZo.MelnoFen.Lib;
using DocumentInfo = BellaZo.Documents.Lib.DocumentInfo;
using Util = BellaZo.MelnoFen.Lib.Util;

namespace BellaZo.Documents.AdapterDmsStarke
{
    /// <summary>
    /// Routes each call either to the local adapter or to the external REST API; IsDefault returns
    /// false and Name returns the adapter's label.
    /// </summary>
    public class PluginAdapterDmsStarke : Plugin, IPluginAdapterStarkeDms
    {
        private readonly string _defaultClientName = "0001";

        /// <summary>
        /// Filled in AdjustRestApiCommunication from one of two base URI settings and passed to
        /// ApiConfiguration.
        /// </summary>
        private string _defaultDmsBaseUri = string.Empty;
        private readonly string _defaultProductId = "0";
        /// <summary>
        /// Guards the creation and update of _sessionTimeoutStatus in Logon.
        /// </summary>
        private readonly object _lockHolder = new object();

        /// <summary>
        /// Holds the login setting and the credential hash setting joined by
        /// _CREDENTIALS_SEPARATOR; GetLogin and GetPassword split it again and decrypt each part.
        /// </summary>
        private string _credentialsExternalDms = string.Empty;

        private const string _CREDENTIALS_SEPARATOR = "§~§";
        /// <summary>
        /// Id of the virtual folder for external documents that are ready to transfer.
        /// GetDocumentInfos treats it, like any id not above zero, as a request for the external
        /// search.
        /// </summary>
        private const int _ID_SPECIAL_FOLDER = -1001;
        /// <summary>
        /// Page size of the search result request, and also the total count reported in the mapped
        /// result.
        /// </summary>
        private const int _MAX_COUNT_FROM_SEARCH_RESULT = 50;

        private HttpClient _httpClient;
        /// <summary>
        /// Null until the first successful Logon; after that, Logon only moves its LastRequest.
        /// </summary>
        private SessionTimeoutStatus _sessionTimeoutStatus;
        /// <summary>
        /// Holds the ApiConfiguration and the session id from which request URIs are built.
        /// </summary>
        private UriBuilder _uriBuilder;

        public bool IsDefault => false;

        public string Name => "Starke-DMS";

        [Requirement]
        public IPluginAdapterBellaZo PluginAdapterBellaZo { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginSettingsManagement PluginSettingsManagement { get; set; }

        public Task Create(Folder folder)
        {
            // Folder creation is passed unchanged to the local adapter.
            return PluginAdapterBellaZo.Create(folder);
        }

        public Task<int> Create(DocumentInfo document, byte[] data, Func<int, int, bool> progress)
        {
            // The document data and the progress callback are handed to the local adapter.
            return PluginAdapterBellaZo.Create(document, data, progress);
        }

        public Task DeleteDocument(DocumentInfo document)
        {
            // Only documents with neither external flag set pass the Condition.ArgumentIs check
            // before deletion is handed to the local adapter.
            Condition.ArgumentIs(document, d=> !d.IsFromExternalDms && !d.IsFromExternalDmsNotTransferred);
            return PluginAdapterBellaZo.DeleteDocument(document);
        }

        public Task<bool> DeleteFolder(Folder folder)
        {
            return PluginAdapterBellaZo.DeleteFolder(folder);
        }

        public Task<AccountsExportToExternalDmsResult> ExportLookup(INumberNameDescriptionObject[] toExport,
            string tagLookup)
        {
            // The ExportAccounts setting selects the path. "Not Supported" stops at once,
            // "UseFile" writes a CSV file, and any other value goes on to the logon below.
            var method = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.ExportAccounts");

            if (method == "Not Supported")
            {
                return Task.FromResult(new AccountsExportToExternalDmsResult
                {
                    Success = false,
                    MessageText = string.Format(
                        Resources.MessageTextAccountsExportToExternalDmsNotConfigured,
                        Name)
                });
            }

            if (method == "UseFile")
            {
                return ExportLookupUseFile(toExport, tagLookup);
            }

            // For any other method value, logon is tried first. The result is a failure either
            // way, and the logon message appears only when logon fails.
            if (!IsLoggedIn())
            {
                if (!Logon())
                {
                    return Task.FromResult(new AccountsExportToExternalDmsResult
                    {
                        Success = false,
                        MessageText = Resources.MessageTextLogonExternalDmsNotPossible
                    });
                }
            }

            return Task.FromResult(new AccountsExportToExternalDmsResult
            {
                Success = false,
                MessageText = Resources.MessageTextAccountsExportToExternalDmsNotConfigured
            });
        }

        private Task<AccountsExportToExternalDmsResult> ExportLookupUseFile(INumberNameDescriptionObject[] toExport,
            string tagLookup)
        {
            var fileName = string.Empty;
            // Only these two tags pick a file name setting. For any other tag, fileName stays
            // empty and the target becomes the destination path followed by a backslash.
            if(tagLookup == "Kreditoren")
            {
                fileName = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.ExportAccounts.FileName.Creditors");
            }
            else if(tagLookup == "Kostenstellen")
            {
                fileName = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.ExportAccounts.FileName.CostCenters");
            }

            var path = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.ExportAccounts.DestinationPath");
            var content = CreateExportContent(toExport);
            var fullFilename = path + "\\" + fileName;

            try
            {
                // Encoding.UTF8 writes a byte order mark and replaces an existing file. Failures
                // are not thrown; they are turned into a failed result below.
                File.WriteAllText(fullFilename, content, Encoding.UTF8);
            }
            catch (UnauthorizedAccessException e)
            {
                // Access errors name the folder path, while all other errors name the full file
                // name.
                return Task.FromResult(new AccountsExportToExternalDmsResult
                {
                    Success = false,
                    MessageText = string.Format(Resources.MessageTextUnauthorizedAccessException, path, e.Message)
                });
            }
            catch (Exception e)
            {
                return Task.FromResult(new AccountsExportToExternalDmsResult
                {
                    Success = false,
                    MessageText = string.Format(Resources.MessageTextAccountsExportException, fullFilename, e.Message)
                });
            }

            return Task.FromResult(new AccountsExportToExternalDmsResult
            {
                Success = true,
                MessageText = string.Format(Resources.MessageTextAccountsExportDone, fullFilename)
            });
        }

        /// <summary>
        /// Builds semicolon-separated text: the header line Nummer;Name, then one line per entry,
        /// with no line break after the last entry. An empty array gives an empty string with no
        /// header.
        /// </summary>
        private static string CreateExportContent(INumberNameDescriptionObject[] toExport)
        {
            if (toExport.None())
            {
                return string.Empty;
            }

            // The argument only sets the builder's initial capacity in characters; the builder
            // grows as needed.
            var sb = new StringBuilder(toExport.Length + 1);
            sb.AppendLine("Nummer;Name");

            // The != check below compares references, so an entry with the same number and name as
            // the last one still ends with a line break.
            var lastAccount = toExport.Last();

            foreach (var accountExport in toExport)
            {
                // Semicolons inside values become commas so they cannot split a column; for
                // example, number 70001 and name A;B give 70001;A,B.
                var content = accountExport.Number.Replace(";", ",") + ";" + accountExport.Name.Replace(";", ",");
                if (accountExport != lastAccount)
                {
                    sb.AppendLine(content);
                }
                else
                {
                    sb.Append(content);
                }
            }

            return sb.ToString();
        }

        public Task<byte[]> GetDocument(DocumentInfo document, Func<int, int> progress)
        {
            // Documents without the IsFromExternalDms flag come from the local adapter. The others
            // are downloaded by their external id, 0 when IdExternalDms is null, and the progress
            // callback is not passed on.
            if (UseBellaZoAdapter(document))
            {
                return PluginAdapterBellaZo.GetDocument(document, progress);
            }

            return GetDocumentContent(document.IdExternalDms.GetValueOrDefault(), null);
        }

        public Task<DocumentInfo> GetDocumentInfo(int id, int? idExternalDms)
        {
            // Positive ids are local. An external document carries its negated external id here,
            // so the id to fetch is taken from idExternalDms instead.
            if (UseBellaZoAdapter(id))
            {
                return PluginAdapterBellaZo.GetDocumentInfo(id, null);
            }

            // The logon result is not checked; the request is sent with whatever session id the
            // URI builder holds.
            if (!IsLoggedIn())
            {
                _ = Logon();
            }

            // Requests only the index data of the document, not its content.
            var task = _httpClient.GetAsync(_uriBuilder.GetUriDocumentInfoOnlyIndexes(idExternalDms.GetValueOrDefault()));
            return TransFormToDocumentInfo(task);
        }

        #region Bereich Dokumente

        public Task<List<DocumentInfo>> GetDocumentInfos()
        {
            return PluginAdapterBellaZo.GetDocumentInfos();
        }

        public DocumentInfo[] GetDocumentInfosSimpleSynchron()
        {
            return PluginAdapterBellaZo.GetDocumentInfosSimpleSynchron();
        }

        public DocumentInfo[] GetDocumentInfosSimpleSynchronWhereIdGreaterThan(int id)
        {
            return PluginAdapterBellaZo.GetDocumentInfosSimpleSynchronWhereIdGreaterThan(id);
        }

        public Task<DocumentInfoResult> GetDocumentInfos(int folder)
        {
            // Positive folder ids are local folders. Zero, other negative ids and the special
            // folder -1001 all run the external search.
            if (folder > 0)
            {
                return PluginAdapterBellaZo.GetDocumentInfos(folder);
            }

            return GetDocumentInfosReadyToTransferToBellaZo();
        }

        public Task<DocumentInfoResult> GetDocumentInfosReadyToTransferToBellaZo()
        {
            // If logon fails, the message box has already been shown and an empty result with
            // total 0 is returned.
            if (!IsLoggedIn())
            {
                if(!Logon())
                {
                    return Task.FromResult(new DocumentInfoResult(new DocumentInfo[0], 0));
                }
            }

            // Two requests are made: the search is started here, and
            // GetDocumentInfosReadyToTransfer then fetches its result page.
            var task = SearchDocumentsReadyToTransfer();
            return GetDocumentInfosReadyToTransfer(task);
        }

        private static void ShowMessageLogonNotSuccessful()
        {
            MessageBox.Show(Resources.MessageTextLogonExternalDmsNotPossible, Resources.CaptionLogonExternalDmsNotPossible,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public Task<List<Folder>> GetFolders()
        {
            // The special folder is appended after the local folders load; reading t.Result
            // rethrows if that load failed.
            return PluginAdapterBellaZo.GetFolders().ContinueWith(t => AddSpecialFolders(t.Result));
        }

        public override void Init()
        {
            base.Init();

            // External communication is set up only after settings have loaded, because the URI,
            // credentials and captions all come from settings.
            PluginModelFacade.ObserveInitialLoadComplete<Setting>(ObserveInitialLoadCompleteSetting);
        }

        public Task SetStatusBookedAndBellaZoJournalNumberInExternalDms(int id, string journalNumber)
        {
            if (!IsLoggedIn())
            {
                if (!Logon())
                {
                    return Task.CompletedTask;
                }
            }

            // Builds a PUT request from the id, the journal number and the configured booked
            // value.
            var request = new HttpRequestMessage(HttpMethod.Put,
                _uriBuilder.GetUriSetStatusFinancialAccountingAndBellaZoJournalNumber(id, journalNumber,
                    _uriBuilder.Configuration.IndexStatusFinancialAccountingValueBooked));

            // Waits synchronously for the response. A non-success status becomes a faulted task
            // with a generic message, while a failed logon above ends in a completed task.
            if (!_httpClient.SendAsync(request).Result.IsSuccessStatusCode)
            {
                return Task.FromException(new Exception(Resources.ExceptionTextHttpRequestError));
            }

            return Task.CompletedTask;
        }

        public Task SetStatusCancelledInExternalDms(int id)
        {
            if (!IsLoggedIn())
            {
                if (!Logon())
                {
                    return Task.CompletedTask;
                }
            }

            var request = new HttpRequestMessage(HttpMethod.Put,
                _uriBuilder.GetUriSetStatusFinancialAccountingAndBellaZoJournalNumber(id, " ",
                    _uriBuilder.Configuration.IndexStatusFinancialAccountingValueCanceled));

            if (!_httpClient.SendAsync(request).Result.IsSuccessStatusCode)
            {
                return Task.FromException(new Exception(Resources.ExceptionTextHttpRequestError));
            }

            return Task.CompletedTask;
        }

        public Task SetStatusTransferredInExternalDms(int id)
        {
            if (!IsLoggedIn())
            {
                if (!Logon())
                {
                    return Task.CompletedTask;
                }
            }

            var request = new HttpRequestMessage(HttpMethod.Put, _uriBuilder.GetUriSetStatusDocumentTransferredToBellaZo(id));
            // Blocks until the response arrives; only its status code is evaluated.
            if (!_httpClient.SendAsync(request).Result.IsSuccessStatusCode)
            {
                return Task.FromException(new Exception(Resources.ExceptionTextHttpRequestError));
            }

            return Task.CompletedTask;
        }

        public Task SetStatusTransferredAndBookedInExternalDms(int id, string journalNumber)
        {
            if (!IsLoggedIn())
            {
                if (!Logon())
                {
                    return Task.CompletedTask;
                }
            }

            // These two values are passed unchanged to GetUriSetDocumentIndex10014_10019_10020To,
            // together with the id and the journal number.
            const int IndexTransferredFromExternalDms = 4;
            const int IndexTransferredFromExternalDmsSubIndexValueItem = 1;

            var request = new HttpRequestMessage(HttpMethod.Put, 
                _uriBuilder.GetUriSetDocumentIndex10014_10019_10020To(id, journalNumber,
                IndexTransferredFromExternalDms, IndexTransferredFromExternalDmsSubIndexValueItem));
            
            if (!_httpClient.SendAsync(request).Result.IsSuccessStatusCode)
            {
                return Task.FromException(new Exception(Resources.ExceptionTextHttpRequestError));
            }

            return Task.CompletedTask;
        }

        public override void Stop()
        {
            // The client is null when external communication was never set up, hence the
            // null-conditional call.
            _httpClient?.Dispose();
        }

        public Task Update(params Folder[] folders)
        {
            return PluginAdapterBellaZo.Update(folders);
        }

        public Task Update(params DocumentInfo[] documents)
        {
            // Only local documents, those with positive ids, are saved. External ones are dropped,
            // and if none remain, no call is made.
            var localDocuments = documents.Where(di => di.Id > 0).ToArray();
            if(localDocuments.None())
            {
                return Task.CompletedTask;
            }

            return PluginAdapterBellaZo.Update(localDocuments);
        }

        #endregion Bereich Dokumente

        #region Private Methods

        private List<Folder> AddSpecialFolders(List<Folder> folders)
        {
            // The id -1001 lets GetDocumentInfos recognise this folder later and run the external
            // search for it.
            var specialFolder = new Folder
            {
                Name = Resources.CaptionDocumentsFromExternDmsReadyToTransfer, Id = _ID_SPECIAL_FOLDER
            };

            folders.Add(specialFolder);
            return folders;
        }


        /// <summary>
        /// Builds the multi-line accounting hint. Deliverer name and number, IBAN and USt-ID appear
        /// only when not blank, but the cost center line and the status line always appear, showing
        /// nicht angegeben when empty. For example, cost centers 100 and 200 with a blank status
        /// give Kostenstelle(n): 100, 200 and Finanzbuchungsstatus: nicht angegeben.
        /// </summary>
        private string GetAccountingHints(string delivererName, string delivererNumber,
            string[] costCenterNumbers, string statusFinancialAccounting, string iban, string ustId)
        {
            var accountingHint = new StringBuilder(3);

            if (!delivererName.IsNullOrWhiteSpace())
            {
                accountingHint.AppendLine("Lieferant: " + delivererName);
            }

            if (!delivererNumber.IsNullOrWhiteSpace())
            {
                accountingHint.AppendLine("Lieferantennummer: " + delivererNumber);
            }

            if (costCenterNumbers.Length == 0)
            {
                accountingHint.AppendLine("Kostenstelle(n): " + "nicht angegeben");
            }
            else
            {
                var content = costCenterNumbers.First();

                foreach (var costCenterNumber in costCenterNumbers.Skip(1))
                {
                    content += ", " + costCenterNumber;
                }

                accountingHint.AppendLine("Kostenstelle(n): " + content);
            }

            if (!iban.IsNullOrWhiteSpace())
            {
                accountingHint.AppendLine("IBAN Kreditor: " + iban);
            }

            if (!ustId.IsNullOrWhiteSpace())
            {
                accountingHint.AppendLine("USt-ID: " + ustId);
            }

            if (statusFinancialAccounting.IsNullOrWhiteSpace())
            {
                statusFinancialAccounting = "nicht angegeben";
            }

            accountingHint.AppendLine("Finanzbuchungsstatus: " + statusFinancialAccounting);

            return accountingHint.ToString();
        }

        private Task<byte[]> GetDocumentContent(int id, Func<int, int> progress)
        {
            if (!IsLoggedIn())
            {
                // Passes false, so a failed logon here shows no message box and returns an empty
                // array instead.
                if (!Logon(false))
                {
                    return Task.FromResult(new byte[0]);
                }
            }

            // ReadStream runs once the response arrives, and Unwrap turns the nested task into the
            // byte array task.
            return _httpClient.GetAsync(_uriBuilder.GetUriDocumentDownload(id))
                .ContinueWith(ReadStream)
                .Unwrap();
        }

        private DocumentInfoResult GetDocumentInfoResult(JsonResult.SearchResult searchResult, int maxCount)
        {
            // No result object, no document list or a document count of zero all give an empty
            // result. Otherwise each entry is mapped, and the reported total is the maxCount
            // passed in, not a count from the server.
            if (searchResult?.DocumentSearchInfos == null || searchResult.MaxCountDocument == 0)
            {
                return new DocumentInfoResult(new DocumentInfo[0], 0);
            }

            return new DocumentInfoResult(
                searchResult.DocumentSearchInfos.Select(ToDocumentInfoFromSearchResult).ToArray(),
                maxCount);
        }

        private Task<DocumentInfoResult> GetDocumentInfosReadyToTransfer(Task<HttpResponseMessage> taskSearch)
        {
            // Blocks until the search response headers arrive. On a non-success status, an empty
            // result is returned without fetching the result page.
            if (!taskSearch.Result.IsSuccessStatusCode)
            {
                return Task.FromResult(new DocumentInfoResult(new DocumentInfo[0],0));
            }

            // Fetches the first page, offset 0 with up to 50 entries, and reads the whole body
            // before the task completes.
            var taskResultDocumentInfosStarkeDms =
                _httpClient.GetAsync(_uriBuilder.GetUriSearchResult(0, _MAX_COUNT_FROM_SEARCH_RESULT), HttpCompletionOption.ResponseContentRead);

            return TransformToDocumentInfoFromSearchRequest(taskResultDocumentInfosStarkeDms,
                _MAX_COUNT_FROM_SEARCH_RESULT);
        }

        /// <summary>
        /// Decrypts the part before the first separator.
        /// </summary>
        private string GetLogin()
        {
            return Util.Decrypt(_credentialsExternalDms.Split(new[] {_CREDENTIALS_SEPARATOR}, StringSplitOptions.None)
                .First());
        }

        /// <summary>
        /// Decrypts the part after the last separator; if the string has no separator, both login
        /// and password come from the whole string.
        /// </summary>
        private string GetPassword()
        {
            return Util.Decrypt(_credentialsExternalDms.Split(new[] {_CREDENTIALS_SEPARATOR}, StringSplitOptions.None)
                .Last());
        }

        /// <summary>
        /// New settings are created per call; the de-DE culture governs how culture-dependent
        /// values in the JSON are parsed.
        /// </summary>
        private static JsonSerializerSettings GetSerializerSetting()
        {
            return new JsonSerializerSettings
            {
                Culture = new CultureInfo("de-DE")
            };
        }

        /// <summary>
        /// For example, id 812 gives Beleg-Id-812.pdf; this name is used when a search entry has no
        /// document name.
        /// </summary>
        private static string GetTemporaryDocumentName(int id)
        {
            return "Beleg-Id-" + id + ".pdf";
        }

        /// <summary>
        /// A session counts only when the URI builder holds a session id and a timeout status
        /// exists; the timeout decision itself is left to SessionTimeoutStatus.
        /// </summary>
        private bool IsLoggedIn()
        {
            if (string.IsNullOrWhiteSpace(_uriBuilder.SessionId) || _sessionTimeoutStatus == null)
            {
                return false;
            }

            return !_sessionTimeoutStatus.TimeoutExceeded;
        }

        /// <summary>
        /// Sends the decrypted credentials in a GET request and waits for the answer. On success,
        /// it records the server timestamp and session timeout, then stores the first user's
        /// session id in the URI builder for later URIs. Any exception thrown inside the try counts
        /// as failure.
        /// </summary>
        private bool Logon(bool showMessageNotSuccessful = true)
        {
            var result = false;
            try
            {
                var taskHttpResponseMessage = _httpClient.GetAsync(_uriBuilder.GetUriLoginNoMeta(GetLogin(), GetPassword()));
                if (taskHttpResponseMessage.Result.IsSuccessStatusCode)
                {
                    var jsonResult = JsonConvert.DeserializeObject<LoginResult>(
                        taskHttpResponseMessage.Result.Content.ReadAsStringAsync().Result, GetSerializerSetting());

                    lock (_lockHolder)
                    {
                        // A server timestamp that does not parse falls back to the local current
                        // time.
                        if (!DateTime.TryParse(jsonResult.Response.System.Timestamp, out var timeStamp))
                        {
                            timeStamp = DateTime.Now;
                        }

                        // The timeout from the first logon is kept; later logons only refresh
                        // LastRequest.
                        if (_sessionTimeoutStatus == null)
                        {
                            _sessionTimeoutStatus =
                                new SessionTimeoutStatus(jsonResult.Response.System.Session.Timeout, timeStamp);
                        }
                        else
                        {
                            _sessionTimeoutStatus.LastRequest = timeStamp;
                        }
                    }

                    _uriBuilder.SessionId = jsonResult.User[0].SessionId;
                    result = true;
                }
            }
            catch (Exception)
            {
                //intentionally
            }

            // The message box is shown on failure unless the caller passed false.
            if (!result & showMessageNotSuccessful)
            {
                ShowMessageLogonNotSuccessful();
            }

            return result;
        }

        private void Logout()
        {
            // Blocks until the logout response arrives, then discards it.
            _ = _httpClient.GetAsync(_uriBuilder.GetUriLogout()).Result;
        }

        private void ObserveInitialLoadCompleteSetting(object sender, EventArgs e)
        {
            // External communication is set up only when this setting is exactly "1".
            if (PluginSettingsManagement.GetValue("BellaZo.Documents.ExternalDms") == "1")
            {
                AdjustRestApiCommunication();
            }
        }

        private void AdjustRestApiCommunication()
        {
            // ORs the TLS flags into the process-wide ServicePointManager setting, so every
            // connection in the process is affected and protocols already enabled stay on.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls
                                                   | SecurityProtocolType.Tls11
                                                   | SecurityProtocolType.Tls12;

            // The client and the URI builder exist only after this method has run. It runs only
            // when the setting BellaZo.Documents.ExternalDms is "1"; otherwise the external calls
            // in this class have nothing to work with.
            _httpClient = new HttpClient();
            // Every request from this client asks for JSON responses.
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));


            // The stored values are only joined here; they are decrypted at logon time by GetLogin
            // and GetPassword.
            _credentialsExternalDms = 
                PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Login") + _CREDENTIALS_SEPARATOR +
                    PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Credentials.Hash");

            // Developer or internal builds read a separate base URI setting.
            if (Util.IsDeveloperApplication() || Util.IsInternalVersion())
            {
                _defaultDmsBaseUri = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.BaseUri.AccessSupportBellaZo");
            }
            else
            {
                _defaultDmsBaseUri = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.BaseUri");
            }

            // The configuration is filled from settings before UriBuilder receives it, so the
            // builder sees the complete configuration.
            var configuration = new ApiConfiguration(_defaultDmsBaseUri);

            AdjustApiConfiguration(configuration);

            _uriBuilder = new UriBuilder(configuration);
        }

        private void AdjustApiConfiguration(ApiConfiguration configuration)
        {
            configuration.ProductId = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.ProductId");
            configuration.ClientName = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.ClientName");

            configuration.IndexReadyToTransfer = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Index.ReadyToTransferToBellaZo");
            configuration.IndexReadyToTransferValueReady = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Index.ReadyToTransferToBellaZo.Value.Ready");
            configuration.IndexReadyToTransferValueReadyAsString =
                PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Index.ReadyToTransferToBellaZo.Value.Ready.AsString");
            configuration.IndexReadyToTransferValueTransferExecuted =
                PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Index.ReadyToTransferToBellaZo.Value.TransferExecuted");

            configuration.CaptionIndexAccountingDate = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.AccountingDate");
            configuration.CaptionIndexDocumentNumber = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.DocumentNumber");
            configuration.CaptionIndexAccountingText = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.AccountingText");
            configuration.CaptionIndexAmountGross = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.AmountGross");
            configuration.CaptionIndexCostCenterNumber = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.CostCenterNumber");
            configuration.CaptionIndexDelivererName = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.CreditorName");
            configuration.CaptionIndexDelivererNumber = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.CreditorNumber");
            configuration.CaptionIndexDocumentName = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.DocumentName");
            configuration.CaptionIndexIbanCreditor = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.IBAN.Creditor");
            configuration.CaptionIndexStatusFinancialAccounting = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.Status.FinancialAccounting");
            configuration.CaptionIndexUstId = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.UStId");
            configuration.CaptionIndexDocumentName = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Caption.Index.DocumentName");


            configuration.IndexBellaZoJournalNumber = PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Index.BellaZoJournalNumber");
            configuration.IndexStatusFinancialAccounting =
                PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Index.Status.FinancialAccounting");
            configuration.IndexStatusFinancialAccountingValueBooked =
                PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Index.Status.FinancialAccounting.Value.Booked");
            configuration.IndexStatusFinancialAccountingValueCanceled =
                PluginSettingsManagement.GetValue("BellaZo.Documents.Dms.Adapter.Starke.Index.Status.FinancialAccounting.Value.Canceled");
        }

        private Task<DocumentInfoResult> ReadDocumentInfoFromSearchResult(Task<HttpResponseMessage> taskSearchResult,
            int maxCont)
        {
            // Reads the body as text, deserializes it as RootSearchResult with the de-DE settings,
            // then maps it; a faulted step rethrows in the next continuation through Result.
            return taskSearchResult.Result.Content.ReadAsStringAsync()
                .ContinueWith(
                    t => JsonConvert.DeserializeObject<RootSearchResult>(t.Result, GetSerializerSetting()))
                .ContinueWith(tn => GetDocumentInfoResult(tn.Result.SearchResult, maxCont));
        }

        private Task<byte[]> ReadStream(Task<HttpResponseMessage> response)
        {
            byte[] data;
            // Blocks until the content stream is available, then sizes the buffer to the stream's
            // length.
            using (var stream = response.Result.Content.ReadAsStreamAsync().Result)
            {
                data = new byte[stream.Length];
                stream.ReadAsync(data, 0, (int)stream.Length);
            }

            return Task.FromResult(data);
        }

        private Task<HttpResponseMessage> SearchDocumentsReadyToTransfer()
        {
            // ResponseHeadersRead lets the task complete once the headers arrive; only the status
            // code of this response is used.
            return _httpClient.GetAsync(_uriBuilder.GetUriDocumentsReadyToTransferToBellaZo(),
                HttpCompletionOption.ResponseHeadersRead);
        }

        /// <summary>
        /// Maps a full document info read through numbered indexes from Constants. The external id
        /// is negated for Id, so 4711 becomes -4711, and is kept as IdExternalDms. The accounting
        /// date also serves as the document date, and IBAN and USt-ID are left out of the hint.
        /// </summary>
        private DocumentInfo ToDocumentInfo(JsonResult.DocumentInfo documentInfo)
        {
            var accountingDate =
                documentInfo.GetValueFromIndexAsDate(Constants.IndexAccountingDate);

            var delivererNumber = documentInfo
                .GetValueFromIndexAsString(Constants.IndexDelivererNumber);
            var delivererName = documentInfo
                .GetValueFromIndexAsString(Constants.IndexDelivererName);
            var costCenterNumbers = documentInfo
                .GetValueFromIndexAsAsStringArray(Constants.IndexCostCenterNumber,
                    Constants.SubIndexCostCenterNumber);
            var statusFinancialAccounting = documentInfo.GetValueFromIndexMappedToListAsString(
                Constants.IndexStatusFinancialAccounting,
                Constants.CaptionStatusFinancialAccounting);

            var documentInfoBellaZo = new DocumentInfo
            {
                Id = documentInfo.Id * (-1),
                IdExternalDms = documentInfo.Id,
                Name = documentInfo.GetValueFromIndexAsString(Constants.IndexDocumentName),
                Size = documentInfo.FileSize,
                AccountingDate = accountingDate,
                DocumentDate = accountingDate,
                AccountingText = documentInfo.GetValueFromIndexAsString(Constants.IndexAccountingText),
                DocumentNumber = documentInfo.GetValueFromIndexAsString(Constants.IndexDocumentNumber),
                AmountGross = documentInfo.GetValueFromIndexAsDecimal(Constants.IndexAmountGross),
                AccountingHint = GetAccountingHints(delivererName, delivererNumber, costCenterNumbers,
                    statusFinancialAccounting, string.Empty, string.Empty),
                DelivererNumber = delivererNumber,
                DelivererName = delivererName,
                CostCenterNumbers = costCenterNumbers,
                Folder = _ID_SPECIAL_FOLDER
            };

            // Marks the metadata transfer as completed before the object is returned.
            documentInfoBellaZo.StatusTransferredMetaDataFromExternalDmsCompleted();

            return documentInfoBellaZo;
        }

        private DocumentInfo ToDocumentInfoFromSearchResult(JsonResult.DocumentSearchInfo documentSearchInfo)
        {
            var accountingDate = documentSearchInfo.GetValueFromCaptionAsDateTime(_uriBuilder.Configuration.CaptionIndexAccountingDate);
            var delivererName = documentSearchInfo.GetValueFromCaption(_uriBuilder.Configuration.CaptionIndexDelivererName);
            var delivererNumber = documentSearchInfo.GetValueFromCaption(_uriBuilder.Configuration.CaptionIndexDelivererNumber);

            var costCenter = documentSearchInfo.GetValueFromCaption(_uriBuilder.Configuration.CaptionIndexCostCenterNumber);
            // A search entry carries one cost center value; an empty value gives an empty array,
            // so the hint shows nicht angegeben.
            var costCenters = costCenter.Length > 0 ? new[] { costCenter } : new string[0];

            var financialAccountingStatus = documentSearchInfo.GetValueFromCaption(_uriBuilder.Configuration.CaptionIndexStatusFinancialAccounting);
            var documentName = documentSearchInfo.GetValueFromCaption(_uriBuilder.Configuration.CaptionIndexDocumentName);
            var accountingText = documentSearchInfo.GetValueFromCaption(_uriBuilder.Configuration.CaptionIndexAccountingText);
            var ustId = documentSearchInfo.GetValueFromCaption(_uriBuilder.Configuration.CaptionIndexUstId);
            var iban = documentSearchInfo.GetValueFromCaption(_uriBuilder.Configuration.CaptionIndexIbanCreditor);

            return new DocumentInfo
            {
                Id = documentSearchInfo.Id * (-1),
                IdExternalDms = documentSearchInfo.Id,
                Name = documentName.IsNullOrWhiteSpace() ? GetTemporaryDocumentName(documentSearchInfo.Id) : documentName,
                AccountingDate = accountingDate,
                DocumentDate = accountingDate,
                AccountingText = accountingText,
                DocumentNumber = documentSearchInfo.GetValueFromCaption(_uriBuilder.Configuration.CaptionIndexDocumentNumber),
                AmountGross = documentSearchInfo.GetValueFromCaptionAsDecimal(_uriBuilder.Configuration.CaptionIndexAmountGross),
                AccountingHint = GetAccountingHints(delivererName, delivererNumber, costCenters, financialAccountingStatus, iban, ustId),
                DelivererNumber = delivererNumber,
                DelivererName = delivererName,
                CostCenterNumbers = costCenters,
                Folder = _ID_SPECIAL_FOLDER
            };
        }

        private Task<DocumentInfo> TransFormToDocumentInfo(Task<HttpResponseMessage> taskGetDocumentInfo)
        {
            // Blocks until the response is available, then reads the body, deserializes it as
            // RootDocumentInfoResult and maps the contained DocumentInfo.
            return taskGetDocumentInfo.Result.Content.ReadAsStringAsync()
                .ContinueWith(t => JsonConvert.DeserializeObject<RootDocumentInfoResult>(t.Result, GetSerializerSetting()))
                .ContinueWith(t => ToDocumentInfo(t.Result.DocumentInfo));
        }

        private Task<DocumentInfoResult> TransformToDocumentInfoFromSearchRequest(
            Task<HttpResponseMessage> taskResultDocumentInfosStarkeDms, int maxCount)
        {
            // Unwrap flattens the task returned by the continuation, so callers await the mapped
            // result directly.
            return taskResultDocumentInfosStarkeDms.ContinueWith(t => ReadDocumentInfoFromSearchResult(t, maxCount))
                .Unwrap();
        }

        private static bool UseBellaZoAdapter(DocumentInfo documentInfo)
        {
            // Anything without the IsFromExternalDms flag is handled locally.
            return !documentInfo.IsFromExternalDms;
        }

        private static bool UseBellaZoAdapter(int id)
        {
            // Positive ids are local; zero and negative ids are treated as external.
            return id > 0;
        }

        #endregion Private Methods

    }
}
