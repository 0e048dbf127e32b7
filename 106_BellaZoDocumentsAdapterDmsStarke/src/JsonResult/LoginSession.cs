using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    public class LoginSession
    {
        /// <summary>
        /// Minutes without a request after which the session ends.
        /// </summary>
        [JsonProperty("timeout")]
        public int Timeout { get; set; }
    }
}
