/*
 * Builds the request strings for the DMS REST interface as plain text. Each public method starts
 * from the configured base URI and appends a path; search, set and lookup calls also add a JSON
 * object after "/?", assembled by hand from quoted and escaped fragments. The current SessionId is
 * read at build time and appended as "?sessionid=" on plain paths or "&sessionid=" after a JSON
 * body. It must therefore be assigned after login before the other methods are called. The JSON is
 * not URL-encoded; only login and password pass through Uri.EscapeDataString.
 */
using BellaZo.MelnoFen.Lib;
using System.Text;

namespace BellaZo.Documents.AdapterDmsStarke
{
    public class UriBuilder
    {
        #region Constants

        /// <summary>
        /// Paths are appended directly to DmsBaseUri. A colon suffix such as ":nometa", ":indexes"
        /// or ":pdf" is part of the path, not a query.
        /// </summary>
        private const string _REQUEST_LOGIN_NOMETA = "/user/login:nometa";
        private const string _REQUEST_LOGIN = "/user/login";
        private const string _REQUEST_SEARCH = "/search";
        private const string _REQUEST_SEARCH_RESULT = "/searchresult";
        private const string _REQUEST_DOCUMENT = "/document";
        private const string _REQUEST_INFO = "/info";
        private const string _REQUEST_DOWNLOAD = "/file";
        private const string _REQUEST_SET = "/set";
        private const string _REQUEST_LOOKUP = "/lookup";

        private const string _REQUEST_LOGOUT = "/user/logout";

        /// <summary>
        /// "/?" opens a query whose body is the raw JSON object. That is why the session id after a
        /// JSON body uses "&amp;", while requests without JSON use "?".
        /// </summary>
        private const string _URI_PARAM_SEPARATOR = "/?";

        private const string _COOKIE_SESSION_ID = "?sessionid=";

        private const string _PARAM_SESSION_ID = "&sessionid=";


        private const string _PARAM_PRODUCT_ID = "productid";
        private const string _PARAM_CLIENT_NAME = "clientname";
        private const string _PARAM_DOC_ID = "docid";
        private const string _PARAM_INDEXES = "indexes";
        private const string _PARAM_INDEX_VALUES = "indexvalues";
        private const string _PARAM_ID = "id";
        private const string _PARAM_OPERATOR = "operator";
        private const string _PARAM_OPERATOR_EQUAL = "=";
        private const string _PARAM_VALUE = "value";
        private const string _PARAM_VALUE_SEPARATOR = ":";
        private const string _PARAM_SEPARATOR = ",";
        private const string _PARAM_COUNT = "count";
        private const string _PARAM_STARTPOS = "startpos";

        /// <summary>
        /// These index ids are fixed text and follow neither Configuration nor Constants. The
        /// 10014/10019/10020 setters use them, while the other setters read their ids from
        /// Configuration.
        /// </summary>
        private const string _PARAM_VALUE_INDEX_BELLAZO_JOURNAL_NUMBER = "10014";
        private const string _PARAM_VALUE_INDEX_FINANCIAL_TRANSACTION_STATUS = "10019";
        private const string _PARAM_VALUE_INDEX_READY_TO_TRANSFER_TO_BELLAZO = "10020";
        #endregion

        #region Fields

        private readonly UriSetup _uriSetup;

        #endregion
        /// <summary>
        /// Only the ApiConfiguration constructor sets Configuration, which every builder method
        /// reads. This constructor stores the setup in _uriSetup after a null check.
        /// </summary>
        [System.Obsolete]
        public UriBuilder(UriSetup setup)
        {
            Condition.ArgumentIsNotNull(setup, "setup");
            this._uriSetup = setup;
        }
        /// <summary>
        /// Empty until assigned. Every URI except the login URI appends whatever value this holds
        /// at the moment the method runs.
        /// </summary>
        public string SessionId { get; set; } = string.Empty;

        /// <summary>
        /// Condition.ArgumentIsNotNull rejects a null configuration, but the fields inside it are
        /// not checked. A null field appended directly adds nothing, and a null field that is
        /// quoted becomes an empty pair of quotes.
        /// </summary>
        public UriBuilder(ApiConfiguration configuration)
        {
            Condition.ArgumentIsNotNull(configuration,"configuration");
            this.Configuration = configuration;
        }

        public ApiConfiguration Configuration { get; }

        /// <summary>
        /// Login and password become path segments, escaped with Uri.EscapeDataString, with null
        /// treated as empty; a login of "a b" becomes "a%20b". No session id is attached.
        /// </summary>
        public string GetUriLoginNoMeta(string login, string password)
        {
           return this.Configuration.DmsBaseUri + _REQUEST_LOGIN_NOMETA + "/" + System.Uri.EscapeDataString(login ?? string.Empty) + "/" + System.Uri.EscapeDataString(password ?? string.Empty);
        }

        public string GetUriDocumentsReadyToTransferToBellaZo()
        {
            // The capacity argument is only an initial size hint and the builder grows past it.
            // The result is base + "/search/?" followed by
            // {"productid":P,"clientname":"C","indexes":[{"id":I,"operator":"=","value":V}]}, then
            // "&sessionid=" and the id.
            StringBuilder documentsReadyToTransferToBellaZoUri = new StringBuilder(this.GetUriBeginIncludeParameterStartToken(_REQUEST_SEARCH), 27);

            documentsReadyToTransferToBellaZoUri.Append(this.GetParamPartProduktIdAndClientName());
            documentsReadyToTransferToBellaZoUri.Append(_PARAM_SEPARATOR);

            documentsReadyToTransferToBellaZoUri.Append(this.GetInDoubleQuotationMark(_PARAM_INDEXES));
            documentsReadyToTransferToBellaZoUri.Append(":[{");
            documentsReadyToTransferToBellaZoUri.Append(this.GetInDoubleQuotationMark(_PARAM_ID));
            documentsReadyToTransferToBellaZoUri.Append(":");
            // IndexReadyToTransfer, and below it IndexReadyToTransferValueReady, are appended
            // unquoted and unescaped. Each must already be a valid JSON value, such as a number or
            // an already-quoted string.
            documentsReadyToTransferToBellaZoUri.Append(this.Configuration.IndexReadyToTransfer);
            documentsReadyToTransferToBellaZoUri.Append(_PARAM_SEPARATOR);

            documentsReadyToTransferToBellaZoUri.Append(this.GetInDoubleQuotationMark(_PARAM_OPERATOR));
            documentsReadyToTransferToBellaZoUri.Append(":");
            documentsReadyToTransferToBellaZoUri.Append(this.GetInDoubleQuotationMark(_PARAM_OPERATOR_EQUAL));
            documentsReadyToTransferToBellaZoUri.Append(_PARAM_SEPARATOR);

            documentsReadyToTransferToBellaZoUri.Append(this.GetInDoubleQuotationMark(_PARAM_VALUE));
            documentsReadyToTransferToBellaZoUri.Append(":");
            documentsReadyToTransferToBellaZoUri.Append(this.Configuration.IndexReadyToTransferValueReady);
            documentsReadyToTransferToBellaZoUri.Append("}]}");

            documentsReadyToTransferToBellaZoUri.Append(this.GetPartSessionIdAsUrlParam());
            return documentsReadyToTransferToBellaZoUri.ToString();
        }

        public string GetUriDocumentInfoOnlyIndexes(int documentId)
        {
            // For document 42 and session abc this yields base +
            // "/document/42/info:indexes?sessionid=abc". There is no JSON body, so the session id
            // is the first query parameter.
            StringBuilder getDocumentUri = new StringBuilder(this.Configuration.DmsBaseUri, 5);

            getDocumentUri.Append(_REQUEST_DOCUMENT);
            getDocumentUri.Append("/" + documentId);
            getDocumentUri.Append(_REQUEST_INFO);
            getDocumentUri.Append(_PARAM_VALUE_SEPARATOR + _PARAM_INDEXES);
            getDocumentUri.Append(this.GetPartSessionIdAsCookie());

            return getDocumentUri.ToString();
        }

        public string GetUriDocumentDownload(int documentId)
        {
            // Same path pattern as the info request but ending in "/file:pdf", for example
            // "/document/42/file:pdf?sessionid=abc".
            StringBuilder getDocumentUri = new StringBuilder(this.Configuration.DmsBaseUri, 5);

            getDocumentUri.Append(_REQUEST_DOCUMENT);
            getDocumentUri.Append("/" + documentId);
            getDocumentUri.Append(_REQUEST_DOWNLOAD);
            getDocumentUri.Append(":pdf");
            getDocumentUri.Append(this.GetPartSessionIdAsCookie());

            return getDocumentUri.ToString();
        }

        /// <summary>
        /// Sets three indexes in one request, using the fixed ids 10014, 10019 and 10020. The body
        /// repeats the key "indexvalues" once per index, each with a two-element array [id, value].
        /// The journal number is quoted and escaped; the two ints are written bare. For doc 42 with
        /// "J7", 5 and 1 the body is {"docid":"42","indexvalues":["10014",
        /// "J7"],"indexvalues":["10019", 5],"indexvalues":["10020", 1]}.
        /// </summary>
        public string GetUriSetDocumentIndex10014_10019_10020To(int documentId, string value10014, int value10019, int value10020)
        {
            var setDocumentUri = new StringBuilder(this.Configuration.DmsBaseUri, 10);

            setDocumentUri.Append(this.GetRequestDocumentSet());
            setDocumentUri.Append(_URI_PARAM_SEPARATOR + "{");
            setDocumentUri.Append(this.GetParameterPart(_PARAM_DOC_ID));
            // The document id is sent as a quoted string, not as a JSON number.
            setDocumentUri.Append(this.GetInDoubleQuotationMark(documentId.ToString()));

            setDocumentUri.Append(this.GetParameterPartIncludeParameterSeparatorOnBegin(_PARAM_INDEX_VALUES));
            setDocumentUri.Append("[");
            setDocumentUri.Append(this.GetInDoubleQuotationMark(_PARAM_VALUE_INDEX_BELLAZO_JOURNAL_NUMBER));
            setDocumentUri.Append(", " + this.GetInDoubleQuotationMark(value10014) + "]");

            setDocumentUri.Append(this.GetParameterPartIncludeParameterSeparatorOnBegin(_PARAM_INDEX_VALUES));
            setDocumentUri.Append("[");
            setDocumentUri.Append(this.GetInDoubleQuotationMark(_PARAM_VALUE_INDEX_FINANCIAL_TRANSACTION_STATUS));
            setDocumentUri.Append(", " + value10019 + "]");

            setDocumentUri.Append(this.GetParameterPartIncludeParameterSeparatorOnBegin(_PARAM_INDEX_VALUES));
            setDocumentUri.Append("[");
            setDocumentUri.Append(this.GetInDoubleQuotationMark(_PARAM_VALUE_INDEX_READY_TO_TRANSFER_TO_BELLAZO));
            setDocumentUri.Append(", " + value10020 + "]}");

            setDocumentUri.Append(this.GetPartSessionIdAsUrlParam());
            return setDocumentUri.ToString();
        }

        public string GetUriSetStatusDocumentTransferredToBellaZo (int documentId)
        {
            var setDocumentUri = new StringBuilder(this.Configuration.DmsBaseUri, 8);

            setDocumentUri.Append(this.GetRequestDocumentSet());
            setDocumentUri.Append(_URI_PARAM_SEPARATOR + "{");
            setDocumentUri.Append(this.GetParameterPart(_PARAM_DOC_ID));
            setDocumentUri.Append(this.GetInDoubleQuotationMark(documentId.ToString()));

            setDocumentUri.Append(this.GetParameterPartIncludeParameterSeparatorOnBegin(_PARAM_INDEX_VALUES));
            setDocumentUri.Append("[");
            // Unlike in the search request, here both the configured index id and its
            // TransferExecuted value are wrapped in quotes. They must therefore be configured
            // without surrounding quotes.
            setDocumentUri.Append(this.GetInDoubleQuotationMark(this.Configuration.IndexReadyToTransfer));
            setDocumentUri.Append(", " + this.GetInDoubleQuotationMark(this.Configuration.IndexReadyToTransferValueTransferExecuted) + "]}");

            setDocumentUri.Append(this.GetPartSessionIdAsUrlParam());
            return setDocumentUri.ToString();
        }

        public string GetUriSetStatusFinancialAccountingAndBellaZoJournalNumber(int documentId, string journalNumber, string statusFinancialAccounting)
        {
            var setDocumentUri = new StringBuilder(this.Configuration.DmsBaseUri, 10);

            setDocumentUri.Append(this.GetRequestDocumentSet());
            setDocumentUri.Append(_URI_PARAM_SEPARATOR + "{");
            setDocumentUri.Append(this.GetParameterPart(_PARAM_DOC_ID));
            setDocumentUri.Append(this.GetInDoubleQuotationMark(documentId.ToString()));

            setDocumentUri.Append(this.GetParameterPartIncludeParameterSeparatorOnBegin(_PARAM_INDEX_VALUES));
            setDocumentUri.Append("[");
            setDocumentUri.Append(this.GetInDoubleQuotationMark(this.Configuration.IndexBellaZoJournalNumber));
            setDocumentUri.Append(", " + this.GetInDoubleQuotationMark(journalNumber) + "]");

            setDocumentUri.Append(this.GetParameterPartIncludeParameterSeparatorOnBegin(_PARAM_INDEX_VALUES));
            setDocumentUri.Append("[");
            setDocumentUri.Append(this.GetInDoubleQuotationMark(this.Configuration.IndexStatusFinancialAccounting));
            // statusFinancialAccounting is appended raw, unlike journalNumber. The caller must
            // pass a valid JSON literal, such as a bare number like 4 or an already-quoted string.
            setDocumentUri.Append(", " + statusFinancialAccounting + "]}");

            setDocumentUri.Append(this.GetPartSessionIdAsUrlParam());
            return setDocumentUri.ToString();
        }
        /// <summary>
        /// Sets only index 10020, writing the integer unquoted, e.g. ["10020", 0].
        /// </summary>
        public string GetUriSetDocumentIndex10020To( int documentId, int value)
        {
            var setDocumentUri = new StringBuilder(this.Configuration.DmsBaseUri, 10);

            setDocumentUri.Append(this.GetRequestDocumentSet());
            setDocumentUri.Append(_URI_PARAM_SEPARATOR + "{");
            setDocumentUri.Append(this.GetParameterPart(_PARAM_DOC_ID));
            setDocumentUri.Append(this.GetInDoubleQuotationMark(documentId.ToString()));

            setDocumentUri.Append(this.GetParameterPartIncludeParameterSeparatorOnBegin(_PARAM_INDEX_VALUES));
            setDocumentUri.Append("[");
            setDocumentUri.Append(this.GetInDoubleQuotationMark(_PARAM_VALUE_INDEX_READY_TO_TRANSFER_TO_BELLAZO));
            setDocumentUri.Append(", " + value + "]}");

            setDocumentUri.Append(this.GetPartSessionIdAsUrlParam());
            return setDocumentUri.ToString();
        }

        /// <summary>
        /// Unlike the other builders, this one spreads the body over several lines with AppendLine,
        /// so the result contains line breaks. The body ends with "lookupid" as a bare integer and
        /// a "client" entry with an empty quoted value, followed by the session id.
        /// </summary>
        public string GetUriSetLookup(INumberNameDescriptionObject[] lookupDataToSet, int lookupId)
        {
            var uriSetLookup = new StringBuilder(this.Configuration.DmsBaseUri, 10);

            uriSetLookup.Append(_REQUEST_LOOKUP+_REQUEST_SET);
            uriSetLookup.Append(_URI_PARAM_SEPARATOR);
            uriSetLookup.AppendLine();
            uriSetLookup.AppendLine("{");
            uriSetLookup.Append(GetInDoubleQuotationMark("importdata"));
            uriSetLookup.AppendLine(":["); 
            uriSetLookup.Append(GetUriPartLookupDataToSet(lookupDataToSet));
            uriSetLookup.AppendLine("],"); 
            uriSetLookup.Append(GetInDoubleQuotationMark("lookupid") + ": " + $"{lookupId}" + ","); 
            uriSetLookup.AppendLine();
            uriSetLookup.Append(GetInDoubleQuotationMark("client") + ": \"\"}");

            uriSetLookup.Append(this.GetPartSessionIdAsUrlParam());

            return uriSetLookup.ToString();
        }

        /// <summary>
        /// Produces 55 entries numbered "001" to "055" from the loop counter. Each has
        /// Langbezeichnung "Kostenstelle n" and an empty Kurzbezeichnung. Of the array it reads
        /// only the length and the last element. A null array therefore throws
        /// NullReferenceException, and an empty one throws IndexOutOfRangeException at index -1.
        /// </summary>
        private string GetUriPartLookupDataToSet(INumberNameDescriptionObject[] lookupData)
        {
            var uriPartLookupDataToSet = new StringBuilder(lookupData.Length*3);

            var recentLookupData = lookupData[lookupData.Length-1];

            // Bounds 1 to 55 inclusive give 55 items. PadLeft to width 3 with '0' turns 7 into
            // "007".
            for (int i=1; i<56;i++) { 
                uriPartLookupDataToSet.AppendLine("{"); 
                uriPartLookupDataToSet.AppendLine(GetInDoubleQuotationMark("Nummer") + ": " + GetInDoubleQuotationMark(i.ToString().PadLeft(3,"0".ToCharArray()[0])) + ",");
                uriPartLookupDataToSet.AppendLine(GetInDoubleQuotationMark("Langbezeichnung") + ": " + GetInDoubleQuotationMark("Kostenstelle " + i) + ",");
                uriPartLookupDataToSet.AppendLine(GetInDoubleQuotationMark("Kurzbezeichnung") + ": " + GetInDoubleQuotationMark(string.Empty ));
                // The last entry closes without a comma so the JSON array stays well-formed; every
                // earlier entry ends with "}," and a line break.
                if (i == 55)
                    uriPartLookupDataToSet.Append("}");
                else {
                    uriPartLookupDataToSet.AppendLine("},");
                }
            }

            return  uriPartLookupDataToSet.ToString();
        }

        private string GetRequestDocumentSet()
        {
            return _REQUEST_DOCUMENT + _REQUEST_SET;
        }

        /// <summary>
        /// ProductId is appended bare, while ClientName is quoted and escaped. With 7 and X the
        /// part reads "productid":7,"clientname":"X".
        /// </summary>
        private string GetParamPartProduktIdAndClientName()
        {
            var paramPart = new StringBuilder(this.GetParameterPart(_PARAM_PRODUCT_ID), 10);

            paramPart.Append(this.Configuration.ProductId);

            paramPart.Append(this.GetParameterPartIncludeParameterSeparatorOnBegin(_PARAM_CLIENT_NAME));
            paramPart.Append(this.GetInDoubleQuotationMark(this.Configuration.ClientName));

            return paramPart.ToString();
        }

        
        /// <summary>
        /// Returns base + request + "/?{" and leaves the object open; callers append the fields and
        /// the closing brace.
        /// </summary>
        private string GetUriBeginIncludeParameterStartToken(string request)
        {
            var uri = new StringBuilder(this.Configuration.DmsBaseUri, 3);

            uri.Append(request);
            uri.Append(_URI_PARAM_SEPARATOR);
            uri.Append("{");

            return uri.ToString();
        }
        
        private string GetParameterPartIncludeParameterSeparatorOnBegin(string paramName) => _PARAM_SEPARATOR + this.GetParameterPart(paramName);

        private string GetParameterPart(string paramName) => this.GetInDoubleQuotationMark(paramName) + ":";

        /// <summary>
        /// startpos 0 and count 50 give base + "/searchresult/?{"startpos":0,"count":50}" +
        /// "&amp;sessionid=" + SessionId. Both ints are written bare and are not range-checked.
        /// </summary>
        public string GetUriSearchResult(int startPos, int count)
        {
            StringBuilder searchResultUri = new StringBuilder(this.GetUriBeginIncludeParameterStartToken(_REQUEST_SEARCH_RESULT), 6);
            
            searchResultUri.Append(this.GetParameterPart(_PARAM_STARTPOS));
            searchResultUri.Append(startPos);
            searchResultUri.Append(this.GetParameterPartIncludeParameterSeparatorOnBegin(_PARAM_COUNT));
            searchResultUri.Append(count);
            searchResultUri.Append("}");

            searchResultUri.Append(this.GetPartSessionIdAsUrlParam());

            return searchResultUri.ToString();
        }

        /// <summary>
        /// Attaches the session id as a plain query parameter; SessionId itself is left unchanged
        /// here.
        /// </summary>
        public string GetUriLogout()
        {
            return this.Configuration.DmsBaseUri + _REQUEST_LOGOUT + this.GetPartSessionIdAsCookie();
        }

        private string GetPartSessionIdAsCookie() => _COOKIE_SESSION_ID + this.SessionId;
        private string GetPartSessionIdAsUrlParam() => _PARAM_SESSION_ID + this.SessionId;
        /// <summary>
        /// A null or empty argument yields an empty pair of quotes: EscapeJsonString returns it
        /// unchanged, and string concatenation treats null as empty.
        /// </summary>
        private string GetInDoubleQuotationMark(string @string) => "\"" + EscapeJsonString(@string) +"\"";

        /// <summary>
        /// Escapes only what would break a JSON string literal. Backslash and double quote get a
        /// leading backslash. Characters below space become backslash-u plus four lower-case hex
        /// digits, so a tab is written as backslash-u0009. Everything else, including non-ASCII,
        /// passes through unchanged, and no URL encoding is applied.
        /// </summary>
        private static string EscapeJsonString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '\\' || c == '"')
                    escaped.Append('\\').Append(c);
                else if (c < ' ')
                    escaped.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }
    }
}
