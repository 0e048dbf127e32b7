using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    /// <summary>
    /// An index of a document: its rows of values (a row has one value per sub-index).
    /// </summary>
    public class DocumentIndex
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("values")]
        public string[][] Values { get; set; } = new string[0][];
    }
}
