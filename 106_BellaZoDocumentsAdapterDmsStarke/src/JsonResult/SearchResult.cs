using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    public class SearchResult
    {
        /// <summary>
        /// The number of documents the search found.
        /// </summary>
        [JsonProperty("maxcountdocument")]
        public int MaxCountDocument { get; set; }

        [JsonProperty("documents")]
        public DocumentSearchInfo[] DocumentSearchInfos { get; set; }
    }
}
