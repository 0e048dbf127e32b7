using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    public class LoginSystem
    {
        /// <summary>
        /// The server's time of the answer (text, German format).
        /// </summary>
        [JsonProperty("timestamp")]
        public string Timestamp { get; set; }

        [JsonProperty("session")]
        public LoginSession Session { get; set; }
    }
}
