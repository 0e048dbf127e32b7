using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    /// <summary>
    /// The answer of /searchresult.
    /// </summary>
    public class RootSearchResult
    {
        [JsonProperty("searchresult")]
        public SearchResult SearchResult { get; set; }
    }
}
