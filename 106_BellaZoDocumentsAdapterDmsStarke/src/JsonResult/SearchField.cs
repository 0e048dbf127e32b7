/*
 * Maps one JSON search field: a caption and its value, both read as strings by Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    public class SearchField
    {
        [JsonProperty("caption")]
        public string Caption { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
