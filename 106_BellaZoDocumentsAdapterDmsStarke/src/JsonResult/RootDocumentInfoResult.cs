using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    /// <summary>
    /// The answer of /document/{id}/info:indexes.
    /// </summary>
    public class RootDocumentInfoResult
    {
        [JsonProperty("documentinfo")]
        public DocumentInfo DocumentInfo { get; set; }
    }
}
